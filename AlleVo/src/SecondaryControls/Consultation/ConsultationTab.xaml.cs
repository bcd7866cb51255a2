using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Consultation
{
    /// <summary>
    /// One tab of a tab strip (statistics, consultation): a caption looked up by the tab's Name
    /// that raises Clicked when clicked; the host shows the matching page.
    /// </summary>
    public partial class ConsultationTab : UserControl
    {
        public delegate void ClickedEventHandler(object sender);
        public event ClickedEventHandler Clicked;

        public ConsultationTab()
        {
            InitializeComponent();
        }

        private void btnClickMe_Click(object sender, RoutedEventArgs e)
        {
            Clicked?.Invoke(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The caption is looked up by this control's Name under the "display" key.
            if (Tools.CaptionList != null)
                tbDisplay.Text = MultiLanguageHelper.GetCaption(Tools.CaptionList, "display", this.Name);
        }
    }
}
