/*
 * This user control handles billing for the current appointment: it lists the act catalogue, adds
 * the chosen act with a quantity as a detail line, shows the detail lines with their total,
 * records payments, and keeps one reminder. Every load and save is keyed on
 * Tools.CurrentAppointment.Appo_ID. On load, LoadActes runs first, then LoadActeDetails, which
 * calls FillPayments to list the payments and cap nuAmount at what is still due. CurrentPayment
 * decides whether the payment form inserts or updates, and CurrentReminder does the same for the
 * reminder. Every action rebuilds its panels from the data provider rather than patching them.
 */
using P7DataCenter;
using AlleVo;
using AlleVo.SecondaryControls;
using AlleVo.SecondaryControls.Acte;
using AlleVo.SecondaryControls.Recettes;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace PodosatRecette
{
    public partial class RecetteMain : UserControl
    {
        /// <summary>
        /// Null means the next add creates a new payment. Pl_EditClick sets it to an existing
        /// payment so the next add updates that one. It is set back to null after each save, and
        /// after deleting the payment being edited.
        /// </summary>
        public P7DataCenter.Payments CurrentPayment { get; set; }

        /// <summary>
        /// Loaded from the data provider in UserControl_Loaded. btnSave_Click sets it to a newly
        /// inserted reminder, so a second save updates that reminder instead of inserting another.
        /// </summary>
        public P7DataCenter.Reminder CurrentReminder { get; set; }

        private Double totalPayment = 0;

        public RecetteMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The outcome depends on the date and on CurrentReminder. A date without text shows a
        /// message and saves nothing. With an existing reminder, a date updates it and no date
        /// deletes it. With no reminder, a date inserts a new one and no date does nothing.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (dtReminderDate.SelectedDate.HasValue && txtReminderText.Text.Length == 0)
            {
                LogManager.TorravexMessageBox(P7DataCenter.PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "enterremindertext"), "Podosat 7", false);
            }
            else
            {
                if (CurrentReminder != null)
                {
                    if (dtReminderDate.SelectedDate.HasValue)
                    {
                        CurrentReminder.Remi_Date = dtReminderDate.SelectedDate;
                        CurrentReminder.Remi_Message = txtReminderText.Text;
                        PodosatDataProvider.InsertOrUpdateReminder(CurrentReminder);
                    }
                    else
                    {
                        // The delete is keyed on the reminder id and the current practitioner's
                        // id. The text box is emptied so the form matches the deleted state.
                        PodosatDataProvider.DeleteReminder(CurrentReminder.Remi_ID, Tools.CurrentPrat.Prac_ID);
                        txtReminderText.Text = "";
                    }
                }
                else
                {
                    // insert 
                    if (dtReminderDate.SelectedDate.HasValue)
                    {
                        P7DataCenter.Reminder r = new P7DataCenter.Reminder();
                        // A new reminder gets a fresh GUID string id. It is tied to the current
                        // appointment and patient, and the current practitioner is recorded as
                        // both creator and owner.
                        r.Remi_ID = Guid.NewGuid().ToString();
                        r.Remi_CreatedBy = Tools.CurrentPrat.Prac_ID;
                        r.Remi_CreatedDate = DateTime.Now;
                        r.Remi_Date = dtReminderDate.SelectedDate;
                        r.Remi_Message = txtReminderText.Text;
                        r.Remi_PractitionerID = Tools.CurrentPrat.Prac_ID;
                        r.Remi_AppointmentID = Tools.CurrentAppointment.Appo_ID;
                        r.Remi_PatientID = Tools.CurrentPatient.Pati_ID;
                        PodosatDataProvider.InsertOrUpdateReminder(r);
                        // Keeping the inserted reminder makes the next save take the update or
                        // delete path.
                        CurrentReminder = r;
                    }
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The interface is translated before the lines are built. The "new act" link text is
            // fetched from the captions separately in LoadActes.
            AlleVo.MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "RecetteMain");
            LoadActes();
            // Also lists the payments and sets the nuAmount cap (FillPayments).
            LoadActeDetails();
            // Looks up the reminder by appointment. The date and text fields are filled only when
            // one exists.
            CurrentReminder = PodosatDataProvider.GetReminderOfAppointment(Tools.CurrentAppointment.Appo_ID);
            if (CurrentReminder != null)
            {
                this.dtReminderDate.SelectedDate = CurrentReminder.Remi_Date;
                this.txtReminderText.Text = CurrentReminder.Remi_Message;
            }
            // Keeps reminder text anchored at the top of the text box.
            this.txtReminderText.VerticalContentAlignment = VerticalAlignment.Top;

        }

        /// <summary>
        /// Rebuilds the detail lines from the store on every call. Each line's Deleted event is
        /// wired so that removing a line reloads the list, the total and the payment cap.
        /// </summary>
        private void LoadActeDetails()
        {
            spActeLines.Children.Clear();
            List<ActeDetail> acts = PodosatDataProvider.GetActeDetails(Tools.CurrentAppointment.Appo_ID);
            foreach (ActeDetail ro in acts)
            {
                ActeDetailLine adl = new ActeDetailLine(ro);
                adl.Deleted += new ActeDetailLine.DeletedEventHandler(Adl_Deleted);
                spActeLines.Children.Add(adl);
            }
            // The total is the sum of TTC × quantity. For example, lines of 30.00 × 2 and 15.50 ×
            // 1 give 75.50. An empty list sums to 0, and a line with a null price or quantity adds
            // nothing, because Sum skips null products.
            Decimal? somme = acts.Sum(ro => ro.Acde_TTC * ro.Acde_Quantity);
            txtTotal.Text = String.Format("{0:N2}", somme) + " €";
            // FillPayments sets the cap to what is still due, payments already made deducted.
            FillPayments();
        }

        /// <summary>
        /// Reloads everything that depends on the detail lines, including the payment cap in
        /// FillPayments.
        /// </summary>
        private void Adl_Deleted(object sender)
        {
            LoadActeDetails();
        }

        /// <summary>
        /// Shows each catalogue act as an ActeLine that raises Validated when it is chosen. Hiding
        /// the quantity panel discards any act selected before the reload.
        /// </summary>
        private void LoadActes()
        {
            spActes.Children.Clear();
            List<Acte> actes = P7DataCenter.PodosatDataProvider.GetActeList();
            foreach (Acte act in actes)
            {
                ActeLine al = new ActeLine(act);
                al.Validated += new ActeLine.ValidatedEventHandler(Acte_Validated);
                spActes.Children.Add(al);
            }
            // This clickable link must stay the last child, because Tb_MouseLeftButtonUp inserts
            // new editors at Count - 1, just above it.
            TextBlock tb = new TextBlock();
            tb.Margin = new Thickness(0, 10, 0, 0);
            tb.FontSize = 14;
            tb.FontWeight = FontWeights.SemiBold;
            tb.FontFamily = this.tbActList.FontFamily;
            tb.Foreground = AlleVo.Tools.BorderActiveBrush;
            tb.Cursor = Cursors.Hand;
            tb.MouseLeftButtonUp +=new MouseButtonEventHandler(Tb_MouseLeftButtonUp);
            tb.Text = " + " + P7DataCenter.PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "newacte");
            spActes.Children.Add(tb);
            spQuantity.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the chosen Acte in spQuantity.Tag, where btnSelectActe_Click reads it. The
        /// quantity is reset to 1 for each new choice.
        /// </summary>
        private void Acte_Validated(object sender)
        {
            spQuantity.Visibility = Visibility.Visible;
            spQuantity.Tag = (sender as ActeLine).CurrentActe;
            nuQuantity.Value = 1;
        }

        private void Tb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NewActLine nal = new NewActLine();
            nal.Validated += new NewActLine.ValidatedEventHandler(Nal_Validated);
            // Each click adds another NewActLine just above the link. All of them are removed when
            // LoadActes rebuilds the panel.
            spActes.Children.Insert(spActes.Children.Count - 1, nal);
        }

        private void Nal_Validated(object sender)
        {
            // Reloading the catalogue picks up the new act and drops the editor lines. The details
            // are reloaded as well, which also refreshes payments.
            LoadActes();
            LoadActeDetails();
        }

        private void btnSelectActe_Click(object sender, RoutedEventArgs e)
        {
            // The detail line stores its own price and description, copied from the chosen act at
            // the time it is added, plus the quantity from nuQuantity. It expects Acte_Validated
            // to have set spQuantity.Tag; the button sits in the panel that Acte_Validated makes
            // visible.
            ActeDetail det = new ActeDetail();
            det.Acde_ID = Guid.NewGuid().ToString();
            det.Acde_ActeID = (spQuantity.Tag as Acte).Acte_ID;
            det.Acde_AppointmentID = Tools.CurrentAppointment.Appo_ID;
            det.Acde_CreatedBy = Tools.CurrentPrat.Prac_ID;
            det.Acde_CreatedDate = DateTime.Now;
            det.Acde_Quantity = Convert.ToInt32(nuQuantity.Value);
            det.Acde_TTC = (spQuantity.Tag as Acte).Acte_TTC;
            det.Acde_LineDescription = (spQuantity.Tag as Acte).Acte_Description;
            PodosatDataProvider.InsertActeDetail(det);
            spQuantity.Visibility = Visibility.Collapsed;
            LoadActeDetails();
        }

        /// <summary>
        /// A payment is saved only when a method is chosen and the amount is above 0; otherwise a
        /// message asks for a payment type. A check also needs a check number.
        /// </summary>
        private void btnAddPayment_Click(object sender, RoutedEventArgs e)
        {
            if ((rbCash.Checked || rbCb.Checked || rbTransfer.Checked || rbCheck.Checked) && nuAmount.Value != null && nuAmount.Value > 0)
            {
                if (rbCheck.Checked && string.IsNullOrEmpty(txtCheckNumber.Text))
                {
                    LogManager.TorravexMessageBox(P7DataCenter.PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "enterchecknumber"), "Podosat 7", false);
                    return;
                }
                // A new payment gets the appointment and the current time. An edited payment keeps
                // its original date.
                if (CurrentPayment == null)
                {
                    CurrentPayment = new Payments();
                    CurrentPayment.Paym_AppointmentID = Tools.CurrentAppointment.Appo_ID;
                    CurrentPayment.Paym_Date = DateTime.Now;
                }
                if (rbCash.Checked)
                    CurrentPayment.Paym_Method = "cash";
                else if (rbCb.Checked)
                    CurrentPayment.Paym_Method = "bankcard";
                else if (rbTransfer.Checked)
                    CurrentPayment.Paym_Method = "transfer";
                else if (rbCheck.Checked)
                    CurrentPayment.Paym_Method = "check";
                CurrentPayment.Paym_Status = "paid";
                if (rbCheck.Checked)
                    CurrentPayment.Paym_CheckNumber = txtCheckNumber.Text;
                else
                    CurrentPayment.Paym_CheckNumber = null;
                if (nuAmount.Value != null && nuAmount.Value > 0)
                    CurrentPayment.Paym_Amount = Convert.ToDecimal(nuAmount.Value);
                else
                    CurrentPayment.Paym_Amount = null;
                CurrentPayment.Paym_AppointmentID = Tools.CurrentAppointment.Appo_ID;

                // A null Paym_ID marks a payment not yet stored. It gets a GUID string id and is
                // inserted; a payment loaded for editing already has an id and is updated.
                if (CurrentPayment.Paym_ID == null)
                {
                    CurrentPayment.Paym_ID = Guid.NewGuid().ToString();
                    PodosatDataProvider.InsertPayment(CurrentPayment);
                }
                else
                {
                    PodosatDataProvider.UpdatePayment(CurrentPayment);
                }
                // After saving, the list and cap are refreshed and the form is cleared.
                // CurrentPayment is set to null so the next add starts a new payment.
                FillPayments();
                rbCash.Checked = rbCb.Checked = rbCheck.Checked = rbTransfer.Checked = false;
                txtCheckNumber.Text = "";
                nuAmount.Value = 0;
                CurrentPayment = null;
            }
            else
            {
                LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "messages", "choosepaymenttype"), "Podosat 7", false);
            }
        }

        private void FillPayments()
        {
            // The total is reset first so repeated calls do not add up earlier sums.
            totalPayment = 0;
            spPayments.Children.Clear();
            List<Payments> pays = PodosatDataProvider.GetPaymentsOfAppointment(Tools.CurrentAppointment.Appo_ID);
            foreach (Payments p in pays)
            {
                PaymentLine pl = new PaymentLine(p);
                pl.DeleteClick += new PaymentLine.DeleteClickEventHandler(Pl_DeleteClick);
                pl.EditClick += new PaymentLine.EditClickEventHandler(Pl_EditClick);
                spPayments.Children.Add(pl);
                totalPayment += Convert.ToDouble(p.Paym_Amount);
            }
            List<ActeDetail> acts = PodosatDataProvider.GetActeDetails(Tools.CurrentAppointment.Appo_ID);
            Double somme = Convert.ToDouble(acts.Sum(ro => ro.Acde_TTC * ro.Acde_Quantity));
            // The cap is the amount still due, converted to an integer and raised by 1. For
            // example, 75.50 due minus 30 paid leaves 45.5; Convert.ToInt32 rounds this half to
            // even, giving 46, so the cap is 47.
            this.nuAmount.Maximum = Convert.ToInt32(somme - totalPayment) + 1;
        }

        /// <summary>
        /// Loads a listed payment into the form for editing. The radio button is picked by the
        /// stored method string; an unknown method leaves none checked.
        /// </summary>
        private void Pl_EditClick(object sender)
        {
            CurrentPayment = (sender as PaymentLine).CurrentPayment;
            if (CurrentPayment != null)
            {
                rbCash.Checked = rbCb.Checked = rbTransfer.Checked = rbCheck.Checked = false;
                txtCheckNumber.Text = "";
                if (CurrentPayment.Paym_Method == "cash")
                    rbCash.Checked = true;
                else if (CurrentPayment.Paym_Method == "bankcard")
                    rbCb.Checked = true;
                else if (CurrentPayment.Paym_Method == "check")
                {
                    rbCheck.Checked = true;
                    txtCheckNumber.Text = CurrentPayment.Paym_CheckNumber;
                }
                else if (CurrentPayment.Paym_Method == "transfer")
                    rbTransfer.Checked = true;
                // The payment being edited is already counted as paid, so the cap can fall below
                // its amount. For example, with 75.50 due and 75.50 paid the cap is 1; editing the
                // 75.50 payment raises it to Convert.ToInt32(76.50) = 76.
                if (nuAmount.Maximum < CurrentPayment.Paym_Amount)
                {
                    nuAmount.Maximum = Convert.ToInt32(CurrentPayment.Paym_Amount + 1);
                }
                nuAmount.Value = Convert.ToDouble(CurrentPayment.Paym_Amount);
                if (!string.IsNullOrEmpty(CurrentPayment.Paym_CheckNumber))
                    txtCheckNumber.Text = CurrentPayment.Paym_CheckNumber;
            }
        }

        private void Pl_DeleteClick(object sender)
        {
            // Nothing is deleted unless the confirmation returns Yes.
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                // The list and the amount cap are rebuilt only when the delete succeeds. A deleted
                // payment that was being edited also clears the form, so it is not updated later.
                if (PodosatDataProvider.DeletePayment((sender as PaymentLine).CurrentPayment.Paym_ID))
                {
                    if (CurrentPayment != null && CurrentPayment.Paym_ID == (sender as PaymentLine).CurrentPayment.Paym_ID)
                    {
                        rbCash.Checked = rbCb.Checked = rbCheck.Checked = rbTransfer.Checked = false;
                        txtCheckNumber.Text = "";
                        nuAmount.Value = 0;
                        CurrentPayment = null;
                    }
                    FillPayments();
                }
            }
        }
    }
}
