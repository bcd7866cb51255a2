/*
 * Each date change rebuilds the consultation list from the data provider, showing start time and
 * patient and keeping the appointment ID in Tag; load errors are passed to LogManager.ParseError.
 * Picking an entry replaces the designer grid's content with a new ImpressionConfigurator built
 * from that ID and shows the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlleVo.SecondaryControls.Consultation;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using PodosatLogManager;

namespace SelsaTo
{
    /// <summary>
    /// Printing screen: lists the consultations since a date, and opens the letter designer of the
    /// one picked over the list.
    /// </summary>
    public partial class ImpressionsContainer : UserControl
    {
        public ImpressionsContainer()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The default of a week back is set only while no date is chosen, so a later Loaded
            // keeps the user's date.
            if (dpFrom.SelectedDate == null)
                dpFrom.SelectedDate = DateTime.Today.AddDays(-7);
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadConsultations();
        }

        private void LoadConsultations()
        {
            try
            {
                // The list is emptied first, so each reload replaces the entries instead of adding
                // to them.
                lbConsultations.Items.Clear();
                foreach (ImpressionConsultationVM consultation in PodosatDataProvider.GetConsultationsFrom(dpFrom.SelectedDate ?? DateTime.Today))
                {
                    lbConsultations.Items.Add(new ConsultationPresenter
                    {
                        PatientName = string.Format("{0:dd/MM/yyyy HH:mm}   {1}", consultation.Start, consultation.Patient),
                        Tag = consultation.AppointmentID
                    });
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "LoadConsultations", true);
            }
        }

        private void lbConsultations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var presenter = lbConsultations.SelectedItem as ConsultationPresenter;
            if (presenter == null)
                return;
            // Clearing the selection runs this handler again with no item, which the null check
            // ends, and it lets the same consultation be picked again.
            lbConsultations.SelectedItem = null;
            grdDesigner.Children.Clear();
            grdDesigner.Children.Add(new ImpressionConfigurator((string)presenter.Tag));
            grdDesigner.Visibility = Visibility.Visible;
        }
    }
}
