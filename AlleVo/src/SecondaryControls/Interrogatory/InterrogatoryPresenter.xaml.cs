/*
 * Displays one interrogatory of an appointment with its header title, a border colored by the
 * header's position, and a comment that can be edited or deleted. Two visual modes share the
 * comment: a read-only text block and an editable text box, swapped by the open and close buttons.
 * Saving writes the comment back through the data provider and returns to read mode. Deleting asks
 * for confirmation before removing the record and this control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using P7DataCenter;
using PodosatLogManager;

namespace AlleVo.SecondaryControls.Interrogatory
{
    public partial class InterrogatoryPresenter : UserControl
    {
        public InterrogatoryHeader CurrentHeader { get; set; }
        public P7DataCenter.Interrogatory CurrentInterrogatory { get; set; }
        public bool Open { get; set; } = false;

        public InterrogatoryPresenter(P7DataCenter.Interrogatory inter)
        {
            InitializeComponent();
            CurrentInterrogatory = inter;
            CurrentHeader = PodosatDataProvider.GetInterrogatoryHeaderByID(CurrentInterrogatory.Inter_HeaderID);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbHeader.Text = CurrentHeader.Inhe_Text.ToUpper();
            tbDisplay.Text = CurrentInterrogatory.Inter_Comment;
            txtComment.Text = CurrentInterrogatory.Inter_Comment;

            // The border color is chosen by the header's position in the agency's header list.
            // With five static colors, index 3 uses StaticColors[3] and index 7 falls back to
            // DodgerBlue.
            List<InterrogatoryHeader> headers = PodosatDataProvider.GetInterrogatoryHeaders(Tools.CurrentPrat.Prac_AgencyID);
            InterrogatoryHeader header = headers.First(ro => ro.Inhe_ID == CurrentHeader.Inhe_ID);

            string color = "DodgerBlue";
            if (headers.IndexOf(header) < Tools.StaticColors.Count)
            {
                color = Tools.StaticColors[headers.IndexOf(header)];
            }

            brdBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        }

        private void btnOpenClose_Click(object sender, RoutedEventArgs e)
        {
            brdOpenClose.Visibility = Visibility.Visible;
            btnOpenClose.Visibility = Visibility.Collapsed;
            txtComment.Visibility = Visibility.Visible;
            tbDisplay.Visibility = Visibility.Collapsed;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            brdOpenClose.Visibility = Visibility.Collapsed;
            btnOpenClose.Visibility = Visibility.Visible;
            txtComment.Visibility = Visibility.Collapsed;
            tbDisplay.Visibility = Visibility.Visible;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // An empty comment is ignored, so the box stays open and nothing is saved.
            if (txtComment.Text.Length > 0)
            {
                CurrentInterrogatory.Inter_Comment = txtComment.Text;
                PodosatDataProvider.UpdateInterrogatory(CurrentInterrogatory, Tools.CurrentPrat.Prac_ID);
                tbDisplay.Text = CurrentInterrogatory.Inter_Comment;
                // Reuses the close handler to switch back to read mode; its arguments are not
                // used.
                btnClose_Click(btnClose, null);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                // Only a Yes answer deletes: the record is deleted first, then the control leaves
                // its panel.
                PodosatDataProvider.DeleteInterrogatory(CurrentInterrogatory.Inter_ID);
                (this.Parent as StackPanel).Children.Remove(this);
            }
        }
    }
}
