using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using PodosatLogManager;
using TXTextControl;
using TXTextControl.WPF;

namespace SelsaTo.Core
{
    public enum DialogResult { None, OK, Cancel, Yes, No }

    public class ShowMessageBoxEventArgs : EventArgs
    {
        public ShowMessageBoxEventArgs(string text, string caption)
        {
            Text = text;
            Caption = caption;
        }

        public string Caption { get; }
        public string Text { get; }
        public DialogResult DialogResult { get; set; }
    }

    public class DocumentDirtyChangedEventArgs : EventArgs
    {
        public DocumentDirtyChangedEventArgs(bool newValue) { NewValue = newValue; }
        public bool NewValue { get; }
    }

    public class DocumentFileNameChangedEventArgs : EventArgs
    {
    }

    public class UserInputRequestedEventArgs : EventArgs
    {
        public string Caption { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public bool IsPasswordRequest { get; set; }
        public DialogResult DialogResult { get; set; }
    }

    /// <summary>
    /// Opens and saves the document of one TextControl and keeps its file name, its unsaved state
    /// and the list of recent files. Before unsaved changes would be lost it asks the host through
    /// ShowMessageBox.
    /// </summary>
    public class FileHandler
    {
        /// <summary>
        /// These are the dialog filters for open and save, in this order; PDF is not among them.
        /// </summary>
        private static readonly StreamType[] Formats =
            { StreamType.WordprocessingML, StreamType.MSWord, StreamType.RichTextFormat, StreamType.HTMLFormat, StreamType.PlainText, StreamType.InternalUnicodeFormat };

        private readonly TextControl m_textControl;
        private string m_documentFileName;
        private bool m_isDocumentDirty;

        public FileHandler(TextControl textControl)
        {
            m_textControl = textControl;
            // Any change marks the document as unsaved. Only New, a successful Open and Save clear
            // the flag.
            m_textControl.Changed += (sender, e) => IsDocumentDirty = true;
        }

        public event EventHandler<ShowMessageBoxEventArgs> ShowMessageBox;
        public event EventHandler<DocumentDirtyChangedEventArgs> DocumentDirtyChanged;
        public event EventHandler<DocumentFileNameChangedEventArgs> DocumentFileNameChanged;
        public event EventHandler RecentFileListChanged;
        public event EventHandler<UserInputRequestedEventArgs> UserInputRequested;

        public int MaxRecentFiles { get; set; } = 10;

        public StringCollection RecentFiles { get; set; } = new StringCollection();

        /// <summary>
        /// A file opened read-only makes this false; Save itself does not check it.
        /// </summary>
        public bool CanSave { get { return m_textControl.EditMode == EditMode.Edit; } }

        /// <summary>The file the document is saved to; none (null) makes Save ask where.</summary>
        public string DocumentFileName
        {
            get { return m_documentFileName; }
            set
            {
                m_documentFileName = value;
                // The event is raised on every set, even when the name is unchanged.
                DocumentFileNameChanged?.Invoke(this, new DocumentFileNameChangedEventArgs());
            }
        }

        public string DocumentTitle
        {
            get { return string.IsNullOrEmpty(DocumentFileName) ? Resources.UNTITLED : Path.GetFileName(DocumentFileName); }
        }

        public bool IsDocumentDirty
        {
            get { return m_isDocumentDirty; }
            private set
            {
                // DocumentDirtyChanged fires only when the value really changes.
                if (m_isDocumentDirty == value)
                    return;
                m_isDocumentDirty = value;
                DocumentDirtyChanged?.Invoke(this, new DocumentDirtyChangedEventArgs(value));
            }
        }

        public bool New()
        {
            // If the user cancels the question, the current document is kept and false is
            // returned.
            if (!HandleUnsavedChanges(true))
                return false;
            m_textControl.ResetContents();
            m_textControl.EditMode = EditMode.Edit;
            DocumentFileName = null;
            IsDocumentDirty = false;
            return true;
        }

        /// <summary>
        /// Loads fileName, or a file the user picks when it is empty. readOnly opens it without
        /// edit rights; handleUnsavedChanges first asks what to do with the current changes.
        /// A file that cannot be read is reported and false returned.
        /// </summary>
        public bool Open(string fileName, bool readOnly, bool handleUnsavedChanges)
        {
            if (handleUnsavedChanges && !HandleUnsavedChanges(true))
                return false;

            if (string.IsNullOrEmpty(fileName))
            {
                // The filter string is built as "Microsoft Word (*.docx)|*.docx|Microsoft Word
                // 97-2003 (*.doc)|*.doc|..." in the order of Formats.
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = string.Join("|", Formats.Select(f => f.ToFilterString())) };
                if (dialog.ShowDialog() != true)
                    return false;
                fileName = dialog.FileName;
            }

            try
            {
                // The format comes from the extension, so a file with an unknown extension is read
                // as .docx.
                m_textControl.Load(fileName, Path.GetExtension(fileName).ToTxStreamType());
            }
            catch (Exception ex)
            {
                // On failure, the file name, the unsaved flag and the recent list are left
                // unchanged.
                ex.ParseError("OpenDocument", true);
                return false;
            }
            // The flag is cleared only after loading and setting EditMode, so the document counts
            // as unsaved only after changes made later.
            m_textControl.EditMode = readOnly ? EditMode.ReadOnly : EditMode.Edit;
            DocumentFileName = fileName;
            IsDocumentDirty = false;
            AddRecentFile(fileName);
            return true;
        }

        public void OpenRecentFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                Open(fileName, false, true);
                return;
            }
            // A recent file that no longer exists is dropped from the list and reported; the
            // current document is not touched.
            RecentFiles.Remove(fileName);
            RecentFileListChanged?.Invoke(this, EventArgs.Empty);
            ShowMessageBox?.Invoke(this, new ShowMessageBoxEventArgs(string.Format(Resources.MSG_FILE_DOES_NOT_EXIST, fileName), null));
        }

        public bool Save()
        {
            // Without a file name, Save goes through the Save As dialog.
            return string.IsNullOrEmpty(DocumentFileName) ? SaveAs() : Save(DocumentFileName);
        }

        public bool SaveAs()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = string.Join("|", Formats.Select(f => f.ToFilterString())),
                FileName = Path.GetFileName(DocumentFileName ?? "")
            };
            // A cancelled dialog returns false and writes nothing.
            return dialog.ShowDialog() == true && Save(dialog.FileName);
        }

        /// <summary>
        /// Returns true when the caller may go on: nothing was unsaved, the user saved, or chose
        /// not to save. With canCancel, a cancelled question stops the caller.
        /// </summary>
        public bool HandleUnsavedChanges(bool canCancel)
        {
            if (!IsDocumentDirty)
                return true;

            var e = new ShowMessageBoxEventArgs(string.Format(Resources.MSG_SAVE_CHANGES, DocumentTitle), null);
            ShowMessageBox?.Invoke(this, e);
            // With no ShowMessageBox handler, DialogResult stays None and falls to the default
            // branch, so with canCancel the caller stops.
            switch (e.DialogResult)
            {
                case DialogResult.Yes:
                case DialogResult.OK:
                    // Yes and OK both save. A cancelled Save As returns false, which stops the
                    // caller.
                    return Save();
                case DialogResult.No:
                    return true;
                default:
                    return !canCancel;
            }
        }

        public bool ExitApplication()
        {
            return HandleUnsavedChanges(true);
        }

        private bool Save(string fileName)
        {
            return Save(fileName, Path.GetExtension(fileName).ToTxStreamType());
        }

        /// <summary>Writes the document to fileName, which becomes the document's file.</summary>
        public bool Save(string fileName, StreamType streamType)
        {
            // If the write throws, the exception propagates and the name, flag and recent list
            // keep their old values.
            m_textControl.Save(fileName, streamType);
            DocumentFileName = fileName;
            IsDocumentDirty = false;
            AddRecentFile(fileName);
            return true;
        }

        private void AddRecentFile(string fileName)
        {
            // The name is removed before it is inserted, so a reused file moves to the top without
            // a duplicate. StringCollection compares case-sensitively, so the same path with
            // different casing is kept twice.
            RecentFiles.Remove(fileName);
            RecentFiles.Insert(0, fileName);
            // With the default of 10, an eleventh file pushes out the oldest one. A MaxRecentFiles
            // of 0 or less empties the list.
            while (RecentFiles.Count > MaxRecentFiles)
                RecentFiles.RemoveAt(RecentFiles.Count - 1);
            RecentFileListChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
