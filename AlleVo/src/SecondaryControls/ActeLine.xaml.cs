/*
 * One editable line for an Acte record that shows its description and Acte_TTC amount, with an
 * inline editor toggled by the edit, save and cancel images. Saving writes the edited text and
 * price back into CurrentActe and persists it through PodosatDataProvider.UpdateActe. Clicking the
 * line makes it the only active ActeLine in its parent Panel and raises Validated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using P7DataCenter;

namespace AlleVo.SecondaryControls
{

    public partial class ActeLine : UserControl
    {
        private bool _active = false;

        public delegate void ValidatedEventHandler(object sender);
        public event ValidatedEventHandler Validated;

        public P7DataCenter.Acte CurrentActe { get; set; }

        #region Constructor

        public ActeLine(P7DataCenter.Acte _acte)
        {
            InitializeComponent();
            CurrentActe = _acte;

        }

        #endregion

        #region Properties
        /// <summary>
        /// Active lines use the shared active brush; inactive lines get a new opaque brush that
        /// both text blocks share.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                if (value)
                {
                    tbActe.Foreground = Tools.BorderActiveBrush;
                    tbPrice.Foreground = Tools.BorderActiveBrush;
                }
                else
                {
                    tbActe.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 47, 55, 71));
                    tbPrice.Foreground = tbActe.Foreground;
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// The fields are filled here rather than in the constructor, so CurrentActe has to be set
        /// before the line loads. A null Acte_TTC formats as an empty string, which leaves only the
        /// euro suffix, and rnuPrice is not touched.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbActe.Text = CurrentActe.Acte_Description;
            txtDisplay.Text = CurrentActe.Acte_Description;
            tbPrice.Text = string.Format("{0:N2}", CurrentActe.Acte_TTC) + " €";

            if (CurrentActe.Acte_TTC.HasValue)
                rnuPrice.Value = Convert.ToDouble(CurrentActe.Acte_TTC.Value);
        }
        /// <summary>
        /// Only hides the editor; the typed text and price stay in the fields, and CurrentActe is
        /// unchanged.
        /// </summary>
        private void imgCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            grdEdit.Visibility = System.Windows.Visibility.Collapsed;
            imgEdit.Visibility = System.Windows.Visibility.Visible;



        }

        private void imgSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdTextbox.BorderBrush = Tools.BorderInactiveBrush;
            // An empty description is refused: the border is highlighted and the editor stays
            // open.
            if (txtDisplay.Text.Length > 0)
            {
                if (!rnuPrice.Value.HasValue)
                    rnuPrice.Value = 0;
                CurrentActe.Acte_Description = txtDisplay.Text;
                tbActe.Text = txtDisplay.Text;
                // An empty price was replaced by 0 above, so 0 is stored rather than null.
                CurrentActe.Acte_TTC = Convert.ToDecimal(rnuPrice.Value);
                tbPrice.Text = string.Format("{0:N2}", CurrentActe.Acte_TTC) + " €";

                PodosatDataProvider.UpdateActe(CurrentActe);


                imgEdit.Visibility = System.Windows.Visibility.Visible;
                grdEdit.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
                brdTextbox.BorderBrush = Tools.BorderActiveBrush;




        }

        private void imgEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            grdEdit.Visibility = System.Windows.Visibility.Visible;
            imgEdit.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnClick_Click(object sender, RoutedEventArgs e)
        {
            // Deactivates every ActeLine sibling, this one included, before activating this one.
            foreach (var control in (this.Parent as Panel).Children)
            {
                if (control is ActeLine)
                {
                    (control as ActeLine).Active = false;
                }
            }
            this.Active = true;

            if (Validated != null)
                Validated(this);
        }



        #endregion
    }
}
