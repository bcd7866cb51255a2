/*
 * A WPF user control that shows the patient list beside a detail area, filters that list as the
 * user types, and loads the selected patient into a reused PatientView and the consultation page.
 * Selection is shared with other code through Tools.CurrentPatient and Tools.CurrentAppointment.
 * Loaded must run before anything else, because it builds the consultation page, shows a blank
 * PatientEdit and fills PatientList. ActiveMode switches the layout between List and Edit, and the
 * mail editor turns Edit on. Unloaded releases the list.
 */
using P7DataCenter;
using P7DataCenter.CustomClasses;
using AlleVo;
using AlleVo.SecondaryControls.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeTro
{
    public partial class PatientsMain : UserControl
    {
        /// <summary>
        /// The full, unfiltered list from the last LoadPatients. Searches bind filtered copies to
        /// the grid and leave this list alone. It is null after Unloaded until Loaded runs again.
        /// </summary>
        public List<PatientVM> PatientList { get; set; }
        /// <summary>
        /// Navigate expects this control's Content to be a Grid holding a TextBox.
        /// </summary>
        private UserControl NavigationMenu = null;
        public PatientsMain(UserControl ucNavigationMenu)
        {
            InitializeComponent();
            NavigationMenu = ucNavigationMenu;
        }
        /// <summary>
        /// Starts as List, but the setter's layout changes only run on an explicit assignment.
        /// </summary>
        private Mode _activeMode;
        public enum Mode
        {
            List = 0,
            Edit = 1
        }
        /// <summary>
        /// Each assignment reapplies the whole layout, even when the value is the same.
        /// </summary>
        public Mode ActiveMode
        {
            get { return _activeMode; }
            set
            {
                this._activeMode = value;
                // Edit mode spreads brdOtherInfos over both columns, on top of the patient list
                // (ZIndex 1), and disables the grid and search, so the selection cannot change
                // while editing.
                if (_activeMode == Mode.Edit)
                {
                    Grid.SetColumn(brdOtherInfos, 0);
                    Grid.SetColumnSpan(brdOtherInfos, 2);
                    grdPatients.IsEnabled = false;
                    brdSearch.Visibility = Visibility.Hidden;
                    // The header names the current patient only in Edit mode, and stays empty when
                    // none is selected.
                    if (Tools.CurrentPatient != null)
                    {
                        imgCurrentPatient.Visibility = Visibility.Visible;
                        tbCurrentPatient.Text = Tools.CurrentPatient.FullName;
                    }
                    else
                    {
                        imgCurrentPatient.Visibility = Visibility.Collapsed;
                        tbCurrentPatient.Text = "";
                    }
                    // ActivePatientView is null until the first selection, so there may be no
                    // button to hide yet.
                    if (ActivePatientView != null) ActivePatientView.HideConsultationButton();
                }
                else
                {
                    if (ActivePatientView != null) ActivePatientView.ShowConsultationButton();
                    // List mode puts brdOtherInfos back in column 1 only, beside the list.
                    Grid.SetColumn(brdOtherInfos, 1);
                    Grid.SetColumnSpan(brdOtherInfos, 1);
                    grdPatients.IsEnabled = true;
                    imgCurrentPatient.Visibility = Visibility.Collapsed;
                    tbCurrentPatient.Text = "";
                    brdSearch.Visibility = Visibility.Visible;
                }
            }
        }
        #region <========================= EVENTS =========================>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Tools.MainWindow = this;
            MultiLanguageHelper.InitialiseUserInterface(this.Layoutroot, "PatientsMain");
            CurrentConsultationPage = new Consultations();
            // This is the same blank new-patient form that btnNewPatient_Click shows before any
            // patient is selected.
            grdPatientTransactions.Children.Add(new PatientEdit(null, -1));
            // If the current patient is found, LoadPatients sets SelectedItem, and
            // grdPatients_SelectionChanged replaces this blank form with the patient view.
            // CurrentConsultationPage already exists at that point, so the handler can load its
            // appointments.
            LoadPatients();
            // Inserting at index 0 keeps the consultation page first among grdAppointment's
            // children, so later children such as grdMailEditor draw above it.
            grdAppointment.Children.Insert(0, CurrentConsultationPage);
            // Loaded runs again after a detach: subscribed once, so Unloaded never clears a null list.
            this.Unloaded -= PatientsMain_Unloaded;
            this.Unloaded += PatientsMain_Unloaded;
        }
        public Consultations CurrentConsultationPage { get; set; }
        private void PatientsMain_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing and dropping the list frees the patient objects, and GC.Collect forces a
            // full collection right away.
            this.PatientList.Clear();
            this.PatientList = null;
            this.grdPatientlist = null;
            GC.Collect();
        }
        #endregion
        #region <========================= LOAD =========================>
        /// <summary>
        /// Binds the grid straight to the freshly fetched list, which replaces any filtered view
        /// from an earlier search. The previous selection is found again by Pati_ID, not by object
        /// reference.
        /// </summary>
        internal void LoadPatients()
        {
            this.PatientList = PodosatDataProvider.GetAllPatients();
            this.grdPatients.ItemsSource = this.PatientList;
            try
            {
                // Any is checked first, so First below cannot throw for a missing patient.
                if (Tools.CurrentPatient != null && this.PatientList.Any(ro => ro.Pati_ID == Tools.CurrentPatient.Pati_ID))
                {
                    this.grdPatients.SelectedItem = this.PatientList.First(ro => ro.Pati_ID == Tools.CurrentPatient.Pati_ID);
                    if (this.grdPatients.SelectedItem != null)
                        this.grdPatients.ScrollIntoView(this.grdPatients.SelectedItem);
                    this.grdPatients.UpdateLayout();
                }
            }
            catch (Exception ex) { PodosatLogManager.LogManager.ParseError(ex, "LoadPatientsAndSelectCurrentPatient", true); }
        }
        #endregion

        public PatientView ActivePatientView { get; set; }

        #region <========================= SEARCH =========================>        
        /// <summary>
        /// Every keystroke starts a new search over the lower-cased text. An empty box matches all
        /// patients, because Contains("") is true for any string.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txtSearch.Text.Length > 0)
            {
                imgSearch.Opacity = 1;
            }
            else
            {
                imgSearch.Opacity = 0.5;
            }
            StartSearch(this.txtSearch.Text.ToLower());
        }
        private void StartSearch(string searchText)
        {
            try
            {
                // The where clause parses as (city match) || birth date || full name || reverse
                // name, so a null City_Name only skips the city test. BirthDateString and the name
                // properties are never null.
                List<PatientVM> foundPatients = (from ro in this.PatientList
                                     where ro.City_Name != null && ro.City_Name.ToLower().Contains(searchText) ||
                                     ro.BirthDateString.Contains(searchText) || ro.FullName.ToLower().Contains(searchText) ||
                                     ro.ReverseFullName.ToLower().Contains(searchText)
                                     select ro).ToList();

                // Each search filters PatientList, not the current grid contents. For example,
                // typing "a" and then "an" filters the full list twice, and deleting text widens
                // the result again.
                this.grdPatients.ItemsSource = foundPatients;
                if (Tools.CurrentPatient != null && foundPatients.Any(ro => ro.Pati_ID == Tools.CurrentPatient.Pati_ID))
                {
                    // Jumps to the last row and forces layout before selecting, then scrolls back
                    // to the selected row. Setting SelectedItem can raise
                    // grdPatients_SelectionChanged, which reloads the patient view and
                    // appointments.
                    this.grdPatients.ScrollIntoView(this.grdPatients.Items[this.grdPatients.Items.Count - 1]);
                    this.grdPatients.UpdateLayout();
                    this.grdPatients.SelectedItem = foundPatients.First(ro => ro.Pati_ID == Tools.CurrentPatient.Pati_ID);
                    if (this.grdPatients.SelectedItem != null)
                        this.grdPatients.ScrollIntoView(this.grdPatients.SelectedItem);
                    this.grdPatients.UpdateLayout();
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "StartPatientSearch", true);
            }
        }
        /// <summary>
        /// Looks up the ID in the full PatientList, not in the filtered grid items. An unknown ID
        /// changes nothing.
        /// </summary>
        public void SelectPatient(string patientID)
        {
            PatientVM selectedPatient = PatientList.FirstOrDefault(ro => ro.Pati_ID == patientID);
            if (selectedPatient != null)
            {
                this.grdPatients.ScrollIntoView(this.grdPatients.Items[this.grdPatients.Items.Count - 1]);
                this.grdPatients.UpdateLayout();
                this.grdPatients.SelectedItem = selectedPatient;
            }
        }
        /// <summary>
        /// A null selection, for example after ItemsSource is replaced, is ignored. Otherwise
        /// CurrentPatient is set before the appointment check and before the consultation page
        /// loads, because both read it.
        /// </summary>
        private void grdPatients_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.grdPatients.SelectedItem != null)
                {
                    this.grdPatients.ScrollIntoView(this.grdPatients.SelectedItem);
                    this.grdPatients.UpdateLayout();
                    Tools.CurrentPatient = (this.grdPatients.SelectedItem as PatientVM);
                    // An appointment picked for another patient must not follow into the consultation.
                    if (Tools.CurrentAppointment != null && Tools.CurrentAppointment.Appo_PatientID != Tools.CurrentPatient.Pati_ID)
                        Tools.CurrentAppointment = null;
                    // One PatientView is created lazily and reused for every later selection.
                    if (ActivePatientView == null) ActivePatientView = new PatientView();
                    ActivePatientView.LoadPatient((this.grdPatients.SelectedItem as PatientVM).Pati_ID);
                    grdPatientTransactions.Children.Clear();
                    // Children.Clear detaches the view, so it is added back here. A WPF element
                    // can have only one parent, so a view still hosted elsewhere is not added.
                    if (ActivePatientView.Parent == null)
                        grdPatientTransactions.Children.Add(ActivePatientView);
                    if (CurrentConsultationPage != null)
                    {
                        CurrentConsultationPage.InitialiseControls();
                        CurrentConsultationPage.LoadAppointments(Tools.CurrentPatient.Pati_ID);
                    }
                }
            }
            catch (Exception ex) { PodosatLogManager.LogManager.ParseError(ex, "grdPatients.SelectionChanged", true); }
        }
        #endregion

        #region <=========================== BUTTONS ===========================>
        /// <summary>
        /// Clicking the patient area is how the user leaves Edit mode.
        /// </summary>
        private void patients_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActiveMode = Mode.List;
        }
        /// <summary>
        /// Removing and re-adding moves grdMailEditor to the end of grdAppointment's children, so
        /// it draws above the consultation page. Senders pile up in grdMailEditor until
        /// HideMailEditor clears them.
        /// </summary>
        public void ShowMailEditor(MailSender mailSender)
        {
            grdAppointment.Children.Remove(grdMailEditor);
            grdAppointment.Children.Add(grdMailEditor);
            grdMailEditor.Visibility = Visibility.Visible;
            grdMailEditor.Children.Add(mailSender);
            ActiveMode = Mode.Edit;
        }
        /// <summary>
        /// Leaves ActiveMode untouched, so the layout stays in Edit until something sets List.
        /// </summary>
        public void HideMailEditor()
        {
            grdMailEditor.Visibility = Visibility.Hidden;
            grdMailEditor.Children.Clear();
        }
        public void ShowWait()
        {
        }
        public void HideWait()
        {
        }
        /// <summary>
        /// Returns to List mode first, so the list is enabled and the form sits in column 1.
        /// </summary>
        private void btnNewPatient_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ActiveMode = Mode.List;
                // The patient view or a previous form makes way for a fresh PatientEdit.
                grdPatientTransactions.Children.Clear();
                grdPatientTransactions.Children.Add(new PatientEdit(null, -1));
            }
            catch (Exception ex) { PodosatLogManager.LogManager.ParseError(ex, "NewPatient", true); }
        }
        #endregion
        /// <summary>
        /// Writes the target into the first TextBox among the menu grid's children and ignores the
        /// rest. If there is no TextBox, nothing happens.
        /// </summary>
        public void Navigate(string where)
        {
            foreach (object o in (NavigationMenu.Content as Grid).Children)
            {
                if (o is TextBox)
                {
                    (o as TextBox).Text = where;
                    break;
                }
            }

        }
    }
}
