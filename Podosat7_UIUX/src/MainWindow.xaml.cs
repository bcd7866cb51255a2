/*
 * Runs the login screen and swaps it for the main navigation once a practitioner signs in. On load
 * it fills the language list and the list of recent e-mail addresses. Changing the language
 * reloads the captions in Tools and translates the login grid again. Signing in looks the user up
 * by e-mail and password hash, rejects unknown or non-active users, saves the language, records
 * the session and replaces the login grid with a Navigation control. It then sets the current
 * practitioner and makes sure a reminder-mode parameter exists. Logging off puts the login grid
 * back, and a forgotten password is replaced by a random one.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AlleVo;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using PodosatLogManager;
using Podosat7_UIUX.CustomClasses;
using System;
using P7DataCenter.Helpers;
using Podosat7_UIUX.Properties;

namespace Podosat7_UIUX
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            //fenêtre propriétaire des dialogues des modules
            Tools.ParentWindow = this;
        }

        /// <summary>
        /// Any error while filling the lists is logged through ParseError, so the window still
        /// opens.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Entête de la fenêtre
                this.Title = Tools.ProductName + " - v" + Tools.ProductVersion;

                //Initialisation des références dans la page d'accueil
                var languages = PodosatDataProvider.GetAvailableLanguages();
                this.cmbLanguage.ItemsSource = languages;

                //récupérer la dernière langue
                string langKey = LogManager.ReadCurrentLanguage();
                // FR is used when no language was saved; when the value matches an item, the
                // selection change runs cmbLanguage_SelectionChanged, which loads the captions.
                if (!string.IsNullOrEmpty(langKey))
                {
                    this.cmbLanguage.SelectedValue = langKey;
                }
                else
                    this.cmbLanguage.SelectedValue = "FR";

                //liste dynamique des derniers mails saisis
                var lastConnection = PodosatDataProvider.LastSessions();
                this.mail_address.ItemsSource = lastConnection;

                //l'index vaut -1
                this.mail_address.SelectedIndex = -1;

                // The drop-down opens by itself only when at least one earlier session exists.
                if (lastConnection.Count > 0)
                    this.mail_address.IsDropDownOpen = true;
                
            }
            catch(Exception ex)
            {
                LogManager.ParseError(ex, "MainWindowLoaded", true);
            }
        }


        /// <summary>
        /// Gestion du changement de langue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbLanguage_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedItem must be a CustomItem; its Value becomes the current language and the
            // key for loading captions, and a null selection changes nothing.
            if (this.cmbLanguage.SelectedItem != null)
           {
                //Change la langue, et met à jour l'interface
                string strLanguage = (cmbLanguage.SelectedItem as CustomItem).Value;
                Tools.CurrentLanguage = strLanguage;

                //Récupère la clé de traduction
                Tools.CaptionList = PodosatDataProvider.GetCurrentContent(strLanguage);

                //changement de langue
                MultiLanguageHelper.InitialiseUserInterface(grdLogin, "Login");
            }
        }

        /// <summary>
        /// Méthode de connexion à l'application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void connect_Click(object sender, RoutedEventArgs e)
        {
            // Any exception during sign-in is logged through ParseError instead of propagating.
            try
            {
                //message initial
                tbLoginMessage.Text = "";

                // The password is compared as its MD5 hex string, the same form that
                // lost_password_MouseLeftButtonUp stores after a reset.
                var practitioner = PodosatDataProvider.GetUser(mail_address.Text, EncryptHelper.CalculateMD5Hash(password.Password));

                // An unknown e-mail/password pair, and then an account whose status is not active,
                // each stop here with a translated message before anything is saved.
                if (practitioner == null)
                {
                    tbLoginMessage.Text = MultiLanguageHelper.GetCaption(Tools.CaptionList, "message", "user-not-found"); 
                    return;
                }

                //Contrôles
                if (practitioner.Prac_Status != "active")
                {
                    tbLoginMessage.Text = MultiLanguageHelper.GetCaption(Tools.CaptionList, "message", "inactive-user");
                    return;
                }

                //sauvegarder la langue courrante
                LogManager.WriteCurrentLanguage((this.cmbLanguage.SelectedItem as CustomItem).Value);
                //Trace de la session du practitioner
                PodosatDataProvider.TraceSession(mail_address.Text);

                //gestion de l'interface
                this.LayoutRoot.Children.Remove(grdLogin);
                Podosat7_UIUX.Controls.Navigation nav = new Podosat7_UIUX.Controls.Navigation();
                // LogOff is the only way back from the navigation to the login screen.
                nav.LogOff += Navigation_LogOff;
                this.LayoutRoot.Children.Add(nav);
                // CheckParameters reads Tools.CurrentPrat, so it must run after this assignment.
                Tools.CurrentPrat = practitioner;
                CheckParameters();
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "Login", true);
            }
        }

        /// <summary>
        /// Clearing LayoutRoot removes the Navigation control; the same grdLogin instance removed
        /// at sign-in is re-added and made visible.
        /// </summary>
        private void Navigation_LogOff(object sender)
        {
            this.grdLogin.Visibility = Visibility.Visible;
            LayoutRoot.Children.Clear();
            LayoutRoot.Children.Add(grdLogin);
        }

        /// <summary>
        /// Makes sure the practitioner has a reminder-mode parameter: if none exists, one is stored
        /// with the value day-view. Tools.ReminderMod then takes the stored or default value, and
        /// Tools.CurrentPrat must be set.
        /// </summary>
        private void CheckParameters()
        {
            //Paramètres du mode d'affichage
            Parameter parameter = PodosatDataProvider.GetParameter(Tools.CurrentPrat.Prac_ID, "reminder-mode");
            if (parameter == null)
            {
                PodosatDataProvider.InsertOrUpdateParameter(
                    new Parameter
                    {
                        Param_CreatedBy = Tools.CurrentPrat.Prac_ID,
                        Param_CreatedDate = DateTime.Now,
                        Param_ID = Guid.NewGuid().ToString(),
                        Param_Name="reminder-mode",
                        Param_Value="day-view",
                        Param_PractitionerID = Tools.CurrentPrat.Prac_ID,
                        Param_AgencyID=Tools.CurrentPrat.Prac_AgencyID

                    }
                    );
                Tools.ReminderMod = "day-view";
            }
            else
            {
                Tools.ReminderMod = parameter.Param_Value;
            }
        }

        /// <summary>
        /// Pressing Return in the password box signs in as if connect were clicked; passing null
        /// event args works because connect_Click does not read them.
        /// </summary>
        private void password_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.connect_Click(connect, null);
            }
        }

        /// <summary>
        /// Needs a typed e-mail that matches an existing user; otherwise only tbLoginMessage
        /// changes, and a No on the confirmation changes nothing.
        /// </summary>
        private void lost_password_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(mail_address.Text))
            {
                var confirm = MultiLanguageHelper.GetCaption(Tools.CaptionList, "message", "password-reset");
                var userExists = PodosatDataProvider.UserExists(mail_address.Text);
                if (userExists)
                {
                    if (LogManager.TorravexMessageBox(confirm, "Podosat 7", true) == MessageBoxResult.Yes)
                    {
                        //récupère un nouveau mot de passe
                        var randomPassword = Guid.NewGuid().ToString().Substring(0, 8); //8 caractères au hasard
                        //contenu de mail
                        var content = MultiLanguageHelper.GetCaption(Tools.CaptionList, "mail-content", "password-reminder")
                                .Replace("XXXXXXXXX", randomPassword);

                        // The new password is the first 8 characters of a GUID string, i.e. 8 hex
                        // digits, and replaces the XXXXXXXXX marker in the mail text; the
                        // lowercased address is used for both the mail and the update.
                        var subject = MultiLanguageHelper.GetCaption(Tools.CaptionList, "mail-content", "password-reset-subject");

                        //envoi du mail : s'il n'est pas parti, le mot de passe reste inchangé
                        if (MailHelper.SendMail(new MailModel(mail_address.Text.ToLower(), subject, content)) != "ok")
                        {
                            // SendMail must return exactly ok; any other string counts as a
                            // failure.
                            LogManager.ShowErrorMessage();
                            return;
                        }
                        //met à jour le mot de passe
                        PodosatDataProvider.UpdateClientPassword(mail_address.Text.ToLower(),
                            EncryptHelper.CalculateMD5Hash(randomPassword));

                        //msg d'info
                        var message = MultiLanguageHelper.GetCaption(Tools.CaptionList, "message", "password-reset-complete");
                        // Shown only after both the mail and the password update went through.
                        Podosat7_UIUX.CustomClasses.UserMethods.MessageBoxShow(message, "Podosat 7", false);
                    }
                }
                else
                {
                    tbLoginMessage.Text = MultiLanguageHelper.GetCaption(Tools.CaptionList, "message", "mail-not-found");
                }
            }
            else
            {
                tbLoginMessage.Text = MultiLanguageHelper.GetCaption(Tools.CaptionList, "message", "fill-mail-address");
            }
        }
    }
}
