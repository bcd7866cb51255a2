/*
 * Composes and sends an e-mail for a patient, with To, CC and BCC bars, a subject, a body signed
 * with the practitioner's name, file attachments and reusable message templates, plus a panel for
 * the outgoing-server settings. Loaded builds the address bars and reads the stored configuration;
 * with none, the settings panel is shown and Send hidden until a configuration is saved. Send
 * validates the form into a MailModel, adds a wait overlay and hands the model to a
 * BackgroundWorker. The worker stores MailHelper's result in mailResult, and the completion
 * handler, back on the UI thread, reports it, closes the host window held in Tag on success and
 * removes the overlay.
 */
using P7DataCenter;
using P7DataCenter.Helpers;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Mail
{
    /// <summary>
    /// Interaction logic for MailSender.xaml
    /// </summary>
    public partial class MailSender : UserControl
    {
        #region Fields
        private MailAddressBar mbTo;
        private MailAddressBar mbCC;
        private MailAddressBar mbBCC;
        /// <summary>
        /// Written on the worker thread and read in RunWorkerCompleted; only the value "ok" counts
        /// as success.
        /// </summary>
        private string mailResult;
        /// <summary>
        /// Created once in the constructor and reused for every send; a BackgroundWorker runs one
        /// job at a time.
        /// </summary>
        private BackgroundWorker bgMail;
        #endregion

        #region Properties
        public MailConfiguration CurrentConfig { get; set; }
        public VPatient CurrentPatient { get; set; }
        /// <summary>
        /// Optional file attached on load; an empty path means none.
        /// </summary>
        public string DefaultAttachmentPath { get; set; }
        #endregion

        #region Constructor
        public MailSender(VPatient _currentPatient,string _attachmentPath="")
        {
            InitializeComponent();
            DefaultAttachmentPath = _attachmentPath;
            CurrentPatient = _currentPatient;
            bgMail = new BackgroundWorker();
            bgMail.DoWork += BgMail_DoWork;
            bgMail.RunWorkerCompleted += BgMail_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs on the UI thread after SendMail returns, so it may touch controls.
        /// </summary>
        private void BgMail_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (mailResult=="ok")
            {
                var message = P7DataCenter.PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "mail-sent");
                LogManager.TorravexMessageBox(message, "Podosat 7", false);
                // Tag holds the hosting Window when the control is shown in its own window; that
                // window closes only after a successful send.
                if (Tag != null && Tag is Window)
                {
                    (Tag as Window).Close();
                }
            }
            else
            {
                LogManager.ShowErrorMessage();
            }
            // Removes the WaitMessage that GenerateMail added; break leaves the loop right after
            // the removal, so enumeration does not go on over the changed collection.
            foreach (var item in Layoutroot.Children)
            {
                if (item is WaitMessage)
                {
                    Layoutroot.Children.Remove(item as WaitMessage);
                    break;
                }
            }
        }

        private void BgMail_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and reads only the model, which was built earlier on the UI
            // thread.
            SendMail(e.Argument as P7DataCenter.Helpers.MailModel);
        }
        #endregion

        #region Events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The bars are built on load; each gets the patient and its own code.
            mbTo = new MailAddressBar(CurrentPatient, "mail-to");
            mbCC = new MailAddressBar(CurrentPatient, "mail-cc");
            mbBCC = new MailAddressBar(CurrentPatient, "mail-bcc");
            grdTo.Children.Add(mbTo);
            grdCC.Children.Add(mbCC);
            grdBCC.Children.Add(mbBCC);
            //Making MultiLanguage //
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "MailEditor");
            // The combo's values are the caption codes "ssl-on" and "ssl-off", which the config
            // load and save below rely on; "ssl-off" until a stored configuration says otherwise.
            MultiLanguageHelper.FillCombobox(cmbSSL, "ssl_options", "ssl-off", false);
            //Filling Config Stuff //
            CurrentConfig = P7DataCenter.PodosatDataProvider.GetMailConfig();
            if (CurrentConfig == null)
            {
                //Show Config Stuff
                grdConfig.Visibility = System.Windows.Visibility.Visible;
                btnSend.Visibility = Visibility.Hidden;
            }
            else
            {
                txtMailForConfig.Text = CurrentConfig.Mail_Sender;
                // The stored password is encrypted; it is decrypted only to fill the box, and
                // btnSaveConfig_Click encrypts it again before saving.
                txtPassword.Password= P7DataCenter.Helpers.PasswordEncrypter.Decrypt(CurrentConfig.Mai_Password);
                if (CurrentConfig.Mail_SSL == true) cmbSSL.SelectedValue = "ssl-on"; else cmbSSL.SelectedValue = "ssl-off";
                txtServer.Text = CurrentConfig.Mail_OutgoingServer;
                txtTitle.Text = CurrentConfig.Mail_Title;
                nuPort.Value = CurrentConfig.Mail_Port;
            }
            // Two blank lines leave room for the text above the practitioner's name, which acts as
            // a signature.
            txtMessage.Text = "\n\n" + Tools.CurrentPrat.Prac_FullName;

            //Setting Attachments
            if (!string.IsNullOrEmpty(DefaultAttachmentPath))
            {
                // ShowTotalSize runs after the add so the total includes this file.
                AddAttachment(DefaultAttachmentPath);
                ShowTotalSize();
            }
        }
        #region SendModel
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // A null model means validation failed or an error was logged, so nothing is sent.
            P7DataCenter.Helpers.MailModel model = GenerateMail();
            if (model != null)
                bgMail.RunWorkerAsync(model);
        }
        private void SendMail(P7DataCenter.Helpers.MailModel model)
        {
            mailResult = MailHelper.SendMail(model);
        }

        private P7DataCenter.Helpers.MailModel GenerateMail()
        {
            try
            {
                // To, subject and body are required; CC, BCC and attachments are optional.
                if (!string.IsNullOrEmpty(mbTo.MailAddresses) && !string.IsNullOrEmpty(txtSubject.Text) && !string.IsNullOrEmpty(txtMessage.Text))
                {
                    P7DataCenter.Helpers.MailModel model = new P7DataCenter.Helpers.MailModel(mbTo.MailAddresses, txtSubject.Text, txtMessage.Text);
                    if (!string.IsNullOrEmpty(mbCC.MailAddresses))
                    {
                        model.Cc = mbCC.MailAddresses;
                    }
                    if (!string.IsNullOrEmpty(mbBCC.MailAddresses))
                    {
                        model.Bcc = mbBCC.MailAddresses;
                    }
                    if (spAttachments.Children.Count > 0)
                    {
                        // The foreach casts every child to AttachmentPresenter; a failure lands in
                        // the catch below and is logged.
                        foreach (AttachmentPresenter ap in spAttachments.Children)
                        {
                            model.Attachments.Add(ap.FilePath);
                        }
                    }
                    // The overlay is added only when a model is returned; RunWorkerCompleted
                    // removes it.
                    Layoutroot.Children.Add(new WaitMessage("please-wait-message"));
                    return model;
                }
                else
                {
                    //Mark Sth.
                    brdMessage.BorderBrush = Tools.BorderActiveBrush;
                    txtSubject.BorderBrush = Tools.BorderActiveBrush;
                    mbTo.SetBorder();
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "SendMail", true);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Expects this control to sit directly in a Grid; the Grid is hidden and the control
        /// removed before any host window is closed.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Grid).Visibility = Visibility.Hidden;
            (Parent as Grid).Children.Remove(this);
            if (Tag is Window)
                (Tag as Window).Close();
        }
        #region MailModels
        private void btnModels_Click(object sender, RoutedEventArgs e)
        {
            grdModels.Visibility = Visibility.Visible;
            // The list is rebuilt each time it opens, so templates saved since then appear.
            List<MailModels> models = PodosatDataProvider.GetMailModels();
            spModels.Children.Clear();
            foreach (var item in models)
            {
                MailModel mp = new MailModel(item);
                // Unloaded lets the panel hide itself once the last template presenter has left
                // the list.
                mp.Unloaded += Modelpresenter_Unloaded;
                mp.Click += Modelpresenter_Click;
                spModels.Children.Add(mp);
            }
        }

        private void Modelpresenter_Click(object sender)
        {
            txtSubject.Text = (sender as MailModel).CurrentModel.Mamo_Subject;
            // Choosing a template replaces both subject and body, and the signature is appended
            // again.
            txtMessage.Text = (sender as MailModel).CurrentModel.Mamo_Body + "\n\n" + Tools.CurrentPrat.Prac_FullName;
            grdModels.Visibility = Visibility.Hidden;
        }

        private void Modelpresenter_Unloaded(object sender, RoutedEventArgs e)
        {
            if (spModels.Children.Count == 0)
                grdModels.Visibility = Visibility.Hidden;
            }

        private void btnSaveAsModel_Click(object sender, RoutedEventArgs e)
        {
            // Only the body is checked; the subject may be empty when saving a template.
            if (txtMessage.Text.Length > 0)
            {
                PodosatDataProvider.InsertMailModel(txtSubject.Text, txtMessage.Text);
            }
            else
            {
                txtMessage.BorderBrush = Tools.BorderActiveBrush;
            }
        }
        #endregion
        #region Config
        private void btnSaveConfig_Click(object sender, RoutedEventArgs e)
        {
            // Every settings field must be filled and the port above zero; otherwise all five
            // fields are marked.
            if (txtTitle.Text.Length > 0 &&
                txtServer.Text.Length > 0 &&
                txtMailForConfig.Text.Length > 0 &&
                txtPassword.Password.Length > 0 &&
                nuPort.Value != null && nuPort.Value > 0d)
            {
                // The address is lowered and trimmed before the check, the same form that is
                // saved.
                if (!UserMethods.IsMailAddress(txtMailForConfig.Text.ToLower().Trim()))
                {
                    string message = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "wrong-mail-format");
                    LogManager.TorravexMessageBox(message, "Podosat 7", false);
                }
                else
                {
                    if (CurrentConfig == null)
                    {
                        // A new configuration gets a fresh GUID as its ID; an existing one keeps
                        // its ID, so the save updates it.
                        CurrentConfig = new MailConfiguration();
                        CurrentConfig.Mail_ID = Guid.NewGuid().ToString();
                    }
                    CurrentConfig.Mail_OutgoingServer = txtServer.Text.Trim();
                    CurrentConfig.Mail_Port = Convert.ToInt32(nuPort.Value);
                    CurrentConfig.Mail_Sender = txtMailForConfig.Text.ToLower().Trim();
                    // Reads the Code of the selected caption, the same codes Loaded sets.
                    var ssl = (cmbSSL.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;
                    if (ssl == "ssl-on") CurrentConfig.Mail_SSL = true;
                    else CurrentConfig.Mail_SSL = false;
                    CurrentConfig.Mail_Title = txtTitle.Text;
                    CurrentConfig.Mai_Password = P7DataCenter.Helpers.PasswordEncrypter.Encrypt(txtPassword.Password);
                    // The provider's result replaces CurrentConfig; a null result keeps the panel
                    // shown and makes the next save start a new configuration.
                    CurrentConfig = PodosatDataProvider.InsertOrUpdateMailConfig(CurrentConfig);
                    if (CurrentConfig != null)
                    {
                        //Hide Config Stuff
                        grdConfig.Visibility = System.Windows.Visibility.Hidden;
                        // Send becomes usable only once a configuration is stored.
                        btnSend.Visibility = Visibility.Visible;
                        btnCancelConfig.Visibility = Visibility.Visible;
                        imgClose.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                txtTitle.BorderBrush =txtServer.BorderBrush =txtMailForConfig.BorderBrush = txtPassword.BorderBrush = nuPort.BorderBrush = Tools.BorderActiveBrush;
            }
        }

        private void btnCancelConfig_Click(object sender, RoutedEventArgs e)
        {
            grdConfig.Visibility = Visibility.Hidden;
        }
        #endregion
        #endregion

        private void imgClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closes the settings panel without saving the edits.
            grdConfig.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reopens the settings panel with the values last shown in it.
            grdConfig.Visibility = System.Windows.Visibility.Visible;
        }

        #region Attachments
        private void imgAddAttachment_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
            openDialog.Multiselect = true;
             // The dialog result is ignored; on cancel FileNames is empty and only the total is
             // refreshed.
             openDialog.ShowDialog();
            try
            {
                if(openDialog.FileNames.Length>0)
                {
                    foreach (var item in openDialog.FileNames)
                    {
                        AddAttachment(item);
                    }
                }
                ShowTotalSize();
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "AddAttachment", true);
            }
        }

        private void AddAttachment(string path)
        {
            AttachmentPresenter attachment = new AttachmentPresenter(path);
            attachment.Unloaded += Attachment_Unloaded;
            spAttachments.Children.Add(attachment);
        }

        /// <summary>
        /// Recomputes the total whenever an attachment presenter is unloaded.
        /// </summary>
        private void Attachment_Unloaded(object sender, RoutedEventArgs e)
        {
            ShowTotalSize();
        }

        /// <summary>
        /// Adds each FileSize as it stands and shows the unit of the last presenter: 1.5 and 2.25
        /// in MB give "3.75 MB", and no attachments give the zero total with no unit.
        /// </summary>
        public void ShowTotalSize()
        {
            double totalSize = 0d;
            string unit = "";
            foreach (var item in spAttachments.Children)
            {
                totalSize += (item as AttachmentPresenter).FileSize;
                unit = (item as AttachmentPresenter).UnitOfMeasure;
            }
            tbAttachments.Text = string.Format("{0:N2}", totalSize) + " " + unit;
        }
        #endregion

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Closes the template list without changing the subject or body.
            grdModels.Visibility = Visibility.Hidden;
        }
    }
}
