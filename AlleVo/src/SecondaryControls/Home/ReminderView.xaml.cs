/*
 * Builds a reminder card from a ReminderVM. Ticking the box writes completion to
 * PodosatDataProvider at once, with the current practitioner, and dims the card. Editing is left
 * to the host, which is notified through EditClicked.
 */
using P7DataCenter;
using P7DataCenter.CustomClasses;
using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Home
{
    /// <summary>
    /// Rappel sur l'accueil : date, patient, message, praticien et dernière consultation ;
    /// la case le marque terminé, le bouton demande sa modification à l'hôte.
    /// </summary>
    public partial class ReminderView : UserControl
    {
        public delegate void EditClickedEventHandler(object sender);
        public event EditClickedEventHandler EditClicked;

        public ReminderVM CurrentReminder { get; set; }

        public ReminderView(ReminderVM _reminder)
        {
            InitializeComponent();
            CurrentReminder = _reminder;
            tbReminderDate.Text = string.Format("{0:dd/MM/yyyy}", _reminder.Remi_Date);
            tbPatientName.Text = _reminder.PatientName;
            tbMessage.Text = _reminder.Remi_Message;
            // The separator appears only when both parts exist: name and date give "name • date",
            // a date alone gives just the date, and a name alone gives just the name.
            tbDetails.Text = _reminder.PractitionerName
                + (_reminder.LastAppointmentDate.HasValue ? (string.IsNullOrEmpty(_reminder.PractitionerName) ? "" : " • ") + string.Format("{0:dd/MM/yyyy}", _reminder.LastAppointmentDate) : "");
            // A null Remi_Completed counts as not completed.
            chkCompleted.IsChecked = _reminder.Remi_Completed == true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "ReminderView");
        }

        private void btnEditReminder_Click(object sender, RoutedEventArgs e)
        {
            if (EditClicked != null)
                EditClicked(this);
        }

        private void chkCompleted_Click(object sender, RoutedEventArgs e)
        {
            bool completed = chkCompleted.IsChecked == true;
            PodosatDataProvider.CompleteReminder(CurrentReminder.Remi_ID, completed, Tools.CurrentPrat.Prac_ID);
            // An uncompleted reminder is kept as null rather than false, which the constructor
            // also reads as unchecked.
            CurrentReminder.Remi_Completed = completed ? (bool?)true : null;
            // Half opacity marks the reminder done; 1 restores it.
            Opacity = completed ? 0.5 : 1;
        }
    }
}
