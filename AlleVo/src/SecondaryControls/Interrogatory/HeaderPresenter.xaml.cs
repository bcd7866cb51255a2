/*
 * Shows one interrogatory header as a clickable tab. The constructor loads the header record and
 * stores a color string, and Loaded fills in the text and turns that string into the swatch brush.
 * A click raises Click, then clears Active on every sibling in the parent StackPanel and sets it
 * on itself, so only one header in the panel stays highlighted.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo.SecondaryControls.Interrogatory
{
    public partial class HeaderPresenter : UserControl
    {
        public InterrogatoryHeader CurrentHeader { get; set; }
        public string ColorCode { get; set; }

        public delegate void ClickEventHandler(object sender);
        public event ClickEventHandler Click;

        private bool _active;
        /// <summary>
        /// Setting Active to true copies the swatch brush that Loaded creates, so doing it before
        /// Loaded runs leaves the header without its color.
        /// </summary>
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

        /// <summary>
        /// Brush used for the text of headers that are not selected.
        /// </summary>
        private SolidColorBrush inactiveColor = new SolidColorBrush(Color.FromArgb(255, 83, 95, 127));

        public HeaderPresenter(string headerID, string colorCode)
        {
            InitializeComponent();
            ColorCode = colorCode;
            CurrentHeader = PodosatDataProvider.GetInterrogatoryHeaderByID(headerID);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbHeader.Text = CurrentHeader.Inhe_Text;
            Color color = (Color)ColorConverter.ConvertFromString(ColorCode);
            tbColor.Foreground = new SolidColorBrush(color);
        }

        private void btnClick_Click(object sender, RoutedEventArgs e)
        {
            Click?.Invoke(this);
            foreach (HeaderPresenter hp in (this.Parent as StackPanel).Children)
            {
                hp.Active = false;
            }
            Active = true;
        }
    }
}
