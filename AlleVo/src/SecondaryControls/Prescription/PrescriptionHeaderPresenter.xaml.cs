/*
 * Shows one prescription header as a clickable entry with a colour marker, inside a StackPanel of
 * such entries. Loaded fills the name and paints the marker from ColorCode. A click raises Click,
 * then makes this entry the only active one, which takes the marker's colour and a semi-bold
 * weight.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Prescription
{
	public partial class PrescriptionHeaderPresenter : UserControl
	{
		public PrescriptionHeader CurrentHeader { get; set; }
		public string ColorCode { get; set; }
		public delegate void ClickEventHandler(object sender);
		SolidColorBrush inactiveColor = new SolidColorBrush(Color.FromArgb(255, 83, 95, 127));
		public event ClickEventHandler Click;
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
					// The active colour comes from tbColor, which Loaded sets from ColorCode;
					// activating before Loaded copies whatever tbColor had.
					tbHeader.Foreground = tbColor.Foreground;
					tbHeader.FontWeight = FontWeights.SemiBold;
				}
				else
				{
					tbHeader.Foreground = inactiveColor;
					tbHeader.FontWeight = FontWeights.Normal;
				}
			}
		}

		public PrescriptionHeaderPresenter(string headerID, string colorCode)
		{
			this.InitializeComponent();
			ColorCode = colorCode;
			CurrentHeader = P7DataCenter.PodosatDataProvider.GetPrescriptionHeaderByID(headerID);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			tbHeader.Text = CurrentHeader.Prhe_Display;

			Color color = (Color)ColorConverter.ConvertFromString(ColorCode);
			tbColor.Foreground = new SolidColorBrush(color);
		}

		private void btnClick_Click(object sender, RoutedEventArgs e)
		{
			// Click fires before siblings are reset, so handlers still see the previous Active
			// states.
			if (Click != null)
			{
				Click(this);
			}
			// Each child is cast, so the StackPanel is expected to hold only header presenters.
			foreach (PrescriptionHeaderPresenter child in (this.Parent as StackPanel).Children)
			{
				child.Active = false;
			}
			Active = true;
		}
	}
}
