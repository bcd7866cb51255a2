using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using P7DataCenter;
using AlleVo;
using AlleVo.SecondaryControls.Impressions;
using SelsaTo.Core;
using PodosatLogManager;
using Telerik.Windows;
using Telerik.Windows.Controls;
using TXTextControl;
using TXTextControl.WPF;
using Image = TXTextControl.Image;
using TextControl = TXTextControl.WPF.TextControl;

namespace SelsaTo
{
    public partial class ImpressionConfigurator : System.Windows.Controls.UserControl
    {
        #region Fields

        #endregion

        #region Public Fields

        #endregion

        #region Methods

        /// <summary>
        /// Maps a template field name to its text. The labels are matched exactly and
        /// case-sensitively, including the accented lowercase one and the mixed-case Code_Postal
        /// entries, so template field names must be spelled the same way. Some cases read
        /// Tools.ImpressionSelectedPatient and others read pat, so the caller should set both to
        /// the same patient.
        /// </summary>
        private string GetFieldValue(
            string fieldName,
            string valueField,
            Patient pat,
            Practitioner pracOfPatient,
            Practitioner PracOfAppo,
            VPrescriber doctor1,
            VPrescriber sentBy)
        {
            try
            {

                switch (fieldName)
                {
                    case "BATIMENT":
                        return Tools.ImpressionSelectedPatient.Pati_Address;
                    case "CIVILITE_DU_PATIENT":
                        return Tools.ImpressionSelectedPatient.Gender;
                    case "CODE_POSTAL":
                        return Tools.ImpressionSelectedPatient.Pati_PostCode;
                    case "DATE_DE_NAISSANCE":
                        // The "/" in a custom date format is replaced by the current culture's
                        // date separator. A null argument formats as an empty string.
                        return string.Format("{0:dd/MM/yyyy}", Tools.ImpressionSelectedPatient.Pati_BirthDate);
                    case "DATE_DU_RDV":
                        return string.Format("{0:dd/MM/yyyy}", Tools.ImpressionSelectedAppointment.Appo_StartDate);
                    case "EMAIL_DU_PATIENT":
                        return Tools.ImpressionSelectedPatient.Pati_MailAddress;
                    case "NOM_DU_PATIENT":
                        return Tools.ImpressionSelectedPatient.Pati_LastName;
                    case "NOM_DE_ASSURE":
                        return pat.Pati_LastNameIfDiff;
                    case "PRENOM_DE_ASSURE":
                        return pat.Pati_FirstNameIfDiff;
                    case "POIDS":
                        // A missing weight prints as an empty string.
                        return Tools.ImpressionSelectedPatient.Pati_Weight != null
                            ? Tools.ImpressionSelectedPatient.Pati_Weight.ToString()
                            : "";
                    case "POINTURE":
                        return Tools.ImpressionSelectedPatient.Pati_FootSize != null
                            ? Tools.ImpressionSelectedPatient.Pati_FootSize.ToString()
                            : "";
                    case "numéro_de_sécurité_sociale":
                        return Tools.ImpressionSelectedPatient.Pati_SecurityNumber;
                    case "ADDRESS_OF_PATIENT":
                        // The street and postcode come from pat, but the city comes from the
                        // selected patient.
                        return pat.Pati_Address + Environment.NewLine + pat.Pati_PostCode + " " +
                               Tools.ImpressionSelectedPatient.City_Name;
                    case "PRATICIEN":
                    case "PractitionerFull":
                        // Uses the currently logged-in practitioner, not the pracOfPatient or
                        // PracOfAppo arguments.
                        var prac = Tools.CurrentPrat;
                        string cityName = "";
                        // The city is looked up only when a city ID is set. Without one, the
                        // postcode line ends in a blank.
                        if (!string.IsNullOrEmpty(prac.Prac_CityID))
                        {
                            var c = PodosatDataProvider.GetCityByID(prac.Prac_CityID);
                            if (c != null) cityName = c.City_Name;
                        }
                        // Builds six lines: title and name, both address lines, postcode and city,
                        // phone, mobile, then fax, email and ID number.
                        return
                            PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, prac.Prac_Title,
                                "Prac_Title") + " " + prac.Prac_LastName +
                            " " + prac.Prac_FirstName +
                            Environment.NewLine + prac.Prac_Address1 +
                            " " + prac.Prac_Address2 +
                            Environment.NewLine + prac.Prac_PostCode +
                            " " + cityName +
                            Environment.NewLine + prac.Prac_PhoneNumber +
                            Environment.NewLine + prac.Prac_MobileNumber +
                            Environment.NewLine + prac.Prac_Fax + " " + prac.Prac_MailAddress +
                            ' ' + prac.Prac_IDNumber;


                    case "PRENOM_DU_PATIENT":
                        return pat.Pati_FirstName;
                    case "PRESCRIPTEUR1":
                        if (doctor1 != null)
                        {
                            string city = "";
                            if (doctor1.City_name != null) city = doctor1.City_name;
                            // Builds three lines: title and name, then address, postcode and city,
                            // then the ID number.
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                doctor1.Pres_Title, "Pres_Title") +
                                   " " + doctor1.Pres_LastName +
                                   " " + doctor1.Pres_FirstName + Environment.NewLine +
                                   doctor1.Pres_Address1 +
                                   " " + doctor1.Pres_PostCode +
                                   " " + city + Environment.NewLine +
                                   doctor1.Pres_IDNumber;
                        }
                        return "";
                    case "PRESCRIPTEURENVOIE":
                        if (sentBy != null)
                        {
                            if (sentBy != null)
                            {
                                string city = "";
                                if (sentBy.City_name != null)
                                {
                                    city = sentBy.City_name;
                                }
                                return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                    sentBy.Pres_Title, "Pres_Title") +
                                       " " + sentBy.Pres_LastName +
                                       " " + sentBy.Pres_FirstName + Environment.NewLine +
                                       sentBy.Pres_Address1 +
                                       " " + sentBy.Pres_PostCode +
                                       " " + city + Environment.NewLine +
                                       sentBy.Pres_IDNumber;
                            }
                            return "";

                        }

                        return "";

                    case "PROFESSION":
                        return Tools.ImpressionSelectedPatient.Pati_Profession;
                    case "MOTIF_DU_RAPPEL":
                        return pat.Pati_RemindNote;
                    case "REMARQUE":
                        return pat.Pati_Remark;
                    case "RQUE2":
                        return pat.Pati_AnamnesisMemo;
                    case "RQUE3":
                        return pat.Pati_Height != null ? pat.Pati_Height.ToString() : "";
                    case "RUE":
                        return pat.Pati_Address;
                    case "SPORT1":
                        return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, pat.Pati_Sport1,
                            "Pati_Sport");
                    case "SPORT2":
                        return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, pat.Pati_Sport2,
                            "Pati_Sport");
                    case "TELEPHONE_DU_PATIENT":
                        return pat.Pati_PhoneNumber;
                    case "VILLE":
                        return Tools.ImpressionSelectedPatient.City_Name;
                    case "DATE_DU_JOUR":
                        return string.Format("{0:dd/MM/yyyy}", DateTime.Now);
                    case "CIVILITE_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                pracOfPatient.Prac_Title,
                                "Pres_Title");
                        return "";
                    case "NOM_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_LastName;
                        return "";
                    case "PRENOM_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_FirstName;
                        return "";
                    case "ADRESSE1_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_Address1;
                        return "";
                    case "ADRESSE2_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_Address2;
                        return "";
                    case "Code_Postal_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_PostCode;
                        return "";

                    case "VILLE_DU_PRATICIEN":
                        if (pracOfPatient != null)
                        {
                            string city = "";
                            if (!string.IsNullOrEmpty(pracOfPatient.Prac_CityID))
                            {
                                var c = PodosatDataProvider.GetCityByID(pracOfPatient.Prac_CityID);
                                if (c != null) city = c.City_Name;
                            }
                            return city;
                        }
                        return "";
                    case "TELEPHONE_1_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_PhoneNumber;
                        return "";
                    case "TELEPHONE_2_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_MobileNumber;
                        return "";
                    case "FAX_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_Fax;
                        return "";
                    case "EMAIL_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_MailAddress;
                        return "";
                    case "AGREEMENT_DU_PRATICIEN":
                        if (pracOfPatient != null)
                            return pracOfPatient.Prac_IDNumber;
                        return "";

                    case "CIVILITE_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                PracOfAppo.Prac_Title,
                                "Prac_Title");
                        return "";
                    case "NOM_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_LastName;
                        return "";
                    case "PRENOM_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_FirstName;
                        return "";
                    case "ADRESSE1_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_Address1;
                        return "";
                    case "ADRESSE2_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_Address2;
                        return "";
                    case "Code_Postal_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_PostCode;
                        return "";

                    case "VILLE_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                        {
                            string city = "";
                            if (!string.IsNullOrEmpty(PracOfAppo.Prac_CityID))
                            {
                                var c = PodosatDataProvider.GetCityByID(PracOfAppo.Prac_CityID);
                                if (c != null) city = c.City_Name;
                            }
                            return city;
                        }
                        return "";
                    case "TELEPHONE_1_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_PhoneNumber;
                        return "";
                    case "TELEPHONE_2_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_MobileNumber;
                        return "";
                    case "FAX_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_Fax;
                        return "";
                    case "EMAIL_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_MailAddress;
                        return "";
                    case "AGREEMENT_DU_PRATICIEN_DU_RDV":
                        if (PracOfAppo != null)
                            return PracOfAppo.Prac_IDNumber;
                        return "";
                    case "PractOfRDFull":
                        var practitioner = PracOfAppo;
                        string cityNameForRDV = "";
                        if (!string.IsNullOrEmpty(practitioner.Prac_CityID))
                        {
                            var c = PodosatDataProvider.GetCityByID(practitioner.Prac_CityID);
                            if (c != null) cityNameForRDV = c.City_Name;
                        }
                        // Same six-line layout as PRATICIEN, but for the appointment's
                        // practitioner.
                        return
                            PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                practitioner.Prac_Title, "Prac_Title") + " " + practitioner.Prac_LastName +
                            " " + practitioner.Prac_FirstName +
                            Environment.NewLine + practitioner.Prac_Address1 +
                            " " + practitioner.Prac_Address2 +
                            Environment.NewLine + practitioner.Prac_PostCode +
                            " " + cityNameForRDV +
                            Environment.NewLine + practitioner.Prac_PhoneNumber +
                            Environment.NewLine + practitioner.Prac_MobileNumber +
                            Environment.NewLine + practitioner.Prac_Fax + " " + practitioner.Prac_MailAddress +
                            ' ' + practitioner.Prac_IDNumber;



                    #region Prescriptor

                    case "CIVILITE_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                doctor1.Pres_Title,
                                "Pres_Title");
                        return "";
                    case "NOM_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return doctor1.Pres_LastName;
                        return "";
                    case "PRENOM_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return doctor1.Pres_FirstName;
                        return "";
                    case "ADRESSE_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return doctor1.Pres_Address1;
                        return "";
                    case "ADRESSE_BIS_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return doctor1.Pres_Address1;
                        return "";
                    case "Code_Postal_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return doctor1.Pres_PostCode;
                        return "";
                    case "VILLE_DU_MEDECIN_1":
                        if (doctor1 != null)
                        {
                            string city = "";
                            if (doctor1.City_name != null)
                            {
                                city = doctor1.City_name;
                            }
                            return city;
                        }
                        return "";

                    case "AGREMENT_DU_MEDECIN_1":
                        if (doctor1 != null)
                            return doctor1.Pres_IDNumber;
                        return "";

                    case "CIVILITE_DU_MEDECIN_3":
                        if (sentBy != null)
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                sentBy.Pres_Title, "Pres_Title");
                        return "";
                    case "NOM_DU_MEDECIN_3":
                        if (sentBy != null)
                            return sentBy.Pres_LastName;
                        return "";
                    case "PRENOM_DU_MEDECIN_3":
                        if (sentBy != null)
                            return sentBy.Pres_FirstName;
                        return "";
                    case "ADRESSE_DU_MEDECIN_3":
                        if (sentBy != null)
                            return sentBy.Pres_Address1;
                        return "";
                    case "Code_Postal_DU_MEDECIN_3":
                        if (sentBy != null)
                            return sentBy.Pres_PostCode;
                        return "";
                    case "VILLE_DU_MEDECIN_3":
                        if (sentBy != null)
                        {
                            string city = "";
                            if (sentBy.City_name != null)
                            {
                                city = sentBy.City_name;
                            }
                            return city;
                        }
                        return "";


                    case "AGREMENT_DU_MEDECIN_3":
                        if (sentBy != null)
                            return sentBy.Pres_IDNumber;
                        return "";

                    #endregion

                    case "AdministratifText1":
                        return pat.Pati_Remark;
                    case "AdministratifText2":
                        return pat.Pati_Height != null ? pat.Pati_Height.ToString() : "";
                    case "EX_MARCHE_Remarques":
                        // The field name itself is the remark key, read for the appointment held
                        // in appointmentID when the field is filled.
                        return PodosatDataProvider.GetExamRemark("EX_MARCHE_Remarques", appointmentID);
                    case "EX_CHAUSSURE_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_CHAUSSURE_Remarques", appointmentID);
                    case "EX_APPAREILLAGE_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_APPAREILLAGE_Remarques", appointmentID);
                    case "EX_FACE_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_FACE_Remarques", appointmentID);
                    case "EX_DOS_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_DOS_Remarques", appointmentID);
                    case "EX_FILAPLOMB_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_FILAPLOMB_Remarques", appointmentID);
                    case "EX_PODOSCOPIQUE_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_PODOSCOPIQUE_Remarques", appointmentID);
                    case "EX_PEDICURIE_Remarques":
                        return PodosatDataProvider.GetExamRemark("EX_PEDICURIE_Remarques", appointmentID);

                    default:
                        // An unknown field name produces visible " ??" text in the document
                        // instead of an empty field, which makes unmapped fields easy to spot.
                        return " ??";
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "GetFieldValue=>" + fieldName, true);
                // Any exception is logged with the field name and shows up as the literal text
                // "error" in the document.
                return "error";
            }
        }

        private void DisplayThumbnail(object sender, MouseButtonEventArgs e)
        {
            try
            {
                RadListBoxItem clickedItem = sender as RadListBoxItem;
                RadListBox parent = clickedItem.Parent as RadListBox;
                Grid grd = parent.Parent as Grid;
                // Walks up from the clicked item to its list box and that list box's parent Grid,
                // then takes the Grid's second child as a Border that wraps the preview Image.
                // Changing that XAML layout breaks this cast chain, and the resulting exception is
                // only logged.
                Border brdr = grd.Children[1] as Border;
                System.Windows.Controls.Image img = brdr.Child as System.Windows.Controls.Image;
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.UriSource = new Uri(clickedItem.Tag.ToString(), UriKind.Absolute);
                // OnLoad reads the whole file during EndInit, so the bitmap does not keep the
                // photo file open after it is shown.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();
                img.Source = bi;
                // The preview keeps the file path so that ThumbnailImage_Clicked can insert this
                // same photo into the document.
                img.Tag = clickedItem.Tag;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "DisplayThumbnail", true);
            }
        }
        /// <summary>
        /// Builds the icon and name row for a file list item. The icon is chosen by extension from
        /// the Podosat7_Moduls assembly.
        /// </summary>
        private StackPanel GetListItemContent(string item, string captionFamily = "")
        {
            StackPanel sp = new StackPanel();
            sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            sp.MaxWidth = 250;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Source = new BitmapImage(
                new System.Uri(
                    "/Podosat7_Moduls;component/Images/" + ReturnExtention(item),
                    UriKind.Relative));
            img.Width = 24;
            img.Height = 24;
            img.Margin = new Thickness(0, 2, 0, 0);
            img.Cursor = System.Windows.Input.Cursors.Hand;
            sp.Children.Add(img);
            TextBlock tb = new TextBlock();
            tb.Text = Path.GetFileNameWithoutExtension(item);
            if (!string.IsNullOrEmpty(captionFamily))
            {
                // When a caption family is given, the file name without its extension is used as a
                // caption code and shown translated.
                tb.Text = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, tb.Text, captionFamily);
            }
            tb.Margin = new Thickness(5, 3, 0, 0);
            tb.FontSize = 14;
            tb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            sp.Children.Add(tb);
            return sp;
        }
        private string ReturnExtention(string item)
        {
            // A path with no extension gives an empty string here, which falls to unknown.png.
            // Lowercasing makes the match case-insensitive.
            string currentExtention = Path.GetExtension(item);
            switch (currentExtention.ToLower())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                    // These image extensions must match the list in IsImageExtention.
                    return "photo.png";
                case ".doc":
                case ".docx":
                    return "word.png";
                case ".pdf":
                    return "pdf.png";
                case ".txt":
                    return "interrogatoir.png";
                case ".xls":
                case ".xlsx":
                    return "excel.png";
                default:
                    return "unknown.png";
            }
        }
        private void ThumbnailImage_Clicked(object sender, MouseButtonEventArgs e)
        {
            // The Tag is set only by DisplayThumbnail, so clicking before any preview is shown
            // inserts nothing.
            if ((sender as System.Windows.Controls.Image).Tag != null)
            {
                m_textControl.Focus();
                InsertImg((sender as System.Windows.Controls.Image).Tag.ToString());
            }
        }
        private void InsertImg(string path)
        {
            Image image = new Image();
            int filterIndex = -1;
            // Each supported extension picks its own TX Text Control filter index, and .JPG and
            // .JPEG share one. Any other extension returns without inserting anything.
            switch (Path.GetExtension(path).ToUpper())
            {
                case ".BMP": filterIndex = 1; break;
                case ".TIF": filterIndex = 2; break;
                case ".WMF": filterIndex = 3; break;
                case ".PNG": filterIndex = 4; break;
                case ".JPEG": filterIndex = 5; break;
                case ".JPG": filterIndex = 5; break;
                case ".GIF": filterIndex = 6; break;
                default:
                    return;
            }
            try
            {
                image.FileName = path;
                image.FilterIndex = filterIndex;
                // The document stores a reference to the photo's path, not the image bytes, so it
                // relies on the file staying where it is.
                image.SaveMode = ImageSaveMode.SaveAsFileReference;
                image.InsertionMode = ImageInsertionMode.AsCharacter;
                image.Sizeable = true;



                m_textControl.Images.Add(
                  image,
                  m_textControl.InputPosition.PageInSection,
                  new System.Drawing.Point(0, 0), ImageInsertionMode.AboveTheText);
                // Any image wider or taller than 500 is shown at 30 percent in both directions.
                // For example, a 1200 by 800 image becomes 360 by 240.
                if (image.Size.Height > 500 || image.Size.Width > 500)
                {
                    int ratio = image.Size.Height / image.Size.Width;
                    image.VerticalScaling = 30;
                    image.HorizontalScaling = 30;
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "InsertImage", true);
            }
        }

        private void rpiVisio_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                // PatientsRoot is joined with no separator added, so it has to end with one. The
                // folder is patient ID, then appointment ID, then Visio.
                string path = Tools.PatientsRoot +
                              Tools.CurrentPatient.Pati_ID + '\\' + appointmentID + "\\Visio";
                // A missing Visio folder is not an error; nothing is listed.
                if (Directory.Exists(path))
                {

                    foreach (string item in Directory.GetFiles(path))
                    {
                        // Only .jpg files are taken, in any letter case. .jpeg files in the folder
                        // are ignored.
                        if (Path.GetExtension(item).ToLower() == ".jpg")
                        {
                            RadListBoxItem lbi = new RadListBoxItem();
                            lbi.Tag = item;
                            lbi.Content = GetListItemContent(item);
                            lbi.MouseLeftButtonUp += DisplayThumbnail;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "FillRightVisioContent", true);
            }
        }

        #endregion
        private void Lbi_MouseDoubleClick1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string fileName = (sender as RadListBoxItem).Tag.ToString();
                string extension =
                    Path.GetExtension((sender as RadListBoxItem).Tag.ToString())
                        .ToLower();
                // Word and text files open in the editor's own file handler, and PDF files open in
                // the built-in viewer.
                if (extension == ".doc")
                {
                    m_fileHandler.Open(fileName, false, true);
                }
                else if (extension == ".docx")
                {
                    m_fileHandler.Open(fileName, false, true);
                }
                else if (extension == ".pdf")
                {
                    PodosatPdfViewer pdf = new PodosatPdfViewer(fileName);
                    pdf.Show();
                }
                else if (extension == ".xls")
                {
                    Process.Start(fileName);
                }
                else if (extension == ".xlsx")
                {
                    Process.Start(fileName);
                }
                else if (extension == ".txt")
                {
                    m_fileHandler.Open(fileName, false, true);
                }
                else
                {
                    // Process.Start hands the path to the shell on .NET Framework, so the program
                    // associated with the extension opens it.
                    Process.Start(fileName);
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "OpenOtherFile", true);
            }

        }
        private StackPanel GetOtherFileContent(string item)
        {
            StackPanel sp = new StackPanel();
            sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            sp.MaxWidth = 250;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            // Unlike GetListItemContent, the icons come from the SelsaTo assembly, so
            // each icon name from ReturnExtention must exist there too.
            img.Source = new BitmapImage(
                new System.Uri(
                    "/SelsaTo;component/Images/" + ReturnExtention(item),
                    UriKind.Relative));
            img.Width = 24;
            img.Height = 24;
            img.Margin = new Thickness(0, 2, 0, 0);
            img.Cursor = System.Windows.Input.Cursors.Hand;
            sp.Children.Add(img);
            TextBlock tb = new TextBlock();
            tb.Text = Path.GetFileNameWithoutExtension(item);
            tb.Margin = new Thickness(5, 3, 0, 0);
            tb.FontSize = 14;
            tb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            sp.Children.Add(tb);
            return sp;
        }
        private void Lbi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string fileName = (sender as RadListBoxItem).Tag.ToString();
                string extension =
                    Path.GetExtension((sender as RadListBoxItem).Tag.ToString())
                        .ToLower();
                // The argument is already an extension, and Path.GetExtension(".jpg") still
                // returns ".jpg", so IsImageExtention gets the right value here.
                if (IsImageExtention(Path.GetExtension((sender as RadListBoxItem).Tag.ToString())))
                {
                    DisplayThumbnail(sender, e);
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "OpenOtherFile", true);
            }
        }
        /// <summary>
        /// Same image set as the photo.png branch of ReturnExtention. Keep both lists in step.
        /// </summary>
        private bool IsImageExtention(string item)
        {
            switch (Path.GetExtension(item).ToLower())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                    return true;
                default:
                    return false;
            }
        }
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Tools.PatientsRoot +
                              Tools.CurrentPatient.Pati_ID + '\\' + appointmentID + "\\OtherFiles";
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.jpg) | *.jpg|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.jpeg) | *.jpeg;|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.bmp) | *.bmp;|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.png) | *.png|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "PDF", "captions") + "(*.pdf)|*.pdf|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "Word", "captions") + "(*.doc, *.docx)|*.doc; *.docx|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "Excel", "captions") + "(*.xls, *.xlsx)|*.xls; *.xlsx|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "TextFiles", "captions") + "(*.txt)|*.txt|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "AllFiles", "captions") + "(*.*) | *.*";
                // Filter entries are counted from 1: the four image entries, then PDF, Word, Excel
                // and text make eight, so 9 selects all files.
                dlg.FilterIndex = 9;
                dlg.Multiselect = true;

                dlg.ShowDialog();
                // A cancelled dialog leaves FileNames empty, so nothing is copied and the list is
                // not reloaded.
                if (dlg.FileNames.Count() > 0)
                {
                    foreach (string file in dlg.FileNames)
                    {
                        // File.Copy does not overwrite. A name already present in OtherFiles
                        // throws, and the catch then skips the remaining files and the reload. The
                        // OtherFiles folder must already exist.
                        File.Copy(file, path + "\\" + Path.GetFileName(file));
                    }
                    LoadPatientFiles();
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "AddOtherFilesToPatient", true);
            }

        }
        private void bdnDeleteFile_Click(object sender, RoutedEventArgs e)
        {

        }
        private void InsertImg(string path, ImageSaveMode saveModeOptional, double imgHScale = 0, double imgVScale = 0, double imgWidth = 0,
            double imgHeight = 0)
        {
            Image image = new Image();
            image.FileName = path;
            // Always uses the filter index that the other overload assigns to JPEG files, whatever
            // the file's extension.
            image.FilterIndex = 5;
            // This overload embeds the image data in the document, unlike the path-based
            // InsertImg.
            image.SaveMode = ImageSaveMode.SaveAsData;
            image.InsertionMode = ImageInsertionMode.AsCharacter;
            try
            {
                image.Sizeable = true;
                m_textControl.Images.Add(
                    image,
                    m_textControl.InputPosition.Page,
                    new System.Drawing.Point(0, 0), ImageInsertionMode.AboveTheText);
                if (imgHeight != 0)
                {
                    // Turns a target size into a percentage of the image's real size. For example,
                    // imgWidth 400 with imgHScale 50 on an image 1000 wide gives 400 * 50 / 1000 =
                    // 20.
                    double h = ((imgWidth * imgHScale) / (double)image.Size.Width);
                    double v = ((imgHeight * imgVScale) / (double)image.Size.Height);
                    ResizeImg(image, v, h);
                }
                else
                {
                    ResizeImg(image, imgHScale, imgVScale);
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "InsertImageReference", true);
            }
        }
        private void ResizeImg(Image img, double verticalScale, double HorizontaleScale)
        {
            // The cast truncates toward zero, so a computed 20.9 becomes 20 percent.
            img.VerticalScaling = (int)verticalScale;
            img.HorizontalScaling = (int)HorizontaleScale;
        }

        private void btnNewModel_Click(object sender, RoutedEventArgs e)
        {
            m_fileHandler.New();
            // Marks the click handled so it does not bubble to parent controls.
            e.Handled = true;
            // Points templateRoot back at the shared template folder for the new document.
            templateRoot = Tools.WordTemplatesRoot;
        }
        private void btnDeleteModel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is deleted unless the user answers Yes.
                if (LogManager.TorravexMessageBox(
                        Tools.DeleteItemMessage, "Podosat 7", true) ==
                    MessageBoxResult.Yes)
                {
                    string modelpath = "";
                    // Takes the first active template presenter as the one to delete.
                    foreach (WordModelPresenter item in spModels.Children)
                    {
                        if (item.Active)
                        {
                            modelpath = item.DocumentPath;
                            break;
                        }
                    }

                    // File.Delete does not throw when the file no longer exists.
                    File.Delete(modelpath);
                    LoadTemplates();
                    // After the reload no template is active, so the delete button is hidden.
                    btnDeleteModel.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "DeleteTemplate", true);
            }
        }
    }
}
