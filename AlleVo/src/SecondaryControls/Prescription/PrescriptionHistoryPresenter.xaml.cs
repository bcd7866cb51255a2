/*
 * Lists the prescriptions of one past appointment and lets them be copied into the appointment
 * being worked on. The appointment is fetched by ID at construction. On load, the control sets a
 * header caption with the start date and adds one PrescriptionCopyItemPresenter per prescription.
 * Refresh requests from these items, and the clone action, are passed up through NeedsRefresh with
 * this presenter as sender, so the host can rebuild its view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using P7DataCenter;

namespace AlleVo.SecondaryControls.Prescription
{
    public partial class PrescriptionHistoryPresenter : UserControl
    {
        public delegate void NeedsRefreshEventHandler(object sender);
        public event NeedsRefreshEventHandler NeedsRefresh;

        public Appointment CurrentAppointment { get; set; }
        public PrescriptionHistoryPresenter(string appoID)
        {
            InitializeComponent();
            CurrentAppointment = PodosatDataProvider.GetAppointmentByID(appoID);
        }

        private void imgRemove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (Parent as StackPanel).Children.Remove(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbPrescriptionOf.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "PrescriptionOf") + " " + string.Format("{0:dd/MM/yyyy HH:mm}", CurrentAppointment.Appo_StartDate);
            // One copy item is made per prescription of this past appointment; an appointment with
            // none leaves spItems empty. A second load starts again from an empty list.
            spItems.Children.Clear();
            var prescriptions = PodosatDataProvider.GetPrescriptionsOfAppointment(CurrentAppointment.Appo_ID);
            foreach (Prescriptions prescription in prescriptions)
            {
                PrescriptionCopyItemPresenter cip = new PrescriptionCopyItemPresenter(prescription);
                // Each item's refresh request is raised again from this presenter, so the host
                // listens to one source.
                cip.NeedsRefresh += Cip_NeedsRefresh;
                spItems.Children.Add(cip);
            }
        }

        private void Cip_NeedsRefresh(object sender)
        {
            if(NeedsRefresh != null) NeedsRefresh(this);
        }

        private void imgClone_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Copies this appointment's prescriptions into Tools.CurrentAppointment under the
            // current practitioner, then asks the host to refresh so the copies appear.
            PodosatDataProvider.ClonePrescriptions(CurrentAppointment.Appo_ID,Tools.CurrentAppointment.Appo_ID,Tools.CurrentPrat.Prac_ID);
            if (NeedsRefresh != null) NeedsRefresh(this);
        }
    }
}
