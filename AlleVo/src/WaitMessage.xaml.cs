/*
 * A wait notice whose two captions are looked up in the current language under the message family:
 * a fixed please-wait text and one chosen by messageCode.
 */
using System.Windows;
using System.Windows.Controls;
using P7DataCenter;

namespace AlleVo
{
    public partial class WaitMessage : UserControl
    {

        public WaitMessage(string messageCode)
        {
            InitializeComponent();
            tbPleaseWait.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "please-wait");
            tbWaitMessage.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", messageCode);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
