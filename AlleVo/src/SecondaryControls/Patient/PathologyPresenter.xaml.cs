/*
 * Shows one pathology as a coloured tag, with an editor for its name and colour that opens below
 * it. Loaded copies the stored name and RGB into the text and the colour picker, and only then
 * subscribes to colour changes. Colour edits go straight into CurrentPathology, and collapsing the
 * editor writes the record through PodosatDataProvider.UpdatePathology. The On flag decides
 * whether the border and name use the picked colour or Tools.BorderInactiveBrush. The parent must
 * be a WrapPanel, since opening, closing and deleting change its height or its children.
 */
using System;
using P7DataCenter;
using System.Windows;
using PodosatLogManager;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Patient
{
    public partial class PathologyPresenter : UserControl
    {
        /// <summary>
        /// Backing field for On. It starts false, so a new editable tag is drawn with the inactive
        /// brush until it is clicked.
        /// </summary>
        private bool _on;
        /// <summary>
        /// The setter keeps the record and the shown text in step. The getter reads the record, so
        /// it needs CurrentPathology to be set.
        /// </summary>
        public string PathologyName
        {
            get
            {
                return CurrentPathology.Path_Name;
            }
            set
            {
                CurrentPathology.Path_Name = value;
                tbPathology.Text = value;
            }
        }
        /// <summary>
        /// Only repaints; nothing is saved when On changes. When true it builds a new brush from
        /// the picker's current colour.
        /// </summary>
        public bool On
        {
            get { return _on; }
            set
            {
                _on = value;
                if (_on)
                {
                    brdBorder.BorderBrush = new SolidColorBrush(cpColor.SelectedColor);
                    tbPathology.Foreground = new SolidColorBrush(cpColor.SelectedColor);
                }
                else
                {
                    brdBorder.BorderBrush = Tools.BorderInactiveBrush;
                    tbPathology.Foreground = Tools.BorderInactiveBrush;
                }
            }
        }
        public Pathology CurrentPathology { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// A null pathology is accepted. Loaded then opens the control at full height with the name
        /// box visible, as a new entry.
        /// </summary>
        public PathologyPresenter(Pathology _pathology, bool readOnly = false)
        {
            this.CurrentPathology = _pathology;
            this.InitializeComponent();
            this.ReadOnly = readOnly;

            // Read-only tags get a coloured border at once because they cannot be toggled on by
            // clicking; Loaded gives it the stored colour.
            if (readOnly)
            {
                brdBorder.BorderBrush = new SolidColorBrush(cpColor.SelectedColor);
            }
        }

        /// <summary>
        /// Height serves as the open or closed flag: exactly 40 means closed, and any other value
        /// takes the collapse-and-save branch. The parent WrapPanel grows by 250 on open and
        /// shrinks by 250 on close, so a full open-close cycle leaves it at its first height.
        /// </summary>
        private void brdColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.ReadOnly) return;

            if (this.Height == 40)
            {
                this.Height = 224;
                brdOpenClose.Visibility = Visibility.Visible;
                txtName.Visibility = Visibility.Visible;
                txtName.Text = CurrentPathology.Path_Name;
                ((WrapPanel)this.Parent).Height = ((WrapPanel)this.Parent).Height + 250;
            }
            else
            {
                this.Height = 40;
                // Changes (name and colour) are saved only when the panel is collapsed again.
                PathologyName = txtName.Text;
                // The whole record is sent, including the RGB values written by the colour
                // handler, stamped with the current practitioner's ID.
                PodosatDataProvider.UpdatePathology(CurrentPathology, Tools.CurrentPrat.Prac_ID);
                brdOpenClose.Visibility = Visibility.Collapsed;
                txtName.Visibility = Visibility.Collapsed;
                ((WrapPanel)this.Parent).Height = ((WrapPanel)this.Parent).Height - 250;
            }
        }

        /// <summary>
        /// Copies only R, G and B into the record, so alpha is not kept. The value reaches the
        /// database on the next collapse.
        /// </summary>
        private void cpColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            CurrentPathology.Path_R = cpColor.SelectedColor.R;
            CurrentPathology.Path_G = cpColor.SelectedColor.G;
            CurrentPathology.Path_B = cpColor.SelectedColor.B;

            // The chained assignment gives the text and the border the same brush instance.
            if (On) tbPathology.Foreground = brdBorder.BorderBrush = new SolidColorBrush(cpColor.SelectedColor);
        }

        private void tbPathology_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.ReadOnly) return;

            if (On)
            {
                On = false;
                brdBorder.BorderBrush = Tools.BorderInactiveBrush;
            }
            else
            {
                On = true;
                brdBorder.BorderBrush = new SolidColorBrush(cpColor.SelectedColor);
            }
        }

        /// <summary>
        /// DeletePathology returns the string "success" or a message, and any message is shown to
        /// the user. Only on success does the tag leave its WrapPanel, which shrinks by the same
        /// 250 that opening adds.
        /// </summary>
        private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                CurrentPathology.Path_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                CurrentPathology.Path_UpdatedDate = DateTime.Now;
                string result = PodosatDataProvider.DeletePathology(CurrentPathology, Tools.CurrentLanguage);
                if (result == "success")
                {
                    ((WrapPanel)this.Parent).Height = ((WrapPanel)this.Parent).Height - 250;
                    ((WrapPanel)this.Parent).Children.Remove(this);
                }
                else
                {
                    LogManager.TorravexMessageBox(result, "Podosat 7", true);
                }
            }

        }

        /// <summary>
        /// Failures here, such as a null Path_R, Path_G or Path_B read through .Value, are logged
        /// by ParseError instead of being thrown.
        /// </summary>
        private void ucPath_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurrentPathology != null)
                {
                    tbPathology.Text = CurrentPathology.Path_Name;
                    // Alpha is fixed at 255, so the stored colour is always shown fully opaque.
                    cpColor.SelectedColor = new Color
                    {
                        A = 255,
                        R = CurrentPathology.Path_R.Value,
                        G = CurrentPathology.Path_G.Value,
                        B = CurrentPathology.Path_B.Value
                    };

                    if (On) tbPathology.Foreground = brdBorder.BorderBrush = new SolidColorBrush(cpColor.SelectedColor);
                    else if (ReadOnly) brdBorder.BorderBrush = new SolidColorBrush(cpColor.SelectedColor);
                }
                else
                {
                    this.Height = 224;
                    txtName.Visibility = Visibility.Visible;
                }

                // The handler is attached only after the stored colour is in the picker, so that
                // first assignment is not handled by this subscription.
                cpColor.SelectedColorChanged += cpColor_SelectedColorChanged;
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "PathologyPresenterLoaded", true);
            }
        }
    }
}
