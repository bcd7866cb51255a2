/*
 * Shows one ActeDetail as a single line with its quantity, description and total price, and
 * deletes it after the user confirms. The detail is passed to the constructor and read when the
 * control loads and when the delete image is clicked. After the data provider deletes the record,
 * Deleted is raised so the host can drop or refresh the line.
 */
using P7DataCenter;
using PodosatLogManager;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Acte
{
    public partial class ActeDetailLine : UserControl
    {
        ActeDetail CurrentDetail;

        public ActeDetailLine(ActeDetail _currentDetail)
        {
            InitializeComponent();
            CurrentDetail = _currentDetail;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbQuantity.Text = string.Format("{0:N0}", CurrentDetail.Acde_Quantity) + " x";
            tbActe.Text = CurrentDetail.Acde_LineDescription;
            // The total is quantity times the TTC unit price, formatted with N0 (whole number,
            // culture group separators), so 2 x 12.40 shows "25 €".
            tbPrice.Text = string.Format("{0:N0}", CurrentDetail.Acde_Quantity * CurrentDetail.Acde_TTC) + " €";
        }

        public delegate void DeletedEventHandler(object sender);
        public event DeletedEventHandler Deleted;

        private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                PodosatDataProvider.DeleteActeDetail(CurrentDetail.Acde_ID, Tools.CurrentPrat.Prac_ID);
                // Deleted is raised only after DeleteActeDetail returns; if the call throws, the
                // event is not raised.
                if (Deleted != null) Deleted(this);
            }
        }
    }
}
