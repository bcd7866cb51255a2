using AlleVo.SecondaryControls.Patient;
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Home
{
    /// <summary>
    /// Création (null) ou modification d'un rappel depuis l'accueil, dans la fenêtre popup de ucHome.
    /// La date, le message et le praticien viennent de PatientReminderEdit ; le patient est choisi ici,
    /// car l'accueil ne liste que les rappels liés à un patient.
    /// </summary>
    public partial class HomeReminderEdit : UserControl
    {
        public delegate void RefreshNeededEventHandler(object sender);
        public event RefreshNeededEventHandler RefreshNeeded;

        private PatientReminderEdit reminderEdit;

        public HomeReminderEdit(string reminderID)
        {
            InitializeComponent();
            reminderEdit = new PatientReminderEdit(reminderID);
            brdReminder.Child = reminderEdit;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "HomeReminderEdit");
            cmbPatient.ItemsSource = PodosatDataProvider.GetAllPatients();
            if (reminderEdit.CurrentReminder != null)
                cmbPatient.SelectedValue = reminderEdit.CurrentReminder.Remi_PatientID;
        }

        private void btnSaveReminder_Click(object sender, RoutedEventArgs e)
        {
            bool hasPatient = cmbPatient.SelectedValue != null;
            if (!hasPatient)
                cmbPatient.BorderBrush = Tools.BorderActiveBrush;
            if (reminderEdit.CanSaveReminder() && hasPatient)
            {
                reminderEdit.CurrentReminder.Remi_PatientID = cmbPatient.SelectedValue.ToString();
                PodosatDataProvider.InsertOrUpdateReminder(reminderEdit.CurrentReminder);
                ClosePopup();
                if (RefreshNeeded != null)
                    RefreshNeeded(this);
            }
        }

        private void btnCancelReminder_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// Ferme la popup hôte : la bordure qui contient ce contrôle et la grille qui la contient.
        /// </summary>
        private void ClosePopup()
        {
            Border host = Parent as Border;
            if (host == null)
                return;
            host.Child = null;
            if (host.Parent is UIElement)
                (host.Parent as UIElement).Visibility = Visibility.Collapsed;
        }
    }
}
