/*
 * Shows one prescription line as a selectable tile inside a WrapPanel. Active switches the border
 * and text between ActiveColor and a fixed grey-blue. A click deactivates every sibling, activates
 * this tile, then raises Click, so only one tile stays highlighted.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Prescription
{
	public partial class PrescriptionChildPresenter : UserControl
	{
		SolidColorBrush inactiveColor = new SolidColorBrush(Color.FromArgb(255, 83, 95, 127));
		public string ActiveColor { get; set; }
		bool _active;
		public bool Active
		{
			get
			{
				return _active;
			}

			set
			{
				_active = value;
				if (value)
				{
					// ActiveColor must be a string ColorConverter can parse, such as "#FF1E90FF"
					// or "Red", or this throws.
					brdBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ActiveColor));
					tbDisplay.Foreground = brdBorder.BorderBrush;
				}
				else
				{
					brdBorder.BorderBrush = inactiveColor;
					tbDisplay.Foreground = brdBorder.BorderBrush;
				}
			}
		}

		public PrescriptionLine CurrentChild { get; set; }
		public PrescriptionChildPresenter(string selectedColor, PrescriptionLine _child)
		{
			this.InitializeComponent();
			ActiveColor = selectedColor;
			CurrentChild = _child;
		}

		public delegate void ClickEventHandler(object sender);

		public event ClickEventHandler Click;
		private void btnClick_Click(object sender, RoutedEventArgs e)
		{
			// Each child is cast, so the WrapPanel is expected to hold only these presenters.
			foreach (PrescriptionChildPresenter child in (this.Parent as WrapPanel).Children)
			{
				child.Active = false;
			}
			Active = true;
			if (Click != null)
			{
				Click(this);
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			tbDisplay.Text = CurrentChild.Prli_Display;
		}
	}
}
