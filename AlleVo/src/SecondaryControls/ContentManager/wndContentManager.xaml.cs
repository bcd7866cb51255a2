/*
 * Edits one caption family in a window whose changes all go straight to PodosatDataProvider, after
 * which LoadCaptions re-reads the family. Captions and the list box are rebuilt together in the
 * same order, so a list index is also an index into Captions, and SelectedCaption depends on that.
 * The selection decides what a save does: with a caption selected it updates that caption, and
 * with none it inserts a new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using P7DataCenter;
using PodosatLogManager;

namespace AlleVo.SecondaryControls.ContentManager
{
    /// <summary>
    /// Edits the captions of one family (add, rename in the current language, delete, reorder).
    /// The caller refills CurrentCombobox from Tools.CaptionList once the window is closed, so the
    /// list is reloaded before closing.
    /// </summary>
    public partial class wndContentManager : Window
    {
        public ComboBox CurrentCombobox { get; set; }
        public string CurrentFamily { get; set; }
        /// <summary>
        /// Holds the family in stored order and is replaced on every reload; each list box item is
        /// the display string of the entry at the same index.
        /// </summary>
        private List<CustomCaption> Captions = new List<CustomCaption>();

        public wndContentManager(string family, ComboBox combo)
        {
            InitializeComponent();
            CurrentFamily = family;
            CurrentCombobox = combo;
            Owner = Window.GetWindow(combo);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "wndContentManager");
            // -1 starts with nothing selected, so the text box is empty and a first save adds a
            // new caption.
            LoadCaptions(-1);
        }

        /// <summary>
        /// Lists the family in its stored order, showing each caption in the current language.
        /// </summary>
        private void LoadCaptions(int selectedIndex)
        {
            try
            {
                Captions = PodosatDataProvider.GetCaptionsByFamily(CurrentFamily);
                lbxCaptions.ItemsSource = Captions.Select(ro => MultiLanguageHelper.GetCaptionCurrentDisplay(ro, Tools.CurrentLanguage)).ToList();
                // An index past the end falls back to no selection; for example, index 3 with only
                // 3 captions gives -1.
                lbxCaptions.SelectedIndex = selectedIndex < Captions.Count ? selectedIndex : -1;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "ContentManagerLoad", true);
            }
        }

        private CustomCaption SelectedCaption
        {
            // Returns null when nothing is selected, and the save and delete handlers read that as
            // "no current caption".
            get { return lbxCaptions.SelectedIndex >= 0 ? Captions[lbxCaptions.SelectedIndex] : null; }
        }

        private void lbxCaptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the shown string into the edit box, or clears the box when the selection is
            // cleared.
            txtCaption.Text = lbxCaptions.SelectedItem as string ?? "";
        }

        private void btnNewCaption_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the selection also empties the text box through SelectionChanged, so the
            // next save inserts a new caption.
            lbxCaptions.SelectedIndex = -1;
            txtCaption.Focus();
        }

        /// <summary>
        /// With a caption selected its text in the current language is replaced; otherwise a new
        /// caption is added at the end of the family, with the text in every language until it is
        /// translated.
        /// </summary>
        private void btnSaveCaption_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Text that is empty or only whitespace saves nothing.
                if (txtCaption.Text.Trim().Length == 0) return;
                CustomCaption caption = SelectedCaption;
                // The index is taken before the reload so the same row can be selected again
                // afterwards.
                int index = lbxCaptions.SelectedIndex;
                if (caption != null)
                {
                    // Only the property named "Capt_" plus the current language changes; the
                    // caption's other languages keep their text.
                    typeof(CustomCaption).GetProperty("Capt_" + Tools.CurrentLanguage).SetValue(caption, txtCaption.Text.Trim());
                    PodosatDataProvider.UpdateCaption(caption);
                }
                else
                {
                    // ID and code are both fresh GUIDs; delete later finds the caption by family
                    // and code.
                    caption = new CustomCaption { Capt_ID = Guid.NewGuid().ToString(), Capt_Code = Guid.NewGuid().ToString(), Capt_Family = CurrentFamily };
                    // Union adds the current language even when it is missing from the available
                    // list, and drops duplicates; ?. skips any language without a matching
                    // property.
                    foreach (string language in PodosatDataProvider.GetAvailableLanguages().Select(ro => ro.Value).Union(new[] { Tools.CurrentLanguage }))
                        typeof(CustomCaption).GetProperty("Capt_" + language)?.SetValue(caption, txtCaption.Text.Trim());
                    PodosatDataProvider.InsertCaption(caption);
                    // The old count is the new caption's index after the reload: with 3 captions
                    // the insert makes 4, and index 3 selects the new one.
                    index = Captions.Count;
                }
                LoadCaptions(index);
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "ContentManagerSave", true);
            }
        }

        private void btnDeleteCaption_Click(object sender, RoutedEventArgs e)
        {
            CustomCaption caption = SelectedCaption;
            // Nothing is deleted unless a caption is selected and the user answers Yes.
            if (caption != null && LogManager.TorravexMessageBox(Tools.DeleteItemMessage, Tools.ProductName, true) == MessageBoxResult.Yes)
            {
                PodosatDataProvider.DeleteCaption(caption.Capt_Family, caption.Capt_Code);
                LoadCaptions(-1);
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            MoveSelected(-1);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            MoveSelected(1);
        }

        /// <summary>
        /// Moves the selected caption one place and stores the whole family's order.
        /// </summary>
        private void MoveSelected(int offset)
        {
            int index = lbxCaptions.SelectedIndex;
            // Moves that would leave the list are ignored: the first item with -1 gives -1, and
            // the last with +1 gives Count.
            if (index < 0 || index + offset < 0 || index + offset >= Captions.Count) return;
            CustomCaption caption = Captions[index];
            Captions.RemoveAt(index);
            Captions.Insert(index + offset, caption);
            // The whole reordered list is stored, not only the two captions that swapped places.
            PodosatDataProvider.SetCaptionsOrder(Captions);
            // The selection follows the caption that moved.
            LoadCaptions(index + offset);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Runs whichever way the window closes; an error is logged and the close still
                // goes ahead.
                Tools.CaptionList = PodosatDataProvider.GetCurrentContent(Tools.CurrentLanguage);
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "ContentManagerClosing", true);
            }
        }
    }
}
