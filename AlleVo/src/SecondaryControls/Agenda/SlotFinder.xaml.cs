using P7DataCenter;
using P7DataCenter.CustomClasses;
using PodosatLogManager;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Agenda
{
    /// <summary>
    /// Free-slot search panel of the agenda: practitioner, room, motif and duration. The host
    /// searches on Triggered and drops its proposals on Closed. The IDs are "" for "any" (the
    /// pickers' first entry, "none"), which is what GetAvailableSlots expects.
    /// </summary>
    public partial class SlotFinder : UserControl
    {
        public delegate void TriggeredEventHandler(object sender);
        public event TriggeredEventHandler Triggered;

        public delegate void ClosedEventHandler(object sender);
        public event ClosedEventHandler Closed;

        public SlotFinder()
        {
            InitializeComponent();
        }

        public string PractitionerID
        {
            get { return cmbPractitioner.SelectedIndex > 0 ? (cmbPractitioner.SelectedItem as CustomItem).Value : ""; }
        }

        public string RoomID
        {
            get { return cmbSalle.SelectedIndex > 0 ? (cmbSalle.SelectedItem as CaptionVM).Code : ""; }
        }

        public string MotifID
        {
            get { return cmbMotif.SelectedIndex > 0 ? (cmbMotif.SelectedItem as CustomItem).Value : ""; }
        }

        /// <summary>
        /// In minutes; an empty duration gives 0.
        /// </summary>
        public int Duration
        {
            get { return Convert.ToInt32(nuDuration.Value ?? 0); }
        }

        /// <summary>
        /// Filled like ucAppointmentEdit: the logged-in practitioner when in the agency list,
        /// rooms from the "Appo_Room" captions, motifs with their default duration in Tag.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "SlotFinder");
            try
            {
                MultiLanguageHelper.FillCombobox(cmbSalle, "Appo_Room", "none", true);

                var pracs = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
                cmbPractitioner.ItemsSource = pracs;
                if (pracs.Any(ro => ro.Value == Tools.CurrentPrat.Prac_ID))
                    cmbPractitioner.SelectedValue = Tools.CurrentPrat.Prac_ID;
                else
                    cmbPractitioner.SelectedIndex = 0;

                nuDuration.Value = 30;
                cmbMotif.ItemsSource = PodosatDataProvider.GetAppointmentTypes(Tools.CurrentLanguage);
                cmbMotif.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "InitialiseSlotFinder", true);
            }
        }

        /// <summary>
        /// A motif's Tag holds its default duration in minutes; one that does not parse leaves
        /// the duration unchanged.
        /// </summary>
        private void cmbMotif_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int duration;
            if (cmbMotif.SelectedIndex > 0 && Int32.TryParse((cmbMotif.SelectedItem as CustomItem).Tag, out duration))
                nuDuration.Value = duration;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            Triggered?.Invoke(this);
        }

        /// <summary>
        /// The panel leaves its parent Grid before Closed is raised.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Grid).Children.Remove(this);
            Closed?.Invoke(this);
        }
    }
}
