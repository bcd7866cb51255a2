/*
 * A toggle-style button whose On state collapses the barred overlay grid when true and shows it
 * when false.
 */
using System.Windows.Controls;

namespace AlleVo
{
    public partial class PodosatShowHide : UserControl
    {
        private bool _on = false;
        public bool On
        {
            get
            {
                return _on;
            }
            set
            {
                _on = value;
                if (_on)
                    grdBarred.Visibility = System.Windows.Visibility.Collapsed;
                else
                    grdBarred.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public PodosatShowHide()
        {
            InitializeComponent();

        }

        #region Delegates

        public delegate void ClickEventHandler(object sender);

        #endregion

        #region Events

        public event ClickEventHandler Click;

        /// <summary>
        /// Clicking only raises Click; On is not changed here, so a subscriber has to set it to
        /// flip the icon.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Click != null)
                Click(this);
        }

        #endregion
    }
}
