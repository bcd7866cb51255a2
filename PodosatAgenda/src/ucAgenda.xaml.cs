/*
 * Runs an agenda screen: a Telerik schedule view fed by PodosatDataProvider and filtered by
 * practitioner, room and toggleable motif buttons. Every load goes through LoadAppointments, which
 * replaces appointmentList and rebinds the scheduler through MeetingAppointment's converter using
 * motifIDs. The slot finder adds rows with id "-1". Clicking one of those opens an editor
 * prefilled from the finder, and clicking a real appointment opens a read-only view. The last
 * child of grdRightMain counts as the one open side panel and is swapped out whenever another
 * opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using P7DataCenter.CustomClasses;
using P7DataCenter;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using Telerik.Windows.Controls.ScheduleView.ICalendar;
using System.IO;
using AlleVo;
using Microsoft.Win32;
using PodosatAgenda.Model;
using PodosatLogManager;
using AlleVo.SecondaryControls.Agenda;

namespace PodosatAgenda
{
    public partial class ucAgenda : UserControl
    {
        private CultureInfo currentCulture = Tools.GetCulture();
        /// <summary>
        /// Holds the rows on screen; each load replaces it, and the slot finder handlers edit it in
        /// place.
        /// </summary>
        private List<VAppointment> appointmentList;
        /// <summary>
        /// Ids of every appointment type, including the first entry; positions in this list pick
        /// the colours of both the motif buttons and the appointments.
        /// </summary>
        private List<string> motifIDs;

        public ucAgenda()
        {
            appointmentList = new List<VAppointment>();
            // The culture is set before InitializeComponent so that controls built from XAML
            // format with it.
            Thread.CurrentThread.CurrentCulture = currentCulture;
            Thread.CurrentThread.CurrentUICulture = currentCulture;
            this.InitializeComponent();
            // Has to run before any LoadAppointments call, because the converter reads motifIDs.
            LoadMotifs();
            
            MultiLanguageHelper.FillCombobox(this.cmbByRoom, "Appo_Room", "none", true );
            MultiLanguageHelper.FillCombobox(this.cmbViewType, "ViewTypes", "none", false );
            this.cmbByRoom.SelectedIndex = 0;            

            this.cmbByPractitioner.ItemsSource = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            this.cmbByPractitioner.SelectedIndex = 0;
            
            // The initial selections are made before the SelectionChanged handlers are attached
            // below, so they start no load; the first load comes from UserControl_Loaded.
            this.cmbViewType.SelectedIndex = 1;
            schAgenda.ActiveViewDefinitionIndex = this.cmbViewType.SelectedIndex;
            this.cmbViewType.SelectionChanged += CmbViewType_SelectionChanged;
            this.cmbByRoom.SelectionChanged += CmbRoom_SelectionChanged;
            this.cmbByPractitioner.SelectionChanged += CmbPractitioner_SelectionChanged;
            this.schAgenda.VisibleRangeChanged += schAgenda_VisibleRangeChanged;
        }

        private void CmbViewType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            schAgenda.ActiveViewDefinitionIndex = this.cmbViewType.SelectedIndex;
        }

        private void CmbPractitioner_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadAppointments(false);
        }
        private void CmbRoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadAppointments(false);
        }

        /// <summary>
        /// Keeps every id, then drops the first entry, so that entry gets no button but still holds
        /// index 0. Each button's colour uses its index in the full list, as the converter does:
        /// with ids ["0","3","8"], type "8" gets StaticColors[2 % Count]. On an empty result,
        /// motifs[0] throws and the error is logged; motifIDs has already been assigned by then.
        /// </summary>
        private void LoadMotifs()
        {
            try
            {
                List<CustomItem> motifs = PodosatDataProvider.GetAppointmentTypes(Tools.CurrentLanguage);
                motifIDs = motifs.Select(ro => ro.Value).ToList();
                motifs.Remove(motifs[0]);
                foreach (CustomItem item in motifs)
                {
                    MotifPresenter mp = new MotifPresenter(item.Value, item.Display, Tools.StaticColors[motifIDs.IndexOf(item.Value) % Tools.StaticColors.Count]);
                    mp.Click += MotifPresenter_Click;
                    this.wpMotifs.Children.Add(mp);
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "LoadMotifs", true);
            }
        }

        private void MotifPresenter_Click(object sender)
        {
            LoadAppointments(false);
        }

        public delegate void HomeClickedEventHandler(object sender);
        public event HomeClickedEventHandler HomeClicked;
        private void tbHome_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (HomeClicked != null)
                HomeClicked(this);
        }

        private void btnToday_Click(object sender, RoutedEventArgs e)
        {
            this.schAgenda.CurrentDate = DateTime.Now;
            this.rcCalendar.SelectedDate = DateTime.Now;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "PatientEdit");
            this.tbCurrentDte.Text = DateTime.Now.ToString("MMM yyyy", currentCulture);
            // The first load applies none of the filters.
            LoadAppointments(true);
        }

        /// <summary>
        /// With all set, the query passes "none" and empty filter values; otherwise it applies the
        /// active motifs, the practitioner and the room. Either way the fetched range is the
        /// visible range widened by one day on each side. Replacing appointmentList also drops any
        /// "-1" slots.
        /// </summary>
        private void LoadAppointments(bool all)
        {
            if (all)
            {
                this.appointmentList = PodosatDataProvider.GetAppointmentList(schAgenda.VisibleRange.Start.AddDays(-1), schAgenda.VisibleRange.End.AddDays(1), "none", "", "none");
            }
            else
            {
                // Builds a comma-led code list: codes "3" and "8" on give ",3,8", and none on
                // gives "".
                string type ="";
                foreach (MotifPresenter item in this.wpMotifs.Children)
                {
                    if (item.On)
                        type = type + "," + item.MotifCode;
                }
                // Both combos need a selected item of the expected type; otherwise the as cast
                // yields null and the member access throws.
                string practitioner = (cmbByPractitioner.SelectedItem as CustomItem).Value;
                CaptionVM room = (cmbByRoom.SelectedItem as CaptionVM);

                this.appointmentList = PodosatDataProvider.GetAppointmentList(schAgenda.VisibleRange.Start.AddDays(-1), schAgenda.VisibleRange.End.AddDays(1), practitioner, type, room.Code);
            }
            this.schAgenda.AppointmentsSource = MeetingAppointment.AppointmentListToMeetingAppointmentList(appointmentList, motifIDs);
        }

        private void rcCalendar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (rcCalendar.SelectedDate.HasValue)
            {
                schAgenda.CurrentDate = rcCalendar.SelectedDate.Value;
            }
        }

        /// <summary>
        /// Failures here are logged, while the combo and motif handlers let them propagate.
        /// </summary>
        private void schAgenda_VisibleRangeChanged(object sender, EventArgs e)
        {
            try
            {
                LoadAppointments(false);
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "AgendaVisibleRangeChanged", true);
            }
        }

        /// <summary>
        /// Each click adds a new finder; schAgenda_AppointmentEditing later treats the last child
        /// of grdDisplay as the finder.
        /// </summary>
        private void btnFindSlot_Click(object sender, RoutedEventArgs e)
        {
            SlotFinder finder = new SlotFinder();
            finder.Triggered += SlotFinder_Triggered;
            finder.Closed += SlotFinder_Closed;
            grdDisplay.Children.Add(finder);
        }

        private void SlotFinder_Closed(object sender)
        {
            // ToList takes a snapshot so rows can be removed from appointmentList during the loop;
            // rebinding clears the proposals with no new query.
            var items = appointmentList.Where(ro => ro.Appo_ID == "-1").ToList();
            foreach (var item in items)
            {
                this.appointmentList.Remove(item);
            }
            this.schAgenda.AppointmentsSource = MeetingAppointment.AppointmentListToMeetingAppointmentList(appointmentList, motifIDs);
        }

        /// <summary>
        /// Fetches free times up to the end of the visible range and turns each into a "-1" row of
        /// the chosen duration. These replace any earlier proposals before the rebind. The rows
        /// carry no motif, so the converter sets no colour on them.
        /// </summary>
        private void SlotFinder_Triggered(object sender)
        {
            try
            {
                int duration = (sender as SlotFinder).Duration;
                List<DateTime> timeList = PodosatDataProvider.GetAvailableSlots((sender as SlotFinder).PractitionerID, (sender as SlotFinder).RoomID, duration, schAgenda.VisibleRange.End);
                List<VAppointment> slots = new List<VAppointment>();
                foreach (DateTime time in timeList)
                {
                    slots.Add(new VAppointment { Appo_ID = "-1", Appo_StartDate = time, Appo_Duration = duration, Appo_Subject = "" });
                }
                var items = appointmentList.Where(ro => ro.Appo_ID == "-1").ToList();
                foreach (var item in items)
                {
                    this.appointmentList.Remove(item);
                }
                appointmentList.AddRange(slots);
                this.schAgenda.AppointmentsSource = MeetingAppointment.AppointmentListToMeetingAppointmentList(appointmentList, motifIDs);
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "SlotFinderTriggered", true);
            }
        }

        /// <summary>
        /// Cancels the scheduler's own creation and opens an editor with only the clicked start
        /// time. Any editor or view on top of grdRightMain is closed first; grdRightMain needs at
        /// least one child, or the index -1 throws.
        /// </summary>
        private void schAgenda_AppointmentCreating(object sender, AppointmentCreatingEventArgs e)
        {
            e.Cancel = true;
            if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentEdit)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);
            else
                if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentView)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);

            ucAppointmentEdit edit = new ucAppointmentEdit(null, e.Appointment.Start, null, null, null);
            edit.RefreshNeeded += AppointmentEdit_RefreshNeeded;
            this.grdRightMain.Children.Add(edit);
        }

        private void AppointmentEdit_RefreshNeeded(object sender)
        {
            // Closes the editor only if it is still the top panel, then reloads with the current
            // filters.
            if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentEdit)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);
            
            this.LoadAppointments(false);
        }

        private void schAgenda_AppointmentEditing(object sender, AppointmentEditingEventArgs e)
        {
            e.Cancel = true;
            if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentEdit)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);
            else
                if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentView)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);

            // The cast holds because AppointmentsSource is only assigned from the converter in
            // this class.
            string id = (e.Appointment as MeetingAppointment).AppoID;
            if (id == "-1")
            {
                // Assumes the finder that produced the slot is still the last child of grdDisplay;
                // its motif, room and practitioner prefill the editor.
                SlotFinder sf = (this.grdDisplay.Children[this.grdDisplay.Children.Count - 1]) as AlleVo.SecondaryControls.Agenda.SlotFinder;
                ucAppointmentEdit edit = new ucAppointmentEdit(null, e.Appointment.Start, sf.MotifID, sf.RoomID, sf.PractitionerID);
                edit.RefreshNeeded += AppointmentEdit_RefreshNeeded;
                this.grdRightMain.Children.Add(edit);
            }
            else
            {
                ucAppointmentView view = new ucAppointmentView(id);
                view.RefreshNeeded += AppointmentView_RefreshNeeded;
                view.EditClicked += AppointmentView_EditClicked;
                this.grdRightMain.Children.Add(view);
            }
        }

        private void AppointmentView_EditClicked(object sender)
        {
            if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentView)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);
            // Swaps the read-only view for an editor loaded by the viewed appointment's id.
            ucAppointmentEdit edit = new ucAppointmentEdit((sender as ucAppointmentView).CurrentAppointment.Appo_ID, null, null, null, null);
            edit.RefreshNeeded += AppointmentEdit_RefreshNeeded;
            this.grdRightMain.Children.Add(edit);
        }
        private void AppointmentView_RefreshNeeded(object sender)
        {
            if (this.grdRightMain.Children[this.grdRightMain.Children.Count - 1] is ucAppointmentView)
                this.grdRightMain.Children.Remove(this.grdRightMain.Children[this.grdRightMain.Children.Count - 1]);
            
            this.LoadAppointments(false);
        }

        private void schAgenda_ShowDialog(object sender, ShowDialogEventArgs e)
        {
            // Suppresses the scheduler's built-in dialogs, so viewing and editing go only through
            // the side panels.
            e.Cancel = true;
        }

        private void imgExport_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Fichiers ICS (.ics)|*.ics";
                // The dialog result is ignored; a cancelled dialog leaves FileName empty, so the
                // check below writes nothing.
                saveFileDialog.ShowDialog();

                if (!string.IsNullOrEmpty(saveFileDialog.FileName))
                {
                    // File.CreateText overwrites an existing file, and the using block closes it
                    // even when the export throws.
                    using (StreamWriter stream = File.CreateText(saveFileDialog.FileName))
                    {
                        AppointmentCalendarExporter exporter = new AppointmentCalendarExporter();
                        // Exports the appointments the scheduler holds, without the proposed "-1" slots.
                        IEnumerable<MeetingAppointment> meetingAppointments = this.schAgenda.AppointmentsSource.OfType<MeetingAppointment>().Where(ro => ro.AppoID != "-1");
                        exporter.Export(meetingAppointments, stream);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.ParseError(exception, "ExportAgenda", true);
            }
        }
    }
}
