/*
 * Flips an expandable header open or closed when the left mouse button is released over its
 * template's root grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using P7DataCenter;
using AlleVo;
using PodosatLogManager;

namespace Podosat7_UIUX
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void templateRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as Grid;
            // The toggle is found by position: it must be the third-from-last child of the grid,
            // so reordering the template's children breaks this lookup.
            var headerToggle = grid.Children[grid.Children.Count - 3] as ToggleButton;
            headerToggle.IsChecked = !headerToggle.IsChecked;
        }
    }

}
