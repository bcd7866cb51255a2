/*
 * Shows one patient statistics view at a time inside grdNavigation. When the control loads, the
 * age pyramid view is added as the first page. Each button handler then clears the grid and adds a
 * new instance of the view it stands for: gender, consultation reason, pathology, region or
 * sending practitioner. No view is kept or reused between clicks, so switching back to a view
 * always builds it again from scratch.
 */
using P7DataCenter;
using AlleVo;
using AlleVo.SecondaryControls.Statistics;
using System.Windows;
using System.Windows.Controls;

namespace PodosatStatistics.Patients
{
    /// <summary>
    /// Interaction logic for PatientsMain.xaml
    /// </summary>
    public partial class PatientsMain : UserControl
    {
        public PatientsMain()
        {
            InitializeComponent();
            // The translation runs after InitializeComponent because the named elements under
            // Layoutroot exist only once the XAML has been loaded.
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "StatisticsPatientsMain");
        }

        private void btnAge_Click(object sender)
        {
            // Clearing first keeps exactly one view in the grid. The views in this document fetch
            // their data in their own Loaded handlers, so every click also causes a new data
            // fetch.
            this.grdNavigation.Children.Clear();
            this.grdNavigation.Children.Add(new ucPyramide());
        }

        private void btnGender_Click(object sender)
        {
            this.grdNavigation.Children.Clear();
            this.grdNavigation.Children.Add(new ucByGender());
        }

        private void btnMotif_Click(object sender)
        {
            this.grdNavigation.Children.Clear();
            this.grdNavigation.Children.Add(new ucByConsultationType());
        }

        private void btnPathologie_Click(object sender)
        {
            this.grdNavigation.Children.Clear();
            this.grdNavigation.Children.Add(new ucByPathology());
        }

        private void btnSecteur_Click(object sender)
        {
            this.grdNavigation.Children.Clear();
            this.grdNavigation.Children.Add(new ucByRegion());
        }

        private void btnSentBy_Click(object sender)
        {
            this.grdNavigation.Children.Clear();
            this.grdNavigation.Children.Add(new ucBySenderPractitioner());
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This handler adds the view without clearing the grid, because nothing is expected to
            // be there yet on first load.
            this.grdNavigation.Children.Add(new ucPyramide());
        }
    }
}
