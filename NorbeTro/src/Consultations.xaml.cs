/*
 * Lets the user list, edit, create and clone appointments for the current patient, then save and
 * optionally navigate away. The grid's selection drives the form: picking a row loads the stored
 * appointment into the fields and into CurrentAppointment, and SaveAppointment writes the fields
 * back, inserting when CurrentAppointment is null and updating otherwise. CurrentAppointment is
 * the shared state that decides insert versus update, so New, Cancel, Clone and LoadAppointments
 * all set it to null. The three save buttons share SaveAppointment and differ only in what they do
 * after a success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using P7DataCenter.Filters;
using AlleVo;
using PodosatLogManager;
using Telerik.Windows.Controls;

namespace NorbeTro
{
    /// <summary>
    /// Interaction logic for Consultations.xaml
    /// </summary>
    public partial class Consultations : UserControl
    {
        /// <summary>
        /// Null means the next save inserts a new appointment; otherwise it is the loaded record
        /// that the next save updates.
        /// </summary>
        public Appointment CurrentAppointment{ get; set; }

        public Consultations()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitialiseControls();
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "Consultations");
            // Defaults to the current date and time only when no appointment was set before the
            // control loaded.
            if (CurrentAppointment==null)
            {
                dtAppointmentDate.SelectedDate = DateTime.Now;
                rtiTime.SelectedValue = DateTime.Now;
            }
        }

        /// <summary>
        /// Fills the room and status combos from localized captions, and the practitioner and
        /// reason combos from the data provider for the current practitioner's agency and language;
        /// a failure is logged under InitialiseConsultations and the steps after it do not run.
        /// </summary>
        public void InitialiseControls()
        {
            try
            {
                MultiLanguageHelper.FillCombobox(cmbSalle, "Appo_Room", "none", true);
                MultiLanguageHelper.FillCombobox(cmbStatus, "Appo_Status", "new", true);
                cmbPractitioner.ItemsSource = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
                // Index 0 counts as no choice elsewhere: the reason handler ignores it and
                // SaveAppointment refuses to save with it.
                cmbPractitioner.SelectedIndex = 0;
                cmbMotif.ItemsSource = PodosatDataProvider.GetAppointmentTypes(Tools.CurrentLanguage);
                cmbMotif.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "InitialiseConsultations", true);
            }
        }


        private void cmbMotif_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbMotif.SelectedIndex>0)
            {
                // The reason's Tag holds a duration; when it parses as an integer it replaces the
                // duration field, otherwise the field keeps its value, so a tag of "30" sets 30
                // and an empty tag changes nothing.
                string strDuration = (cmbMotif.SelectedItem as CustomItem).Tag;
                // TryParse overwrites this 5 in every case, so it never reaches the field.
                int duration = 5;
                if (int.TryParse(strDuration,out duration))
                    nuDuration.Value = duration;
            }
        }

        private void grdAppointments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing first means a deselected grid (index -1) leaves a blank form with Clone
                // hidden; CurrentAppointment is not reset here, so callers that deselect null it
                // themselves.
                ClearScreen();
                if (grdAppointments.SelectedItem!=null)
                {
                    // The full record is re-read by id rather than taken from the grid row, and
                    // its view form goes to Tools.CurrentAppointment.
                    CurrentAppointment = PodosatDataProvider.GetAppointmentByID((grdAppointments.SelectedItem as AppointmentVM).Appo_ID);
                    Tools.CurrentAppointment = PodosatDataProvider.GetVAppointmentByID(CurrentAppointment.Appo_ID);
                    dtAppointmentDate.SelectedDate = CurrentAppointment.Appo_StartDate;
                    rtiTime.SelectedValue = CurrentAppointment.Appo_StartDate;
                    txtComment.Text = CurrentAppointment.Appo_Subject;
                    cmbMotif.SelectedValue = CurrentAppointment.Appo_TypeID;
                    cmbPractitioner.SelectedValue = CurrentAppointment.Appo_PracticionnerID;
                    // Duration is set after the reason because selecting the reason runs
                    // cmbMotif_SelectionChanged, which overwrites the duration with the reason's
                    // default; the stored value, or 15 when none, must win.
                    if(CurrentAppointment.Appo_Duration!=null)
                        nuDuration.Value = CurrentAppointment.Appo_Duration;
                    else
                        nuDuration.Value=15;
                    // An empty room or status falls back to the first entry.
                    if (!string.IsNullOrEmpty(CurrentAppointment.Appo_Room))
                        cmbSalle.SelectedValue = CurrentAppointment.Appo_Room;
                    else
                        cmbSalle.SelectedIndex = 0;
                    if (!string.IsNullOrEmpty(CurrentAppointment.Appo_Status))
                        cmbStatus.SelectedValue = CurrentAppointment.Appo_Status;
                    else
                        cmbStatus.SelectedIndex = 0;
                    btnCloneAppointment.Visibility = Visibility.Visible;
                    btnNewAppointment.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "SelectAppointment", true);
            }

        }

        /// <summary>
        /// clear fields
        /// </summary>
        void ClearScreen()
        {
            // Resets every field to its default, but leaves CurrentAppointment and the New button
            // untouched.
            dtAppointmentDate.SelectedDate = DateTime.Now;
            rtiTime.SelectedValue = DateTime.Now;
            txtComment.Text = "";
            cmbMotif.SelectedIndex = 0;
            cmbSalle.SelectedIndex = 0;
            cmbStatus.SelectedValue = "new";
            cmbPractitioner.SelectedIndex = 0;
            nuDuration.Value=15;
            btnCloneAppointment.Visibility = Visibility.Collapsed;
        }

        public void LoadAppointments(string patientID)
        {
            // The tab loaded for a patient starts with no appointment, so another patient's is never saved over.
            CurrentAppointment = null;
            try
            {
                AppointmentFilter filter = new AppointmentFilter() { PatientId = patientID, Language = Tools.CurrentLanguage };
                grdAppointments.ItemsSource = PodosatDataProvider.GetAppointments(filter);
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "LoadAppointments", true);
            }
        }

        /// <summary>
        /// Drops the loaded appointment and deselects the grid, so the form is blank and the next
        /// save inserts.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CurrentAppointment = null;
            ClearScreen();//ClearFields
            grdAppointments.SelectedIndex = -1;
        }

        private void btnStartConsultation_Click(object sender, RoutedEventArgs e)
        {
            // SaveAppointment returns "success" or a text meant for the user, so any other value
            // is shown as is.
            string saveStatus = SaveAppointment();
            if(saveStatus=="success")
            {
                PatientsMain patientMain = Tools.MainWindow as PatientsMain;
                patientMain.Navigate("consultation");
            }
            else
                LogManager.TorravexMessageBox(saveStatus,Tools.ProductName, false);
        }

        /// <summary>
        /// Returns "success", the provider's status after a failed save, a localized empty-fields
        /// message when validation fails, or "error" after logging an exception.
        /// </summary>
        private string SaveAppointment()
        {
            try
            {
                // Date, time, a reason and a practitioner past index 0 are required; room, status,
                // comment and duration are not.
                if (dtAppointmentDate.SelectedDate != null && rtiTime.SelectedValue != null && cmbMotif.SelectedIndex > 0 && cmbPractitioner.SelectedIndex > 0)
                {
                    // Captured before the new record is created, so the failure branch knows
                    // whether to drop it.
                    bool isNew = CurrentAppointment == null;
                    if (CurrentAppointment == null)
                    {
                        //new
                        CurrentAppointment = new Appointment();
                        // Creation fields are set only for a new record, with a fresh GUID and the
                        // current patient; updates keep the original creator.
                        CurrentAppointment.Appo_ID = Guid.NewGuid().ToString();
                        CurrentAppointment.Appo_CreatedBy = Tools.CurrentPrat.Prac_ID;
                        CurrentAppointment.Appo_CreatedDate = DateTime.Now;
                        CurrentAppointment.Appo_PatientID = Tools.CurrentPatient.Pati_ID;
                    }
                    //update
                    CurrentAppointment.Appo_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                    CurrentAppointment.Appo_UpdatedDate = DateTime.Now;
                    // Only the date part of the picker is kept and the picked hours and minutes
                    // are added, so seconds are dropped: a time of 14:35:20 gives a start at 14:35
                    // on that date.
                    CurrentAppointment.Appo_StartDate = dtAppointmentDate.SelectedDate.Value.Date.AddHours(rtiTime.SelectedTime.Value.Hours).AddMinutes(rtiTime.SelectedTime.Value.Minutes);
                    CurrentAppointment.Appo_Duration = Convert.ToInt32(nuDuration.Value);
                    CurrentAppointment.Appo_Subject = txtComment.Text;
                    CurrentAppointment.Appo_TypeID = (cmbMotif.SelectedItem as CustomItem).Value;
                    CurrentAppointment.Appo_PracticionnerID=(cmbPractitioner.SelectedItem as CustomItem).Value;
                    // With no room or status selected, null is stored rather than an empty code.
                    if (cmbSalle.SelectedItem != null)
                        CurrentAppointment.Appo_Room = (cmbSalle.SelectedItem as CaptionVM).Code;
                    else
                        CurrentAppointment.Appo_Room = null;
                    if (cmbStatus.SelectedItem != null)
                        CurrentAppointment.Appo_Status = (cmbStatus.SelectedItem as CaptionVM).Code;
                    else
                        CurrentAppointment.Appo_Status = null;

                    //save
                    string status=PodosatDataProvider.SaveAppointment(CurrentAppointment,Tools.CurrentLanguage);
                    if(status=="success")
                    {
                        //reload data
                        CurrentAppointment = PodosatDataProvider.GetAppointmentByID(CurrentAppointment.Appo_ID);
                        // The view form is refreshed too, so Tools.CurrentAppointment matches what
                        // was just stored.
                        Tools.CurrentAppointment = PodosatDataProvider.GetVAppointmentByID(CurrentAppointment.Appo_ID);
                        return status;
                    }
                    else
                    {
                        // After a failed save a new appointment is cleared, so pressing save again
                        // inserts it with a new id; an edited one is kept, so the next save updates it.
                        if (isNew)
                            CurrentAppointment = null;
                        return status;
                    }
                }
                else
                {
                    // All four required controls are highlighted at once, whichever of them is
                    // actually empty.
                    dtAppointmentDate.BorderBrush = brdTime.BorderBrush = cmbMotif.BorderBrush = cmbPractitioner.BorderBrush = Tools.BorderActiveBrush;
                    return PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage,"message","empty-fields");
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "SaveAppointment", true);
                return "error";
            }
        }

        /// <summary>
        /// Same save as btnStartConsultation_Click, but goes to the home view on success.
        /// </summary>
        private void btnSaveAndGoHome_Click(object sender, RoutedEventArgs e)
        {
            string saveStatus=SaveAppointment();
            if (saveStatus == "success")
            {
                PatientsMain patientMain = Tools.MainWindow as PatientsMain;
                patientMain.Navigate("home");
            }
            else
                LogManager.TorravexMessageBox(saveStatus, Tools.ProductName,false);

        }

        private void btnNewAppointment_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Cancel, this also hides the New and Clone buttons; they reappear when a grid
            // row is selected.
            CurrentAppointment = null;
            ClearScreen();//clear Fields
            grdAppointments.SelectedIndex = -1;//disable grid selection
            dtAppointmentDate.SelectedDate = DateTime.Now;
            rtiTime.SelectedValue = DateTime.Now;
            btnNewAppointment.Visibility = Visibility.Collapsed;
            btnCloneAppointment.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps the fields of the selected appointment; the next save stores them as a new one.
        /// </summary>
        private void btnCloneAppointment_Click(object sender, RoutedEventArgs e)
        {
            // Only the reference is cleared, so the fields and grid row stay as they are and
            // SaveAppointment then creates a record with a new id, creator and the current
            // patient.
            CurrentAppointment = null;
            btnCloneAppointment.Visibility = Visibility.Collapsed;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string saveStatus=SaveAppointment();
            if (saveStatus == "success")
            {
                // The grid is reloaded, the form reset, and the first row selected, which through
                // grdAppointments_SelectionChanged loads that row and shows Clone and New again.
                LoadAppointments(Tools.CurrentPatient.Pati_ID);//refresh grid
                btnNewAppointment_Click(btnNewAppointment, null);//clear screen
                grdAppointments.SelectedIndex = 0;//select first item
            }
            else
                LogManager.TorravexMessageBox(saveStatus,Tools.ProductName,false);
        }
    }
}
