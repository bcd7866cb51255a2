/*
 * Runs a letter designer for one appointment. The constructor loads the appointment and its
 * patient into the shared Tools properties, creates the patient's mail folder, and wires a
 * FileHandler and user access control to the TX Text Control editor. The first Loaded event then
 * builds the ribbon, the merge-field buttons, the templates and the picture side panel. From that
 * panel the user inserts patient pictures, fixed report pictures and merge fields, and
 * GetFieldValue maps each field name to patient, practitioner or prescriber data. Merged export
 * and printing save the editor's content in the internal format, merge it, use the result and load
 * the saved content back; the preview keeps its saved content until the preview closes. Save paths
 * choose between a dialog opened in mailRoot or templateRoot and a save in place, then refresh the
 * mail and template lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using TXTextControl;
using TXTextControl.DocumentServer.Fields;
using TXTextControl.WPF;

using P7DataCenter;

using AlleVo;
using AlleVo.SecondaryControls.Impressions;
using Telerik.Windows;
using Telerik.Windows.Controls;

using SelsaTo.Core;
using SelsaTo.Dialogs;
using PodosatLogManager;
using static SelsaTo.Core.RibbonExtensions;
using DrawingFrame = TXTextControl.DataVisualization.DrawingFrame;
using FrameBase = TXTextControl.FrameBase;
using TextFrame = TXTextControl.TextFrame;
using Point = System.Drawing.Point;
using Tools = AlleVo.Tools;
using FolderBrowserDialog = SelsaTo.Core.FolderBrowserDialog;
using WPFMessageBoxResult = System.Windows.MessageBoxResult;
using Image = TXTextControl.Image;
using UserControl = System.Windows.Controls.UserControl;

namespace SelsaTo
{
    /// <summary>
    /// Interaction logic for ImpressionConfigurator.xaml
    /// </summary>
    public partial class ImpressionConfigurator : System.Windows.Controls.UserControl
    {
        #region MODELS
        /// <summary>
        /// Relative picture folders under the templates root. Each one begins and ends with a
        /// backslash, so a file name can be appended to it directly.
        /// </summary>
        private const string ModelesExamen = "\\" + "modeles" + "\\" + "images" + "\\" + "Examen" + "\\";
        private const string ModelesFreeStep = "\\" + "modeles" + "\\" + "images" + "\\" + "FreeStep" + "\\";
        private const string ModelesVisio = "\\" + "modeles" + "\\" + "images" + "\\" + "Visio" + "\\";
        private const string ModelesEclipse = "\\" + "modeles" + "\\" + "images" + "\\" + "Eclipse" + "\\";
        private const string ModelesSigma = "\\" + "modeles" + "\\" + "images" + "\\" + "Sigma" + "\\";
        private const string ModelesE_dynamique = "\\" + "modeles" + "\\" + "images" + "\\" + "E-dynamique" + "\\";
        private const string ModelesLocometrix = "\\" + "modeles" + "\\" + "images" + "\\" + "Locometrix" + "\\";
        private const string ModelesPodocam = "\\" + "modeles" + "\\" + "images" + "\\" + "Podocam" + "\\";
        private const string ModelesCodeBarre = "\\" + "modeles" + "\\" + "images" + "\\" + "Recette" + "\\";
        /// <summary>
        /// Parent of the folders above, with the same leading and trailing backslash.
        /// </summary>
        private const string MODELES_IMAGES = "\\" + "modeles" + "\\" + "images" + "\\";
        private const string MODELES_IpadIMAGES = "\\" + "modeles" + "\\" + "IPadImages" + "\\";
        /// <summary>
        /// True when the open document lies directly in the templates folder; FileSaveHandler then
        /// saves it in place without a dialog. Opening a patient mail or creating a new document
        /// clears it, and dropped files and recent files compute it again from their folder.
        /// </summary>
        private Boolean isCurrentDocumentModel = false;
        #endregion

        #region MEMBER VARIABLES
        private List<TXTextControl.Image> mergedPlaceholders = new List<TXTextControl.Image>();
        private List<TXTextControl.Image> replacedPlaceholders = new List<TXTextControl.Image>();
        /// <summary>
        /// Set once the one-time setup in UserControl_Loaded has finished. It stays false if that
        /// setup throws, so the next Loaded event runs the setup again.
        /// </summary>
        private Boolean allLoaded = false;
        /// <summary>
        /// Read by SaveDocument to choose between saving in place, Save As and saving as a model.
        /// </summary>
        private TypeSaveFile SaveType;
        /// <summary>
        /// Re-entrance guards. Each is set while PrintHandler or FileSaveAsHandler runs, so a
        /// second command raised in the meantime returns at once instead of opening a second
        /// dialog.
        /// </summary>
        private bool m_bInPrintHandler;
        private bool m_bInSaveAsHandler;
        private RibbonGroup m_reportingTab_TXITEM_FinishGroup;
        private RibbonButton m_reportingTab_FinishGrp_Preview;
        private RibbonSplitButton m_reportingTab_FinishGrp_FinishAndMerge;
        /// <summary>
        /// Edit mode in force before a preview. MergePreview stores it before switching the editor
        /// to read-only, and HandleClosePreview puts it back.
        /// </summary>
        private TXTextControl.EditMode m_editMode = TXTextControl.EditMode.ReadAndSelect;
        /// <summary>
        /// Sidebars that were open when the preview tab was selected. They are hidden on entering
        /// the preview and shown again when it closes.
        /// </summary>
        private List<Sidebar> m_previousShownSidebars = new List<Sidebar>();

        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoCurrent;
        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoSingle;
        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoIndividual;
        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_PrintDocument;
        /// <summary>
        /// Wait dialog shown around merge work. ShowMergeWaitDialog creates it and
        /// CloseMergeWaitDialog closes it and sets it back to null.
        /// </summary>
        private SelsaTo.Dialogs.MergeWaitDialog m_dlgMergeWait;

        // Store the contents of the document if it is opened containing fields and frames.
        private byte[] m_textControlContent;

        //Store the mailmergeed files
        private IList<byte[]> m_lstMergedFiles = null;

        //Store the Preview index
        private int m_iPreviewIndex = 0;
        /// <summary>
        /// Number of merged records that can be browsed in the preview. With m_iPreviewIndex it
        /// keeps 0 &lt;= index &lt;= count - 1, because UpdateNavigateButtons disables the record
        /// buttons at either end.
        /// </summary>
        private int m_nPreviewCount = 0;
        //Load the sample file
        private RibbonMenuItem m_reportingTab_DataSource_LoadSample;

        //Group[ for Flow direction
        private RibbonGroup m_viewTab_AppViewGroup;
        /// <summary>
        /// Right-to-left toggle. Its checked state follows FlowDirection through
        /// FlowDirectionChanged and FlowDirectionCommand_Executed.
        /// </summary>
        private RibbonToggleButton m_viewTab_AppViewGroup_FlowDirectionBtn;
        /// <summary>
        /// When true, closing the main window starts a new process instead of applying the cancel
        /// returned by the unsaved-changes prompt.
        /// </summary>
        private bool m_restartApplication;
        /// <summary>
        /// Handles open, save, new and the recent-file list for m_textControl. It reports changes
        /// to the dirty flag, the file name and the recent list back through the events wired in
        /// the constructor.
        /// </summary>
        public FileHandler m_fileHandler;
        /// <summary>
        /// Holds the path of the last file dropped on the editor. InsertDroppedImage and
        /// OpenDroppedDocument read it right after TextControl_Drop sets it.
        /// </summary>
        private FileDragDropHandler m_dragDropHandler;
        private UserAccessControl m_UAC;
        /// <summary>
        /// The appointment this designer works on. It names several appointment folders and is the
        /// key for exam remark lookups in GetFieldValue.
        /// </summary>
        private string appointmentID;

        // The current DPI of the control
        // This is used to calculate pixels from the DIP values
        private float m_DPI = 96;

        /// <summary>
        /// The patient's mail folder, ending in a backslash. The constructor builds and creates it,
        /// and it is the default folder for the save dialogs.
        /// </summary>
        private string mailRoot = "";
        /// <summary>
        /// Empty until btnNewModel_Click sets it to the templates root. From then on, save dialogs
        /// open there instead of mailRoot, and saves reload the template list.
        /// </summary>
        private string templateRoot = "";
        private string patientRoot = "";

        internal static string ProductName
        {
            get { return "Podosat 7"; }
        }
        #endregion

        /// <summary>
        /// Stores the appointment and its patient in the shared Tools properties. GetFieldValue,
        /// the folder paths and the mail editor all read them from there, so everything in this
        /// control refers to this appointment.
        /// </summary>
        public ImpressionConfigurator(String appointmentID)
        {
            try
            {
                // Must run first: m_textControl, the ruler bars and the status bar used below are
                // created here.
                this.InitializeComponent();

                m_fileHandler = new FileHandler(m_textControl);
                m_fileHandler.MaxRecentFiles = 10;

                this.appointmentID = appointmentID;
                // If the appointment is not found, the next line throws; the catch then logs it
                // and the rest of the constructor is skipped.
                VAppointment appointment = PodosatDataProvider.GetVAppointmentByID(appointmentID);
                AlleVo.Tools.ImpressionSelectedAppointment = appointment;
                AlleVo.Tools.ImpressionSelectedPatient = PodosatDataProvider.GetVPatientByID(appointment.Appo_PatientID, AlleVo.Tools.CurrentLanguage);

                // Example: a patients root of <root>\ and patient ID 42 give <root>\42\Courriers\.
                // The folder is created at once, so save dialogs and LoadPatientMails find it in
                // place.
                mailRoot = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\" + "Courriers" + "\\";
                if (!Directory.Exists(mailRoot))
                {
                    Directory.CreateDirectory(mailRoot);
                }

                // hook eventhandler for showing MessageBox
                m_fileHandler.ShowMessageBox += FileHandler_ShowMessageBox;

                // hook eventhandler for change of the DocumentDirty property
                m_fileHandler.DocumentDirtyChanged += FileHandler_DocumentDirtyChanged;

                // hook eventhandler for change of the DocumentFileName property
                m_fileHandler.DocumentFileNameChanged += FileHandler_DocumentFileNameChanged;

                // hook eventhandler for recent file list has changed
                m_fileHandler.RecentFileListChanged += FileHandler_RecentFileListChanged;

                // hook eventhandler when ListPicker is needed
                m_fileHandler.UserInputRequested += new EventHandler<UserInputRequestedEventArgs>(FileHandler_UserInputRequested);

                m_dragDropHandler = new FileDragDropHandler();

                // User access control for the editor; its known users feed the names shown by the
                // permissions tab.
                m_UAC = new UserAccessControl(m_textControl);

                // Every change to the known-user list replaces the permissions tab's name array
                // with the current user names.
                m_UAC.KnownUsers.CollectionChanged += (sender, e) =>
                    m_permissionsTab.RegisteredUserNames = m_UAC.KnownUsers.Select(ui => ui.Name).ToArray();

                // change background color of the rulerbars
                Color backColor = Color.FromArgb(255, 245, 246, 247);
                // The same color is set as both the gradient and the plain back color of each
                // ruler, so the rulers show one flat color.
                m_rulerBarHor.DisplayColors.GradientBackColor = backColor;
                m_rulerBarHor.DisplayColors.BackColor = backColor;

                m_rulerBarVert.DisplayColors.GradientBackColor = backColor;
                m_rulerBarVert.DisplayColors.BackColor = backColor;

                // paint the status bar in Office 2010 colors
                SetStatusBarColor(Color.FromArgb(255, 43, 86, 154));

                // store pinned sidebars in a list in order to open again when Reporting tab is deselected
                DependencyPropertyDescriptor pinPropDescr = DependencyPropertyDescriptor.FromProperty(
                    Sidebar.ContentLayoutProperty,
                    typeof(Sidebar));

                // Only the right sidebar is watched. Each change of its content layout calls
                // PinOnContentLayout_IsFieldNavigatorOrStyles, which sets its pin button and
                // pinned state.
                pinPropDescr.AddValueChanged(m_verticalRightSidebar,
                    PinOnContentLayout_IsFieldNavigatorOrStyles);

                // The title starts without the dirty marker, since nothing has been edited yet.
                SetWindowTitle(m_fileHandler.DocumentTitle, false);

                // localize window
                this.LocalizeWindow();
                //Load the Application Setting
                this.LoadAppSettings();

            }
            catch (Exception ExLoad) 
            {
                // A failure above is only logged. The control is still created, but fields set
                // after the failing step stay at their defaults.
                LogManager.ParseError(ExLoad, "ImpressionConfigurateurLoaded", true);
            }
        }


        /// <summary>
        /// Closes the designer by hiding its host Grid and removing the control from it. The
        /// removal raises Unloaded, which detaches the window's Closing handler. The parent must be
        /// a Grid for the casts to succeed.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
            (this.Parent as Grid).Children.Remove(this);
        }

        /// <summary>
        /// Runs on every Loaded event; the window hook below is renewed each time, while the heavy
        /// setup runs only until allLoaded is set.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // While the designer is shown, closing the program first asks about unsaved changes.
            if (Tools.ParentWindow != null)
            {
                // Removing before adding keeps exactly one subscription when the control is loaded
                // again after an unload.
                Tools.ParentWindow.Closing -= MainWindow_Closing;
                Tools.ParentWindow.Closing += MainWindow_Closing;
            }
            if (allLoaded == false)
            {
                try
                {
                    LoadFields();
                    // calculate the DPI, both UI and document server objects
                    // must use the same setting for correct rendering
                    m_DPI = 96;

                    // InitializeRibbon reads m_DPI for every icon it sets, so the DPI must be set
                    // before this call.
                    this.InitializeRibbon();

                    // initialize the UI
                    MultiLanguageHelper.InitialiseUserInterface(
                        this.Layoutroot, "Impressions");

                    // fill StackPanel for DynamicFields template in
                    // the right stack panel
                    LoadDynamicFields();

                    // load a serialized template into a StackPanel
                    LoadTemplates();
                    // The picture panel is filled last. LoadImages catches its own exceptions, so
                    // allLoaded is still set when only this step fails.
                    LoadImages();

                    allLoaded = true;
                }

                catch (Exception ExLoaded)
                {
                    LogManager.ParseError(ExLoaded, "LoadImpressions", true);
                }
            }
        }

        /// <summary>
        /// Pairs with UserControl_Loaded, so a designer that has been removed no longer asks about
        /// unsaved changes when the main window closes.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Tools.ParentWindow != null)
                Tools.ParentWindow.Closing -= MainWindow_Closing;
        }

    #region private methods
    /// <summary>
    /// Fills spImages with picture presenters grouped under captioned headings, one section per
    /// source folder, in a fixed order. The Others section comes from LoadPatientFiles. A missing
    /// folder leaves its heading with nothing under it. A click on a presenter shows the picture
    /// large, and its open action inserts the picture into the document.
    /// </summary>
    private void LoadImages() {
      try {

        // The first heading is a named element of the panel, so only its text is set here. The
        // later headings are created by GetSectionTextBlock.
        tbExaminations.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "Examen").ToUpper();

        // Exam pictures sit one level down, in subfolders of RDV_<appointment ID>. Every file
        // there is listed, whatever its extension.
        var examFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\examen\\RDV_" + Tools.ImpressionSelectedAppointment.Appo_ID;

        if (Directory.Exists(examFolder)) {
          // Only files inside direct subfolders are read; files lying in the exam folder itself
          // are not listed.
          foreach (var item in Directory.GetDirectories(examFolder)) {
            foreach (var img in Directory.GetFiles(item)) {

              var ip = new ImpressionImagePresenter(img);

              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);

            }
          }
        }

        // The pictures of this section lie directly in the folder, not in subfolders, and the
        // folder is per patient rather than per appointment.
        var visioFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\visioprint\\Images";
        var tbVisio = GetSectionTextBlock();

        tbVisio.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "Visio").ToUpper();
        // Every later heading copies this heading's top, right and bottom margins and uses a left
        // margin of 47.
        tbVisio.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbVisio);

        if (Directory.Exists(visioFolder)) {
          foreach (var item in Directory.GetFiles(visioFolder)) {
            // The extension is compared lowercased, as in the later sections.
            if (item.ToLower().EndsWith(".jpg")) {

              var ip = new ImpressionImagePresenter(item);
              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;
              spImages.Children.Add(ip);

            }
          }
        }

        var tbPdsTouch = GetSectionTextBlock();

        tbPdsTouch.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "TelderexTouch").ToUpper();
        tbPdsTouch.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbPdsTouch);

        #region Telderex touch

        // This section has its own try, so a failure while reading the TelderexTouch folders is
        // logged and the later sections still load.
        try {

          // This folder is named by the bare appointment ID, without the RDV_ prefix. As with the
          // exam folder, the pictures sit in subfolders and are listed with no extension filter.
          var pdsTouchFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\TelderexTouch\\" + appointmentID;

          if (Directory.Exists(pdsTouchFolder)) {
            foreach (var item in Directory.GetDirectories(pdsTouchFolder)) {
              foreach (var img in Directory.GetFiles(item)) {
                var ip = new ImpressionImagePresenter(img);

                ip.ImageClicked += Iip_ImageClicked;
                ip.OpenClicked += Iip_OpenClicked;

                spImages.Children.Add(ip);

              }
            }
          }

        }
        catch (Exception exc) {
          PodosatLogManager.LogManager.ParseError(exc, "FillRightPTouchContent", true);
        }

        #endregion Telderex touch

        var tbPiste = GetSectionTextBlock();

        tbPiste.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "SixmaXL").ToUpper();
        tbPiste.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbPiste);

        // The RDV_ prefix is used again here. Only .jpg files in the folder itself are listed, and
        // the extension is lowercased before the comparison.
        var pisteFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\Piste\\RDV_" + appointmentID;

        if (Directory.Exists(pisteFolder)) {
          foreach (var item in Directory.GetFiles(pisteFolder)) {
            if (Path.GetExtension(item).ToLower() == ".jpg") {

              var ip = new ImpressionImagePresenter(item);

              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);

            }
          }
        }

        var tbSigma = GetSectionTextBlock();

        tbSigma.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "Sigma").ToUpper();
        tbSigma.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbSigma);

        // Same rule as the section above: RDV_ prefix, .jpg files only, lowercase comparison.
        var sigmaFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\Sigma\\RDV_" + appointmentID;

        if (Directory.Exists(sigmaFolder)) {
          foreach (var item in Directory.GetFiles(sigmaFolder)) {
            if (Path.GetExtension(item).ToLower() == ".jpg") {
              var ip = new ImpressionImagePresenter(item);

              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);
            }
          }
        }

        var tbOthers = GetSectionTextBlock();
        tbOthers.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "Others").ToUpper();
        tbOthers.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbOthers);

        // Others lists the .jpg files of the patient's OtherFiles folder, which is where
        // btnBrowse_Click copies files to.
        LoadPatientFiles();

        var tbFreeStep = GetSectionTextBlock();

        tbFreeStep.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "FreeStep").ToUpper();
        tbFreeStep.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbFreeStep);

        // Named by the bare appointment ID, like the touch section, but listing only .jpg files
        // placed directly in it.
        var freeStepFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\FreeStep\\" + appointmentID;

        if (Directory.Exists(freeStepFolder)) {
          foreach (var item in Directory.GetFiles(freeStepFolder)) {
            if (Path.GetExtension(item).ToLower() == ".jpg") {
              var ip = new ImpressionImagePresenter(item);

              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);
            }
          }
        }

        var tbAnatool = GetSectionTextBlock();
        tbAnatool.Text = "Anatool 3D";
        tbAnatool.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbAnatool);

        // This folder is per patient, not per appointment, and it lies under its own Tools root
        // instead of PatientsRoot.
        var anaToolFolder = Tools.AnatoolRoot + Tools.ImpressionSelectedPatient.Pati_ID;

        if (Directory.Exists(anaToolFolder)) {
          foreach (var item in Directory.GetFiles(anaToolFolder)) {
            if (Path.GetExtension(item).ToLower() == ".jpg") {
              var ip = new ImpressionImagePresenter(item);

              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);
            }
          }
        }
      }
      catch (Exception exc) {
        // An exception in any section outside the inner try stops the whole load here, so the
        // sections after it stay empty.
        PodosatLogManager.LogManager.ParseError(exc, "LoadImpressionImages", true);
      }
    }

    /// <summary>
    /// Open action of a presenter. It focuses the editor so the picture goes in at the current
    /// input position, then inserts it with the single-argument InsertImg, which checks the
    /// extension.
    /// </summary>
    private void Iip_OpenClicked(object sender) {
      var ip = sender as ImpressionImagePresenter;
      var imagePath = ip.ImagePath;

      m_textControl.Focus();
      InsertImg(imagePath);
    }

    /// <summary>
    /// Shows the clicked picture in the overlay. A click on the large picture hides the overlay
    /// again through imgBigImage_MouseLeftButtonUp.
    /// </summary>
    private void Iip_ImageClicked(object sender) {
      var ip = sender as ImpressionImagePresenter;

      var imagePath = ip.ImagePath;

      // The bitmap is built from the absolute file path with default caching.
      imgBigImage.Source = new BitmapImage(new Uri(imagePath));
      brdBigImage.Visibility = Visibility.Visible;
    }


    /// <summary>
    /// Appends the .jpg files of the patient's OtherFiles folder to spImages. LoadImages calls it
    /// right after adding the Others heading, so these pictures land under that heading. Errors are
    /// logged and LoadImages goes on with its next section.
    /// </summary>
    private void LoadPatientFiles() {
      try {

        var otherFilesFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\OtherFiles\\";

        if (Directory.Exists(otherFilesFolder)) {
          foreach (var item in Directory.GetFiles(otherFilesFolder)) {

            if (Path.GetExtension(item).ToLower() == ".jpg") {

              var ip = new ImpressionImagePresenter(item);
              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);

            }
          }
        }

      }
      catch (Exception exc) {
        PodosatLogManager.LogManager.ParseError(exc, "FillRightOtherFilesContent", true);
      }


    }

    private void LoadFields() {
    }

    /// <summary>
    /// Takes the view group defined in the control's resources, sets its icons at m_DPI and adds it
    /// to the given tab. The group's first item must be the direction toggle, because it is taken
    /// by position.
    /// </summary>
    private void AddAppViewGroup(RibbonTab tab) {
      m_viewTab_AppViewGroup = (RibbonGroup)Resources["RibbonGroupAppView"];
      m_viewTab_AppViewGroup.SmallImageSource = Images.GetSmallIcon("AppViewGroup", m_DPI);

      m_viewTab_AppViewGroup_FlowDirectionBtn = m_viewTab_AppViewGroup.Items[0] as RibbonToggleButton;
      m_viewTab_AppViewGroup_FlowDirectionBtn.UseLayoutRounding = true;
      m_viewTab_AppViewGroup_FlowDirectionBtn.SmallImageSource = Images.GetSmallIcon("FormLayoutRTL", m_DPI);
      m_viewTab_AppViewGroup_FlowDirectionBtn.LargeImageSource = Images.GetLargeIcon("FormLayoutRTL", m_DPI);
      // The toggle's starting state follows the current flow direction.
      m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked = FlowDirection == FlowDirection.RightToLeft;

      // Watches FlowDirection on this control, so the toggle stays in step with every change of
      // direction, including changes that do not come from the toggle.
      var dpd = DependencyPropertyDescriptor.FromProperty(FlowDirectionProperty, typeof(ImpressionConfigurator));
      dpd.AddValueChanged(this, FlowDirectionChanged);

      tab.Items.Add(m_viewTab_AppViewGroup);
    }

    /// <summary>
    /// Adds Properties and Delete entries when an application field is at the input position. Both
    /// entries are disabled when the document cannot be edited.
    /// </summary>
    private void AddFieldContextMenuItems(ContextMenu contextMenu) {
      if (m_textControl.ApplicationFields.GetItem() != null) {
        //This a context menu for an application field

        contextMenu.Items.Add(new Separator());

        var miProperties = new MenuItem() {
          IsEnabled = m_textControl.CanEdit
        };

        miProperties.Click += MnuItmFieldProps_Click;
        // Apply fills the header and icon from the resource named after the ribbon item's enum
        // value.
        miProperties.Apply((RibbonReportingTab.RibbonItem.TXITEM_Field_Properties).ToString(), m_DPI);

        contextMenu.Items.Add(miProperties);

        var miDelete = new MenuItem() {
          IsEnabled = m_textControl.CanEdit
        };

        miDelete.Click += MnuItemDeleteField_Click;
        miDelete.Apply((RibbonReportingTab.RibbonItem.TXITEM_Field_Delete).ToString(), m_DPI);

        contextMenu.Items.Add(miDelete);
      }
    }

    /// <summary>
    /// Wires the Finish group from the control's resources. Items are taken by position: the group
    /// must hold the preview button first and the split button second, and the split button's menu
    /// must hold merge into current, single, individual and print, in that order.
    /// </summary>
    private void AddFinishGroup(RibbonReportingTab reportingTab) {
      m_reportingTab_TXITEM_FinishGroup = (RibbonGroup)Resources["RibbonGroupFinish"];
      m_reportingTab_TXITEM_FinishGroup.SmallImageSource = Images.GetSmallIcon("FinishGroup", m_DPI);
      // The group's large image is also taken from the small icon set.
      m_reportingTab_TXITEM_FinishGroup.LargeImageSource = Images.GetSmallIcon("FinishAndMerge", m_DPI);

      m_reportingTab_FinishGrp_Preview = (RibbonButton)m_reportingTab_TXITEM_FinishGroup.Items[0];
      m_reportingTab_FinishGrp_Preview.UseLayoutRounding = true;
      m_reportingTab_FinishGrp_Preview.SmallImageSource = Images.GetSmallIcon("Preview", m_DPI);
      m_reportingTab_FinishGrp_Preview.LargeImageSource = Images.GetLargeIcon("Preview", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge = (RibbonSplitButton)m_reportingTab_TXITEM_FinishGroup.Items[1];
      m_reportingTab_FinishGrp_FinishAndMerge.UseLayoutRounding = true;
      m_reportingTab_FinishGrp_FinishAndMerge.SmallImageSource = Images.GetSmallIcon("FinishAndMerge", m_DPI);
      m_reportingTab_FinishGrp_FinishAndMerge.LargeImageSource = Images.GetLargeIcon("FinishAndMerge", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoCurrent = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[0];
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoCurrent.ImageSource = Images.GetSmallIcon("FinishAndMerge_MergeIntoCurrent", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoSingle = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[1];
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoSingle.ImageSource = Images.GetSmallIcon("FinishAndMerge_MergeIntoSingle", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoIndividual = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[2];
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoIndividual.ImageSource = Images.GetSmallIcon("FinishAndMerge_MergeIntoIndividual", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_PrintDocument = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[3];
      m_reportingTab_FinishGrp_FinishAndMerge_PrintDocument.ImageSource = Images.GetSmallIcon("FinishAndMerge_PrintDocument", m_DPI);

      reportingTab.Items.Add(m_reportingTab_TXITEM_FinishGroup);
    }

    /// <summary>
    /// Only a frame at the input position gets entries. A frame that is neither a drawing nor a
    /// text frame first gets the data-source item, then every frame gets the name entry.
    /// </summary>
    private void AddFrameContextMenuItems(ContextMenu contextMenu) {
      FrameBase frameBase = m_textControl.Frames.GetItem();

      if (frameBase != null) {

        contextMenu.Items.Add(new Separator());

        if (!(frameBase is DrawingFrame) && !(frameBase is TextFrame)) {
          //it is a picture frame or shape
          AddSelectFrameDataSourceMenuItem(contextMenu);
        }

        AddFrameNameContextMenuItem(contextMenu);
      }
    }

    /// <summary>
    /// Adds a Name entry that runs SetFrameName_Click. Its icon comes from the control's
    /// ImgObjectName_Small resource, and it is disabled when the document cannot be edited.
    /// </summary>
    private void AddFrameNameContextMenuItem(ContextMenu contextMenu) {
      var miFrameName = new MenuItem() {
        Header = Core.Resources.CONTEXTMENU_FRAME_NAME,
        Icon = new System.Windows.Controls.Image() { Source = Resources["ImgObjectName_Small"] as BitmapImage },
        IsEnabled = m_textControl.CanEdit
      };

      miFrameName.Click += SetFrameName_Click;

      contextMenu.Items.Add(miFrameName);
    }

    /// <summary>
    /// Inserts the sample-data item at position 3 of the data-source split button. The button is
    /// found by the ribbon item's enum name, and it must already hold at least three items for the
    /// insert to succeed.
    /// </summary>
    private void AddLoadSampleDbMenuButton(RibbonReportingTab tab) {
      //Load the sample database button
      m_reportingTab_DataSource_LoadSample = (RibbonMenuItem)Resources["MnuItmLoadSampleDb"];
      m_reportingTab_DataSource_LoadSample.ImageSource = Images.GetSmallIcon("DataSource_LoadSample", m_DPI);

      //Find the datasource button
      var dataSourceRibbonItem = tab.FindName((RibbonReportingTab.RibbonItem.TXITEM_DataSource_DataSource).ToString()) as RibbonSplitButton;
      dataSourceRibbonItem.Items.Insert(3, m_reportingTab_DataSource_LoadSample);
    }

    private void AddSelectFrameDataSourceMenuItem(ContextMenu contextMenu) {
    }

    /// <summary>
    /// Sets texts, tooltips, key tips and icons of the application menu, the quick access toolbar
    /// and the help pane from resources named by the file-menu and general enums. The flags choose
    /// which parts each item takes.
    /// </summary>
    private void ApplyResources() {
      m_helpPane_TXITEM_About.Apply((ResourceProvider.FileMenuItem.TXITEM_About).ToString(), m_DPI, RibbonButtonResource.ToolTipTitle
        | RibbonButtonResource.ToolTipDescription | RibbonButtonResource.SmallImageSource);


      #region Apply Resources

      m_appMenu_TXITEM_New.Apply((ResourceProvider.FileMenuItem.TXITEM_New).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      m_appMenu_TXITEM_Open.Apply((ResourceProvider.FileMenuItem.TXITEM_Open).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      m_appMenu_TXITEM_Save.Apply((ResourceProvider.FileMenuItem.TXITEM_Save).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      m_appMenu_TXITEM_SaveAs.Apply((ResourceProvider.FileMenuItem.TXITEM_SaveAs).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      m_appMenu_TXITEM_Print.Apply((ResourceProvider.FileMenuItem.TXITEM_Print).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      // The print submenu's Print entry uses the same resource as the top-level Print item.
      m_appMenu_Print_TXITEM_Print.Apply((ResourceProvider.FileMenuItem.TXITEM_Print).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      m_appMenu_Print_TXITEM_Print_Quick.Apply((ResourceProvider.FileMenuItem.TXITEM_PrintQuick).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);


      m_appMenu_TXITEM_GrantUserAccess.Apply((ResourceProvider.FileMenuItem.TXITEM_GrantUserAccess).ToString(),
        m_DPI, RibbonMenuItemResource.All, RibbonImageSize.Large);

      m_appMenu_FooterPane_TXITEM_Close.Apply((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(),
        m_DPI, RibbonButtonResource.All);

      m_appMenu_FooterPane_TXITEM_UserAdministration.Apply((ResourceProvider.FileMenuItem.TXITEM_UserAdministration).ToString(),
        m_DPI, RibbonButtonResource.All);

      m_appMenu_FooterPane_TXITEM_Options.Apply((ResourceProvider.FileMenuItem.TXITEM_Options).ToString(),
        m_DPI, RibbonButtonResource.All);


      m_quAccToolbar_TXITEM_Save.Apply((ResourceProvider.FileMenuItem.TXITEM_Save).ToString(),
        m_DPI, RibbonButtonResource.All);

      m_quAccToolbar_TXITEM_Open.Apply((ResourceProvider.FileMenuItem.TXITEM_Open).ToString(),
        m_DPI, RibbonButtonResource.All);

      m_quAccToolbar_TXITEM_New.Apply((ResourceProvider.FileMenuItem.TXITEM_New).ToString(),
        m_DPI, RibbonButtonResource.All);

      // Undo and Redo take only a tooltip, a key tip and a small icon; they have no label.
      m_quAccToolbar_TXITEM_Undo.Apply((ResourceProvider.GeneralItem.Undo).ToString(),
        m_DPI, RibbonButtonResource.ToolTipTitle | RibbonButtonResource.ToolTipDescription
        | RibbonButtonResource.KeyTip | RibbonButtonResource.SmallImageSource);

      m_quAccToolbar_TXITEM_Redo.Apply((ResourceProvider.GeneralItem.Redo).ToString(),
        m_DPI, RibbonButtonResource.ToolTipTitle | RibbonButtonResource.ToolTipDescription
        | RibbonButtonResource.KeyTip | RibbonButtonResource.SmallImageSource);

      m_quAccToolbar_TXITEM_Print.Apply((ResourceProvider.FileMenuItem.TXITEM_Print).ToString(),
        m_DPI, RibbonButtonResource.All);

      ApplyResourcesToPreviewTab();

      #endregion

    }

    /// <summary>
    /// Icons and tooltips for the preview tab. The preview group reuses the Close icon and the
    /// navigate group reuses the last-record icon, each for both its small and large image.
    /// </summary>
    private void ApplyResourcesToPreviewTab() {
      m_grpPreview.SmallImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(), m_DPI);
      m_grpPreview.LargeImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(), m_DPI);
      m_previewTab_PreviewGrp_TXITEM_ClosePreview.Apply((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(),
        m_DPI, RibbonButtonResource.LargeImageSource | RibbonButtonResource.Label);

      //Navigate
      m_grpNavigate.SmallImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.GeneralItem.PreviewLastRecord).ToString(), m_DPI);
      m_grpNavigate.LargeImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.GeneralItem.PreviewLastRecord).ToString(), m_DPI);

      // One set of flags shared by the four record buttons.
      var ribbonButtonResource = RibbonButtonResource.LargeImageSource
        | RibbonButtonResource.ToolTipTitle | RibbonButtonResource.ToolTipDescription
        | RibbonButtonResource.KeyTip | RibbonButtonResource.SmallImageSource;

      m_previewTab_NavigateGrp_TXITEM_FirstRecord.Apply((ResourceProvider.GeneralItem.PreviewFirstRecord).ToString(), m_DPI, ribbonButtonResource);
      m_previewTab_NavigateGrp_TXITEM_PreviousRecord.Apply((ResourceProvider.GeneralItem.PreviewPreviousRecord).ToString(), m_DPI, ribbonButtonResource);
      m_previewTab_NavigateGrp_TXITEM_NextRecord.Apply((ResourceProvider.GeneralItem.PreviewNextRecord).ToString(), m_DPI, ribbonButtonResource);
      m_previewTab_NavigateGrp_TXITEM_LastRecord.Apply((ResourceProvider.GeneralItem.PreviewLastRecord).ToString(), m_DPI, ribbonButtonResource);
    }

    #endregion

        #region Event handlers

        /// <summary>
        /// Printing is allowed only when the editor exists and reports that it can print.
        /// </summary>
        public void CanPrint(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_textControl != null && m_textControl.CanPrint;
        }

        /// <summary>
        /// While the editor is null the handler returns without setting CanExecute, so the command
        /// stays at its default of false.
        /// </summary>
        public void CanRedo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (m_textControl == null)
                return;
            e.CanExecute = m_textControl.CanRedo;
        }

        /// <summary>
        /// Save follows the file handler's CanSave. With no editor or no handler, CanExecute stays
        /// false.
        /// </summary>
        public void CanSave(object sender, CanExecuteRoutedEventArgs e)
        {
            if (m_textControl == null)
                return;
            if (m_fileHandler != null)
                e.CanExecute = m_fileHandler.CanSave;
        }

        public void CanUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (m_textControl == null)
                return;
            e.CanExecute = m_textControl.CanUndo;
        }

        /// <summary>
        /// Marks the Close command as handled without closing anything.
        /// </summary>
        private void CloseHandler(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Closes the wait dialog and forgets it. The field is cleared only after CloseDialog
        /// succeeds, and any exception is swallowed.
        /// </summary>
        private void CloseMergeWaitDialog()
        {
            if (m_dlgMergeWait != null)
            {
                try
                {
                    m_dlgMergeWait.CloseDialog();
                    m_dlgMergeWait = null;
                }
                catch
                {
                    // Nothing to do
                }
            }
        }

        /// <summary>
        /// Restores the document and the edit mode, then selects the reporting tab. By then the
        /// preview group is collapsed, so the Ribbon_SelectionChanged raised by that selection does
        /// nothing further.
        /// </summary>
        private void ClosePreviewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HandleClosePreview();

            RibbonReportingTab reportingTab = m_ribbon.Items
                .OfType<RibbonReportingTab>()
                .FirstOrDefault();
            if (reportingTab != null)
            {
                m_ribbon.SelectedItem = reportingTab;
            }
        }

        /// <summary>
        /// Updates the title with the new dirty state; for example, a document titled Letter shows
        /// as Letter * once it has been edited.
        /// </summary>
        private void FileHandler_DocumentDirtyChanged(object sender, DocumentDirtyChangedEventArgs e)
        {
            SetWindowTitle(m_fileHandler.DocumentTitle, e.NewValue);
        }

        /// <summary>
        /// A new file name keeps the current dirty flag.
        /// </summary>
        private void FileHandler_DocumentFileNameChanged(object sender, DocumentFileNameChangedEventArgs e)
        {
            SetWindowTitle(m_fileHandler.DocumentTitle, m_fileHandler.IsDocumentDirty);
        }

        private void FileHandler_RecentFileListChanged(object sender, EventArgs e)
        {
            SetRecentItemsList(m_fileHandler.RecentFiles);
        }

        /// <summary>
        /// Shows the file handler's messages through the shared message box, with a fixed caption
        /// when none is given, and converts the answer back to the handler's result type.
        /// </summary>
        private void FileHandler_ShowMessageBox(object sender, ShowMessageBoxEventArgs e)
        {
            string sCaption = e.Caption ?? "Podosat 7";


            var messageBoxResult = LogManager.TorravexMessageBox(e.Text
                                , sCaption,true);
            
            e.DialogResult = messageBoxResult.ToFileHandlerDialogResult();
        }

        /// <summary>
        /// Asks the user for a value, masked when a password is requested, in a dialog owned by the
        /// main window. Only OK sets the result and the value, so a cancel leaves the event's
        /// defaults.
        /// </summary>
        private void FileHandler_UserInputRequested(object sender, UserInputRequestedEventArgs e)
        {
            var dialog = new UserPromptDialog(e.Caption, e.Label, e.Value)
            {
                FlowDirection = this.FlowDirection,
                IsPassword = e.IsPasswordRequest,
                Owner = Tools.ParentWindow
            };

            if (dialog.ShowDialog() == true)
            {
                e.DialogResult = SelsaTo.Core.DialogResult.OK;
                e.Value = dialog.Value;
            }

        }

        /// <summary>
        /// A new document is not a model. If New returns false, the flag keeps its previous value.
        /// </summary>
        private void FileNewHandler(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_fileHandler.New())
                isCurrentDocumentModel = false;
            e.Handled = true;
        }

        /// <summary>
        /// Opens through the file handler's own dialog; isCurrentDocumentModel is not changed here.
        /// </summary>
        private void FileOpenHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_fileHandler.Open("", false, true);
            e.Handled = true;
        }

        /// <summary>
        /// Save As with this control's own dialog. The chosen extension selects the TX stream type,
        /// the file handler saves to that name, and the template list is reloaded when a template
        /// root is set. The dialog opens in templateRoot if it is set, otherwise in mailRoot.
        /// </summary>
        private void FileSaveAsHandler(object sender, ExecutedRoutedEventArgs e)
        {

            // Default type for an extension the switch below does not handle, such as .txt typed
            // by hand.
            StreamType streamType = StreamType.RichTextFormat;

            // Returns at once while a Save As is already in progress.
            if (m_bInSaveAsHandler)
                return;

            // The command parameter is read here but replaced by the extension of the file chosen
            // below.
            string extension = e.Parameter as string;
            
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();

            if (string.IsNullOrEmpty(templateRoot))
                saveDialog.InitialDirectory = mailRoot;
            else
                saveDialog.InitialDirectory = templateRoot;
            // Only .docx and .pdf are offered; the other cases of the switch are reached only when
            // the user types such an extension.
            saveDialog.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MsWord", "captions") + "(.docx)|*.docx|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "PDF", "captions") + "(.pdf)|*.pdf";

            if (saveDialog.ShowDialog() == true)
            {
                extension = System.IO.Path.GetExtension(saveDialog.FileName);
            }
            else
                return;

            m_bInSaveAsHandler = true;

            if (extension == null)
            {
                m_fileHandler.SaveAs();
                m_bInSaveAsHandler = false;
                return;
            }

            // Example: Report.DOCX gives .docx and WordprocessingML, and Report.pdf gives
            // AdobePDF.
            var ext = extension.ToLower();

            switch (ext)
            {
                case ".doc":
                    streamType = StreamType.MSWord;
                    break;

                case ".docx":
                    streamType = StreamType.WordprocessingML;
                    break;

                case ".rtf":
                    streamType = StreamType.RichTextFormat;
                    break;

                case ".pdf":
                    streamType = StreamType.AdobePDF;
                    break;

                case ".html":
                    streamType = StreamType.HTMLFormat;
                    break;
            }
            m_fileHandler.Save(saveDialog.FileName, streamType);

            m_bInSaveAsHandler = false;

            if (!string.IsNullOrEmpty(templateRoot))
                LoadTemplates();

        }

        /// <summary>
        /// Saves the open document. A model from the templates folder, or a document already in the
        /// patient's mail folder, is saved in place. An unnamed document or one stored elsewhere
        /// goes through a .docx dialog, after which the mail list is reloaded.
        /// </summary>
        private void FileSaveHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                bool save = false;
                if (isCurrentDocumentModel)
                    save = false;
                else
                {
                    if (string.IsNullOrEmpty(m_fileHandler.DocumentFileName))
                        save = true;
                    else
                    {
                        string sDir = System.IO.Path.GetDirectoryName(m_fileHandler.DocumentFileName);
                        // GetDirectoryName drops mailRoot's trailing backslash, so both sides are
                        // plain folder paths. Example: ...\42\Courriers\Letter.docx gives
                        // ...\42\Courriers, which is equal, so the file is saved in place; a file
                        // in any other folder gets the dialog.
                        if (sDir != System.IO.Path.GetDirectoryName(mailRoot))
                            save = true;
                    }
                }
                if (save == true)
                {
                    Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();

                    if (string.IsNullOrEmpty(templateRoot))
                        saveDialog.InitialDirectory = mailRoot;
                    else
                        saveDialog.InitialDirectory = templateRoot;
                    saveDialog.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MsWord", "captions") + "(.docx)|*.docx";

                    if (saveDialog.ShowDialog() == true)
                    {
                        // The dialog save writes WordprocessingML, matching the dialog's only
                        // filter.
                        m_fileHandler.Save(saveDialog.FileName, TXTextControl.StreamType.WordprocessingML);

                        LoadPatientMails();
                    }
                }
                else
                {
                    // Saves in place, using the name and format the file handler already holds.
                    m_fileHandler.Save();
                }

            }
            catch (Exception er)
            {
                LogManager.ParseError(er, "SaveDocument", true);
            }
            finally
            {
                // The template list is refreshed whenever a template root is set, even if saving
                // failed.
                if (!string.IsNullOrEmpty(templateRoot))
                    LoadTemplates();
            }

        }

        private void FindHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Find();
        }

        /// <summary>
        /// Shows the first merged record. The record buttons stay within the list because
        /// UpdateNavigateButtons disables them at either end.
        /// </summary>
        private void FirstRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex = 0;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

        private void FlowDirectionChanged(object sender, EventArgs e)
        {
            m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked = this.FlowDirection == System.Windows.FlowDirection.RightToLeft;
        }

        /// <summary>
        /// The toggle's new state gives the requested direction, but SetFlowDirectionTo applies it
        /// only after a Yes. Setting IsChecked again from the actual direction undoes the toggle
        /// when the user answers No.
        /// </summary>
        private void FlowDirectionCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SetFlowDirectionTo(m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked.Value ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight);

            m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked = this.FlowDirection == System.Windows.FlowDirection.RightToLeft;
        }

        /// <summary>
        /// Names the selected frame after the clicked data-source menu path. Nothing happens
        /// without a menu item or a selected frame.
        /// </summary>
        private void FrameDataSourceColItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnuItm = sender as MenuItem;

            if (mnuItm == null)
                return;
            FrameBase f = m_textControl.Frames.GetItem();
            if (f == null)
                return;
            f.Name = GenerateFieldName(mnuItm);

        }

        /// <summary>
        /// Joins headers with dots, from the top-level item's child down to the clicked item,
        /// replacing __ with _ in each header. Example: for ContextMenu &gt; Source &gt; Patient
        /// &gt; Last__Name, clicking the last item gives Patient.Last_Name; the item directly under
        /// the context menu is not part of the name. Every header must be a string for the cast.
        /// </summary>
        private string GenerateFieldName(MenuItem mnuItm)
        {
            List<string> lstNames = new List<string>();

            while (mnuItm != null && !(mnuItm.Parent is ContextMenu))
            {
                lstNames.Add(((string)mnuItm.Header).Replace("__", "_"));
                mnuItm = mnuItm.Parent as MenuItem;
            }
            lstNames.Reverse();

            return string.Join(".", lstNames.ToArray());
        }

        /// <summary>
        /// Leaves the preview: puts back the edit mode saved by MergePreview, reloads the content
        /// saved before merging, enables Preview again, hides the preview tab group and reopens the
        /// sidebars hidden when the preview tab was entered.
        /// </summary>
        private void HandleClosePreview()
        {
            m_textControl.EditMode = m_editMode;

            // Null only until the first preview; after that it holds the content saved before the
            // most recent preview.
            if (m_textControlContent != null)
            {
                m_textControl.Load(m_textControlContent, BinaryStreamType.InternalUnicodeFormat);
            }

            m_reportingTab_FinishGrp_Preview.IsEnabled = true;
            m_ctgReportingPreview.Visibility = Visibility.Collapsed;

            ShowPreviousShownSidebars();
           
        }


        private void HelpHandler(object sender, ExecutedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Adds the view and finish groups, then applies resources. The finish group goes to the
        /// ribbon's first RibbonReportingTab, and First throws if the ribbon has none.
        /// </summary>
        private void InitializeRibbon()
        {
            AddAppViewGroup(m_viewTab);
            AddFinishGroup(m_ribbon.Items.OfType<RibbonReportingTab>().First());

            ApplyResources();
        }

        /// <summary>
        /// Inserts the dropped picture anchored to the paragraph under the drop point, offset from
        /// the paragraph's first character to just right of the character under the point.
        /// </summary>
        private void InsertDroppedImage(System.Windows.DragEventArgs e)
        {
            try
            {
                // The drop point in the control's coordinates, truncated to whole numbers for the
                // TX lookups.
                System.Windows.Point pntMap = e.GetPosition(m_textControl);

                Point pnt = new Point((int)pntMap.X, (int)pntMap.Y);

                Paragraph prgph = m_textControl.Paragraphs.GetItem(pnt);

                var paragraphStartChar = m_textControl.TextChars[prgph.Start];
                // A missing character gives an empty rectangle, so its bounds count as zero.
                System.Drawing.Rectangle paragraphStartBounds = paragraphStartChar?.Bounds ?? new System.Drawing.Rectangle();

                var charAtPoint = m_textControl.TextChars
                         .GetItem(pnt, true);
                System.Drawing.Rectangle charBounds = charAtPoint?.Bounds ?? new System.Drawing.Rectangle();

                // Example: a paragraph start at left 1000, top 2000 and a character at left 1500,
                // top 2300, width 100 give a location of (600, 300) from the paragraph start.
                Point imageLocation = new Point(charBounds.Left - paragraphStartBounds.Left + charBounds.Width, charBounds.Top - paragraphStartBounds.Top);

                var im = new TXTextControl.Image()
                {
                    FileName = m_dragDropHandler.FileName
                };

                // insert image to text box
                m_textControl.Images.Add(im, imageLocation, prgph.Start, ImageInsertionMode.AboveTheText);

            }
            catch (Exception ex)
            {
                // The exception text is shown to the user rather than logged.
                LogManager.TorravexMessageBox(ex.Message
                                , "Podosat 7", true);
            }
        }

        /// <summary>
        /// Document types the editor opens itself when a hyperlink points to them. The extension is
        /// lowercased first, so .DOCX also matches.
        /// </summary>
        private bool IsMyFile(string strTarget)
        {
            string sExt = Path.GetExtension(strTarget).ToLower();
            switch (sExt)
            {
                case ".rtf":
                case ".doc":
                case ".docx":
                case ".tx":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Jumps to the last record, at index m_nPreviewCount - 1; with a single merged record that
        /// is index 0.
        /// </summary>
        private void LastRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex = m_nPreviewCount - 1;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

        /// <summary>
        /// Resets settings to fixed defaults: no known users, an empty recent-file list, the
        /// vertical ruler docked left and a left-to-right layout.
        /// </summary>
        private void LoadAppSettings()
        {
            // clear known users...
            m_UAC.KnownUsers.Set(new List<UserInfo>());

            m_fileHandler.RecentFiles = new StringCollection();

            DockPanel.SetDock(m_rulerBarVert, Dock.Left);
            FlowDirection = System.Windows.FlowDirection.LeftToRight;
        }

        private void LocalizeStatusbar()
        {
            m_statusBar.LineText = SelsaTo.Core.Resources.STATUSBAR_LINE;
            m_statusBar.PageText = SelsaTo.Core.Resources.STATUSBAR_PAGE;
            m_statusBar.ColumnText = SelsaTo.Core.Resources.STATUSBAR_COLUMN;
            m_statusBar.SectionText = SelsaTo.Core.Resources.STATUSBAR_SECTION;
        }

        private void LocalizeWindow()
        {
            LocalizeStatusbar();
        }

        /// <summary>
        /// ExitApplication returns false when closing should stop. SaveAppSettings runs in either
        /// case.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool cancel = !m_fileHandler.ExitApplication();
            SaveAppSettings();

            // Without a restart, the cancel result is applied. With a restart, it is dropped and a
            // new process is started from the resource assembly's location.
            if (!m_restartApplication)
            {
                e.Cancel = cancel;
            }
            else
            {
                // start a new instance to restart the app
                System.Diagnostics.Process.Start(System.Windows.Application.ResourceAssembly.Location);
            }
        }

        /// <summary>
        /// Stores which of the three sidebars are open and closes them. ShowPreviousShownSidebars
        /// reopens exactly these.
        /// </summary>
        private void MemorizeShownSidebars()
        {
            var sidebars = new[]
            {
                    m_verticalLeftSidebar,
                    m_verticalRightSidebar,
                    m_horizontalSidebar
                };

            m_previousShownSidebars = new List<Sidebar>(new List<Sidebar>(sidebars)
                .Where(x => x.IsShown));

            foreach (Sidebar sidebar in m_previousShownSidebars)
            {
                sidebar.IsShown = false;
            }
        }

        /// <summary>
        /// Stops when HandleUnsavedChanges returns false; otherwise the merge into the current
        /// document is queued.
        /// </summary>
        private void MergeIntoCurrentDocAsync()
        {
            if (!m_fileHandler.HandleUnsavedChanges(true))
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(MergeIntoCurrentDocCallback);
        }

        /// <summary>
        /// Runs on a pool thread but only queues three dispatcher operations. They run on the UI
        /// thread in the order queued: the wait dialog opens, MergeIntoLetter runs, then the dialog
        /// closes.
        /// </summary>
        private void MergeIntoCurrentDocCallback(object state)
        {
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(MergeIntoLetter));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        private void MergeIntoCurrentDocumentCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MergeIntoCurrentDocAsync();
        }

        /// <summary>
        /// Asks for a target folder and stops on cancel or an empty path. The save itself runs
        /// later, through the thread pool and then the dispatcher.
        /// </summary>
        private void MergeIntoSeparateFilesAsync(StreamType streamType)
        {
            string folderPath = FolderBrowserDialog.ShowDialog(PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "BrowseForFolder", "captions"), "", Tools.ParentWindow);
            if (string.IsNullOrEmpty(folderPath)) {
                return;
            }

            MergeIntoSeparateFilesInfo mergeInfo = new MergeIntoSeparateFilesInfo(streamType, folderPath);
            ThreadPool.QueueUserWorkItem(MergeIntoSeparateFilesCallback, mergeInfo);
        }

        private void MergeIntoSeparateFilesCallback(object state)
        {
            // A state of any other type ends the callback without doing anything.
            MergeIntoSeparateFilesInfo param = state as MergeIntoSeparateFilesInfo;
            if (param == null)
            {
                return;
            }
            // The designer holds one record, its appointment, so one file is written.
            string fileName = Path.Combine(param.Folder, Tools.ImpressionSelectedPatient.Pati_LastName + "_" + appointmentID + param.StreamType.ToExtension());
            // Example: folder D:\Out, a patient last name X and appointment 42 give D:\Out\X_42
            // followed by the extension of the chosen type.
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(() => SaveMerged(fileName, param.StreamType)));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        /// <summary>
        /// The command parameter is an extension string; a parameter that is not a string is
        /// ignored.
        /// </summary>
        private void MergeIntoSeparateFilesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string sExt = e.Parameter as string;
            if (sExt != null)
            {
                MergeIntoSeparateFilesAsync(sExt.ToTxStreamType());
            }
        }

        private void MergeIntoSingleFileCallback(object state)
        {
            // A state of any other type ends the callback; otherwise the same three-step dialog,
            // save, close sequence as the other merges is queued.
            MergeIntoSingleFileInfo mergeInfo = state as MergeIntoSingleFileInfo;
            if (mergeInfo == null)
            {
                return;
            }
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(() => SaveMerged(mergeInfo.FileName, mergeInfo.StreamType)));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        /// <summary>
        /// Writes the open document merged with the patient's data to a file, then puts the open
        /// document back as it was.
        /// </summary>
        private void SaveMerged(string fileName, StreamType streamType)
        {
            // Saves the editor's content in the internal format before MergeData changes it.
            m_textControl.Save(out byte[] template, BinaryStreamType.InternalUnicodeFormat);
            MergeData();
            m_textControl.Save(fileName, streamType);
            // Loading the saved content returns the editor to the unmerged template, so the
            // written file is the only merged copy.
            m_textControl.Load(template, BinaryStreamType.InternalUnicodeFormat);
        }

        /// <summary>
        /// Offers one filter per listed format. The stream type is taken from the chosen file's
        /// extension, not from the filter index.
        /// </summary>
        private void MergeIntoSingleFileCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var supportedImportFormats = new List<StreamType>()
            {
                StreamType.AdobePDF,
                StreamType.RichTextFormat,
                StreamType.MSWord,
                StreamType.WordprocessingML,
                StreamType.PlainText,
                StreamType.InternalUnicodeFormat,
                StreamType.HTMLFormat
            };

            string filter = string.Join("|",
                  supportedImportFormats
                  .ConvertAll(x => x.ToFilterString()));

            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog()
            {
                Filter = filter,
            };

            if (dialog.ShowDialog().Value)
            {
                // handle different file types
                StreamType streamType = System.IO.Path.GetExtension(dialog.FileName).ToTxStreamType();

                MergeIntoSingleFileInfo mergeInfo = new MergeIntoSingleFileInfo(streamType, dialog.FileName);

                ThreadPool.QueueUserWorkItem(MergeIntoSingleFileCallback, mergeInfo);
            }


        }

        /// <summary>
        /// Builds a one-record preview. The unmerged content is kept in m_textControlContent for
        /// HandleClosePreview, and the merged content becomes the only entry of m_lstMergedFiles,
        /// shown read-only on the preview tab.
        /// </summary>
        private void MergePreview(int nPreviewCount)
        {
            m_textControl.Save(out m_textControlContent, BinaryStreamType.InternalUnicodeFormat);
            // The designer holds one record, its appointment: the merged copy is previewed, and
            // closing the preview loads m_textControlContent back.
            MergeData();
            m_textControl.Save(out byte[] merged, BinaryStreamType.InternalUnicodeFormat);
            m_lstMergedFiles = new List<byte[]> { merged };
            if (m_lstMergedFiles.Count > 0)
            {
                // This already runs on the UI thread through the dispatcher queue, so Invoke runs
                // the block at once.
                Dispatcher.Invoke(new Action(() =>
                {
                    // Example: a requested count of 5 with one merged record gives m_nPreviewCount
                    // 1, so UpdateNavigateButtons then disables all four record buttons.
                    m_iPreviewIndex = 0;

                    // if less records are merged than previewcount specifies,
                    // set index to the lower bound of the array
                    m_nPreviewCount = Math.Min(nPreviewCount, m_lstMergedFiles.Count);
                    m_textControl.Load(m_lstMergedFiles[0], BinaryStreamType.InternalUnicodeFormat);

                    m_ctgReportingPreview.Visibility = Visibility.Visible;
                    // Selecting the preview tab raises Ribbon_SelectionChanged, which stores and
                    // hides the open sidebars.
                    m_ribbon.SelectedItem = m_previewTab;

                    // Saved before switching to read-only, so HandleClosePreview can restore it.
                    m_editMode = m_textControl.EditMode;

                    m_textControl.EditMode = EditMode.ReadOnly;

                    m_reportingTab_FinishGrp_Preview.IsEnabled = false;

                    UpdateNavigateButtons();
                }));
            }
            else
            {
                m_lstMergedFiles = null;
            }
        }

        private void MergePreviewAsync(int nPreviewCount)
        {
            ThreadPool.QueueUserWorkItem(MergePreviewCallback, nPreviewCount);
        }

        /// <summary>
        /// The count arrives boxed as the pool state and is unboxed to int before being captured.
        /// </summary>
        private void MergePreviewCallback(object state)
        {
            int nPreviewCount = (int)state;
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(() => MergePreview(nPreviewCount)));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        /// <summary>
        /// Prints the merged content through a separate ServerTextControl. By then the editor is
        /// back to the template, so the print depends only on the merged bytes saved here.
        /// </summary>
        private void MergePrint(System.Drawing.Printing.PrintDocument printDoc)
        {
            // The merged copy is printed, as SaveMerged writes it; the open document is put back.
            m_textControl.Save(out byte[] template, BinaryStreamType.InternalUnicodeFormat);
            MergeData();
            m_textControl.Save(out byte[] data, BinaryStreamType.InternalUnicodeFormat);
            m_textControl.Load(template, BinaryStreamType.InternalUnicodeFormat);
               
            using (var serverTextControl = new ServerTextControl())
            {
                // Create must be called before the server control can load content. The using
                // block disposes the control after printing.
                serverTextControl.Create();
                serverTextControl.Load(data, BinaryStreamType.InternalUnicodeFormat);
                serverTextControl.Print(printDoc);
            }
        }

        /// <summary>
        /// Collects printer, copies and collation from the WPF print dialog into a System.Drawing
        /// PrintDocument, then queues the merge and print. No page range can be chosen.
        /// </summary>
        private void MergePrintAsync()
        {
            PrintDocument printDoc = new PrintDocument();
            System.Windows.Controls.PrintDialog dialog = new System.Windows.Controls.PrintDialog()
            {
                UserPageRangeEnabled = false
            };

             
     

            if (dialog.ShowDialog() == true)
            {
                bool collate = (dialog.PrintTicket.Collation == System.Printing.Collation.Collated);
                // A print ticket without a copy count prints one copy.
                short copies = (short)(dialog.PrintTicket.CopyCount ?? 1);

                printDoc.DocumentName = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MergedDocument", "captions") ;

                // The printer is named by the queue's full name, which the System.Drawing printing
                // layer uses to find the same device.
                printDoc.PrinterSettings = new PrinterSettings()
                {
                    PrinterName = dialog.PrintQueue.FullName,
                    Copies = copies,
                    
                    Collate = collate
                };

                ThreadPool.QueueUserWorkItem(MergePrintCallback, printDoc);
            }
        }

        private void MergePrintCallback(object state)
        {
            PrintDocument printDoc = state as PrintDocument;
            if (printDoc == null)
            {
                return;
            }
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(() => MergePrint(printDoc)));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        private void MergePrintCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MergePrintAsync();
        }

        /// <summary>
        /// Removes the application field at the input position, if there is one.
        /// </summary>
        private void MnuItemDeleteField_Click(object sender, RoutedEventArgs e)
        {
            ApplicationField f = m_textControl.ApplicationFields.GetItem();
            if (f == null)
                return;

            m_textControl.ApplicationFields.Remove(f);
        }

        /// <summary>
        /// Opens the property dialog that matches the field type; other types do nothing. With no
        /// field at the input position f is null, and the resulting exception is logged.
        /// </summary>
        private void MnuItmFieldProps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ApplicationField f = m_textControl.ApplicationFields.GetItem();
                switch (f.TypeName)
                {
                    case "MERGEFIELD":
                        MergeField mergeField = new MergeField(f);
                        mergeField.ShowDialog();
                        break;

                    case "DATE":
                        var dateField = new DateField(f);
                        dateField.ShowDialog();
                        break;

                    case "INCLUDETEXT":
                        {
                            IncludeText includeText = new IncludeText(f);
                            includeText.ShowDialog();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "FieldProperties", true);
            }
        }

        /// <summary>
        /// Fills in the record position just before the tooltip shows.
        /// </summary>
        private void NavigateToRecordButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            SetToolTipDescription(sender as RibbonButton);
        }

        /// <summary>
        /// The buttons are disabled at the last record, which keeps this increment within the list.
        /// </summary>
        private void NextRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex++;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

        /// <summary>
        /// Opens the dropped file and marks it as a model when it lies directly in the templates
        /// folder. Example: with a templates root ending in \Templates\, a file
        /// ...\Templates\A.docx matches, while a file in ...\Templates\Sub\ does not.
        /// </summary>
        private void OpenDroppedDocument()
        {
            m_fileHandler.Open(m_dragDropHandler.FileName, false, true);
            isCurrentDocumentModel = Path.GetDirectoryName(m_dragDropHandler.FileName) == Path.GetDirectoryName(Tools.WordTemplatesRoot);
        }

        /// <summary>
        /// Starts the application again with the quoted file path as its only argument. A missing
        /// file is reported instead.
        /// </summary>
        private void OpenFileInNewInstance(string strTarget)
        {
            if (!System.IO.File.Exists(strTarget))
            {
                LogManager.TorravexMessageBox(
                    string.Format(SelsaTo.Core.Resources.MSG_FILE_DOES_NOT_EXIST, strTarget),
                    "Hyperlink",true);
                return;
            }

            string sAppPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            Process p = new Process();
            p.StartInfo.FileName = sAppPath;
            p.StartInfo.Arguments = "\"" + strTarget + "\"";
            p.Start();
        }

        /// <summary>
        /// Opens a link target: web and mail links through the shell, the editor's own document
        /// types in a new instance, and anything else is reported as not openable. An empty target
        /// does nothing, and a relative target is refused with a message.
        /// </summary>
        private void OpenHyperlink(string strTarget)
        {
            if (strTarget == "")
            {
                return;
            }
            try
            {
                Uri uri = new Uri(strTarget, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri)
                {
                    throw new Exception(SelsaTo.Core.Resources.EXC_ONLY_ABS_PATH_SUPORTED);
                }

                if (uri.IsFile)
                {
                    // File links use the local path, cut at the first # if there is one.
                    strTarget = uri.LocalPath;
                    int iPos = strTarget.IndexOf("#");
                    if (iPos != -1)
                    {
                        strTarget = strTarget.Substring(0, iPos);
                    }
                }
                else if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                {
                    // Other non-web schemes keep only scheme, authority and path, so any query or
                    // fragment is dropped.
                    strTarget = uri.GetLeftPart(UriPartial.Path);
                }

                if (!uri.IsFile && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto))
                {
                    System.Diagnostics.Process.Start(strTarget);
                }
                else if (uri.IsFile && IsMyFile(strTarget))
                {
                    // load the document into a new instance
                    OpenFileInNewInstance(strTarget);
                }
                else
                {
                    // Only web and mail links and the editor's own documents are opened.
                    throw new Exception(strTarget);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the refusals above, ends in one message. A period is
                // added when the text does not already end with one.
                string sMsg = ex.Message;
                if (!sMsg.EndsWith("."))
                {
                    sMsg += "."; // Try to be consistent...
                }

                LogManager.TorravexMessageBox(SelsaTo.Core.Resources.MSG_COULD_NOT_OPEN_LINK + " " + sMsg, "Hyperlink",true);
            }
        }

        /// <summary>
        /// Options dialog working on the editor and the file handler, owned by the main window and
        /// using this control's direction.
        /// </summary>
        private void OptionsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            OptionsDialog dlg = new OptionsDialog(m_textControl, m_fileHandler)
            {
                FlowDirection = this.FlowDirection,
                Owner = Tools.ParentWindow
            };

            dlg.ShowDialog();
        }

        /// <summary>
        /// Field navigator and notification center layouts are pinned, with the pin button hidden.
        /// Every other layout shows the pin button and keeps its current pinned state.
        /// </summary>
        private void PinOnContentLayout_IsFieldNavigatorOrStyles(object sender, EventArgs e)
        {
            var sideBar = (Sidebar)sender;

            switch (sideBar.ContentLayout)
            {
                case Sidebar.SidebarContentLayout.FieldNavigator:
                case Sidebar.SidebarContentLayout.NotificationCenter:
                    sideBar.ShowPinButton = false;
                    sideBar.IsPinned = true;
                    break;

                case Sidebar.SidebarContentLayout.Comments:
                    sideBar.ShowPinButton = true;
                    break;

                default:
                    sideBar.ShowPinButton = true;
                    break;
            }
        }

        /// <summary>
        /// The dialog returns the number of records to preview; zero or less means the user
        /// cancelled.
        /// </summary>
        private void PreviewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {

            int nPreviewCount = LimitPreviewDataDialog.Show(Tools.ParentWindow);
            if (nPreviewCount > 0)
            {
                MergePreviewAsync(nPreviewCount);
            }
        }

        /// <summary>
        /// The buttons are disabled at index 0, which keeps this decrement within the list.
        /// </summary>
        private void PreviousRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex--;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

        /// <summary>
        /// Prints through the editor's print dialog. The job name is Tools.ProductName, a dash,
        /// then the document title.
        /// </summary>
        private void PrintHandler(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_bInPrintHandler)
                return;

            if (!m_textControl.CanPrint)
            {
                return;
            }

            m_bInPrintHandler = true;

            m_textControl.Print(Tools.ProductName + " – " + m_fileHandler.DocumentTitle, true);

            m_bInPrintHandler = false;
        }

        /// <summary>
        /// Prints every page, 1 through Pages, as one collated copy, without a dialog.
        /// </summary>
        private void QuickPrintHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Print(Tools.ProductName + " – " + m_fileHandler.DocumentTitle, new System.Windows.Controls.PageRange(1, m_textControl.Pages), 1, System.Printing.Collation.Collated);
        }

        /// <summary>
        /// Opens the chosen recent file and clears the selection so the same entry can be picked
        /// again. Clearing raises this event again with no item, and that call returns at the null
        /// check. The Tag holds the full path set by SetRecentItemsList.
        /// </summary>
        private void RecentFiles_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var galleryItem = e.NewValue as System.Windows.Controls.Ribbon.RibbonGalleryItem;
            if (galleryItem == null)
                return;
            string strFileName = (string)galleryItem.Tag;
            m_fileHandler.OpenRecentFile(strFileName);
            m_rgRecentFiles.SelectedItem = null;
            // As with dropped files, the document counts as a model only when it lies directly in
            // the templates folder.
            isCurrentDocumentModel = Path.GetDirectoryName(strFileName) == Path.GetDirectoryName(Tools.WordTemplatesRoot);
        }

        private void RedoHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Redo();
        }

        private void UndoHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Undo();
        }

        /// <summary>
        /// Leaving the preview tab while the preview group is visible closes the preview. Entering
        /// the preview tab stores and hides the open sidebars.
        /// </summary>
        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_ctgReportingPreview.Visibility == Visibility.Visible && m_ribbon.SelectedItem != m_previewTab)
            {
                HandleClosePreview();
            }
            else if (m_ribbon.SelectedItem == m_previewTab)
            {
                MemorizeShownSidebars();
            }
        }

        private void SaveAppSettings()
        {
        }

        private void SelectAllHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.SelectAll();
        }

        private void SelectFrameDataSourceMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Changes the layout direction only when the user answers Yes; any other answer keeps the
        /// current direction.
        /// </summary>
        private void SetFlowDirectionTo(System.Windows.FlowDirection dir)
        {
            var result = CustomMessageBox.Show(Window.GetWindow(this), SelsaTo.Core.Resources.MSG_FLOWDIRECTIONCHANGED_TEXT, SelsaTo.Core.Resources.MSG_FLOWDIRECTIONCHANGED_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            
            if (result == WPFMessageBoxResult.Yes)
            {
                FlowDirection = dir;
            }
        }

        /// <summary>
        /// Renames the selected frame through a prompt filled with its current name. A cancel keeps
        /// the name.
        /// </summary>
        private void SetFrameName_Click(object sender, RoutedEventArgs e)
        {
            FrameBase f = m_textControl.Frames.GetItem();
            if (f == null)
                return;
            var dialog = new UserPromptDialog(Core.Resources.CONTEXTMENU_FRAME_NAME, Core.Resources.CONTEXTMENU_FRAME_NAME, f.Name)
            {
                FlowDirection = this.FlowDirection,
                Owner = Tools.ParentWindow
            };
            if (dialog.ShowDialog() == true)
                f.Name = dialog.Value;
        }

        /// <summary>
        /// A file dropped on the editor: a picture is inserted where it is dropped, any other file is opened.
        /// </summary>
        private void TextControl_Drop(object sender, System.Windows.DragEventArgs e)
        {
            string[] files = e.Data.GetData(System.Windows.DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0)
                return;
            // Only the first dropped file is used; its path is stored for the insert or open that
            // follows.
            m_dragDropHandler.FileName = files[0];
            // IsImageExtention decides by extension: .png, .jpg, .jpeg and .bmp are inserted as
            // pictures, and anything else is handed to the file handler to open.
            if (IsImageExtention(files[0]))
                InsertDroppedImage(e);
            else
                OpenDroppedDocument();
            e.Handled = true;
        }

        /// <summary>
        /// The editor's right-click menu is built on opening: the entries of the selected field, then
        /// those of the selected frame. With neither, no menu opens.
        /// </summary>
        private void TextControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The menu is rebuilt from scratch each time it opens.
            m_textControl.ContextMenu.Items.Clear();
            AddFieldContextMenuItems(m_textControl.ContextMenu);
            AddFrameContextMenuItems(m_textControl.ContextMenu);
            e.Handled = m_textControl.ContextMenu.Items.Count == 0;
        }

        #endregion Event handlers

        #region Images
        #region Semelles
        /// <summary>
        /// The fixed report pictures below are inserted as file references with scaling 70 in both
        /// directions. Width and height are passed as 0, so InsertImg uses the two scale values
        /// directly.
        /// </summary>
        private void miLeftFootGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\Img_231_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miRightFootGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\Img_232_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        #endregion

        #region Cinématique

        private void miCineLeft_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_241_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miCineRight_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_242_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        #endregion

        #region Posturo

        private void miPosturoDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_31_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miPosturo3D_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_32_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miReelStatic_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_reel_11_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miReelPosturo_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_reel_31_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion

        #region Locometrix
        /// <summary>
        /// Same call pattern as above: a fixed path under the templates root and scaling 70.
        /// </summary>
        private void miLocometrix_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Locometrix\\Locometrix.jpg",
                  ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion

        #region SigmaXL
        #region Statique
        /// <summary>
        /// This group's pictures come from their own folder under the templates root and use the
        /// same scaling of 70.
        /// </summary>
        private void miSigmaXLStaticDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\sta-detail.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion
        #region Dynamique
        private void miSigmaXLBarGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-bargraph.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaXLDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-detail.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaXLGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLGraphForce1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Force1.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLGraphForce2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Force2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLGraphSurface_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Surface2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaXLPmax_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-Synth-Pmax.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPmoy_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-Synth-Pmoy.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPmax1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Pmax1.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPmax2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Pmax2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLSup_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Superpos2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }


        #endregion
        #region Posture
        private void miSigmaXLPosturoDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\pos-detail.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPosturoStabiloX_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\Post-graph-StabiloX.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPosturoStabiloY_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\Post-graph-StabiloY.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion
        #region Mail
        private void miSigmaStatDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_11_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaFeetPrint3D_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_12_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaLeftFootDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_211_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaRightFootDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_212_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigma3DLeft_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_221_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigma3DRight_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_222_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigma3LeftFoot_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_231_.jpg",
                 ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaLeftFeetprint_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_232_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaRightFeetPrint_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_242_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaLeftCine_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_241_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmarightCine_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_242_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaPosturoDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_31_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaPosturo3D_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_32_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaReelStatic_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_reel_11_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaReelPosturo_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_reel_31_.jpg",
               ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);

        }
        #endregion

        #endregion
        #region Images Touch
        #region Chaussure
        /// <summary>
        /// The pictures in this group are also inserted as file references, but with scaling 50 in
        /// both directions.
        /// </summary>
        private void miEquipmentsImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_APPAREILLAGE\\Appareillage.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miEquipmentsDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_APPAREILLAGE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miShoesTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_CHAUSSURE\\Chaussure.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miShoesDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_CHAUSSURE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Face
        private void miFrontTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FACE\\Face.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miFrontDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FACE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Dos
        private void miBackTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_DOS\\Dos.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miBackDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_DOS\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region FilPlomb
        private void miPlTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FILAPLOMB\\FilaPlomb.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miPlDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FILAPLOMB\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Marche
        private void miWalkingImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_MARCHE\\Marche.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miWalkingDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            // The folder here is written EX_Marche while the entry above uses EX_MARCHE; Windows
            // path lookups ignore case, so both resolve to the same folder.
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_Marche\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Pedicurie
        private void miPedicuryDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PEDICURIE\\Design.jpg",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miPedicuryImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PEDICURIE\\Pedicurie.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Podoscopique
        private void miPodoscopyImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PODOSCOPIQUE\\Podoscopique.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miPodoscopyDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PODOSCOPIQUE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion
        #endregion
        #region Images 2DStep
        #region Autres
        /// <summary>
        /// These pictures are bitmaps and use scaling 50; width and height 0 again select the
        /// direct-scaling branch of InsertImg.
        /// </summary>
        private void miGaitLine_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\GaitLine.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miGeom0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\GeomO.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miGeom1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\Geom1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSChar0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSChar_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSChar1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSChar_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSRec0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSRect_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSRec1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSRect_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miButterfly_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Butterfly.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_2.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve3_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_3.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve4_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_4.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve5_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_5.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miGait_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Gait.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miLoad_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_load.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPMax_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_pMax.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPMed_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_pMed.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_RF.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miRotation_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Rotation.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miSpeed_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Speed.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miSurface_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_surface.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion


        #region Dynamique
        /// <summary>
        /// Same scaling of 50; only the subfolder under the templates root changes from group to
        /// group.
        /// </summary>
        private void miDynLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Dynamique\\DYN_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miDynRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Dynamique\\DYN_RF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Posturo
        private void miPosture0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPosture1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPosture2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_2.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPosture3_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_3.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);

        }
        #endregion

        #region Scanner
        private void miScannerLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Scanner\\2DScanner_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miScannerRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Scanner\\2DScanner_RF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Statique
        private void miFSStatic_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Statique\\sta.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region TM
        /// <summary>
        /// This folder name contains spaces; the path is passed as it is, with no quoting needed
        /// for a file name.
        /// </summary>
        private void miTMButterfly_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_Butterfly.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miTMCam1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_CAM1.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miTMRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_RF.bmp",
         ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miTMLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Videographie
        private void miVideo1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Videographie\\Video1.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miVideo2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Videographie\\Video2.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miVideo3_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Videographie\\Video3.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion
        #endregion
        #endregion

        private void rpiTemplates_Expanded(object sender, RadRoutedEventArgs e)
        {

        }

        private void rpiPatientMails_Expanded(object sender, RadRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the mail list from every file in mailRoot, one presenter per file with its full
        /// path in Tag. The delete button is hidden afterwards because nothing is selected in the
        /// new list.
        /// </summary>
        private void LoadPatientMails()
        {
            try
            {
                // Cleared first, so calling this several times never lists a mail twice.
                spMails.Children.Clear();
                if (Directory.Exists(mailRoot))
                {
                    foreach (string mailFile in Directory.GetFiles(mailRoot))
                    {
                        ImpressionMailPresenter imprPresenter = new ImpressionMailPresenter(mailFile);
                        // Imp_Click reads the path back from Tag to open the file.
                        imprPresenter.Tag = mailFile;
                        imprPresenter.Click += Imp_Click;
                        spMails.Children.Add(imprPresenter);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "LoadRightContent", true);
            }
            finally
            {
                btnDeleteMail.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Opens the clicked mail in the editor, marks it as not a model, shows the delete button
        /// and deactivates every model presenter. Each child of spModels must be a
        /// WordModelPresenter for the loop's cast.
        /// </summary>
        private void Imp_Click(object sender)
        {
            try
            {
                m_fileHandler.Open((sender as ImpressionMailPresenter).Tag.ToString(), false, true);
                isCurrentDocumentModel = false;
                btnDeleteMail.Visibility = Visibility.Visible;
                foreach (WordModelPresenter wdmp in spModels.Children)
                {
                    wdmp.Inactivate();
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "OpenModel", true);
            }
        }

        #region Fields

        #endregion

        #region Public Fields

        #endregion

        #region Methods

        /// <summary>
        /// Returns the text for one merge field name. Patient fields come from
        /// Tools.ImpressionSelectedPatient or from pat; practitioner fields from the patient's
        /// practitioner, the appointment's practitioner or the logged-in practitioner; prescriber
        /// fields from doctor1 or sentBy. A missing optional person gives an empty string. An
        /// unknown name gives " ??", and an exception is logged and gives "error".
        /// </summary>
        private string GetFieldValue(
            string fieldName,
            string valueField,
            Patient pat,
            Practitioner pracOfPatient,
            Practitioner pracOfAppo,
            VPrescriber doctor1,
            VPrescriber sentBy)
        {
            try
            {

                switch (fieldName)
                {
                    case "BATIMENT":
                        // BATIMENT and RUE both return an address line, BATIMENT from the selected
                        // patient and RUE from pat.
                        return Tools.ImpressionSelectedPatient.Pati_Address;
                    case "CIVILITE_DU_PATIENT":
                        return Tools.ImpressionSelectedPatient.Gender;
                    case "CODE_POSTAL":
                        return Tools.ImpressionSelectedPatient.Pati_PostCode;
                    case "DATE_DE_NAISSANCE":
                        // Date fields use dd/MM/yyyy, where the slash is the current culture's
                        // date separator, so 5 March 2021 gives 05/03/2021 under a culture that
                        // uses /. A null date formats as an empty string.
                        return string.Format("{0:dd/MM/yyyy}", Tools.ImpressionSelectedPatient.Pati_BirthDate);
                    case "DATE_DU_RDV":
                        return string.Format("{0:dd/MM/yyyy}", Tools.ImpressionSelectedAppointment.Appo_StartDate);
                    case "EMAIL_DU_PATIENT":
                        return Tools.ImpressionSelectedPatient.Pati_MailAddress;
                    case "NOM_DU_PATIENT":
                        return Tools.ImpressionSelectedPatient.Pati_LastName;
                    case "NOM_DE_ASSURE":
                        // The two insured-person fields read the IfDiff names from pat.
                        return pat.Pati_LastNameIfDiff;
                    case "PRENOM_DE_ASSURE":
                        return pat.Pati_FirstNameIfDiff;
                    case "POIDS":
                        // Weight and foot size may be null, giving an empty string; otherwise
                        // their ToString text is returned.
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
                        // Two lines: the address, then post code and city. The city comes from the
                        // selected patient and the other parts from pat; for example 1 rue X,
                        // 75001 and Paris give "1 rue X" and "75001 Paris".
                        return pat.Pati_Address + Environment.NewLine + pat.Pati_PostCode + " " +
                               Tools.ImpressionSelectedPatient.City_Name;
                    case "PRATICIEN":
                    case "PractitionerFull":
                        // Uses the currently logged-in practitioner, not the pracOfPatient or
                        // pracOfAppo arguments.
                        var prac = Tools.CurrentPrat;
                        // The city is looked up only when a city ID is set; an unknown ID leaves
                        // it empty.
                        string cityName = "";
                        if (!string.IsNullOrEmpty(prac.Prac_CityID))
                        {
                            var c = PodosatDataProvider.GetCityByID(prac.Prac_CityID);
                            if (c != null) cityName = c.City_Name;
                        }
                        // Six lines: title caption, last and first name; both address lines; post
                        // code and city; phone; mobile; then fax, mail address and ID number, each
                        // separated by one space.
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
                    // Three lines: title caption and names; address, post code and city; ID
                    // number. Without a first prescriber the field is empty.
                    case "PRESCRIPTEUR1":
                        if (doctor1 != null)
                        {
                            string city = "";
                            if (doctor1.City_name != null) city = doctor1.City_name;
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
                    // Same three-line layout as PRESCRIPTEUR1, built from sentBy, and empty when
                    // sentBy is null.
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
                        return Tools.ImpressionSelectedPatient.Profession;
                    case "MOTIF_DU_RAPPEL":
                        return pat.Pati_RemindNote;
                    case "REMARQUE":
                        return pat.Pati_Remark;
                    case "RQUE2":
                        return pat.Pati_AnamnesisMemo;
                    case "RQUE3":
                        // RQUE3 and AdministratifText2 both give the patient's height, empty when
                        // it is null.
                        return pat.Pati_Height != null ? pat.Pati_Height.ToString() : "";
                    case "RUE":
                        return pat.Pati_Address;
                    case "SPORT1":
                        // Sport codes are translated through the Pati_Sport caption family in the
                        // current language.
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
                        // Today's date at merge time, in the same format as the other dates.
                        return string.Format("{0:dd/MM/yyyy}", DateTime.Now);
                    case "CIVILITE_DU_PRATICIEN":
                        // This group, up to AGREEMENT_DU_PRATICIEN, reads the patient's
                        // practitioner; each field is empty when there is none.
                        if (pracOfPatient != null)
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                pracOfPatient.Prac_Title,
                                "Prac_Title");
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
                        // The city is looked up from the practitioner's city ID. An empty ID or an
                        // unknown city gives an empty string.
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
                        // The _DU_RDV group repeats the fields above for the appointment's
                        // practitioner, with the same empty result when there is none.
                        if (pracOfAppo != null)
                            return PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage,
                                pracOfAppo.Prac_Title,
                                "Prac_Title");
                        return "";
                    case "NOM_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_LastName;
                        return "";
                    case "PRENOM_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_FirstName;
                        return "";
                    case "ADRESSE1_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_Address1;
                        return "";
                    case "ADRESSE2_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_Address2;
                        return "";
                    case "Code_Postal_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_PostCode;
                        return "";

                    case "VILLE_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                        {
                            string city = "";
                            if (!string.IsNullOrEmpty(pracOfAppo.Prac_CityID))
                            {
                                var c = PodosatDataProvider.GetCityByID(pracOfAppo.Prac_CityID);
                                if (c != null) city = c.City_Name;
                            }
                            return city;
                        }
                        return "";
                    case "TELEPHONE_1_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_PhoneNumber;
                        return "";
                    case "TELEPHONE_2_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_MobileNumber;
                        return "";
                    case "FAX_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_Fax;
                        return "";
                    case "EMAIL_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_MailAddress;
                        return "";
                    case "AGREEMENT_DU_PRATICIEN_DU_RDV":
                        if (pracOfAppo != null)
                            return pracOfAppo.Prac_IDNumber;
                        return "";
                    // Same six-line layout as PractitionerFull, but built from the appointment's
                    // practitioner, and empty when there is none.
                    case "PractOfRDFull":
                        var practitioner = pracOfAppo;
                        if (practitioner == null) return "";
                        string cityNameForRDV = "";
                        if (!string.IsNullOrEmpty(practitioner.Prac_CityID))
                        {
                            var c = PodosatDataProvider.GetCityByID(practitioner.Prac_CityID);
                            if (c != null) cityNameForRDV = c.City_Name;
                        }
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

                    // MEDECIN_1 fields read doctor1 and MEDECIN_3 fields read sentBy; each is
                    // empty when that prescriber is missing.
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
                            // A null city name gives an empty string.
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
                        // Exam remarks are fetched for this appointment, with the field name
                        // itself as the remark key.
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
                        // Any name not listed above gives " ??".
                        return " ??";
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "GetFieldValue=>" + fieldName, true);
                return "error";
            }
        }

        /// <summary>
        /// Shows the clicked list item's file in the preview image beside the list. It relies on
        /// the layout: the item sits inside a RadListBox inside a Grid whose second child is a
        /// Border holding an Image. Any other layout throws, and the exception is logged.
        /// </summary>
        private void DisplayThumbnail(object sender, MouseButtonEventArgs e)
        {
            try
            {
                RadListBoxItem clickedItem = sender as RadListBoxItem;
                RadListBox parent = clickedItem.Parent as RadListBox;
                Grid grd = parent.Parent as Grid;
                Border brdr = grd.Children[1] as Border;
                System.Windows.Controls.Image img = brdr.Child as System.Windows.Controls.Image;
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.UriSource = new Uri(clickedItem.Tag.ToString(), UriKind.Absolute);
                // OnLoad reads the whole picture at EndInit, so the file is not kept open
                // afterwards.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();
                img.Source = bi;
                // The image keeps the path, so ThumbnailImage_Clicked can insert the same file.
                img.Tag = clickedItem.Tag;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "DisplayThumbnail", true);
            }
        }
        /// <summary>
        /// Builds the icon and name row for a file list item. The icon is chosen by extension from
        /// this assembly's images.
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
                    "/SelsaTo;component/Images/" + GetIconFileName(item),
                    UriKind.Relative));
            img.Width = 24;
            img.Height = 24;
            img.Margin = new Thickness(0, 2, 0, 0);
            img.Cursor = System.Windows.Input.Cursors.Hand;
            sp.Children.Add(img);
            TextBlock tb = new TextBlock();
            tb.Text = Path.GetFileNameWithoutExtension(item);
            // With a caption family, the file name is used as a caption code and replaced by its
            // translation.
            if (!string.IsNullOrEmpty(captionFamily))
            {
                tb.Text = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, tb.Text, captionFamily);
            }
            tb.Margin = new Thickness(5, 3, 0, 0);
            tb.FontSize = 14;
            tb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            sp.Children.Add(tb);
            return sp;
        }
        /// <summary>
        /// Maps an extension, compared in lowercase, to an icon file in the assembly's Images
        /// folder. For example, .JPEG gives photo.png and .odt gives unknown.png.
        /// </summary>
        private string GetIconFileName(string item)
        {
            string currentExtention = Path.GetExtension(item);
            switch (currentExtention.ToLower())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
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
        /// <summary>
        /// Inserts the picture shown in the preview image. The Tag stays null until
        /// DisplayThumbnail has shown a picture.
        /// </summary>
        private void ThumbnailImage_Clicked(object sender, MouseButtonEventArgs e)
        {
            if ((sender as System.Windows.Controls.Image).Tag != null)
            {
                m_textControl.Focus();
                InsertImg((sender as System.Windows.Controls.Image).Tag.ToString());
            }
        }
        /// <summary>
        /// Inserts a patient picture on the input position's page as a file reference. An
        /// unsupported extension returns before anything is inserted. Each supported extension gets
        /// its own filter index, with .jpg and .jpeg sharing one.
        /// </summary>
        private void InsertImg(string path)
        {
            Image image = new Image();
            int filterIndex = -1;
            // The extension is compared in uppercase, so .jpg and .JPG take the same case.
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
                image.SaveMode = ImageSaveMode.SaveAsFileReference;
                image.InsertionMode = ImageInsertionMode.AsCharacter;
                image.Sizeable = true;



                // The picture is placed on the current page of the section, at the page's origin,
                // above the text.
                m_textControl.Images.Add(
                  image,
                  m_textControl.InputPosition.PageInSection,
                  new System.Drawing.Point(0, 0), ImageInsertionMode.AboveTheText);
                // Pictures larger than 500 in either Size dimension get scaling 30 in both
                // directions; smaller ones keep their default scaling. Example: 800 by 400 gets 30
                // and 30, while 400 by 400 is left as it is.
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

        /// <summary>
        /// Lists the .jpg files of the appointment's folder when the panel is expanded. The list is
        /// cleared only when the folder exists, so a missing folder leaves the previous entries in
        /// place.
        /// </summary>
        private void rpiVisio_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                string path = Tools.PatientsRoot +
                              Tools.ImpressionSelectedPatient.Pati_ID + '\\' + appointmentID + "\\Visio";
                if (Directory.Exists(path))
                {
                    lstVisio.Items.Clear();
                    foreach (string item in Directory.GetFiles(path))
                    {
                        if (Path.GetExtension(item).ToLower() == ".jpg")
                        {
                            RadListBoxItem lbi = new RadListBoxItem();
                            lbi.Tag = item;
                            lbi.Content = GetListItemContent(item);
                            lbi.MouseLeftButtonUp += DisplayThumbnail;
                            lstVisio.Items.Add(lbi);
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
        /// <summary>
        /// Opens a list file according to its extension: .doc, .docx and .txt in the editor, .pdf
        /// in the viewer window, and everything else, .xls and .xlsx included, through the shell.
        /// </summary>
        private void Lbi_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string fileName = (sender as RadListBoxItem).Tag.ToString();
                string extension =
                    Path.GetExtension((sender as RadListBoxItem).Tag.ToString())
                        .ToLower();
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
                    Process.Start(fileName);
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "OpenOtherFile", true);
            }

        }
        /// <summary>
        /// Same icon and name row as GetListItemContent, without caption translation.
        /// </summary>
        private StackPanel GetOtherFileContent(string item)
        {
            StackPanel sp = new StackPanel();
            sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            sp.MaxWidth = 250;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            // Like GetListItemContent, the icons come from the SelsaTo assembly, so
            // each icon name from GetIconFileName must exist there.
            img.Source = new BitmapImage(
                new System.Uri(
                    "/SelsaTo;component/Images/" + GetIconFileName(item),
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
        /// <summary>
        /// Shows a preview only for picture files; other files are left to the double-click
        /// handler.
        /// </summary>
        private void Lbi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Path.GetExtension returns an extension unchanged when given one, so passing
                // ".JPG" to IsImageExtention still works: it is lowercased to .jpg and the result
                // is true.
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
        /// Same image set as the photo.png branch of GetIconFileName. Keep both lists in step.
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
        /// <summary>
        /// Copies the chosen files into the patient's OtherFiles folder, then rebuilds the picture
        /// panel so they show under Others.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\OtherFiles";
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.jpg) | *.jpg|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.jpeg) | *.jpeg;|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.bmp) | *.bmp;|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "ImageFiles", "captions") + " (*.png) | *.png|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "PDF", "captions") + "(*.pdf)|*.pdf|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "Word", "captions") + "(*.doc, *.docx)|*.doc; *.docx|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "Excel", "captions") + "(*.xls, *.xlsx)|*.xls; *.xlsx|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "TextFiles", "captions") + "(*.txt)|*.txt|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "AllFiles", "captions") + "(*.*) | *.*";
                // The filter index is 1-based, so 9 selects the ninth entry, all files.
                dlg.FilterIndex = 9;
                dlg.Multiselect = true;

                dlg.ShowDialog();
                // A cancelled dialog leaves FileNames empty, so nothing is copied or reloaded.
                if (dlg.FileNames.Count() > 0)
                {
                    foreach (string file in dlg.FileNames)
                    {
                        // File.Copy does not overwrite. A name already present in OtherFiles
                        // throws, and the catch then skips the remaining files and the reload.
                        Directory.CreateDirectory(path);
                        File.Copy(file, path + "\\" + Path.GetFileName(file));
                    }
                    // The image list is rebuilt below its first heading, so the copied files
                    // appear under "Others".
                    spImages.Children.RemoveRange(1, spImages.Children.Count - 1);
                    LoadImages();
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
        /// <summary>
        /// Inserts a fixed picture as a file reference on the input page. With imgHeight 0 the two
        /// scale arguments are used directly as scaling values. Otherwise the scaling is derived
        /// from the wanted size; for example, imgWidth 200 and imgHScale 50 on a picture 1000 wide
        /// give a horizontal scaling of 10.
        /// </summary>
        private void InsertImg(string path, ImageSaveMode saveMode, double imgHScale = 0, double imgVScale = 0, double imgWidth = 0,
            double imgHeight = 0)
        {
            Image image = new Image();
            image.FileName = path;
            image.FilterIndex = 5;
            image.SaveMode = saveMode;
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
                    double h = ((imgWidth * imgHScale) / image.Size.Width);
                    double v = ((imgHeight * imgVScale) / image.Size.Height);
                    ResizeImg(image, v, h);
                }
                else
                {
                    ResizeImg(image, imgVScale, imgHScale);
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "InsertImageReference", true);
            }
        }
        /// <summary>
        /// The casts truncate toward zero, so a value of 70.9 becomes 70.
        /// </summary>
        private void ResizeImg(Image img, double verticalScale, double horizontalScale)
        {
            img.VerticalScaling = (int)verticalScale;
            img.HorizontalScaling = (int)horizontalScale;
        }

        /// <summary>
        /// Starts a new document and, from then on, points save dialogs and template reloads at the
        /// templates folder.
        /// </summary>
        private void btnNewModel_Click(object sender, RoutedEventArgs e)
        {
            if (m_fileHandler.New())
                isCurrentDocumentModel = false;
            e.Handled = true;
            templateRoot = Tools.WordTemplatesRoot;
        }
        /// <summary>
        /// After confirmation, deletes the file of the first active model and reloads the
        /// templates. With no active model the path stays empty, File.Delete throws and the error
        /// is logged.
        /// </summary>
        private void btnDeleteModel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LogManager.TorravexMessageBox(
                        Tools.DeleteItemMessage, "Podosat 7", true) ==
                    MessageBoxResult.Yes)
                {
                    string modelpath = "";
                    foreach (WordModelPresenter item in spModels.Children)
                    {
                        if (item.Active)
                        {
                            modelpath = item.DocumentPath;
                            break;
                        }
                    }

                    File.Delete(modelpath);
                    LoadTemplates();
                    btnDeleteModel.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "DeleteTemplate", true);
            }
        }

        /// <summary>
        /// The three panel labels act as tabs: each one shows its panel, hides the other two,
        /// highlights its own label and moves the indicator under it.
        /// </summary>
        private void lblFields_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            scvFields.Visibility = Visibility.Visible;
            scvImages.Visibility = Visibility.Collapsed;
            grdMails.Visibility = Visibility.Collapsed;

            lblFields.Foreground = Tools.BorderActiveBrush;
            lblImages.Foreground = Tools.BorderInactiveBrush;
            lblMails.Foreground = Tools.BorderInactiveBrush;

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

            // Only the mails tab reloads its content each time it is selected.
            LoadPatientMails();
        }

        private void imgBigImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdBigImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// DELETE PATIENT MAIL
        /// </summary>
        private void btnDeleteMail_Click(object sender, RoutedEventArgs e)
        {
            ImpressionMailPresenter impressionMail = null;
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                try
                {
                    // Takes the first active mail. Every child must be an ImpressionMailPresenter
                    // for the cast to succeed.
                    foreach (UIElement item in spMails.Children)
                    {
                        if (((ImpressionMailPresenter)item).Active == true)
                        {
                            impressionMail = (ImpressionMailPresenter)item;
                            break;
                        }
                    }

                    if (impressionMail != null)
                    {
                        // The file is deleted before the presenter is removed, so a failed delete
                        // leaves the list unchanged.
                        System.IO.File.Delete(impressionMail.Path);
                        spMails.Children.Remove(impressionMail);
                        btnDeleteMail.Visibility = Visibility.Collapsed;
                    }
                }
                catch (Exception error)
                {
                    LogManager.ParseError(error, "DeleteMail", true);
                }
            }
        }

        /// <summary>
        /// Saves a PDF copy through a dialog, then opens the mail editor for the patient with that
        /// file. A cancelled dialog returns an empty name, and then nothing opens.
        /// </summary>
        private void miPdf_Click(object sender, RoutedEventArgs e)
        {
            var fileName = SaveAndSend(StreamType.AdobePDF);

            if (string.IsNullOrEmpty(fileName) == false)
            {
                PodosatMailEditorPopup mailPopup = new PodosatMailEditorPopup(Tools.ImpressionSelectedPatient.Pati_ID, fileName);
                mailPopup.ShowDialog();
            }
        }

        /// <summary>
        /// Same as miPdf_Click, but the saved copy is a Word file.
        /// </summary>
        private void miWord_Click(object sender, RoutedEventArgs e)
        {
            var fileName = SaveAndSend(StreamType.WordprocessingML);
            if (string.IsNullOrEmpty(fileName) == false)
            {
                PodosatMailEditorPopup mailPopup = new PodosatMailEditorPopup(Tools.ImpressionSelectedPatient.Pati_ID, fileName);
                mailPopup.ShowDialog();
            }
        }

        #endregion

        #region SAVE

        /// <summary>
        /// Saves according to SaveType. Save writes to the existing file, with a type taken from
        /// its extension, or asks for a name when the file does not exist yet; SaveAs and
        /// SaveAsModele always ask. The file is written with the editor's page size and margins, a
        /// PDF copy is written next to it, and the template and mail lists are reloaded. Returns
        /// false on a cancelled dialog or a failed write.
        /// </summary>
        private bool SaveDocument(string SavedPath, StreamType streamType)
        {
            // Left empty, so each dialog opens in its default folder.
            string initialDirectory = "";
            StreamType st = 0;
            var settings = new SaveSettings();

            settings.PageMargins = m_textControl.PageMargins;
            settings.PageSize = m_textControl.PageSize;

            string documentPath = m_fileHandler.DocumentFileName;
            string documentFileName = documentPath != null ? System.IO.Path.GetFileName(documentPath) : null;
            string outputFile = null;
            bool doSetTitle = false;

            // Merge runs first only when a document under \modeles\ is being saved into mailRoot
            // with Save or SaveAs. The & operators evaluate all three conditions, without
            // short-circuit.
            if (SavedPath == mailRoot & (documentPath ?? "").IndexOf(@"\modeles\") != -1 & (SaveType == TypeSaveFile.Save | SaveType == TypeSaveFile.SaveAs)) doSetTitle = true;

            if (SaveType == TypeSaveFile.Save)
            {
                // An existing file keeps its name; outputFile stays null, and the write below
                // falls back to DocumentFileName.
                if (System.IO.File.Exists(documentPath))
                {
                    st = GetStreamType(documentFileName);
                }
                else
                {
                    outputFile = SaveWithDialog(initialDirectory);
                    if (string.IsNullOrEmpty(outputFile)) return false;
                    st = GetStreamType(System.IO.Path.GetFileName(outputFile));
                }
            }

            if (SaveType == TypeSaveFile.SaveAs)
            {
                outputFile = SaveWithDialog(initialDirectory, documentFileName);
                if (string.IsNullOrEmpty(outputFile)) return false;
                st = GetStreamType(System.IO.Path.GetFileName(outputFile));
            }

            if (SaveType == TypeSaveFile.SaveAsModele)
            {
                outputFile = SaveWithDialog(initialDirectory, documentFileName);
                if (string.IsNullOrEmpty(outputFile)) return false;
                st = GetStreamType(System.IO.Path.GetFileName(outputFile));
            }

            try
            {
                if (doSetTitle) Merge(documentPath);

                // The file written is the one chosen in the dialog, else the handler's document
                // name.
                m_textControl.Save(outputFile ?? m_fileHandler.DocumentFileName, st, settings);
                // The PDF copy sits next to the document under the same name, with ".pdf" as its
                // extension.
                m_textControl.Save(System.IO.Path.ChangeExtension(outputFile ?? m_fileHandler.DocumentFileName, ".pdf"), StreamType.AdobePDF, settings);
            }
            catch (System.Exception ex)
            {
                LogManager.ParseError(ex, "SaveDocument", true);
                return false;
            }

            // The lists are reloaded only after both writes succeeded; a failure returns earlier.
            UpdateSaveStatus();

            LoadTemplates();
            LoadPatientMails();

            return true;
        }

        private void UpdateSaveStatus()
        {
        }

        /// <summary>
        /// Maps an extension, compared in uppercase, to a stream type. Anything not listed, .pdf
        /// included, gives WordprocessingML.
        /// </summary>
        private TXTextControl.StreamType GetStreamType(string FileName)
        {
            StreamType streamType = StreamType.WordprocessingML;

            switch (System.IO.Path.GetExtension(FileName).ToUpper())
            {
                case ".DOCX":
                    streamType = TXTextControl.StreamType.WordprocessingML;
                    break;

                case ".HTM":
                case ".HTML":
                    streamType = TXTextControl.StreamType.HTMLFormat;
                    break;

                case ".RTF":
                    streamType = TXTextControl.StreamType.RichTextFormat;
                    break;

                case ".DOC":
                    streamType = TXTextControl.StreamType.MSWord;
                    break;

                case ".TXT":
                    streamType = TXTextControl.StreamType.PlainText;
                    break;
            }

            return streamType;
        }

        /// <summary>
        /// Windows Forms save dialog offering five formats. Returns the chosen path, or an empty
        /// string on cancel.
        /// </summary>
        private string SaveWithDialog(string path, string FileName = "")
        {
            var dialog = new System.Windows.Forms.SaveFileDialog();

            dialog.InitialDirectory = path;
            dialog.FileName = FileName;
            dialog.Filter = "Microsoft Word (*.docx)|*.docx|Hypertext Markup Language (*.htm)|*.htm|" +
                            "Riche Text Format (*.rtf)|*.rtf|Microsoft Word 97-2003 (*.doc)|*.doc|" +
                            "Plain Text (*.txt)|*.txt";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return dialog.FileName;
            else
                return "";
        }

        /// <summary>
        /// Saves through the file handler, in the given type, after a dialog limited to that type.
        /// Returns the file name, or an empty string on cancel or error. The mail list is reloaded
        /// in every case.
        /// </summary>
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

                if (saveFileDialog.ShowDialog() == true)
                {
                    // The file handler records the new name, so later plain saves go to this file.
                    m_fileHandler.Save(saveFileDialog.FileName, sType);
                    LoadPatientMails();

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
                LoadPatientMails();
            }
        }

        #endregion

        #region Helpers

        // The merge fields offered in the Fields panel: the names GetFieldValue knows, then the
        // parameters MergeData fills itself.
        private const string DynamicFieldNames =
            "BATIMENT CIVILITE_DU_PATIENT CODE_POSTAL DATE_DE_NAISSANCE DATE_DU_RDV EMAIL_DU_PATIENT " +
            "NOM_DU_PATIENT NOM_DE_ASSURE PRENOM_DE_ASSURE POIDS POINTURE numéro_de_sécurité_sociale " +
            "ADDRESS_OF_PATIENT PRATICIEN PractitionerFull PRENOM_DU_PATIENT PRESCRIPTEUR1 PRESCRIPTEURENVOIE " +
            "PROFESSION MOTIF_DU_RAPPEL REMARQUE RQUE2 RQUE3 RUE SPORT1 SPORT2 TELEPHONE_DU_PATIENT VILLE " +
            "DATE_DU_JOUR CIVILITE_DU_PRATICIEN NOM_DU_PRATICIEN PRENOM_DU_PRATICIEN ADRESSE1_DU_PRATICIEN " +
            "ADRESSE2_DU_PRATICIEN Code_Postal_DU_PRATICIEN VILLE_DU_PRATICIEN TELEPHONE_1_DU_PRATICIEN " +
            "TELEPHONE_2_DU_PRATICIEN FAX_DU_PRATICIEN EMAIL_DU_PRATICIEN AGREEMENT_DU_PRATICIEN " +
            "CIVILITE_DU_PRATICIEN_DU_RDV NOM_DU_PRATICIEN_DU_RDV PRENOM_DU_PRATICIEN_DU_RDV " +
            "ADRESSE1_DU_PRATICIEN_DU_RDV ADRESSE2_DU_PRATICIEN_DU_RDV Code_Postal_DU_PRATICIEN_DU_RDV " +
            "VILLE_DU_PRATICIEN_DU_RDV TELEPHONE_1_DU_PRATICIEN_DU_RDV TELEPHONE_2_DU_PRATICIEN_DU_RDV " +
            "FAX_DU_PRATICIEN_DU_RDV EMAIL_DU_PRATICIEN_DU_RDV AGREEMENT_DU_PRATICIEN_DU_RDV PractOfRDFull " +
            "CIVILITE_DU_MEDECIN_1 NOM_DU_MEDECIN_1 PRENOM_DU_MEDECIN_1 ADRESSE_DU_MEDECIN_1 " +
            "ADRESSE_BIS_DU_MEDECIN_1 Code_Postal_DU_MEDECIN_1 VILLE_DU_MEDECIN_1 AGREMENT_DU_MEDECIN_1 " +
            "CIVILITE_DU_MEDECIN_3 NOM_DU_MEDECIN_3 PRENOM_DU_MEDECIN_3 ADRESSE_DU_MEDECIN_3 " +
            "Code_Postal_DU_MEDECIN_3 VILLE_DU_MEDECIN_3 AGREMENT_DU_MEDECIN_3 AdministratifText1 " +
            "AdministratifText2 EX_MARCHE_Remarques EX_CHAUSSURE_Remarques EX_APPAREILLAGE_Remarques " +
            "EX_FACE_Remarques EX_DOS_Remarques EX_FILAPLOMB_Remarques EX_PODOSCOPIQUE_Remarques " +
            "EX_PEDICURIE_Remarques DateOfTheDay TimeOfTheDay YearOfTheDay";

        private void SetStatusBarColor(Color color)
        {
            m_statusBar.Background = new SolidColorBrush(color);
            m_statusBar.Foreground = Brushes.White;
        }

        /// <summary>
        /// Shows the document's title above the editor, with a star while it has unsaved changes.
        /// </summary>
        private void SetWindowTitle(string documentTitle, bool isDirty)
        {
            // Example: a title Letter with unsaved changes shows as Letter *.
            tbDocumentTitle.Text = documentTitle + (isDirty ? " *" : "");
        }

        /// <summary>
        /// Rebuilds the recent-file gallery. Each entry shows the file name, with the full path as
        /// its tooltip and as the Tag read by RecentFiles_SelectionChanged.
        /// </summary>
        private void SetRecentItemsList(StringCollection files)
        {
            m_rgcRecentFiles.Items.Clear();
            foreach (string file in files)
                m_rgcRecentFiles.Items.Add(new RibbonGalleryItem { Content = Path.GetFileName(file), Tag = file, ToolTip = file });
        }

        /// <summary>
        /// One button per merge field in the Fields panel; a click inserts the field, showing its
        /// name between "<<" and ">>", at the input position.
        /// </summary>
        private void LoadDynamicFields()
        {
            spFields.Children.Clear();
            // Split on single spaces; each name is used both as the button text and as the field
            // name.
            foreach (string name in DynamicFieldNames.Split(' '))
                AddFieldButton(name, name);
            // The agency's symptom questions: MergeData fills an INTER_<id> field with the question and this appointment's answer.
            foreach (InterrogatoryHeader header in PodosatDataProvider.GetInterrogatoryFields(Tools.CurrentPrat.Prac_AgencyID))
                AddFieldButton(header.Inhe_Text, "INTER_" + header.Inhe_ID);
        }

        /// <summary>
        /// Each click adds a MERGEFIELD whose visible text is the label inside &lt;&lt; &gt;&gt;
        /// and whose name is the merge key. Example: header 12 with the text Pain? gives a field
        /// named INTER_12 showing &lt;&lt;Pain?&gt;&gt;.
        /// </summary>
        private void AddFieldButton(string text, string name)
        {
            var button = new Button { Content = text, Margin = new Thickness(10, 1, 10, 1), HorizontalContentAlignment = HorizontalAlignment.Left };
            button.Click += (sender, e) => m_textControl.ApplicationFields.Add(new ApplicationField("MERGEFIELD", "<<" + text + ">>", name));
            spFields.Children.Add(button);
        }

        private void ShowPreviousShownSidebars()
        {
            // Reopens the sidebars stored by MemorizeShownSidebars; the list itself is kept until
            // the next time the preview tab is entered.
            foreach (Sidebar sidebar in m_previousShownSidebars)
                sidebar.IsShown = true;
        }

        /// <summary>
        /// Example: with one record, index 0 and count 1 disable all four buttons. With three
        /// records at index 1, all four are enabled.
        /// </summary>
        private void UpdateNavigateButtons()
        {
            m_previewTab_NavigateGrp_TXITEM_FirstRecord.IsEnabled = m_iPreviewIndex > 0;
            m_previewTab_NavigateGrp_TXITEM_PreviousRecord.IsEnabled = m_iPreviewIndex > 0;
            m_previewTab_NavigateGrp_TXITEM_NextRecord.IsEnabled = m_iPreviewIndex < m_nPreviewCount - 1;
            m_previewTab_NavigateGrp_TXITEM_LastRecord.IsEnabled = m_iPreviewIndex < m_nPreviewCount - 1;
        }

        /// <summary>
        /// Shown modeless, so the merge queued after it can run while it is open.
        /// </summary>
        private void ShowMergeWaitDialog()
        {
            m_dlgMergeWait = new SelsaTo.Dialogs.MergeWaitDialog { Owner = Tools.ParentWindow };
            m_dlgMergeWait.Show();
        }

        /// <summary>
        /// Example: index 0 of 1 gives "1 / 1".
        /// </summary>
        private void SetToolTipDescription(RibbonButton button)
        {
            if (button != null)
                button.ToolTipDescription = (m_iPreviewIndex + 1) + " / " + m_nPreviewCount;
        }

        /// <summary>
        /// A new heading on every call, since a UIElement can have only one parent.
        /// </summary>
        private TextBlock GetSectionTextBlock()
        {
            return new TextBlock { Margin = new Thickness(10, 15, 0, 5), FontWeight = FontWeights.Bold, Foreground = Tools.BorderInactiveBrush };
        }

        #endregion
    }
}
