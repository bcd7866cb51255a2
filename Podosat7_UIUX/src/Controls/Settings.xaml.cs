/*
 * Hosts settings sub-pages: the about and backup/restore handlers each empty grdContainer and add
 * a new page, so only one sub-page is shown at a time.
 */
using System.Windows.Controls;
using AlleVo.SecondaryControls.Statistics;
using PodosatSettings;

namespace Podosat7_UIUX.Controls
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        public Settings()
        {
            InitializeComponent();
        }

        void btnAbout_Click(object sender)
        {
            grdContainer.Children.Clear();
            grdContainer.Children.Add(new AboutPage());
        }

        void btnBackup_Click(object sender)
        {
            grdContainer.Children.Clear();
            grdContainer.Children.Add(new BackupRestorePage());
        }
    }
}
