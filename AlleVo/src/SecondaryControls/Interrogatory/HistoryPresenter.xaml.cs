/*
 * Lists the interrogatories of one past appointment and lets the user copy them into the
 * appointment currently open. Loaded adds a CopyItemPresenter for each interrogatory and relays
 * each one's NeedsRefresh as this control's own event, so the owner has a single event to watch
 * after any change.
 */
using P7DataCenter;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Interrogatory
{
    public partial class HistoryPresenter : UserControl
    {
        public Appointment CurrentAppointment { get; set; }

        public delegate void NeedsRefreshEventHandler(object sender);
        public event NeedsRefreshEventHandler NeedsRefresh;

        public HistoryPresenter(string appoID)
        {
            InitializeComponent();
            CurrentAppointment = PodosatDataProvider.GetAppointmentByID(appoID);
        }

        /// <summary>
        /// Detaches only this control from the panel; no data provider call is made here.
        /// </summary>
        private void imgRemove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (this.Parent as StackPanel).Children.Remove(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbInterrogatoryOf.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "InterrogatoryOf") + " " + String.Format("{0:dd/MM/yyyy HH:mm}", CurrentAppointment.Appo_StartDate);

            var interrogatories = PodosatDataProvider.GetInterrogatoriesOfAppointment(CurrentAppointment.Appo_ID);
            foreach (P7DataCenter.Interrogatory inter in interrogatories)
            {
                CopyItemPresenter cip = new CopyItemPresenter(inter);
                cip.NeedsRefresh += Cip_NeedsRefresh;
                spItems.Children.Add(cip);
            }
        }

        private void Cip_NeedsRefresh(object sender)
        {
            NeedsRefresh?.Invoke(this);
        }

        private void imgClone_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Copies from this control's appointment into Tools.CurrentAppointment under the
            // current practitioner, then tells listeners to reload because the current
            // appointment's list has changed.
            PodosatDataProvider.CloneInterrogatories(CurrentAppointment.Appo_ID, Tools.CurrentAppointment.Appo_ID, Tools.CurrentPrat.Prac_ID);
            NeedsRefresh?.Invoke(this);
        }
    }
}
