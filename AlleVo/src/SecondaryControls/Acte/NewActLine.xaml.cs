/*
 * Provides an editable row for entering a new act with a description and a price. Saving checks
 * that the description is not empty, then builds an Acte stamped with the current practitioner and
 * time, stores it through PodosatDataProvider and raises Validated. Cancelling removes the row
 * from its parent panel without storing anything.
 */
using P7DataCenter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Acte
{
    /// <summary>
    /// Logique d'interaction pour NewActLine.xaml
    /// </summary>
    public partial class NewActLine : UserControl
    {
        public delegate void ValidatedEventHandler(object sender);
        /// <summary>
        /// Raised only after the act has been inserted; the sender is this row.
        /// </summary>
        public event ValidatedEventHandler Validated;

        public NewActLine()
        {
            InitializeComponent();
        }

        private void imgCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (this.Parent as Panel).Children.Remove(this);
        }

        private void imgSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Resets the highlight first, so a border flagged by an earlier empty save is cleared
            // before this one is checked.
            brdTextbox.BorderBrush = Tools.BorderInactiveBrush;

            if(txtDisplay.Text.Length > 0)
            {
                // An empty price field is stored as 0 rather than left null.
                if (!rnuPrice.Value.HasValue) rnuPrice.Value = 0;

                P7DataCenter.Acte newAct = new P7DataCenter.Acte();
                newAct.Acte_CreatedBy = Tools.CurrentPrat.Prac_ID;
                newAct.Acte_CreatedDate = DateTime.Now;
                newAct.Acte_Description = txtDisplay.Text;
                newAct.Acte_TTC = Convert.ToDecimal(rnuPrice.Value);

                PodosatDataProvider.InsertActe(newAct);

                if (Validated != null)
                {
                    Validated(this);
                }
            }
            else
                brdTextbox.BorderBrush = Tools.BorderActiveBrush;
        }
    }
}
