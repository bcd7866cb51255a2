/*
 * Horizontal menu of PodosatMenuButton children in grdContainer, with an indicator border that
 * slides under the chosen button. A button click, or writing a button's Tag into the hidden
 * txtNavigate box, stores that Tag in ActiveMenu, raises Click and replays the spMenu storyboard
 * from the indicator's left edge toward the button. ResetMenu clears every button's active state
 * and hides the indicator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlleVo;
using P7DataCenter;
namespace AlleVo
{
    public partial class PodosatHorizontalMenu : UserControl
    {
        public string ActiveMenu { get; set; }

        public delegate void ClickEventHandler(object sender);
        public event ClickEventHandler Click;

        Storyboard spMenu;

        public PodosatHorizontalMenu()
        {
            InitializeComponent();
            spMenu = (Storyboard)this.TryFindResource("spMenu");
        }

        private void btn_Click(object sender)
        {
            spMenu.Stop();

            DoubleAnimation spAnim = (spMenu.Children[0] as DoubleAnimation);
            spAnim.From = Canvas.GetLeft(brdIndicator);
            // The target is the button's Canvas.Left plus 10: a button at 120 sends the indicator
            // to 130.
            spAnim.To = Canvas.GetLeft(sender as PodosatMenuButton) + 10d;

            // Each button's Tag is its menu code and must be set, since it is read with ToString.
            ActiveMenu = (sender as PodosatMenuButton).Tag.ToString();
            // The indicator is shown and animated only when Click has a subscriber; without one
            // ActiveMenu still changes but the indicator stays put.
            if (Click != null)
            {
                brdIndicator.Visibility = Visibility.Visible;
                Click(this);
                spMenu.Begin();
            }
        }

        public void ResetMenu()
        {
            foreach (var cmp in grdContainer.Children)
            {
                if (cmp is PodosatMenuButton)
                {
                    (cmp as PodosatMenuButton).IsActive = false;
                }
            }
            // ActiveMenu keeps its last value; only the buttons and the indicator are reset.
            brdIndicator.Visibility = Visibility.Collapsed;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The buttons take their labels from the "menu-button" captions.
            MultiLanguageHelper.InitialiseUserInterface(LayoutRoot, "PodosatHorizontalMenu");
        }

        /// <summary>
        /// Navigation to elements is realized via hidden textbox (while writing on the textbox, screens change their layout according to screen codes, thus navigation is realized)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtNavigate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNavigate.Text))
            {
                foreach (PodosatMenuButton btn in grdContainer.Children)
                {
                    // Exact, case-sensitive match against each Tag; every child of grdContainer is
                    // cast to PodosatMenuButton.
                    if (btn.Tag.ToString() == txtNavigate.Text)
                    {
                        ResetMenu();
                        btn.IsActive = true;
                        btn_Click(btn);
                        break;
                    }
                }
                // Clearing the box fires TextChanged again, which the empty-text guard ignores,
                // and lets the same code be sent twice in a row.
                txtNavigate.Text = string.Empty;
            }
        }
    }
}
