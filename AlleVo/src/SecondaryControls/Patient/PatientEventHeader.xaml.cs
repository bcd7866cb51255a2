/*
 * Header row for the event list; its texts are set on load by MultiLanguageHelper from the
 * "Eventheaders" entries.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Patient
{
    public partial class PatientEventHeader : UserControl
    {
        public PatientEventHeader()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "Eventheaders");
        }
    }
}
