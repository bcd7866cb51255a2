/*
 * Shows one chart legend entry: a colour swatch beside its label, both fixed at construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Statistics
{
	public partial class LegendPresenter : UserControl
	{
		public LegendPresenter(SolidColorBrush color, string display)
		{
			this.InitializeComponent();
			brdColor.Background = color;
			tbDisplay.Text = display;
		}
	}
}
