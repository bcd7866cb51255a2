/*
 * A radio-style button drawn with two images, where the group is every PodosatRadioButton in the
 * same parent Panel. Clicking an unchecked one unchecks the group, checks itself and raises Click;
 * clicking a checked one does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlleVo
{
    /// <summary>
    /// Logique d'interaction pour PodosatRadioButton.xaml
    /// </summary>
    public partial class PodosatRadioButton : UserControl
    {
        bool _checked = false;
        /// <summary>
        /// Backed by a plain field; the setter keeps exactly one of the two images visible.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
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

        public PodosatRadioButton()
        {
            InitializeComponent();
        }

        private void btnClick_Click(object sender, RoutedEventArgs e)
        {
            if (!Checked)
            {
                UncheckOtherSiblings();
                Checked = true;
                if (Click != null)
                    Click(this);
            }
        }

        private void UncheckOtherSiblings()
        {
            // This includes the current button, which the caller checks again afterwards. It
            // throws if the parent is not a Panel.
            foreach (var control in (this.Parent as Panel).Children)
            {
                if (control is PodosatRadioButton)
                    (control as PodosatRadioButton).Checked = false;
            }
        }


        public delegate void ClickEventHandler(object sender);

        public event ClickEventHandler Click;
    }
}
