using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo.SecondaryControls.Agenda
{
    /// <summary>
    /// Agenda filter chip for one appointment motif: outlined in the motif colour when off, filled
    /// with it when on. Starts off, since no motif on means every motif is shown.
    /// </summary>
    public partial class MotifPresenter : UserControl
    {
        public delegate void ClickEventHandler(object sender);
        public event ClickEventHandler Click;

        private SolidColorBrush motifColor;
        private SolidColorBrush offColor = new SolidColorBrush(Color.FromArgb(255, 83, 95, 127));

        public string MotifCode { get; private set; }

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
                brdMotif.Background = value ? motifColor : Brushes.Transparent;
                tbDisplay.Foreground = value ? Brushes.White : offColor;
            }
        }

        /// <summary>
        /// colorHex must be a string ColorConverter accepts, such as an entry of Tools.StaticColors.
        /// </summary>
        public MotifPresenter(string code, string display, string colorHex)
        {
            InitializeComponent();
            MotifCode = code;
            tbDisplay.Text = display;
            motifColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorHex));
            brdMotif.BorderBrush = motifColor;
        }

        /// <summary>
        /// The state flips before Click is raised, so subscribers read the new On value.
        /// </summary>
        private void btnClick_Click(object sender, RoutedEventArgs e)
        {
            On = !On;
            Click?.Invoke(this);
        }
    }
}
