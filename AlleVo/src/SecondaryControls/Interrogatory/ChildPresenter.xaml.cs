/*
 * Shows one interrogatory child as a selectable tile whose border and text share one brush: a
 * colour built from ActiveColor when Active is true, the fixed inactive brush otherwise. A click
 * clears Active on every sibling in the parent WrapPanel, then sets it on the clicked tile and
 * raises Click, so after a click only that tile is highlighted.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo.SecondaryControls.Interrogatory
{
    /// <summary>
    /// Interaction logic for ChildPresenter.xaml
    /// </summary>
    public partial class ChildPresenter : UserControl
    {
        #region Fields
        /// <summary>
        /// One brush instance shared by border and text of every inactive state of this tile.
        /// </summary>
        private SolidColorBrush inactiveColor = new SolidColorBrush(Color.FromArgb(255, 83, 95, 127));
        private bool _active;
        #endregion

        #region Properties
        public string ActiveColor { get; set; }
        public InterrogatoryChild CurrentChild { get; set; }
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
                if (value == true)
                {
                    // ActiveColor must be a string ColorConverter accepts, such as a colour name
                    // or #RRGGBB; otherwise turning the tile on fails here.
                    brdBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ActiveColor));
                    // The text takes the border's brush instance, so both always show the same
                    // colour.
                    tbDisplay.Foreground = brdBorder.BorderBrush;
                }
                else
                {
                    brdBorder.BorderBrush = inactiveColor;
                    tbDisplay.Foreground = brdBorder.BorderBrush;
                }
            }
        }
        #endregion

        #region Constructor
        public ChildPresenter(string selectedColor, InterrogatoryChild _child)
        {
            InitializeComponent();
            ActiveColor = selectedColor;
            CurrentChild = _child;
        }

        private void btnClick_Click(object sender, RoutedEventArgs e)
        {
            // Expects the parent to be a WrapPanel whose children are all ChildPresenter tiles;
            // the loop also clears this tile.
            foreach (var item in (Parent as WrapPanel).Children)
            {
                (item as ChildPresenter).Active = false;
            }
            // Set after the reset loop, which would otherwise undo it.
            Active = true;
            if (Click != null)
            {
                Click(this);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // CurrentChild must be set before loading; the constructor supplies it.
            tbDisplay.Text = CurrentChild.Inch_Label;
        }
        #endregion

        #region Event
        public delegate void ClickEventHandler(object sender);
        public event ClickEventHandler Click;
        #endregion
    }
}
