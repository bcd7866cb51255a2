using P7DataCenter;
using AlleVo;
using AlleVo.SecondaryControls.Impressions;
using SelsaTo.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TXTextControl;
using UserControl = System.Windows.Controls.UserControl;
using PodosatLogManager;

namespace SelsaTo
{
    /// <summary>
    /// Logique d'interaction pour ImpressionConfigurator.xaml
    /// </summary>
    public partial class ImpressionConfigurator : UserControl
    {
        private void lblFields_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            scvFields.Visibility = Visibility.Visible;
            scvImages.Visibility = Visibility.Collapsed;
            grdMails.Visibility = Visibility.Collapsed;

            lblFields.Foreground = Tools.BorderActiveBrush;
            lblImages.Foreground = Tools.BorderInactiveBrush;
            lblMails.Foreground = Tools.BorderInactiveBrush;

            // The indicator moves under the Fields tab. The left offsets are 10, 122 and 235 for
            // the three tabs, all with a top of 81.
            brdIndicator.Margin = new Thickness(10, 81, 0, 0);
        }

        private void lblImages_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            scvFields.Visibility = Visibility.Collapsed;
            scvImages.Visibility = Visibility.Visible;
            grdMails.Visibility = Visibility.Collapsed;

            lblFields.Foreground = Tools.BorderInactiveBrush;
            lblImages.Foreground = Tools.BorderActiveBrush;
            lblMails.Foreground = Tools.BorderInactiveBrush;

            brdIndicator.Margin = new Thickness(122, 81, 0, 0);
        }

        #region "Gestion des mails Impressions"

        /// <summary>
        /// LOAD
        /// </summary>

        private void lblMails_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            scvFields.Visibility = Visibility.Collapsed;
            scvImages.Visibility = Visibility.Collapsed;
            grdMails.Visibility = Visibility.Visible;

            lblFields.Foreground = Tools.BorderInactiveBrush;
            lblImages.Foreground = Tools.BorderInactiveBrush;
            lblMails.Foreground = Tools.BorderActiveBrush;

            brdIndicator.Margin = new Thickness(235, 81, 0, 0);

            // Mails are read again each time this tab is shown, so files changed on disk appear.
            LoadPatientMails();
        }

        private void imgBigImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the enlarged image closes the preview.
            brdBigImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// DELETE PATIENT MAIL
        /// </summary>
        private void btnDeleteMail_Click(object sender, RoutedEventArgs e)
        {
            ImpressionMailPresenter _impressionMail = null;
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                try
                {
                    // The first Active presenter is taken. Every child is cast, so a child of
                    // another type throws and the error is logged below.
                    foreach (UIElement item in spMails.Children)
                    {
                        if (((ImpressionMailPresenter)item).Active == true)
                        {
                            _impressionMail = (ImpressionMailPresenter)item;
                            break;
                        }
                    }

                    if (_impressionMail != null)
                    {
                        // The file is deleted before the entry is removed, so if the delete
                        // throws, the entry stays visible.
                        System.IO.File.Delete(_impressionMail.Path);
                        spMails.Children.Remove(_impressionMail);
                        // No mail is selected after removal, so the delete button is hidden until
                        // another one is chosen.
                        btnDeleteMail.Visibility = Visibility.Collapsed;
                    }
                }
                catch (Exception error)
                {
                    LogManager.ParseError(error, "DeleteMail", true);
                }
            }
        }

        private void miPdf_Click(object sender, RoutedEventArgs e)
        {
            var str = SaveAndSend(StreamType.AdobePDF);

            // An empty result means the dialog was cancelled or the save failed, and then no mail
            // editor opens.
            if (string.IsNullOrEmpty(str) == false)
            {
                PodosatMailEditorPopup poupMailPopup = new PodosatMailEditorPopup(Tools.ImpressionSelectedPatient.Pati_ID, str);
                poupMailPopup.ShowDialog();
            }
        }

        private void miWord_Click(object sender, RoutedEventArgs e)
        {
            var str = SaveAndSend(StreamType.WordprocessingML);
            if (string.IsNullOrEmpty(str) == false)
            {
                PodosatMailEditorPopup poupMailPopup = new PodosatMailEditorPopup(Tools.ImpressionSelectedPatient.Pati_ID, str);
                poupMailPopup.ShowDialog();
            }
        }

        #endregion

        #region SAVE

        private bool SaveDocument(string SavedPath, StreamType streamType)
        {
            string Path = "";
            StreamType st = 0;
            var settings = new SaveSettings();

            settings.PageMargins = m_textControl.PageMargins;
            settings.PageSize = m_textControl.PageSize;

            string tempPath = m_fileHandler.DocumentFileName;
            string MyFileName = tempPath != null ? System.IO.Path.GetFileName(tempPath) : null;
            string FullPath = Path + MyFileName;
            bool doSetTitle = false;

            // The title merge happens only when saving into the mail root from a document under a
            // "modeles" folder, by Save or SaveAs.
            if (SavedPath == mailRoot & tempPath.IndexOf(@"\modeles\") != -1 & (SaveType == TypeSaveFile.Save | SaveType == TypeSaveFile.SaveAs)) doSetTitle = true;

            if (SaveType == TypeSaveFile.Save)
            {
                // An existing file keeps the format given by its own extension, and no dialog is
                // shown.
                if (System.IO.File.Exists(FullPath))
                {
                    st = GetExtension(MyFileName);
                }
                else
                {
                    var outputFile = SaveWithDialog(Path);
                    // A cancelled dialog returns false before anything is written or reloaded.
                    if (string.IsNullOrEmpty(outputFile)) return false;
                    st = GetExtension(System.IO.Path.GetFileName(outputFile));
                }
            }

            if (SaveType == TypeSaveFile.SaveAs)
            {
                var outputFile = SaveWithDialog(Path, MyFileName);
                if (string.IsNullOrEmpty(outputFile)) return false;
                st = GetExtension(System.IO.Path.GetFileName(outputFile));
            }

            // SaveAsModele takes the same path as SaveAs: a dialog preset with the current file
            // name, and its extension sets the format.
            if (SaveType == TypeSaveFile.SaveAsModele)
            {
                var outputFile = SaveWithDialog(Path, MyFileName);
                if (string.IsNullOrEmpty(outputFile)) return false;
                st = GetExtension(System.IO.Path.GetFileName(outputFile));
            }

            try
            {
                if (doSetTitle) Merge(FullPath);

                bool FileExist = false;
                if (System.IO.File.Exists(m_fileHandler.DocumentFileName)) FileExist = true;

                // The file written is always the handler's document name; the dialog result only
                // decides the stream type.
                m_textControl.Save(m_fileHandler.DocumentFileName, st, settings);
                // The PDF copy sits next to the document under the same name. ".docx" is replaced
                // before ".doc" so that "a.docx" becomes "a.pdf"; in the other order it would
                // become "a.pdfx".
                m_textControl.Save(m_fileHandler.DocumentFileName.Replace(".docx", ".pdf").Replace(".doc", ".pdf"), StreamType.AdobePDF, settings);
            }
            catch (System.Exception)
            {
            }

            UpdateSaveStatus();

            LoadTemplates();
            LoadPatientMails();

            return true;
        }

        private void UpdateSaveStatus()
        {
        }

        /// <summary>
        /// The match ignores case, and any extension not listed falls back to WordprocessingML.
        /// </summary>
        private TXTextControl.StreamType GetExtension(string FileName)
        {
            StreamType Type = StreamType.WordprocessingML;

            switch (System.IO.Path.GetExtension(FileName).ToUpper())
            {
                case ".DOCX":
                    Type = TXTextControl.StreamType.WordprocessingML;
                    break;

                case ".HTML":
                    Type = TXTextControl.StreamType.HTMLFormat;
                    break;

                case ".RTF":
                    Type = TXTextControl.StreamType.RichTextFormat;
                    break;

                case ".DOC":
                    Type = TXTextControl.StreamType.MSWord;
                    break;

                case ".TXT":
                    Type = TXTextControl.StreamType.PlainText;
                    break;
            }

            return Type;
        }

        private string SaveWithDialog(string path, string FileName = "")
        {
            var dialog = new System.Windows.Forms.SaveFileDialog();

            dialog.InitialDirectory = path;
            dialog.FileName = FileName;
            dialog.Filter = "Microsoft Word (*.docx)|*.docx|Hypertext Markup Language (*.htm)|*.htm|" +
                            "Riche Text Format (*.rtf)|*.rtf|Microsoft Word 97-2003 (*.doc)|*.doc|" +
                            "Plain Text (*.txt)|*.txt";

            // An empty string means the user cancelled, and callers test for it.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return dialog.FileName;
            else
                return "";
        }

        private string SaveAndSend(StreamType sType)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();

                // Set the initial directory for the dialog box
                if (string.IsNullOrEmpty(templateRoot))
                    saveFileDialog.InitialDirectory = mailRoot;
                else
                    saveFileDialog.InitialDirectory = templateRoot;


                if (sType == StreamType.WordprocessingML)
                    saveFileDialog.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MsWord", "captions") + "(.docx)|*.docx";
                else
                    saveFileDialog.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "PDF", "captions") + "(.pdf)|*.pdf";

                // ShowDialog returns a nullable bool, so only an explicit true counts as
                // confirmation.
                if (saveFileDialog.ShowDialog() == true)
                {
                    m_textControl.Save(saveFileDialog.FileName, sType);
                    LoadPatientMails();

                    string FileName = System.IO.Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                    return saveFileDialog.FileName;
                }
                else
                    return "";
            }
            catch (System.Exception ex)
            {
                LogManager.ParseError(ex, "SaveDocument", true);
                return "";
            }
            finally
            {
                // The list is reloaded on every exit, including cancel and error. A successful
                // save reloads it twice.
                LoadPatientMails();
            }
        }

        #endregion
    }
}
