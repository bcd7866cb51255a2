/*
 * Hosts the statistics sections inside brdContainer, swapping in a patients, consultations or
 * receipts control when the matching tab is clicked; the patients section is shown at start.
 */
using AlleVo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace PodosatStatistics
{
    public partial class StatisticsMain : UserControl
    {
        public StatisticsMain()
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "StatisticsMain");
            // Each tab click creates a new control, so filters chosen in the previous section are
            // not kept.
            tab_Patients_Clicked(tab_Patients);
        }
        private void tab_Patients_Clicked(object sender)
        {
            brdContainer.Child = new Patients.PatientsMain();
        }
        private void Tab_Consultations_Clicked(object sender)
        {
            brdContainer.Child = new Consultations();
        }
        private void Tab_Recettes_Clicked(object sender)
        {
            brdContainer.Child = new Recettes();
        }
    }
}
