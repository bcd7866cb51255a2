using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo.SecondaryControls.Impressions
{
    /// <summary>
    /// An entry of a list in the letter designer that can be the active one of its panel:
    /// activating it makes the other entries of the panel inactive.
    /// </summary>
    public abstract class SelectablePresenter : UserControl
    {
        private bool active;

        public bool Active
        {
            get { return active; }
            private set
            {
                active = value;
                Background = value ? Brushes.Lavender : Brushes.Transparent;
            }
        }

        public void Inactivate()
        {
            Active = false;
        }

        protected void Activate()
        {
            if (Parent is Panel panel)
                foreach (SelectablePresenter other in panel.Children.OfType<SelectablePresenter>())
                    other.Inactivate();
            Active = true;
        }

        protected static TextBlock NameBlock(string path)
        {
            return new TextBlock { Text = System.IO.Path.GetFileNameWithoutExtension(path), ToolTip = path, Margin = new System.Windows.Thickness(10, 4, 5, 4), TextTrimming = System.Windows.TextTrimming.CharacterEllipsis, VerticalAlignment = System.Windows.VerticalAlignment.Center };
        }
    }
}
