using System.Windows;
using PodosatLogManager;

namespace Podosat7_UIUX.CustomClasses
{
    #region MessageBoxEx

    internal static class UserMethods
    {
        /// <summary>
        /// Custom client MessageBox dialog
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="caption">title of windwow</param>
        /// <param name="dialog">dialog only</param>
        internal static MessageBoxResult MessageBoxShow(string message, string caption = "Podosat 7", bool dialog = true)
        {
            // Passes all three arguments through unchanged. Callers that omit them get the
            // "Podosat 7" caption and dialog set to true.
            return LogManager.TorravexMessageBox(message, caption, dialog);
        }

    }
    #endregion MessageBoxEx
}
