/*
 * Provides a toggle button for the statistics menu that swaps between an inactive and an active
 * image and shows a caption. The two images and the display text are dependency properties, so
 * XAML can set or bind them. A click switches every sibling button off, this one on, and raises
 * Click, so only one button in a panel stays on. Loaded sets the caption from the translated
 * caption list and the starting image.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Statistics
{
	public partial class StatisticsMenuButton : UserControl
	{
		public static readonly DependencyProperty InactiveImageProperty = DependencyProperty.Register("InactiveImage", typeof(ImageSource), typeof(StatisticsMenuButton));
		public static readonly DependencyProperty ActiveImageProperty = DependencyProperty.Register("ActiveImage", typeof(ImageSource), typeof(StatisticsMenuButton));
		public static readonly DependencyProperty DisplayProperty = DependencyProperty.Register("Display", typeof(string), typeof(StatisticsMenuButton));

		public delegate void ClickEventHandler(object sender);
		public event ClickEventHandler Click;

		public ImageSource InactiveImage
		{
			get
			{
				return (ImageSource)GetValue(InactiveImageProperty);
			}

			set
			{
				SetValue(InactiveImageProperty, value);
			}
		}
		public ImageSource ActiveImage
		{
			get
			{
				return (ImageSource)GetValue(ActiveImageProperty);
			}

			set
			{
				SetValue(ActiveImageProperty, value);
			}
		}
		public string Display
		{
			get
			{
				return (string)GetValue(DisplayProperty);
			}

			set
			{
				SetValue(DisplayProperty, value);
			}
		}
		private bool _onlyImage;
		public bool OnlyImage
		{
			get
			{
				return _onlyImage;
			}

			set
			{
				_onlyImage = value;
				// Setting false does not make the text visible again; it only stops hiding it.
				if (value)
					tbDisplay.Visibility = Visibility.Collapsed;
			}
		}
		private bool _on;
		public bool On
		{
			get
			{
				return _on;
			}

			set
			{
				_on = value; 
				// On swaps the image, text colour and indicator together, so all three always
				// match.
				if (On)
				{					
					imgSource.Source = ActiveImage;
					tbDisplay.Foreground = Tools.BorderActiveBrush;
					brdIndicator.Visibility = Visibility.Visible;
				}
				else
				{
					imgSource.Source = InactiveImage;
					tbDisplay.Foreground = Tools.BorderInactiveBrush;
					brdIndicator.Visibility = Visibility.Collapsed;
				}
			}
		}
		public StatisticsMenuButton()
		{
			this.InitializeComponent();
		}

		private void btnClickMe_Click(object sender, RoutedEventArgs e)
		{
			// With no Click subscriber, or when the button is already on, a click changes nothing.
			if (Click != null)
			{
				if (!On)
				{
					// Every StatisticsMenuButton of the parent panel is switched off first, so
					// exactly one stays on; other children (a caption) are left alone.
					foreach (StatisticsMenuButton child in (this.Parent as Panel).Children.OfType<StatisticsMenuButton>())
					{
						child.On = false;
					}
					On = true;
					Click(this);
				}
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The text is looked up with the control's Name as key, only when the caption list
			// exists.
			if (Tools.CaptionList != null) 
				tbDisplay.Text = MultiLanguageHelper.GetCaption(Tools.CaptionList,"display",this.Name);
			// On's setter runs only when assigned, so Loaded sets the first image; a button never
			// switched on shows InactiveImage.
			if (On)
				imgSource.Source = ActiveImage;
			else
				imgSource.Source = InactiveImage;
		}
	}
}
