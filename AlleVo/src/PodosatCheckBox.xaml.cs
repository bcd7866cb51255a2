/*
 * Image-based checkbox: Checked records the state and swaps which of two images is visible, and a
 * click on the inner button flips Checked and then raises Click with this control as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlleVo
{
    public partial class PodosatCheckBox : UserControl
    {
        public PodosatCheckBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts false, but the images show whatever the XAML sets until Checked is first
        /// assigned.
        /// </summary>
        private bool _checked = false;

        public delegate void ClickEventHandler(object sender);
        public event ClickEventHandler Click;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Setting Checked from code updates the images but raises no Click; only a button
                // click does.
                _checked = value;
                if (value)
                {
                    imgChecked.Visibility = Visibility.Visible;
                    imgUnchecked.Visibility = Visibility.Collapsed;
                }
                else
                {
                    imgChecked.Visibility = Visibility.Collapsed;
                    imgUnchecked.Visibility = Visibility.Visible;
                }
            }
        }

        private void btnClick_Click(object sender, RoutedEventArgs e)
        {
            Checked = !Checked;
            if (Click != null)
                Click(this);
        }
    }
}
