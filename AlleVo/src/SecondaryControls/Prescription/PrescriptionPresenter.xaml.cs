/*
 * Shows one stored prescription as a card that switches between a read-only view and an edit
 * panel. The header is fetched from the prescription's header ID at construction. On load the card
 * shows the header in capitals, an optional quantity caption and the posology, and takes its
 * border colour from the header's place in the agency's header list. Editing writes the new
 * posology and quantity back through UpdatePrescription. Deleting asks for confirmation, removes
 * the record and drops the card from its StackPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using P7DataCenter;
using PodosatLogManager;

namespace AlleVo.SecondaryControls.Prescription
{
    public partial class PrescriptionPresenter : UserControl
    {
        public PrescriptionHeader CurrentHeader { get; set; }
        public P7DataCenter.Prescriptions CurrentPrescription { get; set; }

        public bool Open { get; set; } = false;
        public PrescriptionPresenter(P7DataCenter.Prescriptions prescription)
        {
            InitializeComponent();
            CurrentPrescription = prescription;
            CurrentHeader = PodosatDataProvider.GetPrescriptionHeaderByID(CurrentPrescription.Pres_HeaderID);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbHeader.Text = CurrentHeader.Prhe_Display.ToUpper();
            if (CurrentPrescription.Prit_Quantity.HasValue)
            {
                // The quantity shows with no decimals and with group separators, so 1200 becomes
                // "1,200" under an English culture. The trailing comma leads into the posology
                // text.
                tbQty.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "quantity") + " " + string.Format("{0:N0}", CurrentPrescription.Prit_Quantity) + ", ";
            }
            else tbQty.Text = "";

            tbDisplay.Text = CurrentPrescription.Prit_Posology;
            txtComment.Text = CurrentPrescription.Prit_Posology;
            nuQuantity.Value = CurrentPrescription.Prit_Quantity;
           
            List<PrescriptionHeader> headers = PodosatDataProvider.GetPrescriptionHeaders(Tools.CurrentPrat.Prac_AgencyID);
            // First throws an InvalidOperationException when the current header is not in the
            // agency's list.
            var header = headers.First(ro => ro.Prhe_ID == CurrentHeader.Prhe_ID);
            string color = "DodgerBlue";
            // The colour follows the header's position: the third header takes StaticColors[2],
            // and any header past the end of StaticColors falls back to DodgerBlue.
            if (headers.IndexOf(header) < Tools.StaticColors.Count)
            {
                color = Tools.StaticColors[headers.IndexOf(header)];
            }
            brdBorder.BorderBrush = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(color)));
        }

        /// <summary>
        /// Opening swaps the view panel for the edit panel, and btnClose_Click reverses each of the
        /// four visibility changes.
        /// </summary>
        private void btnOpenClose_Click(object sender, RoutedEventArgs e)
        {
            brdOpenClose.Visibility = Visibility.Visible;
            btnOpenClose.Visibility = Visibility.Hidden;
            grdEdit.Visibility = Visibility.Visible;
            spView.Visibility = Visibility.Hidden;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            brdOpenClose.Visibility = Visibility.Hidden;
            btnOpenClose.Visibility = Visibility.Visible;
            grdEdit.Visibility = Visibility.Hidden;
            spView.Visibility = Visibility.Visible;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // An empty posology leaves the record and the panel unchanged. A blank quantity is
            // stored as null, which also empties the quantity caption.
            if (txtComment.Text.Length > 0)
            {
                CurrentPrescription.Prit_Posology = txtComment.Text;
                CurrentPrescription.Prit_UpdatedBy = Tools.CurrentPrat.Prac_ID;
                CurrentPrescription.Prit_UpdatedDate = DateTime.Now;
                if (nuQuantity.Value.HasValue)
                {
                    CurrentPrescription.Prit_Quantity = Convert.ToInt32(nuQuantity.Value);
                }
                else
                {
                    CurrentPrescription.Prit_Quantity = null;
                }
                tbDisplay.Text = CurrentPrescription.Prit_Posology;

                P7DataCenter.PodosatDataProvider.UpdatePrescription(CurrentPrescription);
                if (CurrentPrescription.Prit_Quantity.HasValue)
                {
                    tbQty.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "captions", "quantity") + " " + string.Format("{0:N0}", CurrentPrescription.Prit_Quantity) + ", ";
                }
                else tbQty.Text = "";
                // Closing reuses the close handler, which ignores its arguments, so passing a null
                // event argument is enough.
                btnClose_Click(btnClose, null);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                P7DataCenter.PodosatDataProvider.DeletePrescription(CurrentPrescription.Prit_ID);
                (Parent as StackPanel).Children.Remove(this);
            }
        }
    }
}
