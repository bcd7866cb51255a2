/*
 * Shows one practitioner note, read-only until Edit is pressed, or already in edit mode when the
 * note is new. Save stamps the note with the current time and inserts or updates it. Delete asks
 * for confirmation, then removes the control from its panel. The saved flag links these steps: the
 * constructor sets it, load reads it to focus the box, save sets it, and delete reads it to decide
 * whether a stored row exists.
 */
using P7DataCenter;
using PodosatLogManager;
using System;
using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Home
{
    /// <summary>
    /// Note du praticien sur l'accueil, en lecture ou en édition ; null crée une nouvelle note.
    /// </summary>
    public partial class NoteViewEdit : UserControl
    {
        // A new note is only in memory until its first save, so deleting it touches no row.
        private bool saved;

        public Notes CurrentNote { get; set; }

        public NoteViewEdit(Notes _note)
        {
            InitializeComponent();
            // A note passed in counts as saved; null builds a new one for the current
            // practitioner, dated now and opened for editing.
            saved = _note != null;
            CurrentNote = _note ?? new Notes
            {
                Note_ID = Guid.NewGuid().ToString(),
                Note_PractitionerID = Tools.CurrentPrat.Prac_ID,
                Note_Date = DateTime.Now
            };
            txtNote.Text = CurrentNote.Note_Note;
            tbNoteDate.Text = string.Format("{0:dd/MM/yyyy HH:mm}", CurrentNote.Note_Date);
            SetEditMode(!saved);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "NoteViewEdit");
            if (!saved)
                txtNote.Focus();
        }

        private void SetEditMode(bool edit)
        {
            txtNote.IsReadOnly = !edit;
            // The border shows only in edit mode, so read mode looks like plain text.
            txtNote.BorderThickness = new Thickness(edit ? 1 : 0);
            btnEditNote.Visibility = edit ? Visibility.Collapsed : Visibility.Visible;
            btnSaveNote.Visibility = edit ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnEditNote_Click(object sender, RoutedEventArgs e)
        {
            SetEditMode(true);
            txtNote.Focus();
        }

        private void btnSaveNote_Click(object sender, RoutedEventArgs e)
        {
            // A blank note is refused and its border highlighted instead of saving.
            if (txtNote.Text.Trim().Length == 0)
            {
                txtNote.BorderBrush = Tools.BorderActiveBrush;
                return;
            }
            // The text is stored untrimmed, although the check above used the trimmed text.
            CurrentNote.Note_Note = txtNote.Text;
            // The date is reset on every save, so it shows the time of the last save.
            CurrentNote.Note_Date = DateTime.Now;
            PodosatDataProvider.InsertOrUpdateNote(CurrentNote);
            // From here on, delete also removes the stored row.
            saved = true;
            tbNoteDate.Text = string.Format("{0:dd/MM/yyyy HH:mm}", CurrentNote.Note_Date);
            SetEditMode(false);
        }

        private void btnDeleteNote_Click(object sender, RoutedEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, Tools.ProductName, true) == MessageBoxResult.Yes)
            {
                if (saved)
                    PodosatDataProvider.DeleteNote(CurrentNote.Note_ID);
                (Parent as Panel).Children.Remove(this);
            }
        }
    }
}
