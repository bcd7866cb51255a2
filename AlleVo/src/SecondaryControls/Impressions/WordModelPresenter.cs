using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Impressions
{
    /// <summary>
    /// A letter template in the letter designer: Edit opens the template itself, Open makes a letter
    /// from it. Either makes it the active template.
    /// </summary>
    public class WordModelPresenter : SelectablePresenter
    {
        /// <summary>
        /// Custom delegate with only a sender, like the other AlleVo presenters.
        /// </summary>
        public delegate void ClickEventHandler(object sender);

        public event ClickEventHandler Edit;

        public event ClickEventHandler Open;

        public string DocumentPath { get; }

        public WordModelPresenter(string documentPath)
        {
            DocumentPath = documentPath;
            var edit = new Button { Content = "Modifier", Margin = new Thickness(2) };
            var open = new Button { Content = "Utiliser", Margin = new Thickness(2) };
            edit.Click += (sender, e) => { Activate(); Edit?.Invoke(this); };
            open.Click += (sender, e) => { Activate(); Open?.Invoke(this); };
            var panel = new DockPanel();
            DockPanel.SetDock(open, Dock.Right);
            DockPanel.SetDock(edit, Dock.Right);
            panel.Children.Add(open);
            panel.Children.Add(edit);
            panel.Children.Add(NameBlock(documentPath));
            Content = panel;
        }
    }
}
