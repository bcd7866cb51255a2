using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using TXTextControl;
using TXTextControl.DocumentServer.Fields;
using TXTextControl.WPF;
using SelsaTo.Core;
using SelsaTo.Dialogs;
using PodosatLogManager;
using P7DataCenter;
using Point = System.Drawing.Point;
using Tools = AlleVo.Tools;
using FolderBrowserDialog = SelsaTo.Core.FolderBrowserDialog;
using WPFMessageBoxResult = System.Windows.MessageBoxResult;


namespace SelsaTo
{
    /// <summary>
    /// Interaction logic for ImpressionConfigurator.xaml
    /// </summary>
    public partial class ImpressionConfigurator : System.Windows.Controls.UserControl
    {


        #region Event handlers

        public void CanPrint(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_textControl != null && m_textControl.CanPrint;
        }

        public void CanRedo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (m_textControl == null)
                return;
            e.CanExecute = m_textControl.CanRedo;
        }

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

        private void CloseHandler(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }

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

        private void FileHandler_DocumentDirtyChanged(object sender, DocumentDirtyChangedEventArgs e)
        {
            SetWindowTitle(m_fileHandler.DocumentTitle, e.NewValue);
        }

        private void FileHandler_DocumentFileNameChanged(object sender, DocumentFileNameChangedEventArgs e)
        {
            SetWindowTitle(m_fileHandler.DocumentTitle, m_fileHandler.IsDocumentDirty);
        }

        private void FileHandler_RecentFileListChanged(object sender, EventArgs e)
        {
            SetRecentItemsList(m_fileHandler.RecentFiles);
        }

        private void FileHandler_ShowMessageBox(object sender, ShowMessageBoxEventArgs e)
        {
            string sCaption = e.Caption ?? "Podosat 7";


            var DlgMsgBox = LogManager.TorravexMessageBox(e.Text
                                , "Podosat 7",true);
            
            e.DialogResult = DlgMsgBox.ToFileHandlerDialogResult();
        }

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

        private void FileNewHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_fileHandler.New();
            e.Handled = true;
        }

        private void FileOpenHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_fileHandler.Open("", false, true);
            e.Handled = true;
        }

        private void FileSaveAsHandler(object sender, ExecutedRoutedEventArgs e)
        {

            StreamType streamType = StreamType.RichTextFormat;

            if (m_bInSaveAsHandler)
                return;

            string extension = e.Parameter as string;
            
            Microsoft.Win32.SaveFileDialog of = new Microsoft.Win32.SaveFileDialog();

            if (string.IsNullOrEmpty(templateRoot))
                of.InitialDirectory = mailRoot;
            else
                of.InitialDirectory = templateRoot;
            of.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MsWord", "captions") + "(.docx)|*.docx|" + PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "PDF", "captions") + "(.pdf)|*.pdf";

            if (of.ShowDialog() == true)
            {
                extension = System.IO.Path.GetExtension(of.FileName);
            }

            m_bInSaveAsHandler = true;

            if (extension == null)
            {
                m_fileHandler.SaveAs();
                m_bInSaveAsHandler = false;
                return;
            }

            var ext = extension;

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
            m_textControl.Save(of.FileName, streamType);

            m_bInSaveAsHandler = false;

            if (!string.IsNullOrEmpty(templateRoot))
                LoadTemplates();

        }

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
                        if (sDir != mailRoot)
                            save = true;
                    }
                }
                if (save == true)
                {
                    Microsoft.Win32.SaveFileDialog of = new Microsoft.Win32.SaveFileDialog();

                    if (string.IsNullOrEmpty(templateRoot))
                        of.InitialDirectory = mailRoot;
                    else
                        of.InitialDirectory = templateRoot;
                    of.Filter = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MsWord", "captions") + "(.docx)|*.docx";

                    if (of.ShowDialog() == true)
                    {
                        m_textControl.Save(of.FileName, TXTextControl.StreamType.WordprocessingML);

                        LoadPatientMails();
                        string sMail = System.IO.Path.GetFileNameWithoutExtension(of.FileName);
                    }
                }
                else
                {
                    m_fileHandler.Save();
                }

            }
            catch (Exception er)
            {
                LogManager.ParseError(er, "SaveDocument", true);
            }
            finally
            {
                if (!string.IsNullOrEmpty(templateRoot))
                    LoadTemplates();
            }

        }

        private void FindHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Find();
        }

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

        private void FlowDirectionCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SetFlowDirectionTo(m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked.Value ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight);

            m_viewTab_AppViewGroup_FlowDirectionBtn.IsChecked = this.FlowDirection == System.Windows.FlowDirection.RightToLeft;
        }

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

        private void HandleClosePreview()
        {
            m_textControl.EditMode = m_editMode;

            if (m_textControlContent != null)
            {
                m_textControl.Load(m_textControlContent, BinaryStreamType.InternalUnicodeFormat);
            }

            m_reportingTab_FinishGrp_Preview.IsEnabled = true;

            ShowPreviousShownSidebars();
           
        }


        private void HelpHandler(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void InitializeRibbon()
        {
            AddAppViewGroup(m_viewTab);

            ApplyResources();
        }

        private void InsertDroppedImage(System.Windows.DragEventArgs e)
        {
            try
            {
                System.Windows.Point pntMap = e.GetPosition(m_textControl);

                Point pnt = new Point((int)pntMap.X, (int)pntMap.Y);

                Paragraph prgph = m_textControl.Paragraphs.GetItem(pnt);

                var ptc = m_textControl.TextChars[prgph.Start];
                System.Drawing.Rectangle rec = ptc?.Bounds ?? new System.Drawing.Rectangle();

                var cha = m_textControl.TextChars
                         .GetItem(pnt, true);
                System.Drawing.Rectangle rect = cha?.Bounds ?? new System.Drawing.Rectangle();

                Point pnt1 = new Point(rect.Left - rec.Left + rect.Width, rect.Top - rec.Top);

                var im = new TXTextControl.Image()
                {
                    FileName = m_dragDropHandler.FileName
                };

                // insert image to text box
                m_textControl.Images.Add(im, pnt1, prgph.Start, ImageInsertionMode.AboveTheText);

            }
            catch (Exception ex)
            {
                var err = ex;


                LogManager.TorravexMessageBox(err.Message
                                , "Podosat 7", true);
            }
        }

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

        private void LastRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex = m_nPreviewCount - 1;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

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

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool cancel = !m_fileHandler.ExitApplication();
            SaveAppSettings();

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

        private void MergeIntoCurrentDocAsync()
        {
            if (!m_fileHandler.HandleUnsavedChanges(true))
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(MergeIntoCurrentDocCallback);
        }

        private void MergeIntoCurrentDocCallback(object state)
        {
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        private void MergeIntoCurrentDocumentCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MergeIntoCurrentDocAsync();
        }

        private void MergeIntoSeparateFilesAsync(StreamType streamType)
        {
            string fiolderPath = FolderBrowserDialog.ShowDialog(PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "BrowseForFolder", "captions"), "", Tools.ParentWindow);
            if (string.IsNullOrEmpty(fiolderPath)) {
                return;
            }

            MergeIntoSeparateFilesInfo mergeInfo = new MergeIntoSeparateFilesInfo(streamType, fiolderPath);
            ThreadPool.QueueUserWorkItem(MergeIntoSeparateFilesCallback, mergeInfo);
        }

        private void MergeIntoSeparateFilesCallback(object state)
        {
            MergeIntoSeparateFilesInfo param = state as MergeIntoSeparateFilesInfo;
            if (param == null)
            {
                return;
            }
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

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
            MergeIntoSingleFileInfo mergeInfo = state as MergeIntoSingleFileInfo;
            if (mergeInfo == null)
            {
                return;
            }
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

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

        private void MergePreview(int nPreviewCount)
        {
            m_textControl.Save(out m_textControlContent, BinaryStreamType.InternalUnicodeFormat);
            if (m_lstMergedFiles.Count > 0)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    m_iPreviewIndex = 0;

                    // if less records are merged than previewcount specifies,
                    // set index to the lower bound of the array
                    m_nPreviewCount = Math.Min(nPreviewCount, m_lstMergedFiles.Count);
                    m_textControl.Load(m_lstMergedFiles[0], BinaryStreamType.InternalUnicodeFormat);

                    m_ctgReportingPreview.Visibility = Visibility.Visible;
                    m_ribbon.SelectedItem = m_previewTab;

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

        private void MergePreviewCallback(object state)
        {
            int nPreviewCount = (int)state;
            Dispatcher.BeginInvoke(new Action(ShowMergeWaitDialog));
            MergePreview(nPreviewCount);
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        private void MergePrint(System.Drawing.Printing.PrintDocument printDoc)
        {
               
            m_textControl.Save(out byte[] data, BinaryStreamType.InternalUnicodeFormat);
               
            using (var serverTextControl = new ServerTextControl())
            {
                serverTextControl.Create();
                serverTextControl.Load(data, BinaryStreamType.InternalUnicodeFormat);
                serverTextControl.Print(printDoc);
            }
        }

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
                short copies = (short)(dialog.PrintTicket.CopyCount ?? 1);

                printDoc.DocumentName = PodosatDataProvider.GetCaptionByCodeAndFamily(Tools.CurrentLanguage, "MergedDocument", "captions") ;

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
            MergePrint(printDoc);
            Dispatcher.BeginInvoke(new Action(CloseMergeWaitDialog));
        }

        private void MergePrintCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MergePrintAsync();
        }

        private void MnuItemDeleteField_Click(object sender, RoutedEventArgs e)
        {
            ApplicationField f = m_textControl.ApplicationFields.GetItem();
            if (f == null)
                return;

            m_textControl.ApplicationFields.Remove(f);
        }

        private void MnuItmFieldProps_Click(object sender, RoutedEventArgs e)
        {
            bool bRTL = this.FlowDirection == System.Windows.FlowDirection.RightToLeft;

            try
            {
                ApplicationField f = m_textControl.ApplicationFields.GetItem();
                switch (f.TypeName)
                {
                    case "MERGEFIELD":
                        MergeField objField1 = new MergeField(f);
                        objField1.ShowDialog();
                        break;

                    case "DATE":
                        var objField2 = new DateField(f);
                        objField2.ShowDialog();
                        break;

                    case "INCLUDETEXT":
                        {
                            IncludeText objField7 = new IncludeText(f);
                            objField7.ShowDialog();
                            break;
                        }
                }
            }
            catch
            { }
        }

        private void NavigateToRecordButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            SetToolTipDescription(sender as RibbonButton);
        }

        private void NextRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex++;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

        private void OpenDroppedDocument()
        {
            m_fileHandler.Open(m_dragDropHandler.FileName, false, true);
            isCurrentDocumentModel = Path.GetDirectoryName(m_dragDropHandler.FileName) == Tools.WordTemplatesRoot;
        }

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
                    strTarget = uri.LocalPath;
                    int iPos = strTarget.IndexOf("#");
                    if (iPos != -1)
                    {
                        strTarget = strTarget.Substring(0, iPos);
                    }
                }
                else if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                {
                    strTarget = uri.GetLeftPart(UriPartial.Path);
                }

                if (!uri.IsFile || !IsMyFile(strTarget))
                {
                    System.Diagnostics.Process.Start(strTarget);
                }
                else
                {
                    // load the document into a new instance
                    OpenFileInNewInstance(strTarget);
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                if (!sMsg.EndsWith("."))
                {
                    sMsg += "."; // Try to be consistent...
                }

                LogManager.TorravexMessageBox(SelsaTo.Core.Resources.MSG_COULD_NOT_OPEN_LINK + " " + sMsg, "Hyperlink",true);
            }
        }

        private void OptionsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            OptionsDialog dlg = new OptionsDialog(m_textControl, m_fileHandler)
            {
                FlowDirection = this.FlowDirection,
                Owner = Tools.ParentWindow
            };

            dlg.ShowDialog();
        }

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

        private void PreviewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {

            int nPreviewCount = LimitPreviewDataDialog.Show(Tools.ParentWindow);
            if (nPreviewCount > 0)
            {
                MergePreviewAsync(nPreviewCount);
            }
        }

        private void PreviousRecordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            m_iPreviewIndex--;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], BinaryStreamType.InternalUnicodeFormat);
            UpdateNavigateButtons();
        }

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

        private void QuickPrintHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Print(Tools.ProductName + " – " + m_fileHandler.DocumentTitle, new System.Windows.Controls.PageRange(1, m_textControl.Pages), 1, System.Printing.Collation.Collated);
        }

        private void RecentFiles_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var galleryItem = e.NewValue as System.Windows.Controls.Ribbon.RibbonGalleryItem;
            if (galleryItem == null)
                return;
            string strFileName = (string)galleryItem.Tag;
            m_fileHandler.OpenRecentFile(strFileName);
            m_rgRecentFiles.SelectedItem = null;
            isCurrentDocumentModel = Path.GetDirectoryName(strFileName) == Tools.WordTemplatesRoot;
        }

        private void RedoHandler(object sender, ExecutedRoutedEventArgs e)
        {
            m_textControl.Redo();
        }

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

        private void SetFlowDirectionTo(System.Windows.FlowDirection dir)
        {
            var result = CustomMessageBox.Show(Window.GetWindow(this), SelsaTo.Core.Resources.MSG_FLOWDIRECTIONCHANGED_TEXT, SelsaTo.Core.Resources.MSG_FLOWDIRECTIONCHANGED_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            
            if (result == WPFMessageBoxResult.Yes)
            {
                m_restartApplication = true;
                System.Windows.Application.Current.Shutdown();
            }
        }

        private void SetFrameName_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event handlers
    }
}
