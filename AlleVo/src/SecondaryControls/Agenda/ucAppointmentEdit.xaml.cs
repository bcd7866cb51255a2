/*
 * Edits an existing appointment, or fills in a new one from a start time and optional motif, room
 * and practitioner IDs. On load, InitialiseControls sets the combobox sources and default
 * selections first, and then values from the appointment or from the given IDs override them. The
 * patient box searches as the user types: KeyDown stops a one-second DispatcherTimer and KeyUp
 * restarts it, so its tick runs StartSearch only after a pause in typing. Saving checks the
 * required fields, creates or updates CurrentAppointment, stores it and returns a result code,
 * which the save button turns into RefreshNeeded or a message.
 */
using P7DataCenter;
using P7DataCenter.CustomClasses;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace AlleVo.SecondaryControls.Agenda
{
    public partial class ucAppointmentEdit : UserControl
    {
        /// <summary>
        /// One-second delay before a patient search. KeyUp starts it; it stops on KeyDown, on an
        /// exact match, on text of two characters or fewer, and on its own tick.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Results of the last patient search. KeyUp looks here for an exact Display match before
        /// starting another search. It starts empty.
        /// </summary>
        List<PatientVM> patientSource = new List<PatientVM>();
        /// <summary>
        /// roomID, motifID and practitionerID are set only for a new appointment, and
        /// UserControl_Loaded applies each one only when it is non-empty.
        /// </summary>
        private string roomID;
        private string motifID;
        private string practitionerID;

        /// <summary>
        /// A non-empty appoID loads that appointment. Otherwise start is required, and its seconds
        /// are dropped, so 09:30:45 becomes 09:30.
        /// </summary>
        public ucAppointmentEdit(string appoID, DateTime? start, string _motifID = null, string _roomID = null, string _pracID = null)
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "Consultations");
            if (!String.IsNullOrEmpty(appoID))
            {
                CurrentAppointment = PodosatDataProvider.GetAppointmentByID(appoID);
            }
            else
            {
                dtAppointmentDate.SelectedDate = start.Value.Date;
                rtiTime.SelectedTime = new TimeSpan(start.Value.Hour, start.Value.Minute, 0);
                motifID = _motifID;
                roomID = _roomID;
                practitionerID = _pracID;
            }
            // The timer is created stopped; only CmbPatient_KeyUp starts it.
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Work is queued at Background priority, which is below input priority, so pending
        /// keystrokes are handled before the search. Stopping the timer first makes each pause
        /// trigger at most one search.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                timer.Stop();
                prgWait.Visibility = Visibility.Hidden;
                StartSearch();
            }));
        }
        public delegate void RefreshNeededEventHandler(object sender);
        public event RefreshNeededEventHandler RefreshNeeded;

        /// <summary>
        /// Null means a new appointment. SaveAppointment creates it, and after a successful save
        /// replaces it with the stored record.
        /// </summary>
        public Appointment CurrentAppointment
        {
            get;
            set;
        }


        /// <summary>
        /// Closing removes the control from its parent, which must be a Grid.
        /// </summary>
        private void btnCancelEdit_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Grid).Children.Remove(this);
        }


        /// <summary>
        /// RefreshNeeded is raised only when the save reports "success"; any other result string,
        /// "empty-fields" or "error", shows its message caption (unexpected-error for "error") instead.
        /// </summary>
        private void btnSaveScreen_Click(object sender, RoutedEventArgs e)
        {
            string result = SaveAppointment();
            if (result == "success")
            {
                if (RefreshNeeded != null) RefreshNeeded(this);
            }
            else
            {
                LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", result == "error" ? "unexpected-error" : result), "Podosat 7", false);
            }
        }

        /// <summary>
        /// InitialiseControls must run before the values below are set, because the combos need
        /// their item sources before SelectedValue can match an item.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitialiseControls();
            cmbPatient.KeyUp += CmbPatient_KeyUp;
            try
            {
                if (CurrentAppointment != null)
                {
                    cmbMotif.SelectedValue = CurrentAppointment.Appo_TypeID;
                    var patient = PodosatDataProvider.GetPatientByID(CurrentAppointment.Appo_PatientID);
                    // The saved patient is wrapped in a PatientVM with an empty city and becomes
                    // the box's only item, so it shows without a search.
                    var inList = new PatientVM()
                    {
                        City_Name = "",
                        Pati_BirthDate = patient.Pati_BirthDate,
                        Pati_FirstName = patient.Pati_FirstName,
                        Pati_ID = patient.Pati_ID,
                        Pati_LastName = patient.Pati_LastName
                    };
                    List<PatientVM> inListSource = new List<PatientVM>() { inList };
                    cmbPatient.ItemsSource = inListSource;
                    cmbPatient.SelectedIndex = 0;
                    dtAppointmentDate.SelectedDate = CurrentAppointment.Appo_StartDate;
                    // This needs Appo_StartDate to have a value; if it doesn't, the exception is
                    // caught and logged below.
                    rtiTime.SelectedTime = new TimeSpan(CurrentAppointment.Appo_StartDate.Value.Hour, CurrentAppointment.Appo_StartDate.Value.Minute, 0);
                    // A null duration leaves the numeric box empty.
                    nuDuration.Value = CurrentAppointment.Appo_Duration != null ? (double?)Convert.ToDouble(CurrentAppointment.Appo_Duration) : null;
                    cmbPractitioner.SelectedValue = CurrentAppointment.Appo_PracticionnerID;
                    if (CurrentAppointment.Appo_Room != null)
                        cmbSalle.SelectedValue = CurrentAppointment.Appo_Room;
                    cmbStatus.SelectedValue = CurrentAppointment.Appo_Status;
                    txtComment.Text = CurrentAppointment.Appo_Subject;
                }
                else
                {
                    // Each given ID overrides the default from InitialiseControls only if it is
                    // non-empty.
                    if (!String.IsNullOrEmpty(roomID))
                    {
                        cmbSalle.SelectedValue = roomID;
                    }
                    if (!String.IsNullOrEmpty(motifID))
                    {
                        cmbMotif.SelectedValue = motifID;
                    }
                    if (!String.IsNullOrEmpty(practitionerID))
                    {
                        cmbPractitioner.SelectedValue = practitionerID;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "LoadAppointmentEdit", true);
            }
        }

        /// <summary>
        /// Three or more characters are needed. With "Dup" and no exact Display match in
        /// patientSource, the progress bar shows and the timer restarts; if no key follows within
        /// one second, the tick runs the search.
        /// </summary>
        private void CmbPatient_KeyUp(object sender, KeyEventArgs e)
        {
            if (cmbPatient.Text.Length > 2)
            {
                var matchingPatient = patientSource.FirstOrDefault(ro => ro.Display == cmbPatient.Text);
                if (matchingPatient != null)
                {
                    cmbPatient.SelectedItem = matchingPatient;
                    prgWait.Visibility = Visibility.Hidden;
                    timer.Stop();
                }
                else
                {
                    prgWait.Visibility = Visibility.Visible;
                    timer.Start();
                }
            }
            else
            {
                timer.Stop();
                prgWait.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// For a new appointment, the current practitioner is preselected if the agency list
        /// contains them; otherwise index 0 is selected. SaveAppointment treats index 0 of the
        /// practitioner and motif boxes as nothing chosen.
        /// </summary>
        public void InitialiseControls()
        {
            try
            {
                MultiLanguageHelper.FillCombobox(cmbSalle, "Appo_Room", "none", true);
                MultiLanguageHelper.FillCombobox(cmbStatus, "Appo_Status", "new", true);

                var pracs = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
                cmbPractitioner.ItemsSource = pracs;
                if (CurrentAppointment == null && pracs.Any(ro => ro.Value == Tools.CurrentPrat.Prac_ID))
                    cmbPractitioner.SelectedValue = Tools.CurrentPrat.Prac_ID;
                else
                    cmbPractitioner.SelectedIndex = 0;

                cmbMotif.ItemsSource = PodosatDataProvider.GetAppointmentTypes(Tools.CurrentLanguage);
                cmbMotif.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "InitialiseControlsofAppoitnmentEdit", true);
            }
        }

        /// <summary>
        /// Each key press cancels a pending search, so the search waits for the KeyUp restart.
        /// </summary>
        private void cmbPatient_KeyDown(object sender, KeyEventArgs e)
        {
            timer.Stop();
        }

        /// <summary>
        /// The length is checked again because the text may have changed since the timer started. A
        /// successful query replaces patientSource, opens the dropdown and moves the caret to the
        /// end of the typed text. Shorter text closes the dropdown and clears the items.
        /// </summary>
        private void StartSearch()
        {
            try
            {
                if (cmbPatient.Text.Length > 2)
                {
                    patientSource = PodosatDataProvider.GetPatientsByFilter(cmbPatient.Text);
                    cmbPatient.ItemsSource = patientSource;
                    cmbPatient.IsDropDownOpen = true;
                    // PART_EditableTextBox is the ComboBox template's editable text box; the null
                    // check covers templates that lack it.
                    var tb = (TextBox)cmbPatient.Template.FindName("PART_EditableTextBox", cmbPatient);
                    if (tb != null)
                    {
                        if (tb.Text.Length > 0)
                            tb.CaretIndex = tb.Text.Length;
                    }
                }
                else
                {
                    cmbPatient.IsDropDownOpen = false;
                    cmbPatient.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "PatientKeyup", true);
            }
        }

        /// <summary>
        /// Index 0 is ignored. The selected motif's Tag is read as a duration: a tag of "30" sets
        /// 30, and a tag that is not an integer leaves the duration unchanged.
        /// </summary>
        private void cmbMotif_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbMotif.SelectedIndex > 0)
            {
                var tag = (cmbMotif.SelectedItem as CustomItem).Tag;
                var duration = 5;
                if (Int32.TryParse(tag, out duration))
                    nuDuration.Value = duration;
            }
        }

        /// <summary>
        /// Returns "empty-fields" when validation fails, "error" on an exception, or the provider's
        /// own result string. Date, time, motif (index above 0), practitioner (index above 0) and
        /// patient are required; room and status are optional.
        /// </summary>
        private string SaveAppointment()
        {
            try
            {
                if (dtAppointmentDate.SelectedDate.HasValue && rtiTime.SelectedValue.HasValue && cmbMotif.SelectedIndex > 0 && cmbPractitioner.SelectedIndex > 0 && cmbPatient.SelectedItem != null)
                {
                    bool isNew = CurrentAppointment == null;
                    // Only a new appointment gets a GUID ID and creation fields; later saves
                    // change only the update fields.
                    if (CurrentAppointment == null)
                    {
                        CurrentAppointment = new Appointment();
                        CurrentAppointment.Appo_ID = Guid.NewGuid().ToString();
                        CurrentAppointment.Appo_CreatedBy = Tools.CurrentPrat.Prac_ID;
                        CurrentAppointment.Appo_CreatedDate = DateTime.Now;
                    }

                    CurrentAppointment.Appo_PatientID = (cmbPatient.SelectedItem as PatientVM).Pati_ID;
                    CurrentAppointment.Appo_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                    CurrentAppointment.Appo_UpdatedDate = DateTime.Now;
                    // The start is the date at midnight plus the selected hours and minutes, so a
                    // selected time of 14:45 gives 14:45 on that day.
                    CurrentAppointment.Appo_StartDate = dtAppointmentDate.SelectedDate.Value.Date.AddHours(rtiTime.SelectedTime.Value.Hours).AddMinutes(rtiTime.SelectedTime.Value.Minutes);
                    // Convert.ToInt32 rounds a fractional value to the nearest integer, with ties
                    // to even: 22.5 gives 22.
                    CurrentAppointment.Appo_Duration = Convert.ToInt32(nuDuration.Value);
                    CurrentAppointment.Appo_Subject = txtComment.Text;
                    CurrentAppointment.Appo_TypeID = (cmbMotif.SelectedItem as CustomItem).Value;
                    CurrentAppointment.Appo_PracticionnerID = (cmbPractitioner.SelectedItem as CustomItem).Value;

                    // An empty room or status selection writes null, so an edit can clear a
                    // previously stored value.
                    if (cmbSalle.SelectedItem != null)
                        CurrentAppointment.Appo_Room = (cmbSalle.SelectedItem as CaptionVM).Code;
                    else
                        CurrentAppointment.Appo_Room = null;

                    if (cmbStatus.SelectedItem != null)
                        CurrentAppointment.Appo_Status = (cmbStatus.SelectedItem as CaptionVM).Code;
                    else
                        CurrentAppointment.Appo_Status = null;

                    var result = PodosatDataProvider.SaveAppointment(CurrentAppointment, Tools.CurrentLanguage);
                    if (result == "success")
                    {
                        // The stored appointment is reloaded so CurrentAppointment has the saved
                        // values and the next save updates the same record.
                        CurrentAppointment = PodosatDataProvider.GetAppointmentByID(CurrentAppointment.Appo_ID);          
                        return result;
                    }
                    else
                    {
                        // After a failed save a new appointment is cleared, so the next save creates
                        // a new record with a new ID and new creation fields; an existing one is kept
                        // so the next save updates it instead of inserting a duplicate.
                        if (isNew)
                            CurrentAppointment = null;                        
                        return result;
                    }
                }
                else
                {
                    // All four borders are highlighted whichever field is missing; the patient box
                    // is not highlighted.
                    dtAppointmentDate.BorderBrush = brdTime.BorderBrush = cmbMotif.BorderBrush = cmbPractitioner.BorderBrush = Tools.BorderActiveBrush;
                    return "empty-fields";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and mapped to "error", which the save button shows as the
                // unexpected-error caption.
                LogManager.ParseError(ex, "SaveAppointment", true);
                return "error";
            }
        }

        /// <summary>
        /// The phone box is cleared first, then filled with the mobile number if present, otherwise
        /// the landline, otherwise left empty.
        /// </summary>
        private void cmbPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            txtPhone.Text = "";
            if (cmbPatient.SelectedItem != null)
            {
                var pati = cmbPatient.SelectedItem as PatientVM;
                var patient = PodosatDataProvider.GetPatientByID(pati.Pati_ID);
                if (!string.IsNullOrEmpty(patient.Pati_MobileNumber))
                    txtPhone.Text = patient.Pati_MobileNumber;
                else if (!string.IsNullOrEmpty(patient.Pati_PhoneNumber))
                    txtPhone.Text = patient.Pati_PhoneNumber;
            }
        }
    }
}
