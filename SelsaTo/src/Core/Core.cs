using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using P7DataCenter;
using TXTextControl;
using TXTextControl.WPF;
using Tools = AlleVo.Tools;

namespace SelsaTo.Core
{
    /// <summary>
    /// Texts of the letter designer. Each is read from the captions (family "captions", code = the
    /// property name) in the current language; the text given here is used when there is none.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Every read queries the captions again; nothing is cached.
        /// </summary>
        public static string CONTEXTMENU_FRAME_NAME { get { return Get(nameof(CONTEXTMENU_FRAME_NAME), "Nom du cadre"); } }
        public static string MSG_FILE_DOES_NOT_EXIST { get { return Get(nameof(MSG_FILE_DOES_NOT_EXIST), "Le fichier {0} n'existe pas."); } }
        public static string EXC_ONLY_ABS_PATH_SUPORTED { get { return Get(nameof(EXC_ONLY_ABS_PATH_SUPORTED), "Seuls les chemins absolus sont acceptés."); } }
        public static string MSG_COULD_NOT_OPEN_LINK { get { return Get(nameof(MSG_COULD_NOT_OPEN_LINK), "Impossible d'ouvrir le lien."); } }
        public static string MSG_FLOWDIRECTIONCHANGED_TEXT { get { return Get(nameof(MSG_FLOWDIRECTIONCHANGED_TEXT), "Changer le sens d'écriture du document ?"); } }
        public static string MSG_FLOWDIRECTIONCHANGED_TITLE { get { return Get(nameof(MSG_FLOWDIRECTIONCHANGED_TITLE), "Sens d'écriture"); } }
        public static string MSG_SAVE_CHANGES { get { return Get(nameof(MSG_SAVE_CHANGES), "Enregistrer les modifications de {0} ?"); } }
        public static string MSG_PLEASE_WAIT { get { return Get(nameof(MSG_PLEASE_WAIT), "Veuillez patienter..."); } }
        public static string LIMIT_PREVIEW_RECORDS { get { return Get(nameof(LIMIT_PREVIEW_RECORDS), "Nombre d'enregistrements à afficher"); } }
        public static string OPTIONS_MAX_RECENT_FILES { get { return Get(nameof(OPTIONS_MAX_RECENT_FILES), "Nombre de fichiers récents"); } }
        public static string OPTIONS_READ_ONLY { get { return Get(nameof(OPTIONS_READ_ONLY), "Lecture seule"); } }
        public static string UNTITLED { get { return Get(nameof(UNTITLED), "Nouveau document"); } }
        public static string STATUSBAR_LINE { get { return Get(nameof(STATUSBAR_LINE), "Ligne"); } }
        public static string STATUSBAR_PAGE { get { return Get(nameof(STATUSBAR_PAGE), "Page"); } }
        public static string STATUSBAR_COLUMN { get { return Get(nameof(STATUSBAR_COLUMN), "Colonne"); } }
        public static string STATUSBAR_SECTION { get { return Get(nameof(STATUSBAR_SECTION), "Section"); } }

        internal static string Get(string code, string text)
        {
            // A caption equal to its code is taken as missing, and the built-in French text is
            // returned instead.
            string caption = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", code);
            return caption == code ? text : caption;
        }
    }

    public enum TypeSaveFile { Save, SaveAs, SaveAsModele }

    public static class StreamTypeExtensions
    {
        // The formats the editor reads and writes: stream type, file extension and filter name.
        private static readonly (StreamType Type, string Extension, string Name)[] Formats =
        {
            (StreamType.WordprocessingML, ".docx", "Microsoft Word"),
            (StreamType.MSWord, ".doc", "Microsoft Word 97-2003"),
            (StreamType.RichTextFormat, ".rtf", "Rich Text Format"),
            (StreamType.AdobePDF, ".pdf", "Adobe PDF"),
            (StreamType.HTMLFormat, ".html", "HTML"),
            (StreamType.PlainText, ".txt", "Texte"),
            (StreamType.InternalUnicodeFormat, ".tx", "Text Control"),
        };

        /// <summary>".htm" counts as HTML; an unknown extension gives Word (.docx).</summary>
        public static StreamType ToTxStreamType(this string extension)
        {
            // Matching ignores case, and null counts as an empty extension. The extension includes
            // its dot, as Path.GetExtension returns it.
            string ext = (extension ?? "").ToLower();
            if (ext == ".htm")
                ext = ".html";
            // Anything not found, including an empty extension, falls through to Word (.docx).
            foreach (var f in Formats)
                if (f.Extension == ext)
                    return f.Type;
            return StreamType.WordprocessingML;
        }

        public static string ToExtension(this StreamType streamType)
        {
            // The type must be in Formats; First throws InvalidOperationException otherwise.
            return Formats.First(f => f.Type == streamType).Extension;
        }

        public static string ToFilterString(this StreamType streamType)
        {
            var f = Formats.First(x => x.Type == streamType);
            // For example, AdobePDF gives "Adobe PDF (*.pdf)|*.pdf".
            return f.Name + " (*" + f.Extension + ")|*" + f.Extension;
        }

        public static DialogResult ToFileHandlerDialogResult(this MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.OK: return DialogResult.OK;
                case MessageBoxResult.Yes: return DialogResult.Yes;
                case MessageBoxResult.No: return DialogResult.No;
                case MessageBoxResult.Cancel: return DialogResult.Cancel;
                // Results such as None map to None.
                default: return DialogResult.None;
            }
        }
    }

    public class MergeIntoSingleFileInfo
    {
        public MergeIntoSingleFileInfo(StreamType streamType, string fileName)
        {
            StreamType = streamType;
            FileName = fileName;
        }

        public StreamType StreamType { get; }
        public string FileName { get; }
    }

    public class MergeIntoSeparateFilesInfo
    {
        public MergeIntoSeparateFilesInfo(StreamType streamType, string folder)
        {
            StreamType = streamType;
            Folder = folder;
        }

        public StreamType StreamType { get; }
        public string Folder { get; }
    }

    public static class FolderBrowserDialog
    {
        /// <summary>Returns the chosen folder, or null when the user cancels.</summary>
        public static string ShowDialog(string description, string selectedPath, Window owner)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = description, SelectedPath = selectedPath })
            {
                // Without an owner the handle is IntPtr.Zero, and the dialog is not tied to a
                // window.
                var handle = new OwnerHandle { Handle = owner == null ? IntPtr.Zero : new WindowInteropHelper(owner).Handle };
                return dialog.ShowDialog(handle) == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        private class OwnerHandle : System.Windows.Forms.IWin32Window
        {
            public IntPtr Handle { get; set; }
        }
    }

    /// <summary>The file last dropped on the editor, which the host opens or inserts.</summary>
    public class FileDragDropHandler
    {
        public string FileName { get; set; }
    }

    public class UserInfo
    {
        public string Name { get; set; }
    }

    public class UserInfoCollection : ObservableCollection<UserInfo>
    {
        /// <summary>
        /// Contents are replaced through Clear and Add, so observers receive a reset followed by
        /// one add per user. A null list throws.
        /// </summary>
        public void Set(List<UserInfo> users)
        {
            Clear();
            foreach (var user in users)
                Add(user);
        }
    }

    /// <summary>The users known to have rights on the documents of one editor.</summary>
    public class UserAccessControl
    {
        public UserAccessControl(TextControl textControl) { }

        public UserInfoCollection KnownUsers { get; } = new UserInfoCollection();
    }
}
