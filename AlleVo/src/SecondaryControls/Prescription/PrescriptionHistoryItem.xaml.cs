/*
 * Shows one past appointment as a summary row. The appointment is fetched by ID when the control
 * is built, and once loaded the row shows a localised "PrescriptionOf" caption with the start date
 * and the number of prescriptions. The remove image takes the row out of its StackPanel, and the
 * open image raises Opened with the row as sender, so the host can read CurrentAppointment.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Prescription
{
    public partial class PrescriptionHistoryItem : UserControl
    {
        public delegate void OpenedEventHandler(object sender);
        public event OpenedEventHandler Opened;

        public Appointment CurrentAppointment { get; set; }
        public PrescriptionHistoryItem(string appointmentID)
        {
            InitializeComponent();
            CurrentAppointment = PodosatDataProvider.GetAppointmentByID(appointmentID);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The date reads day, month, four-digit year, then the time on a 24-hour clock.
            tbInterrogatoryOf.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "PrescriptionOf") + " " + string.Format("{0:dd/MM/yyyy HH:mm}", CurrentAppointment.Appo_StartDate);
            tbSymptomes.Text = PodosatDataProvider.GetPrescriptionCount(CurrentAppointment.Appo_ID) + " " +  PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "prescriptions");
        }

        private void imgRemove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (Parent as StackPanel).Children.Remove(this);
        }

        private void imgOpen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Opened != null) Opened(this);
        }
    }
}
