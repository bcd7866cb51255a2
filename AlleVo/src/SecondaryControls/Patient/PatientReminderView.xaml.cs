/*
 * Shows one reminder as a compact row with an inline edit panel. Loaded copies the reminder into
 * the display fields (tbReminder_Date, txtReminder) and into the edit fields (txtReminder1,
 * dtReminderDate). The edit image opens the panel; Validate copies the edits back into
 * CurrentReminder and the display, and Cancel hides the panel. Changes and deletions reach the
 * data provider only when a patient ID was given; otherwise they affect only the in-memory
 * reminder and the visual tree.
 */
using P7DataCenter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Patient
{
    /// <summary>
    /// Interaction logic for PatientReminderView.xaml
    /// </summary>
    public partial class PatientReminderView : UserControl
    {
        private string patientID;

        #region Public Properties

        /// <summary>
        /// Rappel en cours
        /// </summary>
        public Reminder CurrentReminder { get; set; } 

        #endregion //Public Properties

        #region Constructor

        /// <summary>
        /// Constructeur
        /// </summary>
        public PatientReminderView(Reminder _reminder, string _patientID = null)
        {
            InitializeComponent();
            CurrentReminder = _reminder;
            patientID = _patientID;
        } 

        #endregion //Constructor

        #region Control Events

        /// <summary>
        /// Charge le contrôle
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "PatientReminderView");
            cmbPractitioner.ItemsSource = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            cmbPractitioner.SelectedIndex = 0;

            // The reminder passed to the constructor is used here without a null check, so it must
            // be non-null by the time the control loads.
            if (CurrentReminder.Remi_PractitionerID != null)
            {
                cmbPractitioner.SelectedValue = CurrentReminder.Remi_PractitionerID;
            }

            // A null date formats as an empty string; otherwise the day, month and four-digit year
            // are shown in dd/MM/yyyy order.
            tbReminder_Date.Text = String.Format("{0:dd/MM/yyyy}", CurrentReminder.Remi_Date);
            txtReminder.Text = CurrentReminder.Remi_Message;

            txtReminder1.Text = CurrentReminder.Remi_Message;
            dtReminderDate.SelectedDate = CurrentReminder.Remi_Date;
        }

        /// <summary>
        /// Annule les modifications en cours
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            grdNewReminder.Visibility = Visibility.Collapsed;
            // Cancel does not touch CurrentReminder and leaves the edited values in txtReminder1
            // and dtReminderDate, so they reappear the next time the panel is opened.
            this.Height = 100;
        }

        /// <summary>
        /// Valide les modifications
        /// </summary>
        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            // Same required fields as in the edit control: a date and a non-empty message.
            if (dtReminderDate.SelectedDate.HasValue && txtReminder1.Text.Length > 0)
            {
                CurrentReminder.Remi_Message = txtReminder1.Text;
                CurrentReminder.Remi_Date = dtReminderDate.SelectedDate;

                txtReminder.Text = txtReminder1.Text;
                tbReminder_Date.Text = String.Format("{0:dd/MM/yyyy}", CurrentReminder.Remi_Date);

                // Index 0 means no practitioner and stores null.
                if (cmbPractitioner.SelectedIndex > 0)
                    CurrentReminder.Remi_PractitionerID = (cmbPractitioner.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value;
                else
                    CurrentReminder.Remi_PractitionerID = null;

                grdNewReminder.Visibility = Visibility.Collapsed;
                this.Height = 100;

                // The reminder is saved through AddReminderToPatient, passing the current
                // practitioner's ID along with it.
                if (patientID != null)
                    PodosatDataProvider.AddReminderToPatient(CurrentReminder, patientID, Tools.CurrentPrat.Prac_ID);
            }
            else
            {
                // When validation fails, nothing is copied, the panel stays open, and only the
                // missing fields are highlighted.
                if (!dtReminderDate.SelectedDate.HasValue)
                    dtReminderDate.BorderBrush = Tools.BorderActiveBrush;
                if (txtReminder1.Text.Length == 0)
                    txtReminder1.BorderBrush = Tools.BorderActiveBrush;
            }
        }

        /// <summary>
        /// Modifie le rappel
        /// </summary>
        private void imgEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            grdNewReminder.Visibility = Visibility.Visible;
            // The heights 200 and 100 switch the row between its expanded size, which fits the
            // edit panel, and its compact size.
            this.Height = 200;
        }

        /// <summary>
        /// Supprime le rappel
        /// </summary>
        private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PodosatLogManager.LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                // Without a patient ID the row is only removed from its parent, which must be a
                // Panel.
                if (patientID != null)
                    PodosatDataProvider.DeleteReminder(CurrentReminder.Remi_ID, Tools.CurrentPrat.Prac_ID);
                (Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// praticien change
        /// </summary>
        private void cmbPractitioner_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 clears the practitioner text, matching the no-practitioner meaning used when
            // saving.
            if (cmbPractitioner.SelectedIndex > 0)
                tbPractitioner.Text = (cmbPractitioner.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Display;
            else
                tbPractitioner.Text = "";
        }

        #endregion
    }
}
