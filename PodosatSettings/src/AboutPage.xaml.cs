/*
 * Shows the product name and version, loads an online page into the embedded browser, and lets two
 * image buttons move the guide panel between a collapsed and an expanded position.
 */
using System.Windows.Controls;

namespace PodosatSettings
{
    public partial class AboutPage : UserControl
    {
        public AboutPage()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because Layoutroot and its child controls
            // only exist once the markup has been loaded.
            AlleVo.MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "AboutPage");
        }

        #region Méthodes Evènementielles

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            tbVersion_Number.Text = AlleVo.Tools.ProductName + " " + AlleVo.Tools.ProductVersion;
            // The page is navigated again each time the control raises Loaded.
            wbGuide.Source = new System.Uri("https://www.vendor.example/WebSite/Home/About");
        }

        private void imgExpand_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only one of the two toggle images is visible at a time, so the user can only click
            // the one matching the opposite state.
            imgExpand.Visibility = System.Windows.Visibility.Hidden;
            imgCollapse.Visibility = System.Windows.Visibility.Visible;
            // A 45 top margin lifts the guide border so that it fills most of the page.
            brdGuide.Margin = new System.Windows.Thickness(20.0d, 45.0d, 20.0d, 20.0d);

        }

        private void imgCollapse_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            imgExpand.Visibility = System.Windows.Visibility.Visible;
            imgCollapse.Visibility = System.Windows.Visibility.Hidden;
            // A 395 top margin pushes the border back down, which shows the content above it
            // again.
            brdGuide.Margin = new System.Windows.Thickness(20.0d, 395.0d, 20.0d, 20.0d);
        }

        #endregion
    }
}
