using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using P7DataCenter;
using AlleVo;
using AlleVo.SecondaryControls.Impressions;
using SelsaTo.Core;
using TXTextControl.WPF;
using static SelsaTo.Core.RibbonExtensions;
using DrawingFrame = TXTextControl.DataVisualization.DrawingFrame;
using FrameBase = TXTextControl.FrameBase;
using TextFrame = TXTextControl.TextFrame;

namespace SelsaTo {
  public partial class ImpressionConfigurator : UserControl, IComponentConnector {
    #region private methods
    /// <summary>
    /// Fills the side panel spImages with one section per exam device, always in the same order.
    /// Each section appends its heading, then one ImpressionImagePresenter per file, and each
    /// presenter is wired to both the enlarge and insert handlers. Any exception not caught by an
    /// inner try stops the remaining sections, and the panel keeps whatever was added before it.
    /// </summary>
    private void LoadImages() {
      try {

        tbExaminations.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "Examen").ToUpper();

        // This is the only folder keyed by ImpressionSelectedAppointment.Appo_ID. The later device
        // folders use the appointmentID field instead.
        var examFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\examen\\RDV_" + Tools.ImpressionSelectedAppointment.Appo_ID;

        if (Directory.Exists(examFolder)) {
          // Only files one level down, in the subfolders of examFolder, are listed. Files lying
          // directly in examFolder are ignored, and no extension filter applies, so every file
          // there gets a presenter.
          foreach (var item in Directory.GetDirectories(examFolder)) {
            foreach (var img in Directory.GetFiles(item)) {

              var ip = new ImpressionImagePresenter(img);

              ip.ImageClicked += Iip_ImageClicked;
              ip.OpenClicked += Iip_OpenClicked;

              spImages.Children.Add(ip);

            }
          }
        }

        // The Visio folder is per patient, not per appointment.
        var visioFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\visioprint\\Images";
        var tbVisio = GetSectionTextBlock();

        tbVisio.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "Visio").ToUpper();
        // All later section headings copy their top, right and bottom margins from tbVisio.
        // tbVisio must therefore be created before them, and only the left margin of 47 is set
        // explicitly.
        tbVisio.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbVisio);

        if (Directory.Exists(visioFolder)) {
          foreach (var item in Directory.GetFiles(visioFolder)) {
            // This check is case-sensitive, so a file ending in ".JPG" is skipped here. The later
            // sections compare the lowercased extension instead.
            if (item.EndsWith(".jpg")) {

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

          // There is no "RDV_" prefix here, unlike the exam, Piste and Sigma folders.
          var pdsTouchFolder = Tools.PatientsRoot + Tools.ImpressionSelectedPatient.Pati_ID + "\\TelderexTouch\\" + appointmentID;

          if (Directory.Exists(pdsTouchFolder)) {
            // Like the exam folder, images sit one level down in subfolders, and every file is
            // taken without an extension filter.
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

        // LoadPatientFiles appends its presenters right after the "Others" heading. It must run
        // between adding tbOthers and tbFreeStep, or the images land under the wrong heading.
        LoadPatientFiles();

        var tbFreeStep = GetSectionTextBlock();

        tbFreeStep.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "FreeStep").ToUpper();
        tbFreeStep.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbFreeStep);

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
        // This heading is fixed text and does not come from the language captions.
        tbAnatool.Text = "Anatool 3D";
        tbAnatool.Margin = new Thickness(47, tbVisio.Margin.Top, tbVisio.Margin.Right, tbVisio.Margin.Bottom);
        spImages.Children.Add(tbAnatool);

        // Anatool images come from a separate root and are per patient, with no appointment
        // subfolder.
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
        PodosatLogManager.LogManager.ParseError(exc, "LoadImpressionImages", true);
      }
    }

    private void Iip_OpenClicked(object sender) {
      // Assumes the sender is an ImpressionImagePresenter. Any other sender leaves ip null, and
      // the next line throws.
      var ip = sender as ImpressionImagePresenter;
      var imgName = ip.ImagePath;

      m_textControl.Focus();
      InsertImg(imgName);
    }

    private void Iip_ImageClicked(object sender) {
      var ip = sender as ImpressionImagePresenter;

      var imgName = ip.ImagePath;

      // new Uri(string) needs an absolute path, so PatientsRoot and AnatoolRoot must be absolute.
      // A relative root yields relative file paths and a UriFormatException here.
      imgBigImage.Source = new BitmapImage(new Uri(imgName));
      brdBigImage.Visibility = Visibility.Visible;
    }


    /// <summary>
    /// Lists the .jpg files of the patient's OtherFiles folder. Its own try means a failure here
    /// only drops this section, and LoadImages carries on with FreeStep and Anatool.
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
    /// The group comes from the control's resources, and Items[0] must be a RibbonToggleButton.
    /// Otherwise the cast gives null and the next line throws.
    /// </summary>
    private void AddAppViewGroup(RibbonTab tab) {
      m_viewTab_AppViewGroup = (RibbonGroup)Resources["RibbonGroupAppView"];
      m_viewTab_AppViewGroup.SmallImageSource = Images.GetSmallIcon("AppViewGroup", m_DPI);

      m_viewTab_AppViewGroup_FlowDirectionBtn = m_viewTab_AppViewGroup.Items[0] as RibbonToggleButton;
      m_viewTab_AppViewGroup_FlowDirectionBtn.UseLayoutRounding = true;
      m_viewTab_AppViewGroup_FlowDirectionBtn.SmallImageSource = Images.GetSmallIcon("FormLayoutRTL", m_DPI);
      m_viewTab_AppViewGroup_FlowDirectionBtn.LargeImageSource = Images.GetLargeIcon("FormLayoutRTL", m_DPI);
      // The toggle starts from the current FlowDirection. The descriptor below reports later
      // changes to FlowDirectionChanged.
      m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked = FlowDirection == FlowDirection.RightToLeft;

      var dpd = DependencyPropertyDescriptor.FromProperty(FlowDirectionProperty, typeof(ImpressionConfigurator));
      dpd.AddValueChanged(this, FlowDirectionChanged);

      tab.Items.Add(m_viewTab_AppViewGroup);
    }

    private void AddFieldContextMenuItems(ContextMenu contextMenu) {
      // Items are added only when an application field is at the current input position. IsEnabled
      // reflects CanEdit at the moment the menu is built, not later.
      if (m_textControl.ApplicationFields.GetItem() != null) {
        //This a context menu for an application field

        contextMenu.Items.Add(new Separator());

        var miProperties = new MenuItem() {
          IsEnabled = m_textControl.CanEdit
        };

        miProperties.Click += MnuItmFieldProps_Click;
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

    private void AddFinishGroup(RibbonReportingTab reportingTab) {
      m_reportingTab_TXITEM_FinishGroup = (RibbonGroup)Resources["RibbonGroupFinish"];
      m_reportingTab_TXITEM_FinishGroup.SmallImageSource = Images.GetSmallIcon("FinishGroup", m_DPI);
      m_reportingTab_TXITEM_FinishGroup.LargeImageSource = Images.GetSmallIcon("FinishAndMerge", m_DPI);

      // The items are taken by position: index 0 must be the Preview button and index 1 the split
      // button. Reordering them in the resource breaks these casts.
      m_reportingTab_FinishGrp_Preview = (RibbonButton)m_reportingTab_TXITEM_FinishGroup.Items[0];
      m_reportingTab_FinishGrp_Preview.UseLayoutRounding = true;
      m_reportingTab_FinishGrp_Preview.SmallImageSource = Images.GetSmallIcon("Preview", m_DPI);
      m_reportingTab_FinishGrp_Preview.LargeImageSource = Images.GetLargeIcon("Preview", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge = (RibbonSplitButton)m_reportingTab_TXITEM_FinishGroup.Items[1];
      m_reportingTab_FinishGrp_Preview.UseLayoutRounding = true;
      m_reportingTab_FinishGrp_FinishAndMerge.SmallImageSource = Images.GetSmallIcon("FinishAndMerge", m_DPI);
      m_reportingTab_FinishGrp_FinishAndMerge.LargeImageSource = Images.GetLargeIcon("FinishAndMerge", m_DPI);

      // The four split-button entries are read by index 0 to 3, so their order in the resource
      // must match these assignments.
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoCurrrent = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[0];
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoCurrrent.ImageSource = Images.GetSmallIcon("FinishAndMerge_MergeIntoCurrent", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoSingle = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[1];
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoSingle.ImageSource = Images.GetSmallIcon("FinishAndMerge_MergeIntoSingle", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoIndividual = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[2];
      m_reportingTab_FinishGrp_FinishAndMerge_MergeIntoIndividual.ImageSource = Images.GetSmallIcon("FinishAndMerge_MergeIntoIndividual", m_DPI);

      m_reportingTab_FinishGrp_FinishAndMerge_PrintDocument = (RibbonMenuItem)m_reportingTab_FinishGrp_FinishAndMerge.Items[3];
      m_reportingTab_FinishGrp_FinishAndMerge_PrintDocument.ImageSource = Images.GetSmallIcon("FinishAndMerge_PrintDocument", m_DPI);

      reportingTab.Items.Add(m_reportingTab_TXITEM_FinishGroup);
    }

    private void AddFrameContextMenuItems(ContextMenu contextMenu) {
      // GetItem returns the frame at the current selection, or null when there is none, in which
      // case nothing is added.
      FrameBase frameBase = m_textControl.Frames.GetItem();

      if (frameBase != null) {

        contextMenu.Items.Add(new Separator());

        if (!(frameBase is DrawingFrame) && !(frameBase is TextFrame)) {
          //it is a picture frame or shape
          AddSelectFrameDataSourceMenuItem(contextMenu);
        }

        // The name entry is added for every frame type, including drawing and text frames.
        AddFrameNameContextMenuItem(contextMenu);
      }
    }

    private void AddFrameNameContextMenuItem(ContextMenu contextMenu) {
      var miFrameName = new MenuItem() {
        Header = Core.Resources.CONTEXTMENU_FRAME_NAME,
        Icon = new Image() { Source = Resources["ImgObjectName_Small"] as BitmapImage },
        IsEnabled = m_textControl.CanEdit
      };

      miFrameName.Click += SetFrameName_Click;

      contextMenu.Items.Add(miFrameName);
    }

    private void AddLoadSampleDbMenuButton(RibbonReportingTab tab) {
      //Load the sample database button
      m_reportingTab_DataSource_LoadSample = (RibbonMenuItem)Resources["MnuItmLoadSampleDb"];
      m_reportingTab_DataSource_LoadSample.ImageSource = Images.GetSmallIcon("DataSource_LoadSample", m_DPI);

      //Find the datasource button
      var dataSourceRibbonItem = tab.FindName((RibbonReportingTab.RibbonItem.TXITEM_DataSource_DataSource).ToString()) as RibbonSplitButton;
      // Insert at index 3 needs the split button to already hold at least three items, or it
      // throws ArgumentOutOfRangeException.
      dataSourceRibbonItem.Items.Insert(3, m_reportingTab_DataSource_LoadSample);
    }

    private void AddSelectFrameDataSourceMenuItem(ContextMenu contextMenu) {
    }

    private void ApplyResources() {
      // The flags choose which parts of the resource are applied. Parts not listed keep their XAML
      // values.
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

      // The Print submenu entry reuses the TXITEM_Print resource key of the main Print item.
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

      // Undo and Redo leave out the label and large image, so only the tooltip, key tip and small
      // icon are set from the resource.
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

    private void ApplyResourcesToPreviewTab() {
      // The preview group's small and large images both use the small Close icon.
      m_grpPreview.SmallImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(), m_DPI);
      m_grpPreview.LargeImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(), m_DPI);
      m_previewTab_PreviewGrp_TXITEM_ClosePreview.Apply((ResourceProvider.FileMenuItem.TXITEM_Close).ToString(),
        m_DPI, RibbonButtonResource.LargeImageSource | RibbonButtonResource.Label);

      //Navigate
      m_grpNavigate.SmallImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.GeneralItem.PreviewLastRecord).ToString(), m_DPI);
      m_grpNavigate.LargeImageSource = ResourceProvider.GetSmallIcon((ResourceProvider.GeneralItem.PreviewLastRecord).ToString(), m_DPI);

      // This one flag set is shared by all four record-navigation buttons. Label is not included,
      // so their labels stay as defined in XAML.
      var ribbonButtonResource = RibbonButtonResource.LargeImageSource
        | RibbonButtonResource.ToolTipTitle | RibbonButtonResource.ToolTipDescription
        | RibbonButtonResource.KeyTip | RibbonButtonResource.SmallImageSource;

      m_previewTab_NavigateGrp_TXITEM_FirstRecord.Apply((ResourceProvider.GeneralItem.PreviewFirstRecord).ToString(), m_DPI, ribbonButtonResource);
      m_previewTab_NavigateGrp_TXITEM_PreviousRecord.Apply((ResourceProvider.GeneralItem.PreviewPreviousRecord).ToString(), m_DPI, ribbonButtonResource);
      m_previewTab_NavigateGrp_TXITEM_NextRecord.Apply((ResourceProvider.GeneralItem.PreviewNextRecord).ToString(), m_DPI, ribbonButtonResource);
      m_previewTab_NavigateGrp_TXITEM_LastRecord.Apply((ResourceProvider.GeneralItem.PreviewLastRecord).ToString(), m_DPI, ribbonButtonResource);
    }

    #endregion
  }
}
