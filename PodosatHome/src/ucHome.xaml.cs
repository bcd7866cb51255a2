/*
 * Builds a home dashboard for the current practitioner, filling its panels with reminders, notes,
 * team availability, follow-up appointments and daily patient and appointment counts. Each panel
 * is rebuilt from PodosatDataProvider queries keyed on Tools.CurrentPrat.Prac_ID. A two-minute
 * timer refreshes only availability and appointments, running the work on the UI dispatcher.
 * Reminders are created and edited in a shared popup whose editor signals back so the reminder
 * list is rebuilt. The agenda button is passed on to subscribers through AgendaClicked.
 */
using P7DataCenter;
using P7DataCenter.CustomClasses;
using AlleVo;
using AlleVo.SecondaryControls.Home;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace PodosatHome
{
    /// <summary>
    /// Interaction logic for ucHome.xaml
    /// </summary>
    public partial class ucHome : UserControl
    {
        public delegate void AgendaClickedEventHandler(object sender);
        public event AgendaClickedEventHandler AgendaClicked;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so its handler must not
        /// touch UI elements directly.
        /// </summary>
        private System.Timers.Timer tmrRefresh;
        public ucHome()
        {
            InitializeComponent();

            // Interval is in milliseconds: 120000 ms is two minutes.
            tmrRefresh = new System.Timers.Timer(120000);
            tmrRefresh.Elapsed += TmrRefresh_Elapsed;
            tmrRefresh.Start();
            // Stopped once Home leaves the screen (another module, log-off): a tick after log-off would
            // read the practitioner that is no longer there. Started again if Home comes back.
            Unloaded += (s, e) => tmrRefresh.Stop();
            Loaded += (s, e) => tmrRefresh.Start();
        }

        private void TmrRefresh_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Marshals the refresh onto the UI thread, since both Init methods clear and add
            // children of WPF panels. Errors are logged inside the callback because an exception
            // there would otherwise surface on the dispatcher.
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    try
                    {
                        InitAvailability();
                        InitAppointments();
                    }
                    catch (Exception ex)
                    {
                        LogManager.ParseError(ex, "HomeRefresh", false);
                    }
                }));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // All panels are filled inside one try block, so if any step throws, the steps after
            // it are skipped and the error is logged.
            try
            {
                tbCurrentDte.Text = DateTime.Now.ToString("MMM yyyy", Tools.GetCulture());
                MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "Home");
                tbReminderMod.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "display", Tools.ReminderMod);

                InitReminders();
                InitNotes();
                InitAvailability();
                InitAppointments();
                InitAppointmentCount();
                InitPatientCount();
            }
            catch (Exception ex)
            {

                LogManager.ParseError(ex, "HomeLoaded", true);
            }

           
        }

        private void InitPatientCount()
        {
            DeltaStatVM stat = PodosatDataProvider.GetPatientStat();

            // Pads single-digit counts to two characters: 7 shows as "07", 12 stays "12".
            tbTodaysPatients.Text = (stat.TodaysCount <10 ? "0": "") + stat.TodaysCount.ToString();

            // Only positive deltas need an explicit sign: 3 shows as "+3", 0 as "0" and -2 as
            // "-2", because ToString already prints the minus.
            if (stat.Delta > 0)
                tbPatientsDelta.Text = "+" + stat.Delta.ToString();
            else
                tbPatientsDelta.Text = stat.Delta.ToString();

            tbYesterdayPatients.Text = tbYesterday.Text;
        }

        private void InitAppointmentCount()
        {
            DeltaStatVM stat = PodosatDataProvider.GetAppointmentStat();

            tbAppointmenCountOfDay.Text = (stat.TodaysCount<10 ? "0": "") + stat.TodaysCount.ToString();

            if (stat.Delta > 0)
                tbAppointmentDelta.Text = "+" + stat.Delta.ToString();
            else
                tbAppointmentDelta.Text = stat.Delta.ToString();
        }

        private void InitAppointments()
        {
            // Clearing first lets the timer call this method repeatedly without stacking duplicate
            // rows.
            spFollowingAppointments.Children.Clear();
            List<ConsultationVM> appointmentsToFollow = PodosatDataProvider.GetConsultationsToFollow(Tools.CurrentPrat.Prac_ID);
            foreach (ConsultationVM cons in appointmentsToFollow)
            {
                FollowingAppointments fa = new FollowingAppointments(cons);

                spFollowingAppointments.Children.Add(fa);
            }
        }

        private void InitAvailability()
        {
            spAvailability.Children.Clear();
            List<TeamStatusVM> teamStatusItems = PodosatDataProvider.GetTeamAvailability(Tools.CurrentPrat.Prac_ID, Tools.CurrentLanguage);
            foreach (TeamStatusVM teamStatus in teamStatusItems)
            {
                Availability availability = new Availability(teamStatus);
                
                spAvailability.Children.Add(availability);

            }
        }
        private void InitNotes()
        {
            // Appends to spNotes without clearing it, unlike the other Init methods.
            List<Notes> notes = PodosatDataProvider.GetNotesOfPractitioner(Tools.CurrentPrat.Prac_ID);
            foreach (Notes note in notes)
            {
                NoteViewEdit noteEdit = new NoteViewEdit(note);

                spNotes.Children.Add(noteEdit);
            }

        }

        private void btnNewReminder_Click(object sender, RoutedEventArgs e)
        {
            grdPopup.Visibility = Visibility.Visible;

            // A null ID opens the editor for a new reminder, whereas Ri_EditClicked passes an
            // existing Remi_ID.
            HomeReminderEdit homeReminder = new HomeReminderEdit(null);
            homeReminder.RefreshNeeded += HomeReminderEdit_RefreshNeeded;

            // Replacing brdPopup.Child means only one editor is shown at a time in the popup.
            brdPopup.Child = homeReminder;
        }


        private void InitReminders()
        {
            spReminderList.Children.Clear();
            List<ReminderVM> reminders = PodosatDataProvider.GetHomeReminders(Tools.CurrentPrat.Prac_ID, Tools.ReminderMod);
            foreach (ReminderVM rem in reminders)
            {
                ReminderView ri = new ReminderView(rem);
                ri.EditClicked += Ri_EditClicked;
                spReminderList.Children.Add(ri);


            }
        }

        private void Ri_EditClicked(object sender)
        {
            this.grdPopup.Visibility = Visibility.Visible;
            // Expects the sender to be the ReminderView that raised EditClicked; the editor
            // receives that reminder's ID.
            HomeReminderEdit homeReminder = new HomeReminderEdit((sender as ReminderView).CurrentReminder.Remi_ID);
            homeReminder.RefreshNeeded += HomeReminderEdit_RefreshNeeded;

            brdPopup.Child = homeReminder;
        }

        private void HomeReminderEdit_RefreshNeeded(object sender)
        {
            // Rebuilds the entire reminder list from the data provider instead of updating a
            // single row.
            InitReminders();
        }

        private void btnNewNote_Click(object sender, RoutedEventArgs e)
        {
            // Inserting at index 0 puts the blank note editor above the existing notes.
            this.spNotes.Children.Insert(0, new NoteViewEdit(null));

        }

        private void btnAgenda_Click(object sender, RoutedEventArgs e)
        {
            // The null check covers the case where nothing has subscribed, because invoking a null
            // event delegate would throw.
            if (AgendaClicked != null)
                AgendaClicked(this);
        }

    }
}
