/*
 * Shows one appointment read-only, loaded as a VAppointment, and fills its labels when the control
 * loads. Edit only raises EditClicked, so the host must open the editor. Delete asks for
 * confirmation, then sends DeleteAppointment a new Appointment carrying only the ID, the update
 * fields and the deleted flag. It then removes the control from its parent Grid and raises
 * RefreshNeeded.
 */
using P7DataCenter;
using PodosatLogManager;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Agenda
{
    public partial class ucAppointmentView : UserControl
    {

        /// <summary>
        /// With an empty appoID, CurrentAppointment stays null, and Loaded neither translates the
        /// layout nor fills any label.
        /// </summary>
        public ucAppointmentView(string appoID)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(appoID))
            {
                CurrentAppointment = PodosatDataProvider.GetVAppointmentByID(appoID);
            }
        }

        public delegate void EditClickedEventHandler(object sender);
        public event EditClickedEventHandler EditClicked;

        public delegate void RefreshNeededEventHandler(object sender);
        public event RefreshNeededEventHandler RefreshNeeded;

        public VAppointment CurrentAppointment
        {
            get;
            set;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (EditClicked != null) EditClicked(this);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                // Only the ID, update fields and deleted flag are set; the rest of the record is
                // not copied into this object.
                var appo = new Appointment();
                appo.Appo_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                appo.Appo_UpdatedDate = DateTime.Now;
                appo.Appo_Deleted = true;
                appo.Appo_ID = CurrentAppointment.Appo_ID;
                PodosatDataProvider.DeleteAppointment(appo, Tools.CurrentLanguage);

                (Parent as Grid).Children.Remove(this);
                if (RefreshNeeded != null) RefreshNeeded(this);
            }
        }

        private void imgCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (Parent as Grid).Children.Remove(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (CurrentAppointment != null)
            {
                // The names come from the patient record, while the phone and practitioner come
                // from the VAppointment itself.
                var patient = PodosatDataProvider.GetPatientByID(CurrentAppointment.Appo_PatientID);
                MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "ucAppointmentView");
                lblMotif.Text = CurrentAppointment.Appo_Motif;
                // The date uses a fixed day/month/year pattern and the hour uses a 24-hour HH:mm
                // format, whatever the culture; the duration is shown as a whole number without
                // padding.
                lblDate.Text = string.Format("{0:dd/MM/yyyy}", CurrentAppointment.Appo_StartDate);
                lblDuration.Text = string.Format("{0:d0}", CurrentAppointment.Appo_Duration);
                lblHour.Text = string.Format("{0:HH:mm}", CurrentAppointment.Appo_StartDate);
                lblPatientFirstName.Text = patient.Pati_FirstName;
                lblPatientLastName.Text = patient.Pati_LastName;
                lblPhone.Text = CurrentAppointment.PatientPhone;
                lblPractitioner.Text = CurrentAppointment.Prac_FullName;
                lblRoom.Text = CurrentAppointment.Appo_Room;
                lblStatus.Text = CurrentAppointment.Appo_Status;
                txtComment.Text = CurrentAppointment.Appo_Subject;
            }
        }
    }
}
