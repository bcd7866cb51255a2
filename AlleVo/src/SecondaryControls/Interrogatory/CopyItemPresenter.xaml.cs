/*
 * Shows one earlier interrogatory line, with its header title and comment, framed in the colour
 * its header holds by position in the agency's header list, and lets the user clone it into the
 * current appointment. The constructor looks the header up by ID, and Loaded fills the texts and
 * picks the colour. One button shows the brdOpenClose panel; cloning stores the copy, hides that
 * panel again and raises NeedsRefresh so the owner can reload.
 */
using P7DataCenter;
using P7DataCenter.Helpers;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo.SecondaryControls.Interrogatory
{
    /// <summary>
    /// Interaction logic for CopyItemPresenter.xaml
    /// </summary>
    public partial class CopyItemPresenter : UserControl
    {
        #region Properties
        public InterrogatoryHeader CurrentHeader { get; set; }
        public P7DataCenter.Interrogatory CurrentInterrogatory { get; set; }
        #endregion

        #region Constructor
        public CopyItemPresenter(P7DataCenter.Interrogatory inter)
        {
            InitializeComponent();
            CurrentInterrogatory = inter;
            // Loaded reads this header's text and ID, so the lookup must find it.
            CurrentHeader= PodosatDataProvider.GetInterrogatoryHeaderByID(CurrentInterrogatory.Inter_HeaderID);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            brdOpenClose.Visibility = Visibility.Hidden;
        }

        private void btnClone_Click(object sender, RoutedEventArgs e)
        {
            PodosatDataProvider.CloneInterrogatoryLine(CurrentInterrogatory, Tools.CurrentAppointment.Appo_ID, Tools.CurrentPrat.Prac_ID);
            // Null event args are fine because btnClose_Click does not read them.
            btnClose_Click(btnClose, null);
            // Raised after the clone is stored, so a listener that reloads sees the new line.
            if (NeedsRefresh != null) NeedsRefresh(this);
        }

        private void btnOpenClose_Click(object sender, RoutedEventArgs e)
        {
            brdOpenClose.Visibility = Visibility.Visible;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbHeader.Text = CurrentHeader.Inhe_Text.ToUpper();
            tbDisplay.Text = CurrentInterrogatory.Inter_Comment;
            var headers = PodosatDataProvider.GetInterrogatoryHeaders(Tools.CurrentPrat.Prac_AgencyID);
            // First throws if the header is missing from the agency's list.
            var header = headers.First(ro => ro.Inhe_ID == CurrentHeader.Inhe_ID);
            string selectedColor = "DodgerBlue";
            // The colour follows the header's position: the header at index 2 takes
            // StaticColors[2], while a header at or beyond the colour count keeps DodgerBlue.
            if (headers.IndexOf(header) < Tools.StaticColors.Count)
            {
                selectedColor = Tools.StaticColors[headers.IndexOf(header)];
            }
            brdBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(selectedColor));
        }
        #endregion

        #region Events
        public delegate void NeedsRefreshEventHandler(object sender);
        public event NeedsRefreshEventHandler NeedsRefresh;
        #endregion
    }
}
