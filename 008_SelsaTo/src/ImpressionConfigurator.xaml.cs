using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;

using TXTextControl;
using TXTextControl.DocumentServer;
using System.Windows.Markup;
using System.Security.AccessControl;

using P7DataCenter;

using AlleVo;
using Telerik.Windows.Controls;


using TXTextControl.WPF;
using System.ComponentModel;
using SelsaTo.Core;
using SelsaTo.Dialogs;
using SelsaTo.Events;
using SelsaTo.Datasource;
using PodosatLogManager;
using System.Security.Permissions;
using System.IO.Pipes;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;
using SelsaTo.UserControls;
using System.Windows.Forms;
using SelsaTo.Core.Interfaces;

namespace SelsaTo
{
    public partial class ImpressionConfigurator : System.Windows.Controls.UserControl
    {
        #region MODELS
        /// <summary>
        /// Each path fragment starts and ends with a backslash, so it joins a root without a
        /// trailing separator and takes a file name directly. For example, root "C:\P7" gives
        /// "C:\P7\modeles\images\Examen\".
        /// </summary>
        private const string ModelesExamen = "\\" + "modeles" + "\\" + "images" + "\\" + "Examen" + "\\";
        private const string ModelesFreeStep = "\\" + "modeles" + "\\" + "images" + "\\" + "FreeStep" + "\\";
        private const string ModelesVisio = "\\" + "modeles" + "\\" + "images" + "\\" + "Visio" + "\\";
        private const string ModelesEclipse = "\\" + "modeles" + "\\" + "images" + "\\" + "Eclipse" + "\\";
        private const string ModelesSigma = "\\" + "modeles" + "\\" + "images" + "\\" + "Sigma" + "\\";
        private const string ModelesE_dynamique = "\\" + "modeles" + "\\" + "images" + "\\" + "E-dynamique" + "\\";
        private const string ModelesLocometrix = "\\" + "modeles" + "\\" + "images" + "\\" + "Locometrix" + "\\";
        private const string ModelesPodocam = "\\" + "modeles" + "\\" + "images" + "\\" + "Podocam" + "\\";
        /// <summary>
        /// This fragment points to the "Recette" folder.
        /// </summary>
        private const string ModelesCodeBarre = "\\" + "modeles" + "\\" + "images" + "\\" + "Recette" + "\\";
        private const string MODELES_IMAGES = "\\" + "modeles" + "\\" + "images" + "\\";
        private const string MODELES_IpadIMAGES = "\\" + "modeles" + "\\" + "IPadImages" + "\\";
        private Boolean isCurrentDocumentModel = false;
        #endregion

        #region MEMBER VARIABLES
        private List<TXTextControl.Image> ArayImgMerged = new List<TXTextControl.Image>();
        private List<TXTextControl.Image> ArayImgNotExist = new List<TXTextControl.Image>();
        private Boolean allLoaded = false;
        private TypeSaveFile SaveType;
        private bool m_bInPrintHandler;
        private bool m_bInSaveAsHandler;
        private RibbonGroup m_reportingTab_TXITEM_FinishGroup;
        private RibbonButton m_reportingTab_FinishGrp_Preview;
        private RibbonSplitButton m_reportingTab_FinishGrp_FinishAndMerge;
        private TXTextControl.EditMode m_editMode = TXTextControl.EditMode.ReadAndSelect;
        private List<Sidebar> m_previousShownSidebars = new List<Sidebar>();

        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoCurrrent;
        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoSingle;
        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoIndividual;
        private RibbonMenuItem m_reportingTab_FinishGrp_FinishAndMerge_PrintDocument;
        private SelsaTo.Dialogs.MergeWaitDialog m_dlgMergeWait;

        // Store the contents of the document if it is opened containing fields and frames.
        private byte[] m_textControlContent;

        //Store the mailmergeed files
        private IList<byte[]> m_lstMergedFiles = null;

        //Store the Preview index
        private int m_iPreviewIndex = 0;
        private int m_nPreviewCount = 0;
        //Load the sample file
        private RibbonMenuItem m_reportingTab_DataSource_LoadSample;

        //Group[ for Flow direction
        private RibbonGroup m_viewTab_AppViewGroup;
        private RibbonToggleButton m_viewTab_AppViewGroup_FlowDirectionBtn;
        private bool m_restartApplication;
        public FileHandler m_fileHandler;
        private FileDragDropHandler m_dragDropHandler;
        private UserAccessControl m_UAC;
        private string appointmentID;

        // The current DPI of the control
        // This is used to calculate pixels from the DIP values
        private float m_DPI = 96;

        private string mailRoot = "";
        private string templateRoot = "";
        private string patientRoot = "";

        internal static string ProductName
        {
            get { return "Podosat 7"; }
        }
        #endregion

        /// <summary>
        /// Any exception in the constructor is logged rather than thrown. The control is still
        /// created, and the steps after the failing one are skipped.
        /// </summary>
        public ImpressionConfigurator(String _appointmentID)
        {
            try
            {
                this.InitializeComponent();

                // m_textControl exists only after InitializeComponent, so the file handler and UAC
                // below must be created after it.
                m_fileHandler = new FileHandler(m_textControl);
                m_fileHandler.MaxRecentFiles = 10;

                this.appointmentID = _appointmentID;
                // The appointment is loaded first because its Appo_PatientID selects the patient.
                // Both are stored in shared Tools properties, so whichever designer opened last
                // sets them.
                VAppointment V_StrApponmentSelect = PodosatDataProvider.GetVAppointmentByID(_appointmentID);
                AlleVo.Tools.ImpressionSelectedAppointment = V_StrApponmentSelect;
                AlleVo.Tools.ImpressionSelectedPatient = PodosatDataProvider.GetVPatientByID(V_StrApponmentSelect.Appo_PatientID, AlleVo.Tools.CurrentLanguage);

                // PatientsRoot must end with a separator. For example, "C:\Patients\" with patient
                // ID 42 gives "C:\Patients\42\Courriers\".
                mailRoot = AlleVo.Tools.PatientsRoot + AlleVo.Tools.ImpressionSelectedPatient.Pati_ID + "\\" + "Courriers" + "\\";
                if (!Directory.Exists(mailRoot))
                {
                    // CreateDirectory also creates any missing parent folders, such as the
                    // patient's own folder.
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

                m_UAC = new UserAccessControl(m_textControl);

                // The whole name array is rebuilt on every add, remove or reset of KnownUsers, so
                // the permissions tab always shows the full current list.
                m_UAC.KnownUsers.CollectionChanged += (sender, e) =>
                    m_permissionsTab.RegisteredUserNames = m_UAC.KnownUsers.Select(ui => ui.Name).ToArray();

                // change background color of the rulerbars
                Color backColor = Color.FromArgb(255, 245, 246, 247);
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

                // Only the right sidebar is watched. The handler runs whenever its ContentLayout
                // changes, which is how pinning is detected.
                pinPropDescr.AddValueChanged(m_verticalRightSidebar,
                    PinOnContentLayout_IsFieldNavigatorOrStyles);

                // The title is set from the file handler's document title, so the handler must
                // already exist.
                SetWindowTitle(m_fileHandler.DocumentTitle, false);

                // localize window
                this.LocalizeWindow();
                //Load the Application Setting
                this.LoadAppSettings();

            }
            catch (Exception ExLoad) 
            {
                LogManager.ParseError(ExLoad, "ImpressionConfigurateurLoaded", true);
            }
        }


        /// <summary>
        /// The control must sit directly in a Grid, because the "as" casts give null for any other
        /// parent. The Grid is collapsed before Remove, since Remove clears this.Parent.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
            (this.Parent as Grid).Children.Remove(this);
        }

        /// <summary>
        /// Loaded fires each time the control enters the visual tree, so allLoaded keeps the setup
        /// below to one successful run. If any step throws, the flag stays false and the next
        /// Loaded repeats every step from LoadFields on.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (allLoaded == false)
            {
                try
                {
                    LoadFields();
                    // calculate the DPI, both UI and document server objects
                    // must use the same setting for correct rendering
                    m_DPI = 96;

                    this.InitializeRibbon();

                    // initialize the UI
                    MultiLanguageHelper.InitialiseUserInterface(
                        this.Layoutroot, "Impressions");

                    // fill StackPanel for DynamicFields template in
                    // the right stack panel
                    LoadDynamicFields();

                    // load a serialized template into a StackPanel
                    LoadTemplates();
                    LoadImages();

                    // Set only after every load step has finished without an exception.
                    allLoaded = true;
                }

                catch (Exception ExLoaded)
                {
                    LogManager.ParseError(ExLoaded, "LoadImpressions", true);
                }
            }
        }
    }
}
