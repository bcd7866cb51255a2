/*
 * Shows one patient's record as read-only tabbed pages and handles reminders, a mail editor, and
 * memo/remark visibility around it. LoadPatient fetches the patient by ID, fills the text fields,
 * and then rebuilds the pathology, reminder, event, prescriber and medical-team panels, clearing
 * each one first so a second load replaces the previous patient. The handlers read CurrentPatient,
 * so a patient must be loaded or assigned before they run. Memo and remark visibility follows the
 * shared Tools.ShowMemo and Tools.ShowRemark flags, so a choice made here carries over to later
 * loads.
 */
using P7DataCenter;
using P7DataCenter.CustomClasses;
using AlleVo;
using AlleVo.SecondaryControls;
using AlleVo.SecondaryControls.Mail;
using AlleVo.SecondaryControls.Patient;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeTro
{
    public partial class PatientView : UserControl
    {
        /// <summary>
        /// The patient shown; LoadPatient replaces it, and the load, reminder, memo, remark, edit
        /// and mail handlers read its ID and fields.
        /// </summary>
        public VPatient CurrentPatient { get; set; }
        
        public PatientView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Translates the UI text under the "PatientView" key, shows the name, and hides the
        /// consultations button while the main window is in Edit mode; any exception is logged
        /// instead of thrown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "PatientView");
                txt_new_patient.Text = CurrentPatient.Pati_FullName;
                // Hidden rather than Collapsed keeps the button's layout slot, so neighbouring
                // controls do not move when it is toggled.
                if(((PatientsMain)Tools.MainWindow).ActiveMode == PatientsMain.Mode.Edit)
                    btnConsultations.Visibility = Visibility.Hidden;
                else
                    btnConsultations.Visibility = Visibility.Visible;

            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "PatientViewLoaded", true);
            }
        }

        /// <summary>
        /// Each presenter is inserted at index 0, so the panel shows pathologies in reverse of the
        /// returned order: [A, B, C] is displayed as C, B, A. If an exception occurs, it is logged
        /// and the panel keeps whatever was added before the failure.
        /// </summary>
        private void GetPathologies()
        {
            try
            {
                wpPathologies.Children.Clear();
                List<Pathology> pathologies = PodosatDataProvider.GetPathologiesOfPatient(CurrentPatient.Pati_ID);
                foreach (Pathology pathology in pathologies)
                {
                    PathologyPresenter presenter = new PathologyPresenter(pathology, true);
                    presenter.On = true;
                    presenter.VerticalAlignment = VerticalAlignment.Top;
                    presenter.Margin = new Thickness(5, 2.5, 10, 2.5);
                    wpPathologies.Children.Insert(0, presenter);
                }
            }
            catch(Exception ex)
            {
                LogManager.ParseError(ex, "InitialisePathologies", true);
            }
        }

        /// <summary>
        /// Resets to the first tab and shows the consultations button again, then fetches the
        /// patient and fills every field and panel from that single object.
        /// </summary>
        public void LoadPatient(string patientID)
        {     
            try
            {
                btnConsultations.Visibility = Visibility.Visible;
                tcTabs.SelectedIndex = 0;
                // Every later step in this method reads this object, so the fetch must come first.
                CurrentPatient = PodosatDataProvider.GetVPatientByID(patientID, Tools.CurrentLanguage);
                txt_new_patient.Text = CurrentPatient.Pati_FullName;
                Pati_Address.Text = CurrentPatient.Pati_Address;
                // In a custom format, "/" becomes the culture's date separator: 5 March 1980 gives
                // "05/03/1980", or "05.03.1980" under a culture that uses ".".
                Pati_BirthDate.Text = string.Format("{0:dd/MM/yyyy}", CurrentPatient.Pati_BirthDate);
                Pati_BirthName.Text = CurrentPatient.Pati_BirthName;
                Pati_City.Text = CurrentPatient.City_Name;
                Pati_Country.Text = CurrentPatient.Country;
                Pati_Email.Text = CurrentPatient.Pati_MailAddress;
                Pati_FirstNameIfDiff.Text = CurrentPatient.Pati_FirstNameIfDiff;
                Pati_Gender.Text = CurrentPatient.Gender;
                // N0 rounds to a whole number with group separators, so 172.6 is shown as "173"; a
                // null value formats as an empty string.
                Pati_Height.Text = string.Format("{0:N0}", CurrentPatient.Pati_Height);
                Pati_LastNameIfDiff.Text = CurrentPatient.Pati_LastNameIfDiff;
                Pati_PhoneNumber.Text = CurrentPatient.Pati_PhoneNumber;
                Pati_PostCode.Text = CurrentPatient.Pati_PostCode;
                Pati_Practitioner.Text = CurrentPatient.Practitioner;
                pati_Mobile.Text = CurrentPatient.Pati_MobileNumber;
                Pati_ThirdPhone.Text = CurrentPatient.Pati_OfficeNumber;
                Pati_SecurityNumber.Text = CurrentPatient.Pati_SecurityNumber;
                Pati_ShoeSize.Text = string.Format("{0:N0}", CurrentPatient.Pati_FootSize);
                Pati_Title.Text = CurrentPatient.Title;
                Pati_Weight.Text = string.Format("{0:N0}", CurrentPatient.Pati_Weight);
                txtRemark.Text = CurrentPatient.Pati_Remark;
                txtMemo.Text = CurrentPatient.Pati_Memo;
                Pati_Profession.Text = CurrentPatient.Profession;
                Pati_Sport1.Text = CurrentPatient.Sport1;
                Pati_Sport2.Text = CurrentPatient.Sport2;
                // Height and weight also appear on a second page, so the same values are written
                // into these duplicate fields.
                Pati_Height1.Text = string.Format("{0:N0}", CurrentPatient.Pati_Height);
                Pati_Weight1.Text = string.Format("{0:N0}", CurrentPatient.Pati_Weight);
                Pati_IMC.Text = CurrentPatient.Pati_IMC;
                Pati_Family.Text = CurrentPatient.Pati_FamilialCadre;
                Pati_Life.Text = CurrentPatient.Pati_LifeLine;
                Pati_Professionel.Text = CurrentPatient.Pati_ProfessionelCadre;
                Pati_Nutrition.Text = CurrentPatient.Pati_Alimentation;
                Pati_Activity.Text = CurrentPatient.Pati_PhysicalActivitys;
                Pati_Hobby.Text = CurrentPatient.Pati_Hobbies;
                Pati_Sleep.Text = CurrentPatient.Pati_Sleeping;
                Pati_RedFlag.Text = CurrentPatient.Pati_RedFlags;
                Pati_contre.Text = CurrentPatient.Pati_Contrindications;
                txtMemoAnamnesis.Text = CurrentPatient.Pati_AnamnesisMemo;
                                

                GetPathologies();

                // The reminder panel is cleared before refilling so the previous patient's
                // reminders do not remain; each view also receives the patient ID.
                spReminders.Children.Clear();
                List<Reminder> remindersList = PodosatDataProvider.GetRemindersOfPatient(CurrentPatient.Pati_ID);
                foreach (Reminder reminder in remindersList)
                    spReminders.Children.Add(new PatientReminderView(reminder, CurrentPatient.Pati_ID));

                lbxEvents.Items.Clear();
                List<PatientEvents> listEvents = PodosatDataProvider.GetEventsOfPatient(CurrentPatient.Pati_ID);
                // The header is added before the events so it always sits first in the list; each
                // event row is built from its ID alone.
                lbxEvents.Items.Add(new PatientEventHeader());
                foreach (PatientEvents patEvent in listEvents)
                    lbxEvents.Items.Add(new PatientEvent(patEvent.Event_ID, true));

                // A prescriber view is added only when an ID is present; the previous patient's
                // card is removed first.
                grdPrescriptorContainer.Children.Clear();
                if (!string.IsNullOrEmpty(CurrentPatient.Pati_PrescriberID))
                {
                    grdPrescriptorContainer.Children.Add(new PrescriberView(CurrentPatient.Pati_PrescriberID, ""));
                }

                // Team members use the item's Value as the ID and its Display text as the second
                // argument, whereas the main prescriber above is given "".
                spOthersMembers.Children.Clear();
                List<CustomItem> medicalTeamOfPatient = PodosatDataProvider.GetMedicalTeamOfPatient(CurrentPatient.Pati_ID);
                foreach (CustomItem item in medicalTeamOfPatient)
                    spOthersMembers.Children.Add(new PrescriberView(item.Value, item.Display));

                // The switch state is the inverse of the flag (On means the memo is hidden). This
                // branch sets the final memo text, replacing the value written earlier in the
                // method.
                if (Tools.ShowMemo)
                {
                    shMemo.On = false;
                    txtMemo.Text = CurrentPatient.Pati_Memo;
                }
                else
                {
                    shMemo.On = true;
                    txtMemo.Text = "";
                }

                // Same rule as the memo: On means hidden, and the text is blanked when the shared
                // flag is off.
                if (Tools.ShowRemark)
                {
                    shRemark.On = false;
                    txtRemark.Text = CurrentPatient.Pati_Remark;
                }
                else
                {
                    shRemark.On = true;
                    txtRemark.Text = "";
                }
            }
            catch (Exception ex)
            {
                // A failure partway through leaves the fields and panels already filled for the
                // new patient and the rest unchanged.
                LogManager.ParseError(ex, "LoadPatientToView", true);
            }
        }

        /// <summary>
        /// The events grid is resized only when the main grid is wider than 50, because WPF rejects
        /// a negative Width. Pathologies take the width divided by 2.2, so 1100 gives 500.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(grdMain.ActualWidth > 50)
                grdEvents.Width = grdMain.ActualWidth - 50;
            wpPathologies.Width = grdMain.ActualWidth / 2.2;
        }

        /// <summary>
        /// Previous is hidden on the first tab and Next on the last; with four tabs, index 3 hides
        /// Next.
        /// </summary>
        private void tcTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tcTabs.SelectedIndex == 0)
            {
                btnPreviousTab.Visibility = Visibility.Hidden;
            }
            else
            {
                btnPreviousTab.Visibility = Visibility.Visible;
            }

            if (tcTabs.SelectedIndex == tcTabs.Items.Count - 1)
                btnNextTab.Visibility = Visibility.Hidden;
            else
                btnNextTab.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The bound check stops the index from moving past the last tab.
        /// </summary>
        private void btnNextTab_Click(object sender, RoutedEventArgs e)
        {
            if (tcTabs.SelectedIndex < tcTabs.Items.Count - 1)
            {
                tcTabs.SelectedIndex++;
            }
        }

        /// <summary>
        /// The bound check stops the index from going below zero.
        /// </summary>
        private void btnPreviousTab_Click(object sender, RoutedEventArgs e)
        {
            if (tcTabs.SelectedIndex > 0)
            {
                tcTabs.SelectedIndex--;
            }
        }

        /// <summary>
        /// Applies the same events-grid width rule as the size handler when the anamnesis grid
        /// loads.
        /// </summary>
        private void grdAnamnesis_Loaded(object sender, RoutedEventArgs e)
        {
            if(grdMain.ActualWidth > 50)
                grdEvents.Width = grdMain.ActualWidth - 50;
        }

        /// <summary>
        /// Switches the main window to Edit mode and swaps this view for a PatientEdit in the same
        /// parent, which must be a Grid or the cast throws. The editor gets the full Patient entity
        /// and the current tab index.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            ((PatientsMain)Tools.MainWindow).ActiveMode = PatientsMain.Mode.Edit;
            Patient patient = PodosatDataProvider.GetPatientByID(CurrentPatient.Pati_ID);
            ((Grid)Parent).Children.Add(new PatientEdit(patient, tcTabs.SelectedIndex));
            ((Grid)Parent).Children.Remove(this);
        }
              
        /// <summary>
        /// Hides the overlay and removes its last child, the editor that btnNewReminder_Click added
        /// on top.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            grdNewReminder.Visibility = Visibility.Hidden;
            grdNewReminder.Children.Remove(grdNewReminder.Children[grdNewReminder.Children.Count-1]);
        }

        /// <summary>
        /// Reads the editor back as the overlay's last child. Only when it reports the reminder as
        /// savable is the reminder added to the visible list and then stored with the patient ID
        /// and the current practitioner's ID.
        /// </summary>
        private void btnValidateReminder_Click(object sender, RoutedEventArgs e)
        {
            PatientReminderEdit reminderEdit = grdNewReminder.Children[grdNewReminder.Children.Count - 1] as PatientReminderEdit;
            if (reminderEdit.CanSaveReminder())
            {
                Reminder reminder = reminderEdit.CurrentReminder;
                grdNewReminder.Visibility = Visibility.Hidden;
                grdNewReminder.Children.Remove(reminderEdit);
                spReminders.Children.Add(new PatientReminderView(reminder, CurrentPatient.Pati_ID));
                PodosatDataProvider.AddReminderToPatient(reminder, CurrentPatient.Pati_ID, Tools.CurrentPrat.Prac_ID);
            }
        }

        private void btnNewReminder_Click(object sender, RoutedEventArgs e)
        {
            grdNewReminder.Visibility = Visibility.Visible;
            // A null argument is passed, and the editor is stacked above the button bar, which its
            // bottom margin leaves uncovered. Validate and cancel both read it back as the last
            // child.
            grdNewReminder.Children.Add(new PatientReminderEdit(null) { Margin = new Thickness(0, 0, 0, 45) });
        }

        /// <summary>
        /// Flips the shared memo flag, keeping the switch inverse to it. The text is blanked when
        /// the memo is hidden and reloaded from CurrentPatient when it is shown.
        /// </summary>
        private void shMemo_Click(object sender)
        {
            if (Tools.ShowMemo)
            {
                Tools.ShowMemo = false;
                shMemo.On = true;
                txtMemo.Text = "";
            }
            else
            {
                Tools.ShowMemo = true;
                shMemo.On = false;
                txtMemo.Text = CurrentPatient.Pati_Memo;
            }
        }

       

        /// <summary>
        /// Same toggle as the memo, using the shared remark flag and the patient's remark text.
        /// </summary>
        private void shRemark_Click(object sender)
        {
            if (Tools.ShowRemark)
            {
                Tools.ShowRemark = false;
                shRemark.On = true;
                txtRemark.Text = "";
            }
            else
            {
                Tools.ShowRemark = true;
                shRemark.On = false;
                txtRemark.Text = CurrentPatient.Pati_Remark;
            }
        }

        /// <summary>
        /// Shows the "on" icon, opens a MailSender for the current patient in the main window, and
        /// subscribes to its Unloaded event so the icons switch back when the editor goes away.
        /// </summary>
        private void imgMailOff_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            imgMailOff.Visibility = Visibility.Hidden;
            imgMailOn.Visibility = Visibility.Visible;
            MailSender mailSender = new MailSender(CurrentPatient, "");
            mailSender.Unloaded += MailSender_Unloaded;
            ((PatientsMain)Tools.MainWindow).ShowMailEditor(mailSender);
               
        }

        /// <summary>
        /// Puts the icons back to the "off" state once the mail editor is unloaded.
        /// </summary>
        private void MailSender_Unloaded(object sender, RoutedEventArgs e)
        {
            imgMailOff.Visibility = Visibility.Visible;
            imgMailOn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closing from this icon resets the icons directly and asks the main window to hide the
        /// editor.
        /// </summary>
        private void imgMailOn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            imgMailOff.Visibility = Visibility.Visible;
            imgMailOn.Visibility = Visibility.Hidden;
            ((PatientsMain)Tools.MainWindow).HideMailEditor();
        }

        /// <summary>
        /// Only switches the main window to Edit mode; no other work happens here.
        /// </summary>
        private void btnConsultations_Click(object sender, RoutedEventArgs e)
        {
            ((PatientsMain)Tools.MainWindow).ActiveMode = PatientsMain.Mode.Edit;
        }

        /// <summary>
        /// Public counterpart to the mode-based hiding done in UserControl_Loaded.
        /// </summary>
        public void HideConsultationButton()
        {
            btnConsultations.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Public counterpart that shows the button again, as LoadPatient also does.
        /// </summary>
        public void ShowConsultationButton()
        {
            btnConsultations.Visibility = Visibility.Visible;
        }
    }
}
