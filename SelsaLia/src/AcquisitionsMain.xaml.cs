/*
 * Forwards the Sigma button's click to listeners through the SigmaClick event, passing this
 * control rather than the button as sender. Hovering over a button shows the first child of the
 * Grid that holds it, and leaving hides it again. Each hovered button is therefore expected to sit
 * in a Grid whose first child is its highlight.
 */
using Microsoft.Win32;
using AlleVo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelsaLia
{
    /// <summary>
    /// Interaction logic for AcquisitionsMain.xaml
    /// </summary>
    public partial class AcquisitionsMain : UserControl
    {
        public delegate void SigmaClickEventHandler(object sender);
        public event SigmaClickEventHandler SigmaClick;

        public AcquisitionsMain()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because Layoutroot exists only once the XAML has
            // been loaded.
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "SelsaLia");
        }

        #region Event handling

        /// <summary>
        /// Sigma click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSigma_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the event is null, so the click is ignored.
            if (SigmaClick != null)
            {
                SigmaClick(this);
            }
        }

        /// <summary>
        /// Effets sur le bouton survolé par la sourie.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            Grid grd = btn.Parent as Grid;
            grd.Children[0].Visibility = Visibility.Visible;
        }

        private void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            Grid grd = btn.Parent as Grid;
            // Hidden rather than Collapsed keeps the highlight's layout space, so the Grid does
            // not resize on hover.
            grd.Children[0].Visibility = Visibility.Hidden;
        }

        private void btnPodograph_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnVisio_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnAnatool_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnImportation_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
