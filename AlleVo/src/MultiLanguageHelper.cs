/*
 * Applies localised captions from the shared Tools.CaptionList to WPF screens and gives code a few
 * caption lookups. InitialiseUserInterface walks a panel's children and uses each control's Name,
 * or a grid column's current header, as a caption code. It writes the matching Display text into
 * the control's content, text, header or Uid, and calls itself again for nested containers.
 * FillCombobox, GetCaption and the private ReturnCustomCaption all filter that same list by family
 * and code, so the list has to be loaded before a screen or combo is initialised.
 * GetCaptionCurrentDisplay instead reads one language column of a CustomCaption by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using AlleVo;
using PodosatLogManager;

namespace AlleVo
{
    public static class MultiLanguageHelper
    {
        /// <summary>
        /// Walks only the direct children of Layoutroot; nested grids, panels, tab pages, borders
        /// and scroll viewers are reached by calling this method again with the same Screen, which
        /// is used only as context in the error log.
        /// </summary>
        public static void InitialiseUserInterface(Panel Layoutroot, string Screen)
        {
            try
            {
                foreach (object ctrl in Layoutroot.Children)
                {
                    // Labels, TextBlocks and CheckBoxes are captioned only while their Tag is
                    // null, so giving one a Tag keeps its XAML text (it matches no later branch).
                    // Buttons and the remaining types have no Tag check.
                    if (ctrl is Label && ((Label)ctrl).Tag == null)
                    {
                        // The control's Name is the caption code in family "display": a Label
                        // named lblCity with a caption whose Code is lblCity and Display "Ville"
                        // ends up showing "Ville". No match leaves the XAML text.
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((Label)ctrl).Name,"display");
                        if (curCaption != null)
                            ((Label)ctrl).Content = curCaption.Display;
                    }
                    else if (ctrl is TextBlock && ((TextBlock)ctrl).Tag == null)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((TextBlock)ctrl).Name, "display");
                        if (curCaption != null)
                            ((TextBlock)ctrl).Text = curCaption.Display;
                    }
                    else if (ctrl is CheckBox && ((CheckBox)ctrl).Tag == null)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((CheckBox)ctrl).Name,"display");
                        if (curCaption != null)
                            ((CheckBox)ctrl).Content = curCaption.Display;
                    }
                    else if (ctrl is Button)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((Button)ctrl).Name,"display");
                        if (curCaption != null)
                            ((Button)ctrl).Content = curCaption.Display;
                    }
                    else if (ctrl is TextBox)
                    {
                        // For input controls the caption goes into Uid, not into anything
                        // displayed, so the visible text and value stay as they are.
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((TextBox)ctrl).Name,"display");
                        if (curCaption != null)
                            ((TextBox)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is PasswordBox)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((PasswordBox)ctrl).Name,"display");
                        if (curCaption != null)
                            ((PasswordBox)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is PodosatNumericUpDown)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((PodosatNumericUpDown)ctrl).Name,"display");
                        if (curCaption != null)
                            ((PodosatNumericUpDown)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is ComboBox)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((ComboBox)ctrl).Name,"display");
                        if (curCaption != null)
                            ((ComboBox)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is DatePicker)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((DatePicker)ctrl).Name, "display");
                        if (curCaption != null)
                            ((DatePicker)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is PodosatRadioButton)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((PodosatRadioButton)ctrl).Name, "display");
                        if (curCaption != null)
                            ((PodosatRadioButton)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is PodosatCheckBox)
                    {
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((PodosatCheckBox)ctrl).Name, "display");
                        if (curCaption != null)
                            ((PodosatCheckBox)ctrl).Uid = curCaption.Display;
                    }
                    else if (ctrl is DataGrid)
                    {
                        // Grid columns are keyed by their header as currently set; only text and
                        // template columns are handled, and any other column type keeps its
                        // header.
                        foreach (var column in ((DataGrid)ctrl).Columns)
                        {
                            if (column is DataGridTextColumn )
                            {
                                // A column without a Header (e.g. an action column) matches no
                                // caption and is skipped.
                                CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((column as DataGridTextColumn).Header)?.ToString(), "display");
                                if (curCaption != null)
                                    column.Header = curCaption.Display;
                            }    
                            else if (column is DataGridTemplateColumn)
                            {
                                CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((column as DataGridTemplateColumn).Header)?.ToString(), "display");
                                if (curCaption != null)
                                    column.Header = curCaption.Display;
                            }    
                        }
                    }
                    else if (ctrl is PodosatMenuButton)
                    {
                        // Menu buttons are looked up in family "menu-button", not "display", and
                        // the text goes to their Display property.
                        CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((PodosatMenuButton)ctrl).Name, "menu-button");
                        if (curCaption != null)
                            ((PodosatMenuButton)ctrl).Display = curCaption.Display;
                    }
                    else if(ctrl is TabControl)
                    {
                        // Every item is treated as a TabItem; its page content is captioned first
                        // by recursion, then its header is set from the caption coded by the
                        // TabItem's Name.
                        foreach (var item in (ctrl as TabControl).Items)
                        {
                            if ((item as TabItem).Content is ScrollViewer)
                            {
                                if (((item as TabItem).Content as ScrollViewer).Content is StackPanel)
                                    InitialiseUserInterface(((item as TabItem).Content as ScrollViewer).Content as StackPanel, Screen);
                                else if (((item as TabItem).Content as ScrollViewer).Content is Grid)
                                    InitialiseUserInterface(((item as TabItem).Content as ScrollViewer).Content as Grid, Screen);
                            }
                            else if ((item as TabItem).Content is StackPanel)
                                InitialiseUserInterface((item as TabItem).Content as StackPanel, Screen);
                            else if ((item as TabItem).Content is Panel)
                                InitialiseUserInterface((item as TabItem).Content as Panel, Screen);

                            CaptionVM curCaption = ReturnCustomCaption(Tools.CaptionList, ((TabItem)item).Name, "display");
                            if (curCaption != null)
                                ((TabItem)item).Header = curCaption.Display;
                        }                        
                    }
                    else if (ctrl is Grid)
                    {
                        InitialiseUserInterface(ctrl as Grid, Screen);
                    }
                    else if (ctrl is StackPanel)
                    {
                        InitialiseUserInterface(ctrl as StackPanel, Screen);
                    }
                    else if (ctrl is Canvas) 
                    {
                        InitialiseUserInterface(ctrl as Canvas, Screen);
                    }
                    else if (ctrl is Panel)
                    {
                        InitialiseUserInterface(ctrl as Panel, Screen);
                    }
                    else if (ctrl is Border)
                    {
                        // A Border's child is walked only if it is a Grid or StackPanel; any other
                        // child, a Canvas included, is left untouched.
                        if ((ctrl as Border).Child != null)
                        {
                            if ((ctrl as Border).Child is Grid)
                                InitialiseUserInterface((ctrl as Border).Child as Grid, Screen);
                            else if ((ctrl as Border).Child is StackPanel)
                                InitialiseUserInterface((ctrl as Border).Child as StackPanel, Screen);
                        }
                    }
                    else if (ctrl is ScrollViewer)
                    {
                        if ((ctrl as ScrollViewer).Content is StackPanel)
                            InitialiseUserInterface((ctrl as ScrollViewer).Content as StackPanel, Screen);
                        else if ((ctrl as ScrollViewer).Content is Grid)
                            InitialiseUserInterface((ctrl as ScrollViewer).Content as Grid, Screen);
                    }
                }
            }
            catch (Exception ex)
            {
                // Each recursive call has its own try block, so an exception inside a nested
                // container stops only that container's walk while the parent goes on with its
                // next child. With Screen "Login" the log context is
                // "InitialiseUserInterface_Login".
                LogManager.ParseError(ex, "InitialiseUserInterface_" + Screen, true);
            }
        }

        public static void FillCombobox(ComboBox combo, string family, string value, bool addNone = true)
        {
            try
            {
                // The leading entry is the caption with code "none" in family "display"; it is
                // looked up even when addNone is false.
                CaptionVM none = ReturnCustomCaption(Tools.CaptionList, "none","display");
                // Copies each matching caption into a new CaptionVM carrying only Display and
                // Code, ordered by Order. Example: family "gender" with M at Order 2 and F at
                // Order 1 gives [F, M], and with addNone [none, F, M].
                List<CaptionVM> items = Tools.CaptionList.Where(ro => ro.Family == family).OrderBy(ro => ro.Order).Select(ro => new CaptionVM() { Display = ro.Display, Code = ro.Code }).ToList();
                if (addNone)
                    items.Insert(0, none);
                combo.ItemsSource = items;
                // A null or empty value selects index 0, which is the none entry when addNone is
                // true and otherwise the family's first caption. Any other value is matched by WPF
                // through the combo's SelectedValuePath, so it must be in the form that path
                // yields, such as a Code.
                if (string.IsNullOrEmpty(value))
                    combo.SelectedIndex = 0;
                else
                    combo.SelectedValue = value;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "FillCombobox", true);
            }
        }

        /// <summary>
        /// Takes family before code, the reverse of ReturnCustomCaption. Returns the first match's
        /// Display, or the literal "Not found" rather than null, so callers always get a string to
        /// show.
        /// </summary>
        public static string GetCaption(List<CaptionVM> captionList, string family, string code)
        {
            CaptionVM caption = captionList.Where(ro => ro.Family == family && ro.Code == code).FirstOrDefault();
            if (caption != null)
                return caption.Display;
            else
                return "Not found";       
        }

        public static string GetCaptionCurrentDisplay(P7DataCenter.CustomCaption caption, string language) 
        {
            // Reads the property named "Capt_" plus the language, so "FR" reads Capt_FR.
            // GetProperty is case-sensitive by default, and a language with no such property gives
            // a null PropertyInfo, making the GetValue call throw; a property holding null yields
            // an empty string.
            object obj = caption.GetType().GetProperty("Capt_" + language).GetValue(caption);
            if (obj == null) 
                return string.Empty; 
            else return obj.ToString(); 
        }

        /// <summary>
        /// Takes code before family and returns the first caption matching both, or null when none
        /// does, in which case InitialiseUserInterface leaves the control unchanged.
        /// </summary>
        private static CaptionVM ReturnCustomCaption(List<CaptionVM> captionList, string code, string family)
        {
            return captionList.Where(ro => ro.Family == family && ro.Code == code).FirstOrDefault();
        }
    }
}
