/*
 * Edits a single reminder: either an existing one, loaded by its ID, or a new one. Loaded fills
 * the practitioner list and, for an existing reminder, sets the practitioner, message and date.
 * The caller then calls CanSaveReminder. With valid input it copies the fields into
 * CurrentReminder, creating the reminder if needed; otherwise it marks the missing fields. The
 * caller reads CurrentReminder afterwards.
 */
using P7DataCenter;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Patient
{
    /// <summary>
    /// Interaction logic for PatientReminderEdit.xaml
    /// </summary>
    public partial class PatientReminderEdit : UserControl
    {
        #region Public Properties

        /// <summary>
        /// Message du rappel
        /// </summary>
        public string Message
        {
            get
            {
                // Read directly from the control, so it reflects unsaved edits rather than
                // CurrentReminder.
                return txtReminder.Text;
            }
        }

        /// <summary>
        /// Date du rappel
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return dtReminderDate.SelectedDate;
            }
        }

        /// <summary>
        /// Rappel en cours
        /// </summary>
        public Reminder CurrentReminder { get; set; }

        #endregion //Public Properties

        #region Constructor

        /// <summary>
        /// Constructeur
        /// </summary>
        public PatientReminderEdit(string _reminderID)
        {
            InitializeComponent();

            // A null or empty ID leaves CurrentReminder null, which CanSaveReminder later treats
            // as a new reminder.
            if (!String.IsNullOrEmpty(_reminderID))
            {
                CurrentReminder = PodosatDataProvider.GetReminder(_reminderID);
            }
        }

        #endregion //Constructor

        #region Control Events

        /// <summary>
        /// Charge le contrôle
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cmbPractitioner.ItemsSource = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            // Index 0 is the default choice; CanSaveReminder treats index 0 as no practitioner and
            // stores null.
            cmbPractitioner.SelectedIndex = 0;

            if (CurrentReminder != null)
            {
                // Selects the entry whose value matches the stored ID, according to the combo's
                // SelectedValuePath. With no ID, the first entry stays selected.
                if (CurrentReminder.Remi_PractitionerID != null)
                    cmbPractitioner.SelectedValue = CurrentReminder.Remi_PractitionerID;

                txtReminder.Text = CurrentReminder.Remi_Message;
                dtReminderDate.SelectedDate = CurrentReminder.Remi_Date;
            }
        }

        #endregion //Control Events

        #region Public Functions

        /// <summary>
        /// Indique les champs en erreur
        /// </summary>
        public void ShowRequired()
        {
            if (!dtReminderDate.SelectedDate.HasValue)
                dtReminderDate.BorderBrush = Tools.BorderActiveBrush;
            if (txtReminder.Text.Length == 0)
                txtReminder.BorderBrush = Tools.BorderActiveBrush;
        }

        /// <summary>
        /// renvoi true si tous les champs requis sont remplis
        /// </summary>
        /// <returns></returns>
        public bool CanSaveReminder()
        {
            if (dtReminderDate.SelectedDate.HasValue && txtReminder.Text.Length > 0)
            {
                // A new reminder gets a fresh GUID and creation stamps. Because CurrentReminder is
                // assigned here, a second successful call takes the update branch and stamps
                // UpdatedBy and UpdatedDate on the same object.
                if (CurrentReminder == null)
                {
                    CurrentReminder = new Reminder();
                    CurrentReminder.Remi_ID = Guid.NewGuid().ToString();
                    CurrentReminder.Remi_CreatedBy = Tools.CurrentPrat.Prac_ID;
                    CurrentReminder.Remi_CreatedDate = DateTime.Now;
                }
                else
                {
                    CurrentReminder.Remi_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                    CurrentReminder.Remi_UpdatedDate = DateTime.Now;
                }

                if(cmbPractitioner.SelectedIndex > 0)
                    CurrentReminder.Remi_PractitionerID = (cmbPractitioner.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value;
                else
                    CurrentReminder.Remi_PractitionerID = null;

                // Date and message are overwritten on both the create and the update path, so
                // CurrentReminder always ends up holding what the controls show.
                CurrentReminder.Remi_Date = dtReminderDate.SelectedDate;
                CurrentReminder.Remi_Message = txtReminder.Text;

                return true;
            }
            else
            {
                // Both the date and the message are required; only the missing ones get the active
                // brush, and CurrentReminder is left untouched.
                ShowRequired();
                return false;
            }
        }

        #endregion //Public Functions
    }
}
