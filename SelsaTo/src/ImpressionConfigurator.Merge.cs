/*
 * Builds the list of letter templates and turns a chosen template into a letter for the selected
 * patient and appointment. Each template file becomes a presenter whose Edit event opens the
 * template itself and whose Open event opens it and merges it. The merge fills the document's
 * application fields from patient, practitioner, prescriber and interrogatory data, then swaps
 * each placeholder picture stored under the WordTemplates images folder for the newest matching
 * picture in the patient's folders. The two placeholder lists are reset at the start of each
 * merge, filled while pictures are inserted, and used at the end to remove the replaced
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Schema;

using P7DataCenter;

using TXTextControl;
using SelsaTo.Core;

using AlleVo.SecondaryControls.Impressions;
using System.IO;
using PodosatLogManager;
using Image = TXTextControl.Image;
namespace SelsaTo
{
    /// <summary>
    /// The templates of the letter designer and their merge with the patient's data and pictures.
    /// </summary>
    public partial class ImpressionConfigurator : UserControl
    {

        /// <summary>
        /// Rebuilds the template panel from scratch: it is cleared first so that reloading does not
        /// duplicate presenters, and each file in the templates folder, whatever its extension,
        /// gets one presenter wired to Edit and Open.
        /// </summary>
        void LoadTemplates()
        {
            try
            {
                this.spModels.Children.Clear();
                string[] files = Directory.GetFiles(AlleVo.Tools.WordTemplatesRoot);

                foreach (var item in files)
                {
                    WordModelPresenter wmp = new WordModelPresenter(item);
                    wmp.Edit += Wmp_Edit;
                    wmp.Open += Wmp_Open;
                    this.spModels.Children.Add(wmp);
                }
               
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing templates folder, is logged and leaves the panel
                // empty or partly filled.
                LogManager.ParseError(ex, "LoadRightContent", true);
            }
        }

        /// <summary>
        /// Opens the template file itself for editing, so saving writes back to the template; no
        /// data is merged.
        /// </summary>
        private void Wmp_Edit(object sender)
        {
            try
            {
                m_fileHandler.Open((sender as WordModelPresenter).DocumentPath,false,false);
                // Marks the open document as a template, which the merge path sets back to false.
                isCurrentDocumentModel = true;

                btnDeleteModel.Visibility = Visibility.Visible;
                templateRoot = string.Empty;

            }
            catch (Exception ex)
            {

                LogManager.ParseError(ex, "EditModel", true);
            }
            finally
            {
                // Runs even when opening fails, so no mail stays shown as active and the mail
                // delete button is hidden in every case.
                foreach (ImpressionMailPresenter imp in this.spMails.Children)
                {
                    imp.Inactivate();
                }

                btnDeleteMail.Visibility = Visibility.Hidden;
            }
        }

        private void Wmp_Open(object sender)
        {
            Merge((sender as WordModelPresenter).DocumentPath);
        }

        /// <summary>
        /// Opens the template and merges it only when the file handler reports a successful open; a
        /// failed open leaves the document unmerged.
        /// </summary>
        private void Merge(string templatePath)
        {
            try
            {
                if (m_fileHandler.Open(templatePath, false, false))
                    MergeIntoLetter();
            }
            catch (Exception ex)
            {

                LogManager.ParseError(ex, "OpenModel", true);
            }
            finally
            {
                // Runs even after an exception, so after any attempt the document is treated as a
                // letter rather than a template, and every mail presenter is deactivated.
                isCurrentDocumentModel = false;
                btnDeleteModel.Visibility = Visibility.Visible;
                templateRoot = string.Empty;
          
                foreach (ImpressionMailPresenter imp in this.spMails.Children)
                {
                    imp.Inactivate();
                }
            }
        }

        /// <summary>
        /// Merges the open document into a letter: it keeps no file name, so Save asks where, and
        /// it is no longer the template.
        /// </summary>
        private void MergeIntoLetter()
        {
            MergeData();
            m_fileHandler.DocumentFileName = null;
            isCurrentDocumentModel = false;
        }

        /// <summary>
        /// Fills the fields of the open document with the selected patient's and appointment's
        /// data, and swaps its placeholder pictures for the patient's own.
        /// </summary>
        private void MergeData()
        {
            try
            {
                // Fresh lists for each merge, so placeholders from an earlier document are never
                // removed from this one.
                replacedPlaceholders = new List<Image>();
                mergedPlaceholders = new List<Image>();
                //Récupérer les info du patient
                Patient patient = PodosatDataProvider.GetPatientByID(AlleVo.Tools.ImpressionSelectedPatient.Pati_ID);
                // The patient's own practitioner and the appointment's practitioner are loaded
                // separately, so fields can refer to either.
                Practitioner patientPractitioner = PodosatDataProvider.GetPractitionerByID(patient.Pati_PracticionerID);
                // The appointment's practitioner may differ from the patient's own, and the
                // treating prescriber and the sender are looked up by separate keys.
                Practitioner appointmentPractitioner = PodosatDataProvider.GetPractitionerByID(AlleVo.Tools.ImpressionSelectedAppointment.Appo_PracticionnerID);
                VPrescriber medecinTraitant = PodosatDataProvider.GetPrescriberOfPatient(patient.Pati_ID, "prescriber");
                VPrescriber sentBy = PodosatDataProvider.GetPrescriberOfPatient(patient.Pati_ID, "sentby");
                // Each field is matched by the first branch that applies, in order: keywords in
                // the first parameter win over the MERGEFIELD text checks.
                foreach (ApplicationField item in m_textControl.ApplicationFields)
                {
                    // Date and time use the moment of the merge, with day/month/year and 24-hour
                    // hour:minute formats.
                    if (item.Parameters != null && item.Parameters.Count() > 0 && item.Parameters[0] == "DateOfTheDay")
                        item.Text = String.Format("{0:dd/MM/yyyy}", DateTime.Now);
                    else if (item.Parameters != null && item.Parameters.Count() > 0 && item.Parameters[0] == "TimeOfTheDay")
                        item.Text = String.Format("{0:HH:mm}", DateTime.Now);
                    else if (item.Parameters != null && item.Parameters.Count() > 0 && item.Parameters[0] == "YearOfTheDay")
                        item.Text = DateTime.Now.Year.ToString();
                    else if (item.Parameters != null && item.Parameters.Count() > 0 && item.Parameters[0].StartsWith("INTER_"))
                    {
                        // The interrogatory ID is the text after the first underscore, so a first
                        // parameter of "INTER_12" looks up "12"; the answer is read for the
                        // class's current appointment ID.
                        string interrogatoryID = item.Parameters[0].Split('_')[1];
                        InterrogatoryHeader header = PodosatDataProvider.GetInterrogatoryHeaderByID(interrogatoryID);
                        Interrogatory answer = PodosatDataProvider.GetInterrogatory(appointmentID, interrogatoryID);
                        if (header != null && answer != null)
                            item.Text = header.Inhe_Text + ":" + System.Environment.NewLine + answer.Inter_Comment;
                        else item.Text = string.Empty;
                    }
                    else if (item.TypeName == "MERGEFIELD")
                    {
                        // Inside a MERGEFIELD, a shown text of "<<DATE_DU_JOUR>>" gets today's
                        // date; other texts starting with "<<" are resolved through GetFieldValue.
                        if (item.Text == "<<DATE_DU_JOUR>>")
                            item.Text = String.Format("{0:dd/MM/yyyy}", DateTime.Now);
                        else if (item.Text != null && item.Text.StartsWith("<<"))
                        {
                            // For "<<EX_...>>" texts the key is the shown text with the angle
                            // brackets removed, so "<<EX_Foo>>" asks for "EX_Foo"; other "<<"
                            // texts use the first parameter as key.
                            if (item.Text.StartsWith("<<EX_"))
                            {
                                var retour = GetFieldValue(item.Text.Replace("<<", "").Replace(">>", ""), item.Text, patient, patientPractitioner, appointmentPractitioner, medecinTraitant, sentBy);
                                if (string.IsNullOrEmpty(retour))
                                    item.Text = "";
                                else
                                    item.Text = retour;
                            }
                            else
                            {
                                // A null or empty value always leaves the field blank rather than
                                // showing the placeholder text.
                                var value = item.Text = GetFieldValue(item.Parameters[0], item.Text, patient, patientPractitioner, appointmentPractitioner, medecinTraitant, sentBy);
                                if (string.IsNullOrEmpty(value))
                                    item.Text = "";
                                else
                                    item.Text = value;
                            }
                        }
                        else if (item.Parameters != null && item.Parameters.Count() > 0)
                        {
                            // A MERGEFIELD whose text does not start with "<<" still merges when
                            // it has a first parameter; with no parameters it is left as it is.
                            var value = GetFieldValue(item.Parameters[0], item.Text, patient, patientPractitioner, appointmentPractitioner, medecinTraitant, sentBy);
                            if (string.IsNullOrEmpty(value))
                                item.Text = "";
                            else
                                item.Text = value;
                        }
                    }
                }

                //// recherche des images dans le document 
                foreach (Image item in this.m_textControl.Images)
                {
                    // Only images carrying a file name can be placeholders, and only those stored
                    // under WordTemplates\images are replaced.
                    if (item.FileName != "")
                    {
                        if (item.FileName.Contains("WordTemplates\\images"))
                        {
                            this.InvalidateVisual(); this.m_textControl.Focus();
                            if (item.FileName.Contains("\\IPadImages\\"))
                            {
                                // The source file name is the template image's name from its last
                                // "\EX_" onward, backslash included, appended to the appointment's
                                // folder under the patient's root.
                                var im = item.FileName.Substring(item.FileName.LastIndexOf("\\EX_"));
                                InsertMergedImages(item, AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\Ipad\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + im);
                            }
                            else if (item.FileName.Contains("\\ExamImages\\"))
                            {
                                var im = item.FileName.Substring(item.FileName.LastIndexOf("\\EX_"));
                                InsertMergedImages(item, AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\examen\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + im  );
                            }
                            else if (item.FileName.Contains("FreeStep"))
                            {
                                // Any placeholder path containing "FreeStep" is looked up in the
                                // appointment's FreeStep folder.
                                InsertMergedImages(item, GetImgFilePath(item.FileName, "FreeStep"));
                            }
                            else
                            {
                                // Otherwise the text of the placeholder's parent directory serves
                                // as the module key for GetImgFilePath; keys it does not know give
                                // an empty path, and that placeholder stays in place.
                                InsertMergedImages(item, GetImgFilePath(item.FileName, new DirectoryInfo(item.FileName).Parent.ToString()));
                            }
                        }
                    }
                }

                // suppression des images remplacées
                for (int i = 0; i <= replacedPlaceholders.Count - 1; i++)
                {
                    // Replaced placeholders are removed only after the image loop, so the Images
                    // collection is not shrunk while it is being walked.
                    m_textControl.InputPosition = new InputPosition(replacedPlaceholders[i].TextPosition);
                    m_textControl.Images.Remove(replacedPlaceholders[i]);
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "MergeData", true);
            }
        }

        /// <summary>
        /// Leaves the placeholder untouched when no source path was found or the file does not
        /// exist.
        /// </summary>
        private void InsertMergedImages(Image img, string imagePath)
        {

            if (!string.IsNullOrEmpty(imagePath) && System.IO.File.Exists(imagePath))
            {

                try
                {
                    m_textControl.InputPosition = new InputPosition(img.TextPosition);
                    // on le supprime pour le remettre
                     if (!mergedPlaceholders.Contains(img))

                        mergedPlaceholders.Add(img);

                    // The new picture takes the placeholder's page position, scaling and size; the
                    // input position set above decides which page it lands on.
                    InsertImg(System.IO.Path.GetDirectoryName(imagePath), System.IO.Path.GetFileName(imagePath), ImageSaveMode.SaveAsFileReference, img.Location.X, img.Location.Y, img.HorizontalScaling, img.VerticalScaling, img.Size.Width, img.Size.Height);
                    // A placeholder joins the removal list only after its replacement was
                    // inserted; if insertion throws, the error is swallowed here and the
                    // placeholder stays in the document.
                    if (!replacedPlaceholders.Contains(img))
                        replacedPlaceholders.Add(img);
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Inserts a picture either from a given folder and file or, when the file name is null,
        /// from a file the user picks; a cancelled dialog inserts nothing.
        /// </summary>
        private void InsertImg(string path, string fileName, ImageSaveMode saveMode = ImageSaveMode.SaveAsFileReference, double x = 0, double y = 0, double imgHScale=0,double imgVScale=0,double imgWidth=0,double imgHeight=0)
        {


            Image img = new Image();
            int filterIndex = -1;

            if (fileName == null)
            {

                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.InitialDirectory = path; 
                      dlg.Filter = "Windows Bitmap(BMP)|*.bmp|Tagged Image Format (TIF)|*.tif|Windows Metafile (WMF)|*.wmf|Portable Network Graphics (PNG)|*.png|JPEG File Interchange Format (JPG,JPEG)|*.jpg|Graphics Interchange Format (GIF)|*.gif";
                // Filter index 5 preselects JPEG, the fifth entry of the filter list.
                dlg.FilterIndex = 5;

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    fileName = dlg.FileName;
                    filterIndex = dlg.FilterIndex;
                }
            }

            else
            {

                // A backslash is appended only when the folder does not already end with one, so
                // the two parts always join with exactly one separator.
                if (path.Substring(path.Length - 1, 1) != "\\")
                    path = path + "\\";

                fileName = path + fileName;

                // The indexes follow the order of the dialog's filter list; any other extension
                // keeps -1.
                switch (System.IO.Path.GetExtension(fileName).ToUpper())
                {

                    case ".BMP": filterIndex = 1; break;
                    case ".TIF": filterIndex = 2; break;
                    case ".WMF": filterIndex = 3; break;
                    case ".PNG": filterIndex = 4; break;
                    case ".JPEG": filterIndex = 5; break;
                    case ".JPG": filterIndex = 5; break;
                    case ".GIF": filterIndex = 6; break;
                }
            }

            if (fileName != null)
            {

                img.FileName = fileName;
                img.FilterIndex = filterIndex;
                img.SaveMode = saveMode;
                img.InsertionMode = ImageInsertionMode.AsCharacter;
                try
                {
                    img.Sizeable = true;
                    // The picture is added fixed on the page at the truncated integer x and y of
                    // the placeholder, on the page of the current input position.
                    m_textControl.Images.Add(img, m_textControl.InputPosition.Page, new System.Drawing.Point((int)x, (int)y), ImageInsertionMode.FixedOnPage);

                    // With a target size, the scale is chosen so the new picture shows as wide and
                    // high as the placeholder did: a 2000-wide placeholder at scale 50 and a
                    // 4000-wide picture give 2000 × 50 / 4000 = 25.
                    if (imgHeight != 0)
                    {

                        // Vertical scale goes first and horizontal second to ResizeImg, in both
                        // branches.
                        double h = (imgWidth * imgHScale) / img.Size.Width;
                        double v = (imgHeight * imgVScale) / img.Size.Height;
                        ResizeImg(img, (v), (h));
                    }
                    else
                        ResizeImg(img, (imgVScale), (imgHScale));
                }
                catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); throw; }
            }
        }
        //
        private string GetImgFilePath(string placeholderName, string ModuleImg)
        {
            // An empty placeholder name gives an empty path, which InsertMergedImages then skips.
            if (placeholderName.Length == 0)
                return "";


            FileInfo fi = new FileInfo(placeholderName);
            placeholderName = fi.Name;

            string filepath = "", filename;
            // The appointment's start date as underscore, day, underscore, month, underscore,
            // year, with no zero padding; only the Visio lookup uses it.
            string sdate = "_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_StartDate.Value.Day.ToString() + "_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_StartDate.Value.Month.ToString() + "_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_StartDate.Value.Year.ToString();

            switch (ModuleImg)
            {
                case "Sigma":
                    // The length check keeps the eight-character prefix test in range; real-image
                    // placeholders are tried first with a longer prefix.
                    if (placeholderName.Length > 7)
                    {
                        if (placeholderName.Substring(0, 8) == "Img_reel" || placeholderName.Substring(0, 8) == "img_reel")
                        {
                            filepath = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\Sigma\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + "\\";
                            // The prefix runs up to and including the third underscore, so
                            // "Img_reel_left_x.jpg" gives "Img_reel_left_".
                            string prefixes = GetNamePrefix(placeholderName, 3);
                            // Both spellings of the first letter are tried, as
                            // "img_reel_left_,Img_reel_left_", which GetLastFile splits on the
                            // comma.
                            prefixes = prefixes.Substring(0, 1).ToLower() + prefixes.Substring(1, prefixes.Length - 1) + "," + prefixes.Substring(0, 1).ToUpper() + prefixes.Substring(1, prefixes.Length - 1);
                            filename = GetLastFile(filepath, prefixes);
                            if (!string.IsNullOrEmpty(filename))
                                return filepath + filename;
                        }
                    }
                    // Any name starting with "Img" or "img", including a real-image name whose
                    // first lookup found nothing, is retried with the prefix up to the second
                    // underscore, such as "Img_reel_".
                    if (placeholderName.Length > 3)
                    {
                        if (placeholderName.Substring(0, 3) == "Img" || placeholderName.Substring(0, 3) == "img")
                        {
                            filepath = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\Sigma\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + "\\";
                            string shortPrefixes = GetNamePrefix(placeholderName, 2);
                            shortPrefixes = shortPrefixes.Substring(0, 1).ToLower() + shortPrefixes.Substring(1, shortPrefixes.Length - 1) + "," + shortPrefixes.Substring(0, 1).ToUpper() + shortPrefixes.Substring(1, shortPrefixes.Length - 1);
                            filename = GetLastFile(filepath, shortPrefixes);
                            if (filename != null)
                                return filepath + filename;
                            else return "";
                        }
                    }
                    return "";
                case "E-dynamique":

                    // The prefix is the placeholder name with ".jpg" removed; the retry uses the
                    // same folder and prefix.
                    string pisteFolder = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\Piste\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + "\\";
                    string pisteFileName = GetLastFile(pisteFolder, placeholderName.Replace(".jpg", ""));
                    if (string.IsNullOrEmpty(pisteFileName))
                    {
                        pisteFolder = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\Piste\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + "\\";
                        pisteFileName = GetLastFile(pisteFolder, placeholderName.Replace(".jpg", ""));
                    }
                    // GetLastFile returns an empty string rather than null when nothing matches,
                    // so a failed lookup here yields the folder path alone.
                    if (pisteFileName != null)
                    {

                        return pisteFolder + pisteFileName;
                    }
                    else
                        return "";
                case "Visio":
                    string filter = "P6";
                    filepath = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\visioprint\\images\\";
                    // Picks the newest non-XML file whose name starts with "P6Img" and contains
                    // the appointment's date text, in the patient's visioprint images folder.
                    string visioFileName = GetLastFile(filepath, filter + "Img", sdate);
                    if (visioFileName != null)
                    {

                        return filepath + visioFileName;
                    }
                    else
                        return "";

                case "FreeStep":
                    filepath = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\FreeStep\\RDV_" + AlleVo.Tools.ImpressionSelectedAppointment.Appo_ID + "\\";

                     // When no file matches, only the folder path is returned; File.Exists is
                     // false for it, so the placeholder is kept.
                     return filepath + GetLastFile(filepath, System.IO.Path.GetFileNameWithoutExtension(placeholderName));

                default: return "";
            }
        }

        /// <summary>
        /// Copies characters up to and including the nbindice-th underscore; a name with fewer
        /// underscores comes back whole.
        /// </summary>
        private string GetNamePrefix(string filename, int nbindice = 2)
        {
            int nb = 0, i = 0;
            string retour = "";
            while (nb < nbindice && i < filename.Length)
            {
                if (filename.Substring(i, 1) == "_")
                    nb++;
                retour += filename.Substring(i, 1);
                i++;
            }
            return retour;
        }

        /// <summary>
        /// Returns the name, not the full path, of the most recently created file matching any of
        /// the comma-separated prefixes, or "" when the folder is missing or nothing matches.
        /// </summary>
        private string GetLastFile(string path, string FirstPartOfFileName)
        {
            if (!Directory.Exists(path))
                return "";

            DirectoryInfo info = new DirectoryInfo(path);
            string filename = "";
            // Only files created strictly after this floor count, and on equal creation times the
            // first one found is kept.
            DateTime date = new DateTime(1990, 1, 1);

            string[] prefixes = FirstPartOfFileName.Split(',');

            foreach (string searchStr in prefixes)
            {
                foreach (FileInfo fileinf in info.GetFiles(searchStr + "*"))
                {
                    if (fileinf.CreationTime > date)
                    {
                        date = fileinf.CreationTime;
                        filename = fileinf.Name;
                    }
                }

            }
            return filename;
        }

        /// <summary>
        /// Same newest-file search, but each name must also contain the second part somewhere after
        /// the prefix.
        /// </summary>
        private string GetLastFile(string path, string FirstPartOfFileName, string SecondPartOfFile)
        {
            if (!Directory.Exists(path))
                return "";

            DirectoryInfo info = new DirectoryInfo(path);
            string filename = "";
            DateTime date = new DateTime(1990, 1, 1);

            string[] prefixes = FirstPartOfFileName.Split(',');

            foreach (string searchStr in prefixes)
            {
                foreach (FileInfo fileinf in info.GetFiles(searchStr + "*" + SecondPartOfFile + "*"))
                {
                    // XML files are skipped, so companion data files never win over pictures with
                    // the same name pattern.
                    if (fileinf.Extension.ToLower() != ".xml")
                    {
                        if (fileinf.CreationTime > date)
                        {
                            date = fileinf.CreationTime;
                            filename = fileinf.Name;
                        }
                    }
                }
            }
            return filename;
        }


    }
}
