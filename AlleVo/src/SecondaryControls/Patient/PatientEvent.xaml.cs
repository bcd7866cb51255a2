/*
 * Shows one patient event as a row in a ListBox. Text blocks (tb*) show the values, and a hidden
 * edit grid (dtDate, txtEvent, txtType, txtInfo) edits them. The constructor loads the event by
 * ID, Loaded fills both sets of controls and lists the event's documents, and Save copies the
 * edited fields into CurrentEvent. Save makes no provider call; only Delete writes to the data
 * provider here. Documents are files in DocumentFolder: the plus icon copies picked files there,
 * and each file gets an icon that opens it.
 */
using System;
using System.IO;
using P7DataCenter;
using System.Windows;
using PodosatLogManager;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;

namespace AlleVo.SecondaryControls.Patient
{
    public partial class PatientEvent : UserControl
    {
        /// <summary>
        /// Null or empty marks a row whose event has not been stored yet. The constructor, Loaded
        /// and Cancel branch on this.
        /// </summary>
        private string eventID;
        private bool readOnly;

        /// <summary>
        /// Stays null until the constructor finds the event by ID or Save creates a new one.
        /// </summary>
        public PatientEvents CurrentEvent { get; set; }
        public List<Documents> DocumentList { get; set; }
        /// <summary>
        /// Collects the source paths picked with the plus icon. It is created only in
        /// DatePicker_Loaded, so it exists once the date picker has loaded, and it is recreated
        /// each time that happens.
        /// </summary>
        public List<string> NewDocumentList { get; set; }
        /// <summary>
        /// Rows of a stored event start with the edit grid hidden; read-only rows also keep every
        /// action icon hidden.
        /// </summary>
        public PatientEvent(string _eventID, bool readOnly = false)
        {
            this.InitializeComponent();
            this.eventID = _eventID;
            this.readOnly = readOnly;
            // Loaded here, not on Loaded: a row on a tab never shown must still be saved back.
            if (!string.IsNullOrEmpty(_eventID))
                CurrentEvent = PodosatDataProvider.GetEventByID(_eventID);
            if (readOnly || !string.IsNullOrEmpty(_eventID))
            {
                grdEdit.Visibility = Visibility.Collapsed;
                imgEdit.Visibility = imgPlus.Visibility = imgDelete.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Blanks the watermark text that the default DatePicker template shows while no date is
        /// chosen.
        /// </summary>
        private void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {
            NewDocumentList = new List<string>();
            // find the 'templated' text box of the datepicker control - this code may need to change if MS change the default template in a later version!
            // first find a 'DatePickerTextBox'
            DatePicker datePicker = sender as DatePicker;
            if (datePicker != null)
            {
                DatePickerTextBox datePickerTextBox = FindVisualChild<DatePickerTextBox>(datePicker);
                if (datePickerTextBox != null)
                {
                    // second find the 'ContentControl' within the 'DatePickerTextBox' template
                    ContentControl watermarkContentControl = datePickerTextBox.Template.FindName("PART_Watermark", datePickerTextBox) as ContentControl;
                    if (watermarkContentControl != null)
                    {
                        // set the found watermark ContentControl to an empty string
                        watermarkContentControl.Content = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search. Each child is tested, and then its whole subtree is searched before
        /// its next sibling. It returns the first element of type T found, or null if the tree has
        /// none.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);

                    // Recursion runs only when the child itself is not a T.
                    T typedChild = child as T ?? FindVisualChild<T>(child);
                    if (typedChild != null)
                        return typedChild;
                }
            }

            return null;
        }
        private void imgCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cancel removes only rows that were never saved. For existing events it puts the
            // event's values back and closes the edit grid.
            if (string.IsNullOrEmpty(eventID)) ((ListBox)this.Parent).Items.Remove(this);
            else
            {
                dtDate.SelectedDate = CurrentEvent.Event_Date;
                txtEvent.Text = CurrentEvent.Event_Event;
                txtType.Text = CurrentEvent.Event_Type;
                txtInfo.Text = CurrentEvent.Event_Info;
                grdEdit.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// All four fields are required. If any is missing, each empty one gets
        /// Tools.BorderActiveBrush as its border and nothing is changed. A new event gets creator,
        /// creation time and a GUID in "D" form (hyphenated hex). An existing one gets updater and
        /// update time.
        /// </summary>
        private void imgSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dtDate.SelectedDate.HasValue && txtEvent.Text.Length > 0 && txtInfo.Text.Length > 0 && txtType.Text.Length > 0)
                {
                    if (CurrentEvent == null)
                    {
                        CurrentEvent = new PatientEvents();
                        CurrentEvent.Event_CreatedBy = Tools.CurrentPrat.Prac_ID;
                        CurrentEvent.Event_CreatedDate = DateTime.Now;
                        CurrentEvent.Event_ID = Guid.NewGuid().ToString("D");
                    }
                    else
                    {
                        CurrentEvent.Event_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                        CurrentEvent.Event_UpdatedDate = DateTime.Now;
                    }

                    CurrentEvent.Event_Type = txtType.Text;
                    CurrentEvent.Event_Event = txtEvent.Text;
                    CurrentEvent.Event_Info = txtInfo.Text;
                    CurrentEvent.Event_Date = dtDate.SelectedDate;

                    // The "/" in a custom format is replaced by the current culture's date
                    // separator. Day and month are padded to two digits.
                    tbEventDate.Text = string.Format("{0:dd/MM/yyyy}", CurrentEvent.Event_Date);
                    tbEvent.Text = CurrentEvent.Event_Event;
                    tbType.Text = CurrentEvent.Event_Type;
                    tbInfo.Text = CurrentEvent.Event_Info;

                    grdEdit.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (!dtDate.SelectedDate.HasValue) dtDate.BorderBrush = Tools.BorderActiveBrush;
                    if (txtEvent.Text.Length == 0) txtEvent.BorderBrush = Tools.BorderActiveBrush;
                    if (txtInfo.Text.Length == 0) txtInfo.BorderBrush = Tools.BorderActiveBrush;
                    if (txtType.Text.Length == 0) txtType.BorderBrush = Tools.BorderActiveBrush;
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "SavePatientEvent", true);
            }
        }

        /// <summary>
        /// Runs only for stored events. If the lookup found nothing, every field is blanked and the
        /// icons stay hidden as the constructor left them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(eventID))
            {
                if (CurrentEvent != null)
                {
                    tbEventDate.Text = string.Format("{0:dd/MM/yyyy}", CurrentEvent.Event_Date);
                    tbEvent.Text = CurrentEvent.Event_Event;
                    tbType.Text = CurrentEvent.Event_Type;
                    tbInfo.Text = CurrentEvent.Event_Info;

                    dtDate.SelectedDate = CurrentEvent.Event_Date;
                    txtEvent.Text = CurrentEvent.Event_Event;
                    txtType.Text = CurrentEvent.Event_Type;
                    txtInfo.Text = CurrentEvent.Event_Info;

                    // The icons are shown only when the event was actually found, on editable rows.
                    if (!readOnly) imgEdit.Visibility = imgDelete.Visibility = imgPlus.Visibility = Visibility.Visible;
                    // Icons are inserted into spDocuments, so after the first listing its count is
                    // above one. A repeated Loaded therefore does not list the files twice.
                    if (spDocuments.Children.Count == 1 && Directory.Exists(DocumentFolder))
                        foreach (string fileName in Directory.GetFiles(DocumentFolder))
                            AddDocumentImage(fileName);
                }
                else
                {
                    tbEventDate.Text = "";
                    tbEvent.Text = "";
                    tbType.Text = "";
                    tbInfo.Text = "";

                    dtDate.SelectedDate = null;
                    txtEvent.Text = "";
                    txtType.Text = "";
                    txtInfo.Text = "";
                }
            }
        }

        /// <summary>
        /// The edit controls already hold the stored values, put there by Loaded or by the last
        /// Cancel.
        /// </summary>
        private void imgEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            grdEdit.Visibility = Visibility.Visible;
        }

        private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                ((ListBox)this.Parent).Items.Remove(this);
                // The event is deleted by its ID and stamped with the current practitioner's ID.
                PodosatDataProvider.DeleteEvent(CurrentEvent.Event_ID, Tools.CurrentPrat.Prac_ID);
            }
        }

        private void imgPlus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();

                openDialog.Title = "Podosat 7";
                openDialog.Multiselect = true;

                openDialog.ShowDialog();
                // FileNames is empty when the dialog is cancelled, so nothing is added. Each file is
                // copied at once into the event's folder of the patient.
                if (openDialog.FileNames.Length > 0)
                {
                    Directory.CreateDirectory(DocumentFolder);
                    foreach (string fileName in openDialog.FileNames)
                    {
                        NewDocumentList.Add(fileName);
                        // Overwrite is on, so a file with the same name replaces the one already
                        // in the folder. The icon points at the copy, while NewDocumentList keeps
                        // the source path.
                        File.Copy(fileName, Path.Combine(DocumentFolder, Path.GetFileName(fileName)), true);
                        AddDocumentImage(Path.Combine(DocumentFolder, Path.GetFileName(fileName)));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "AddDocumentToEvent", true);
            }
        }

        /// <summary>
        /// Documents of a stored event are kept as files under the patient's folder.
        /// </summary>
        private string DocumentFolder
        {
            // Built by plain concatenation, so Tools.PatientsRoot must end with a separator. For
            // example, root "C:\P\", patient "12" and event "e1" give "C:\P\12\Events\e1". Reading
            // it needs CurrentEvent to be set.
            get { return Tools.PatientsRoot + CurrentEvent.Event_PatientID + "\\Events\\" + CurrentEvent.Event_ID; }
        }

        /// <summary>
        /// Makes a 22x22 clickable icon that carries the full file path in Tag. Inserting at index
        /// 0 puts newer icons first and keeps the panel's own child last.
        /// </summary>
        private void AddDocumentImage(string fileName)
        {
            Image img = new Image();
            img.Source = new BitmapImage(new Uri("/AlleVo;component/Images/document.png", UriKind.Relative));
            img.Tag = fileName;
            img.Height = 22;
            img.Width = 22;
            img.VerticalAlignment = VerticalAlignment.Center;
            img.Margin = new Thickness(0, 0, 5, 0);
            img.Cursor = Cursors.Hand;
            img.MouseLeftButtonUp += Img_MouseLeftButtonUp;
            spDocuments.Children.Insert(0, img);
        }

        /// <summary>
        /// Process.Start is given the file path, so the file opens with the program tied to its
        /// type. Failures such as a missing file are logged.
        /// </summary>
        private void Img_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start((sender as Image).Tag.ToString());
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "OpenEventDocument", true);
            }
        }
    }
}
