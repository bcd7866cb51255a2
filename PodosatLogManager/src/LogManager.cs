using System;
using System.IO;
using System.Windows;

namespace PodosatLogManager
{
    /// <summary>
    /// Error log, message boxes and the locally kept login language, shared by every module.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Local folder of the application's own files (log, last language).
        /// </summary>
        private static string Folder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Podosat7");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string LogFile { get { return Path.Combine(Folder, "Errors.log"); } }

        private static string LanguageFile { get { return Path.Combine(Folder, "Language.txt"); } }

        /// <summary>
        /// Appends the error to the log file and, when asked, tells the user.
        /// </summary>
        public static void ParseError(this Exception ex, string source, bool show)
        {
            try
            {
                File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}{3}", DateTime.Now, source, ex, Environment.NewLine));
            }
            catch (Exception)
            {
                // The log must never stop the program.
            }
            if (show)
                ShowErrorMessage();
        }

        public static void ShowErrorMessage()
        {
            TorravexMessageBox("An error occurred. The details are kept in " + LogFile, "Podosat 7", false);
        }

        /// <summary>
        /// Message box of the application: Yes/No when dialog is true, else OK.
        /// </summary>
        public static MessageBoxResult TorravexMessageBox(string message, string caption, bool dialog)
        {
            return MessageBox.Show(message, caption, dialog ? MessageBoxButton.YesNo : MessageBoxButton.OK,
                dialog ? MessageBoxImage.Question : MessageBoxImage.Information);
        }

        /// <summary>
        /// Language of the last login, or null when none was kept.
        /// </summary>
        public static string ReadCurrentLanguage()
        {
            return File.Exists(LanguageFile) ? File.ReadAllText(LanguageFile).Trim() : null;
        }

        public static void WriteCurrentLanguage(string language)
        {
            File.WriteAllText(LanguageFile, language ?? "");
        }
    }
}
