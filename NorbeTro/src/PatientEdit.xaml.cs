/*
 * Edits one patient record across several tabs (identity and contact, anamnesis, medical team,
 * reminders, events, pathologies), for a new patient when CurrentPatient is null or an existing
 * one otherwise. On Loaded the lists and combo boxes are filled and a pathology presenter is built
 * for each agency pathology; only then does LoadPatient copy the stored record and its related
 * lists into the controls. The children of wpPathologies, spReminders, lbxEvents and
 * spOthersMembers are the working copies of the related lists until saving. SavePatient copies the
 * controls back into CurrentPatient and saves it, and only on success does ManageSubEntities send
 * the related lists, because every one of them is keyed on Pati_ID.
 */
#region Using statements ...
using P7DataCenter;
using P7DataCenter.CustomClasses;
using AlleVo;
using AlleVo.SecondaryControls;
using AlleVo.SecondaryControls.ContentManager;
using AlleVo.SecondaryControls.Prescriber;
using AlleVo.SecondaryControls.Patient;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
#endregion

namespace NorbeTro
{
    public partial class PatientEdit : UserControl
    {
        /// <summary>
        /// Null while a new patient is being entered; SavePatient creates the object on the first
        /// valid save, and a successful insert then fills its Pati_ID.
        /// </summary>
        public Patient CurrentPatient { get; set; }

        /// <summary>
        /// A tabIndex of -1, or anything lower, keeps the tab selected by the markup; any other
        /// value selects that tab before the control loads.
        /// </summary>
        public PatientEdit(Patient patient, int tabIndex = -1)
        {
            this.InitializeComponent();

            CurrentPatient = patient;           

            if (tabIndex > -1)
                tcTabs.SelectedIndex = tabIndex;                
        }

        #region Control Load and init

        /// <summary>
        /// The order matters: lists are filled first, then pathology presenters are created, and
        /// only then can LoadPatient select items and switch presenters on.
        /// </summary>
        private void Layoutroot_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "PatientEdit");
            MultiLanguageHelper.FillCombobox(cmbGender, "Pati_Gender", "", true);
            MultiLanguageHelper.FillCombobox(cmbTitle, "Pati_Title", "", true);
            MultiLanguageHelper.FillCombobox(cmbProfession, "Pati_Profession", "", true);
            MultiLanguageHelper.FillCombobox(cmbSport1, "Pati_Sport", "", true);
            MultiLanguageHelper.FillCombobox(cmbSport2, "Pati_Sport", "", true);
            // The practitioner's country is passed as the value to select, so a new patient starts
            // with that country; Cm_Closed uses the same argument to reselect a value.
            MultiLanguageHelper.FillCombobox(cmbCountry, "country", Tools.CurrentPrat.Prac_Country, true);

            List<P7DataCenter.CustomClasses.CustomItem> practitioners = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            cmbPractitioner.ItemsSource = practitioners;
            // Selecting index 0 gives a defined starting choice; LoadPatient or the new-patient
            // branch below may replace it.
            cmbPractitioner.SelectedIndex = 0;

            cmbPrescriber.ItemsSource = PodosatDataProvider.GetPrescribers(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            cmbPrescriber.SelectedIndex = 0;

            // The events list always starts with a header row; LoadPatient clears the list and
            // adds the header again, so it stays at index 0 in both cases.
            lbxEvents.Items.Add(new PatientEventHeader());
            // Must run before LoadPatient, which switches on the presenters it finds in
            // wpPathologies by Path_ID.
            GetPathologies();

            if (CurrentPatient != null)
            {
                // With the change handlers of the anamnesis height and weight detached, setting
                // the stored values runs no copy-back or BMI recalculation; they are attached
                // again for user edits afterwards.
                nuWeight1.ValueChanged -= new PodosatNumericUpDown.ValueChangedEventHandler(nuWeight1_ValueChanged);
                nuHeight1.ValueChanged -= new PodosatNumericUpDown.ValueChangedEventHandler(nuHeight1_ValueChanged);
                LoadPatient();
                nuWeight1.ValueChanged += new PodosatNumericUpDown.ValueChangedEventHandler(nuWeight1_ValueChanged);
                nuHeight1.ValueChanged += new PodosatNumericUpDown.ValueChangedEventHandler(nuHeight1_ValueChanged);
            }
            else
            {
                // A new patient has no saved record to go back to, and btnCancelEdit_Click reads
                // CurrentPatient.Pati_ID.
                btnCancelEdit.Visibility = Visibility.Collapsed;

                // The current practitioner is preselected only when the agency list contains that
                // ID; otherwise the selection stays at index 0.
                if (practitioners.Any(ro => ro.Value == Tools.CurrentPrat.Prac_ID))
                    cmbPractitioner.SelectedValue = Tools.CurrentPrat.Prac_ID;
            }
        }

        /// <summary>
        /// Each coded list is set by scanning its items for a matching code and stopping at the
        /// first match; when nothing matches, the selection made while filling the list is kept.
        /// Related pathologies, reminders, events and medical team are then read by Pati_ID.
        /// </summary>
        private void LoadPatient()
        {
            txt_new_patient.Text = CurrentPatient.Pati_FullName;
            txtFirstName.Text = CurrentPatient.Pati_FirstName;
            txtLastName.Text = CurrentPatient.Pati_LastName;
            txtBirthName.Text = CurrentPatient.Pati_BirthName;
            dtBirthDate.SelectedDate = CurrentPatient.Pati_BirthDate;

            // A null or unknown gender code matches nothing and leaves the combo box as
            // FillCombobox set it.
            foreach (P7DataCenter.CustomClasses.CaptionVM item in cmbGender.Items)
            {
                if (item.Code == CurrentPatient.Pati_Gender)
                {
                    cmbGender.SelectedItem = item;
                    break;
                }
            }

            foreach (P7DataCenter.CustomClasses.CaptionVM item in cmbTitle.Items)
            {
                if (item.Code == CurrentPatient.Pati_Title)
                {
                    cmbTitle.SelectedItem = item;
                    break;
                }
            }

            // An empty or null practitioner ID keeps the selection made in Layoutroot_Loaded.
            if (!string.IsNullOrEmpty(CurrentPatient.Pati_PracticionerID))
                cmbPractitioner.SelectedValue = CurrentPatient.Pati_PracticionerID;

            // Nullable measures are left at the control's default when absent; height and weight
            // also fill the anamnesis tab. Convert.ToInt32 rounds decimals, so 42.5 becomes 42
            // (banker's rounding).
            if (CurrentPatient.Pati_FootSize != null)
                nuShoeSize.Value = Convert.ToInt32(CurrentPatient.Pati_FootSize);

            // nuHeight1 gets the value first, so if nuHeight's change handler runs it finds both
            // equal and copies nothing.
            if (CurrentPatient.Pati_Height != null)
                nuHeight.Value = nuHeight1.Value = Convert.ToInt32(CurrentPatient.Pati_Height);

            if (CurrentPatient.Pati_Weight != null)
                nuWeight.Value = nuWeight1.Value = Convert.ToInt32(CurrentPatient.Pati_Weight);

            // Setting the post code raises txtPostCode_TextChanged, which reloads cmbCity for
            // codes longer than two characters and opens its drop-down; the city can only be found
            // in the loop below after that.
            txtAddress.Text = CurrentPatient.Pati_Address;
            txtPostCode.Text = CurrentPatient.Pati_PostCode;

            // City items are matched on Value, the city ID; a post code of two characters or fewer
            // leaves the list empty, so no city is selected.
            foreach (P7DataCenter.CustomClasses.CustomItem item in cmbCity.Items)
            {
                if (item.Value == CurrentPatient.Pati_CityID)
                {
                    cmbCity.SelectedItem = item;
                    break;
                }
            }
            // Closes the drop-down that txtPostCode_TextChanged opened while the post code was
            // being loaded.
            cmbCity.IsDropDownOpen = false;

            txtPhone.Text = CurrentPatient.Pati_PhoneNumber;
            txtMobile.Text = CurrentPatient.Pati_MobileNumber;
            txtPhonePro.Text = CurrentPatient.Pati_OfficeNumber;

            foreach (P7DataCenter.CustomClasses.CaptionVM item in cmbCountry.Items)
            {
                if (item.Code == CurrentPatient.Pati_CountryCode)
                {
                    cmbCountry.SelectedItem = item;
                    break;
                }
            }
            txtMail.Text = CurrentPatient.Pati_MailAddress;

            txtInsuranceFirstName.Text = CurrentPatient.Pati_FirstNameIfDiff;
            txtInsuranceLastName.Text = CurrentPatient.Pati_LastNameIfDiff;
            txtSecurityNumber.Text = CurrentPatient.Pati_SecurityNumber;

            foreach (P7DataCenter.CustomClasses.CaptionVM item in cmbProfession.Items)
            {
                if (item.Code == CurrentPatient.Pati_Profession)
                {
                    cmbProfession.SelectedItem = item;
                    break;
                }
            }

            foreach (P7DataCenter.CustomClasses.CaptionVM item in cmbSport1.Items)
            {
                if (item.Code == CurrentPatient.Pati_Sport1)
                {
                    cmbSport1.SelectedItem = item;
                    break;
                }
            }

            foreach (P7DataCenter.CustomClasses.CaptionVM item in cmbSport2.Items)
            {
                if (item.Code == CurrentPatient.Pati_Sport2)
                {
                    cmbSport2.SelectedItem = item;
                    break;
                }
            }

            txtRemark.Text = CurrentPatient.Pati_Remark;
            txtMemo.Text = CurrentPatient.Pati_Memo;

            // The stored BMI text is shown as saved and is not recomputed from the loaded height
            // and weight.
            txtIMC.Text = CurrentPatient.Pati_IMC;
            txtFamilyEnvironment.Text = CurrentPatient.Pati_FamilialCadre;
            txtLifeEnvironment.Text = CurrentPatient.Pati_LifeLine;
            txtProfessionelEvironment.Text = CurrentPatient.Pati_ProfessionelCadre;
            txtAlimentation.Text = CurrentPatient.Pati_Alimentation;
            txtPhysicalActivities.Text = CurrentPatient.Pati_PhysicalActivitys;
            txtHobbies.Text = CurrentPatient.Pati_Hobbies;
            txtSleep.Text = CurrentPatient.Pati_Sleeping;

            txtRedFlags.Text = CurrentPatient.Pati_RedFlags;
            txtContre.Text = CurrentPatient.Pati_Contrindications;
            txtMemoAnamnesis.Text = CurrentPatient.Pati_AnamnesisMemo;

            // Selecting the prescriber raises cmbPrescriber_SelectionChanged, which shows its card.
            if (!string.IsNullOrEmpty(CurrentPatient.Pati_PrescriberID))
            {
                foreach (P7DataCenter.CustomClasses.CustomItem item in cmbPrescriber.Items)
                {
                    if (item.Value == CurrentPatient.Pati_PrescriberID)
                    {
                        cmbPrescriber.SelectedItem = item;
                        break;
                    }
                }
            }

            // Each pathology of the patient switches on the presenter with the same Path_ID; a
            // pathology with no presenter among the agency's list is not shown.
            List<Pathology> patientPathologies = PodosatDataProvider.GetPathologiesOfPatient(CurrentPatient.Pati_ID);
            foreach (var item in patientPathologies)
            {
                foreach (var child in wpPathologies.Children)
                {
                    if (child is PathologyPresenter)
                    {
                        if ((child as PathologyPresenter).CurrentPathology.Path_ID == item.Path_ID)
                        {
                            (child as PathologyPresenter).On = true;
                        }
                    }
                }
            }

            List<Reminder> reminders = PodosatDataProvider.GetRemindersOfPatient(CurrentPatient.Pati_ID);
            // Cleared first so that loading again does not duplicate rows; each view gets the
            // patient ID.
            spReminders.Children.Clear();
            foreach (Reminder item in reminders)
            {
                spReminders.Children.Add(new PatientReminderView(item, CurrentPatient.Pati_ID));
            }

            // Layoutroot_Loaded already added a header, so the list is emptied and one header put
            // back before the events, each built from its Event_ID.
            lbxEvents.Items.Clear();
            List<PatientEvents> events = PodosatDataProvider.GetEventsOfPatient(CurrentPatient.Pati_ID);
            lbxEvents.Items.Add(new PatientEventHeader());
            foreach (PatientEvents item in events)
            {                
                lbxEvents.Items.Add(new PatientEvent(item.Event_ID, false));
            }

            // Each team member is shown from the item's Value and Display.
            spOthersMembers.Children.Clear();

            List<P7DataCenter.CustomClasses.CustomItem> listMedicalTeam = PodosatDataProvider.GetMedicalTeamOfPatient(CurrentPatient.Pati_ID);
            foreach (P7DataCenter.CustomClasses.CustomItem item in listMedicalTeam)
            {
                spOthersMembers.Children.Add(new PrescriberView(item.Value, item.Display));
            }
        }

        /// <summary>
        /// Inserting at index 0 reverses the provider's order (A, B, C shows as C, B, A) and keeps
        /// any children already in the panel after the presenters. All presenters start switched
        /// off.
        /// </summary>
        private void GetPathologies()
        {
            try
            {
                List<Pathology> pathologies = PodosatDataProvider.GetPathologies(Tools.CurrentPrat.Prac_AgencyID);

                foreach (Pathology item in pathologies)
                {
                    PathologyPresenter presenter = new PathologyPresenter(item, false);
                    presenter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    presenter.Margin = new Thickness(5, 2.5, 10, 2.5);
                    wpPathologies.Children.Insert(0, presenter);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged, and the form stays usable with whatever presenters were
                // added before it.
                LogManager.ParseError(ex, "InitialisePathologies", true);
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// The previous button is hidden on the first tab and the next button on the last; with
        /// four tabs, index 3 hides Next. SelectionChanged is a routed event, so selections in
        /// child combo boxes also bubble here, but the handler reads only tcTabs.SelectedIndex and
        /// recomputes the same result.
        /// </summary>
        private void tcTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tcTabs.SelectedIndex == 0)
            {
                btnPreviousTab.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnPreviousTab.Visibility = Visibility.Visible;
            }

            if (tcTabs.SelectedIndex == tcTabs.Items.Count - 1)
                btnNextTab.Visibility = Visibility.Collapsed;
            else
                btnNextTab.Visibility = Visibility.Visible;
        }



        //postcode changed
        private void txtPostCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every change clears the city list and selection; the lookup starts at three
            // characters, so typing "75" only clears and "750" queries the provider and opens the
            // list for a choice.
            try
            {
                cmbCity.ItemsSource = null;
                cmbCity.SelectedIndex = -1;

                if (txtPostCode.Text.Length > 2)
                {
                    List<P7DataCenter.CustomClasses.CustomItem> results = PodosatDataProvider.GetCitiesByPostcode(txtPostCode.Text);

                    cmbCity.ItemsSource = results;
                    cmbCity.IsDropDownOpen = true;
                }                
            }
            catch(Exception ex)
            {
                LogManager.ParseError(ex, "PostCodeChanged", true);
            }
        }

        #endregion

        #region Controls Events

        private void btnNextTab_Click(object sender, RoutedEventArgs e)
        {
            // The bound check keeps the index inside the tab count; the change raises
            // tcTabs_SelectionChanged, which updates the buttons.
            if (tcTabs.SelectedIndex < tcTabs.Items.Count-1)
            {
                tcTabs.SelectedIndex++;
            }
        }

        private void btnPreviousTab_Click(object sender, RoutedEventArgs e)
        {
            // Stops at the first tab; tcTabs_SelectionChanged then hides this button.
            if (tcTabs.SelectedIndex > 0)
            {
                tcTabs.SelectedIndex--;
            }
        }

        /// <summary>
        /// Selecting a real city writes its Tag, the post code, into txtPostCode when the text
        /// differs. Items whose Value is "none" change nothing.
        /// </summary>
        private void cmbCity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbCity.SelectedItem != null)
            {
                if ((cmbCity.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value != "none")
                {
                    if (txtPostCode.Text != (cmbCity.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Tag)
                    {
                        // The text handler is detached while writing, since
                        // txtPostCode_TextChanged would clear the city list and the selection just
                        // made.
                        txtPostCode.TextChanged -= new TextChangedEventHandler(txtPostCode_TextChanged);
                        txtPostCode.Text = (cmbCity.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Tag;
                        txtPostCode.TextChanged += new TextChangedEventHandler(txtPostCode_TextChanged);
                    }
                }
            }
        }

        /// <summary>
        /// The editor is added as the last child of the overlay; btnValidate_Click and
        /// btnCancel_Click both act on that last child.
        /// </summary>
        private void btnNewReminder_Click(object sender, RoutedEventArgs e)
        {
            grdNewReminder.Visibility = Visibility.Visible;
            // The bottom margin keeps the Cancel/Validate buttons uncovered.
            grdNewReminder.Children.Add(new PatientReminderEdit(null) { Margin = new Thickness(0, 0, 0, 45) });
        }

        /// <summary>
        /// A valid reminder moves from the editor into a new view in spReminders, with no patient
        /// ID yet; it is written to the database only when ManageSubEntities runs after the patient
        /// is saved.
        /// </summary>
        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            PatientReminderEdit reminderEdit = grdNewReminder.Children[grdNewReminder.Children.Count - 1] as PatientReminderEdit;
            if (reminderEdit.CanSaveReminder())
            {
                Reminder reminder = reminderEdit.CurrentReminder;
                grdNewReminder.Visibility = Visibility.Collapsed;
                grdNewReminder.Children.Remove(reminderEdit);
                spReminders.Children.Add(new PatientReminderView(reminder, null));
            }
        }

        /// <summary>
        /// Removing the last child discards the editor added by btnNewReminder_Click, and nothing
        /// is added to spReminders.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            grdNewReminder.Visibility = Visibility.Collapsed;
            grdNewReminder.Children.Remove(grdNewReminder.Children[grdNewReminder.Children.Count - 1]);
        }

        /// <summary>
        /// A new row starts with no event ID; ManageSubEntities skips rows whose CurrentEvent is
        /// still null.
        /// </summary>
        private void btnNewEvent_Click(object sender, RoutedEventArgs e)
        {
            lbxEvents.Items.Add(new PatientEvent(null, false));
        }

        /// <summary>
        /// The guard keeps the width positive, since WPF rejects a negative Width; with grdMain 800
        /// wide both grids become 750.
        /// </summary>
        private void grdAnamnesis_Loaded(object sender, RoutedEventArgs e)
        {
            if (grdMain.ActualWidth > 50)
                grdPathologies.Width = grdEvents.Width = grdMain.ActualWidth - 50;
        }

        /// <summary>
        /// Same 50-pixel inset as grdAnamnesis_Loaded, plus 100 for the pathology panel: at 800 the
        /// grids get 750 and wpPathologies 700.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (grdMain.ActualWidth > 50)
                grdPathologies.Width = grdEvents.Width = grdMain.ActualWidth - 50;
            if (grdMain.ActualWidth > 100)
                wpPathologies.Width = grdMain.ActualWidth - 100;
        }

        /// <summary>
        /// The card area is always cleared first; index 0 is the "none" item and shows no card.
        /// </summary>
        private void cmbPrescriber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            grdPrescriptorContainer.Children.Clear();
            if (cmbPrescriber.SelectedIndex > 0)
            {
                string prescriberID = (cmbPrescriber.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value;
                grdPrescriptorContainer.Children.Add(new PrescriberView(prescriberID, ""));
            }
        }

        private void btnNewMedicalMember_Click(object sender, RoutedEventArgs e)
        {
            // The new row goes to the top of the team list; ManageSubEntities collects only
            // PrescriberView children from this panel.
            AddPrescriber ap = new AddPrescriber();
            spOthersMembers.Children.Insert(0, ap);

        }
        #endregion

        private void btnSaveScreen_Click(object sender, RoutedEventArgs e)
        {
            SavePatient(false);
        }

        private void btnSaveAndGo_Click(object sender, RoutedEventArgs e)
        {
            SavePatient(true);
        }               

        /// <summary>
        /// First name, last name and birth date are required. If one is missing, nothing is written
        /// and the first tab is shown with the empty fields highlighted. With startConsultation a
        /// successful save goes on to the consultation screen of the saved patient.
        /// </summary>
        private void SavePatient(bool startConsultation)
        {
            // The three required fields are checked before anything is written to CurrentPatient.
            if (txtFirstName.Text.Length > 0 && txtLastName.Text.Length > 0 && dtBirthDate.SelectedDate != null)
            {
                // A new patient gets creation stamps plus agency and headquarters from the current
                // practitioner; an existing one gets only update stamps.
                if (CurrentPatient == null)
                {
                    CurrentPatient = new Patient();
                    CurrentPatient.Pati_CreatedDate = DateTime.Now;
                    CurrentPatient.Pati_CreatedBy = Tools.CurrentPrat.Prac_ID;
                    CurrentPatient.Pati_AgencyID = Tools.CurrentPrat.Prac_AgencyID;
                    CurrentPatient.Pati_HeadQuarterID = Tools.CurrentPrat.Prac_HeadQuarterID;
                }
                else
                {
                    CurrentPatient.Pati_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                    CurrentPatient.Pati_UpdatedDate = DateTime.Now;
                }

                #region Informations tab
                CurrentPatient.Pati_LastName = txtLastName.Text;
                CurrentPatient.Pati_BirthName = txtBirthName.Text;
                CurrentPatient.Pati_FirstName = txtFirstName.Text;
                // Full name is first name, a space, then last name; LoadPatient shows it in the
                // header field.
                CurrentPatient.Pati_FullName = txtFirstName.Text + " " + txtLastName.Text;
                CurrentPatient.Pati_BirthDate = dtBirthDate.SelectedDate;
                CurrentPatient.Pati_Gender = (cmbGender.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;
                CurrentPatient.Pati_Title = (cmbTitle.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;
                // Index 0 of the practitioner and prescriber lists ("none") is stored as null; the
                // city list has no such item.
                if (cmbPractitioner.SelectedIndex > 0)
                    CurrentPatient.Pati_PracticionerID = (cmbPractitioner.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value;
                else
                    CurrentPatient.Pati_PracticionerID = null;

                // Zero or empty is stored as null, so 0 is never saved; LoadPatient then leaves
                // the control at its default.
                if (nuShoeSize.Value != null && nuShoeSize.Value > 0)
                    CurrentPatient.Pati_FootSize = Convert.ToDecimal(nuShoeSize.Value);
                else
                    CurrentPatient.Pati_FootSize = null;

                if (nuHeight.Value != null && nuHeight.Value > 0)
                    CurrentPatient.Pati_Height = Convert.ToDecimal(nuHeight.Value);
                else
                    CurrentPatient.Pati_Height = null;

                if (nuWeight.Value != null && nuWeight.Value > 0)
                    CurrentPatient.Pati_Weight = Convert.ToDecimal(nuWeight.Value);
                else
                    CurrentPatient.Pati_Weight = null;

                CurrentPatient.Pati_Address = txtAddress.Text;
                CurrentPatient.Pati_PostCode = txtPostCode.Text;
                // The city ID is null when no city is selected, for example when the post code was
                // shorter than three characters.
                if (cmbCity.SelectedItem != null)
                    CurrentPatient.Pati_CityID = (cmbCity.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value;
                else
                    CurrentPatient.Pati_CityID = null;

                CurrentPatient.Pati_PhoneNumber = txtPhone.Text;
                CurrentPatient.Pati_MobileNumber = txtMobile.Text;
                CurrentPatient.Pati_OfficeNumber = txtPhonePro.Text;

                CurrentPatient.Pati_FirstNameIfDiff = txtInsuranceFirstName.Text;
                CurrentPatient.Pati_LastNameIfDiff = txtInsuranceLastName.Text;
                CurrentPatient.Pati_SecurityNumber = txtSecurityNumber.Text;

                // With no country selected the code is stored as null.
                if (cmbCountry.SelectedItem != null)
                    CurrentPatient.Pati_CountryCode = (cmbCountry.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;
                else
                    CurrentPatient.Pati_CountryCode = null;

                CurrentPatient.Pati_MailAddress = txtMail.Text;

                CurrentPatient.Pati_Profession = (cmbProfession.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;

                CurrentPatient.Pati_Sport1 = (cmbSport1.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;
                CurrentPatient.Pati_Sport2 = (cmbSport2.SelectedItem as P7DataCenter.CustomClasses.CaptionVM).Code;

                CurrentPatient.Pati_Remark = txtRemark.Text;
                CurrentPatient.Pati_Memo = txtMemo.Text;

                CurrentPatient.Pati_IMC = txtIMC.Text;
                CurrentPatient.Pati_FamilialCadre = txtFamilyEnvironment.Text;
                CurrentPatient.Pati_LifeLine = txtLifeEnvironment.Text;
                CurrentPatient.Pati_ProfessionelCadre = txtProfessionelEvironment.Text;
                CurrentPatient.Pati_Alimentation = txtAlimentation.Text;
                CurrentPatient.Pati_PhysicalActivitys = txtPhysicalActivities.Text;
                CurrentPatient.Pati_Hobbies = txtHobbies.Text;
                CurrentPatient.Pati_Sleeping = txtSleep.Text;
                CurrentPatient.Pati_RedFlags = txtRedFlags.Text;
                CurrentPatient.Pati_Contrindications = txtContre.Text;
                CurrentPatient.Pati_AnamnesisMemo = txtMemoAnamnesis.Text;

                #endregion //Informations tab

                #region Medical team

                if (cmbPrescriber.SelectedIndex > 0)
                    CurrentPatient.Pati_PrescriberID = (cmbPrescriber.SelectedItem as P7DataCenter.CustomClasses.CustomItem).Value;
                else
                    CurrentPatient.Pati_PrescriberID = null;

                #endregion //Medical team

                // The last argument is true when there is no Pati_ID, meaning an insert. The
                // result is "success#" plus the new ID after an insert, "success" after an update,
                // and any other text is a message for the user.
                string saveResult = PodosatDataProvider.SavePatient(CurrentPatient, Tools.CurrentLanguage, CurrentPatient.Pati_ID == null);

                if (saveResult.StartsWith("success#"))
                {
                    // The ID is the text after the first '#': "success#42" gives "42". It must be
                    // set before ManageSubEntities, which keys every related list on Pati_ID.
                    CurrentPatient.Pati_ID = saveResult.Split('#')[1];
                    ManageSubEntities();
                    (Tools.MainWindow as PatientsMain).LoadPatients();
                    (Tools.MainWindow as PatientsMain).SelectPatient(CurrentPatient.Pati_ID);                    
                }
                else if (saveResult == "success")
                {
                    ManageSubEntities();
                    (Tools.MainWindow as PatientsMain).LoadPatients();
                    (Tools.MainWindow as PatientsMain).SelectPatient(CurrentPatient.Pati_ID);                    
                }
                else
                {
                    // On failure the message is shown; CurrentPatient keeps the edited values, and
                    // a new patient still has no Pati_ID, so the next save tries an insert again.
                    LogManager.TorravexMessageBox(saveResult, "Podosat 7", true);
                }
                // StartsWith("success") covers both success forms; navigation happens after the
                // main window has reloaded and selected the patient.
                if (startConsultation && saveResult.StartsWith("success"))
                    (Tools.MainWindow as PatientsMain).Navigate("consultation");
                
            }
            else
            {
                // The first tab holds the required fields, so it is shown and each empty one is
                // highlighted.
                tcTabs.SelectedIndex = 0;

                if (txtFirstName.Text.Length == 0)
                    txtFirstName.BorderBrush = Tools.BorderActiveBrush;
                if (txtLastName.Text.Length == 0)
                    txtLastName.BorderBrush = Tools.BorderActiveBrush;
                if(dtBirthDate.SelectedDate == null)
                    dtBirthDate.BorderBrush = Tools.BorderActiveBrush;
            }
        }

        /// <summary>
        /// Each related list is built from the child controls and sent with the patient ID. All
        /// four steps share one try block, so an exception logs the error and skips the steps after
        /// it.
        /// </summary>
        private void ManageSubEntities()
        {
            try
            {
                #region Pathologies
                // Only the IDs of presenters that are switched on are collected and sent.
                List<string> pathologies = new List<string>();
                foreach (var item in wpPathologies.Children)
                {
                    if (item is PathologyPresenter)
                    {
                        if ((item as PathologyPresenter).On)
                        {
                            pathologies.Add((item as PathologyPresenter).CurrentPathology.Path_ID);
                        }
                    }
                }
                PodosatDataProvider.AssociatePathologies(CurrentPatient.Pati_ID, pathologies);
                #endregion

                #region Reminders
                List<Reminder> reminders = new List<Reminder>();
                // Includes reminders loaded by LoadPatient and new ones added by
                // btnValidate_Click; an edit control counts only once its CurrentReminder is set.
                foreach (var item in spReminders.Children)
                {
                    if (item is PatientReminderView)
                    {
                        reminders.Add((item as PatientReminderView).CurrentReminder);
                    }
                    else if (item is PatientReminderEdit)
                    {
                        if (item is PatientReminderEdit && (item as PatientReminderEdit).CurrentReminder != null)
                            reminders.Add((item as PatientReminderEdit).CurrentReminder);
                    }
                }
                PodosatDataProvider.AssociateReminders(CurrentPatient.Pati_ID, reminders, Tools.CurrentPrat.Prac_ID);
                #endregion

                #region Events
                List<PatientEvents> events = new List<PatientEvents>();
                // The header row is skipped by the type check, and new rows with no event yet are
                // skipped by the null check.
                foreach (var item in (lbxEvents.Items))
                {
                    if (item is PatientEvent)
                    {
                        if ((item as PatientEvent).CurrentEvent != null)
                            events.Add((item as PatientEvent).CurrentEvent);
                    }
                }
                PodosatDataProvider.AssociateEvents(CurrentPatient.Pati_ID, events, Tools.CurrentPrat.Prac_ID);
                #endregion

                #region Prescribers
                List<P7DataCenter.VPrescriber> prescribers = new List<P7DataCenter.VPrescriber>();
                foreach (var item in spOthersMembers.Children)
                {
                    if (item is PrescriberView)
                    {
                        // The title code shown in each view is copied into its prescriber before
                        // the list is sent.
                        P7DataCenter.VPrescriber prescriber = (item as PrescriberView).CurrentPrescriber;
                        prescriber.Pres_Title = (item as PrescriberView).TitleCode;
                        prescribers.Add(prescriber);
                    }
                }
                PodosatDataProvider.AssociatePrescribers(CurrentPatient.Pati_ID, prescribers);
                #endregion
            }
            catch(Exception ex)
            {
                LogManager.ParseError(ex, "ManageSubEntities", true);
            }

            
        }

        /// <summary>
        /// The pathology is inserted in the database at once, with the name "-" and colour 0,0,0,
        /// whether or not the patient is saved later. Its presenter is switched off and placed
        /// before the panel's last child.
        /// </summary>
        private void imgNewPathologie_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Pathology newPathology = new Pathology();            
            newPathology.Path_CreatedBy = Tools.CurrentPrat.Prac_ID;
            newPathology.Path_AgencyID = Tools.CurrentPrat.Prac_AgencyID;
            newPathology.Path_R = 0;
            newPathology.Path_G = 0;
            newPathology.Path_B = 0;
            newPathology.Path_CreatedDate = DateTime.Now;
            newPathology.Path_Name = "-";

            if(PodosatDataProvider.InsertPathology(newPathology))
            {
                PathologyPresenter presenter = new PathologyPresenter(newPathology, false);
                presenter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                presenter.Margin = new Thickness(5, 2.5, 10, 2.5);
                wpPathologies.Children.Insert(wpPathologies.Children.Count-1, presenter);
            }
            
        }

        /// <summary>
        /// Edits are dropped by reloading the patient list and reselecting this patient; nothing
        /// from the form is saved.
        /// </summary>
        private void btnCancelEdit_Click(object sender, RoutedEventArgs e)
        {
            (Tools.MainWindow as PatientsMain).LoadPatients();
            (Tools.MainWindow as PatientsMain).SelectPatient(CurrentPatient.Pati_ID);
        }

        private void editProfessions_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The image's Tag names the content family to edit; the combo box is passed along so
            // Cm_Closed can refill it.
            wndContentManager cm = new wndContentManager((sender as Image).Tag.ToString(), cmbProfession);
            cm.Closed += new EventHandler(Cm_Closed);
            cm.ShowDialog();
        }

        /// <summary>
        /// Shared by the profession and both sport editors; the closed window supplies the combo
        /// box and its family.
        /// </summary>
        private void Cm_Closed(object sender, EventArgs e)
        {
            ComboBox cb = (sender as wndContentManager).CurrentCombobox;
            // The box is refilled from the edited family, and its previous selection is reselected
            // by value, or "none" when that caption was deleted.
            MultiLanguageHelper.FillCombobox(cb, (sender as wndContentManager).CurrentFamily, cb.SelectedValue?.ToString(), true);
            if (cb.SelectedIndex < 0) cb.SelectedIndex = 0;
        }

        private void editSport1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same pattern as editProfessions_MouseLeftButtonUp, for the first sport list.
            wndContentManager cm = new wndContentManager((sender as Image).Tag.ToString(), cmbSport1);
            cm.Closed += new EventHandler(Cm_Closed);
            cm.ShowDialog();
        }

        private void editSport2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same pattern for the second sport list; both sport boxes use the "Pati_Sport"
            // family.
            wndContentManager cm = new wndContentManager((sender as Image).Tag.ToString(), cmbSport2);
            cm.Closed += new EventHandler(Cm_Closed);
            cm.ShowDialog();
        }

        // Height and weight are entered on two tabs: each pair copies a changed value to the other,
        // so the saved nuHeight/nuWeight and the BMI from nuHeight1/nuWeight1 stay the same. The
        // *1 fields are checked as in CalculateIMC: InitializeComponent creates them after these.
        private void nuHeight_ValueChanged()
        {
            if (nuHeight1 != null && nuHeight1.Value != nuHeight.Value)
                nuHeight1.Value = nuHeight.Value;
        }

        private void nuWeight_ValueChanged()
        {
            if (nuWeight1 != null && nuWeight1.Value != nuWeight.Value)
                nuWeight1.Value = nuWeight.Value;
        }

        /// <summary>
        /// The inequality checks stop the copying after one round: a copy raises the partner's
        /// handler, which then finds equal values. Only changes on the anamnesis pair recompute the
        /// BMI.
        /// </summary>
        private void nuHeight1_ValueChanged()
        {
            if (nuHeight.Value != nuHeight1.Value)
                nuHeight.Value = nuHeight1.Value;
            CalculateIMC();
        }

        private void nuWeight1_ValueChanged()
        {
            if (nuWeight.Value != nuWeight1.Value)
                nuWeight.Value = nuWeight1.Value;
            CalculateIMC();
            
        }

        /// <summary>
        /// BMI is weight in kg divided by height in metres squared, taking height in cm: 70 and 175
        /// give 70 / 3.0625 = 22.857, shown as 22.9 with one decimal in the current culture. If
        /// either value is missing or not positive, txtIMC is left unchanged.
        /// </summary>
        private void CalculateIMC()
        {
            if (nuHeight1 != null && nuWeight1 != null && nuHeight1.Value != null && nuWeight1.Value != null && nuWeight1.Value > 0 && nuHeight1.Value > 0)
            {
                double imc = (double)nuWeight1.Value / Math.Pow(((double)nuHeight1.Value / 100), 2);
                txtIMC.Text = string.Format("{0:N1}", imc);
            }
        }
    }
}
