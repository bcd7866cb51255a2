using System.Windows.Input;

namespace AlleVo.SecondaryControls.Impressions
{
    /// <summary>
    /// A letter of the patient in the letter designer; a click makes it the active letter and
    /// raises Click.
    /// </summary>
    public class ImpressionMailPresenter : SelectablePresenter
    {
        /// <summary>
        /// Custom delegate with only a sender, like the other AlleVo presenters.
        /// </summary>
        public delegate void ClickEventHandler(object sender);

        public event ClickEventHandler Click;

        public string Path { get; }

        public ImpressionMailPresenter(string path)
        {
            Path = path;
            Cursor = Cursors.Hand;
            Content = NameBlock(path);
            MouseLeftButtonUp += (sender, e) =>
            {
                Activate();
                Click?.Invoke(this);
            };
        }
    }
}
