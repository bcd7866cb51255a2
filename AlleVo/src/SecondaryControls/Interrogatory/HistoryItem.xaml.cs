/*
 * Shows a summary line for one past appointment. The record is loaded in the constructor, and
 * Loaded writes a localized caption with the start time and a localized symptom count. The open
 * image only raises Opened for a listener to act on, while the remove image detaches the item from
 * its parent StackPanel.
 */
using P7DataCenter;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Interrogatory
{
    public partial class HistoryItem : UserControl
    {
        public Appointment CurrentAppointment { get; set; }

        public delegate void OpenedEventHandler(object sender);
        public event OpenedEventHandler Opened;

        public HistoryItem(string appointmentID)
        {
            InitializeComponent();
            CurrentAppointment = PodosatDataProvider.GetAppointmentByID(appointmentID);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The start time is formatted as day/month/year followed by 24-hour time.
            tbInterrogatoryOf.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "InterrogatoryOf") + " " + String.Format("{0:dd/MM/yyyy HH:mm}", CurrentAppointment.Appo_StartDate);
            tbSymptomes.Text = PodosatDataProvider.GetSymptomesCount(CurrentAppointment.Appo_ID) + " " + PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "symptomes");
        }

        private void imgRemove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (this.Parent as StackPanel).Children.Remove(this);
        }

        private void imgOpen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Opened?.Invoke(this);
        }
    }
}
