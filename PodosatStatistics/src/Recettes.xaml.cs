/*
 * Shows receipt statistics either as a grid list or as a pie or horizontal bar chart, filtered by
 * practitioner, payment mode and an optional date range. On load it builds one check box per
 * practitioner and one per payment mode. Every filter or view change then calls FillDatas, which
 * picks the renderer from whichever view button is on. Each renderer rebuilds the practitioner and
 * payment-mode code lists from the Tag values of the checked boxes and passes them, with the two
 * picker dates, to PodosatDataProvider. The click handlers keep the "all" box of each group
 * consistent with its individual boxes.
 */
using AlleVo;
using AlleVo.SecondaryControls.Statistics;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using P7DataCenter.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls.Charting;

namespace PodosatStatistics
{
    public partial class Recettes : UserControl
    {
        public Recettes()
        {
            InitializeComponent();
            // Runs after InitializeComponent because LayoutRoot exists only once the XAML tree is
            // built; "Recettes" is the key handed to the language helper.
            MultiLanguageHelper.InitialiseUserInterface(LayoutRoot, "Recettes");
        }

        #region Buttons
        /// <summary>
        /// The grid is made visible before the refresh, and FillDatas then routes to FillListe
        /// because btnListe is on.
        /// </summary>
        private void btnListe_Click(object sender)
        {
            grdRecettes.Visibility = Visibility.Visible;
            FillDatas();
        }
        private void btnPieChart_Click(object sender)
        {
            // Both chart buttons only hide the grid; FillDatas decides which chart is drawn from
            // btnBarChart.On, with the pie as fallback.
            grdRecettes.Visibility = Visibility.Collapsed;
            FillDatas();
        }
        private void btnBarChart_Click(object sender)
        {
            grdRecettes.Visibility = Visibility.Collapsed;
            FillDatas();
        }
        /// <summary>
        /// Ticking any single mode clears "all", and clearing the last ticked mode turns "all" back
        /// on. For example, with modes A and B ticked, unticking B leaves A ticked so "all" stays
        /// off; unticking A then leaves none, so chkAllPayments is set.
        /// </summary>
        private void ChkPaymentMode_Click(object sender)
        {
            if ((sender as PodosatCheckBox).Checked)
            {
                chkAllPayments.Checked = false;
            }
            else
            {
                bool atleastone = false;
                // The foreach casts every child of spModes to PodosatCheckBox; only
                // UserControl_Loaded adds children, and any other element type would throw
                // InvalidCastException here.
                foreach (PodosatCheckBox chk in spModes.Children)
                {
                    if (chk.Checked)
                    {
                        atleastone = true;
                        break;
                    }
                }
                if (!atleastone)
                    chkAllPayments.Checked = true;
            }
            FillDatas();
        }
        /// <summary>
        /// Applies the same rule as ChkPaymentMode_Click to the practitioner boxes and
        /// chkAllPractitioners.
        /// </summary>
        private void ChkPrac_Click(object sender)
        {
            if ((sender as PodosatCheckBox).Checked)
            {
                chkAllPractitioners.Checked = false;
            }
            else
            {
                bool atleastone = false;
                foreach (PodosatCheckBox chk in spPractitioner.Children)
                {
                    if (chk.Checked)
                    {
                        atleastone = true;
                        break;
                    }
                }
                if (!atleastone)
                    chkAllPractitioners.Checked = true;
            }
            FillDatas();

        }
        /// <summary>
        /// Reads the state after the click: if the all box is now unchecked, every practitioner box
        /// is ticked; otherwise every one is cleared.
        /// </summary>
        private void chkAllPractitioners_Click(object sender)
        {
            if (!chkAllPractitioners.Checked)
            {
                foreach (PodosatCheckBox chk in spPractitioner.Children)
                {
                    chk.Checked = true;
                }
            }
            else
            {
                foreach (PodosatCheckBox chk in spPractitioner.Children)
                {
                    chk.Checked = false;
                }
            }
            FillDatas();
        }
        private void rbDeactivateDates_Click(object sender)
        {
            // The handlers are detached while both dates are cleared, so neither assignment
            // triggers its own refresh; a single FillDatas runs with both dates null, and the
            // handlers are reattached afterwards.
            dtStart.SelectedDateChanged -= dtStart_SelectedDateChanged;
            dtEnd.SelectedDateChanged -= dtEnd_SelectedDateChanged;

            dtEnd.SelectedDate = null;
            dtStart.SelectedDate = null;
            dtEnd.IsEnabled = false;
            dtStart.IsEnabled = false;
            FillDatas();
            dtStart.SelectedDateChanged += dtStart_SelectedDateChanged;
            dtEnd.SelectedDateChanged += dtEnd_SelectedDateChanged;
        }
        /// <summary>
        /// Only re-enables the pickers; no refresh happens until a date is selected and a
        /// SelectedDateChanged handler fires.
        /// </summary>
        private void rbActivateDates_Click(object sender)
        {
            dtEnd.IsEnabled = true;
            dtStart.IsEnabled = true;
        }
        private void dtStart_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            FillDatas();
        }
        private void dtEnd_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            FillDatas();
        }
        #endregion

        #region Win Controls
        /// <summary>
        /// Fill Practitionrs and Payment modes
        /// Fill DATAs
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Practitioners are loaded for the agency of the current practitioner, in the current
            // language.
            List<CustomItem> practitioners = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            // The first practitioner entry is dropped before the boxes are built. This assumes the
            // list has at least one item; an empty list would throw on practitioners[0].
            practitioners.Remove(practitioners[0]);
            foreach (var item in practitioners)
            {
                // The display text goes into Uid and the identifier into Tag; the Fill methods
                // send Tag.ToString() as the filter value.
                PodosatCheckBox chk = new PodosatCheckBox()
                {
                    Uid = item.Display,
                    Tag = item.Value,
                };
                chk.Click += ChkPrac_Click;
                spPractitioner.Children.Add(chk);
            }

            // Payment modes come from the "Acde_PaymentMode" caption family, and each Code becomes
            // a box's Tag.
            List<CaptionVM> paymentModes = PodosatDataProvider.GetCaptionsByFamily(Tools.CurrentLanguage, "Acde_PaymentMode");
            foreach (var item in paymentModes)
            {
                PodosatCheckBox chk = new PodosatCheckBox()
                {
                    Uid = item.Display,
                    Tag = item.Code,
                };
                chk.Click += ChkPaymentMode_Click;
                spModes.Children.Add(chk);
            }
            // The first data load runs only after both groups of boxes exist, since every Fill
            // method reads them.
            FillDatas();
        }
        /// <summary>
        /// Mirrors chkAllPractitioners_Click for the payment-mode boxes.
        /// </summary>
        private void chkAllPayments_Click(object sender)
        {
            if (!chkAllPayments.Checked)
            {
                foreach (PodosatCheckBox chk in spModes.Children)
                {
                    chk.Checked = true;
                }
            }
            else
            {
                foreach (PodosatCheckBox chk in spModes.Children)
                {
                    chk.Checked = false;
                }
            }
            FillDatas();
        }
        #endregion

        #region Datas Manage
        private void FillDatas()
        {
            // btnListe takes precedence over btnBarChart if both report On; when neither is on,
            // the pie chart is drawn.
            if (btnListe.On)
            {
                FillListe();
            }
            else if (btnBarChart.On)
            {
                FillBars();
            }
            else
            {
                FillPie();
            }
        }
        private void FillPie()
        {
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Visible;
            // Mappings are cleared before the single new mapping is added, so repeated refreshes
            // do not stack series on rcChart.
            rcChart.SeriesMappings.Clear();

            RadialLabelSettings lblSettings = new RadialLabelSettings();
            lblSettings.Distance = 15;
            lblSettings.LabelOffset = 0.5;

            PieSeriesDefinition seriesDefinition = new PieSeriesDefinition();
            seriesDefinition.LabelSettings = lblSettings;

            // Each ItemMapping binds a ChartObject property by name: Text gives the slice
            // category, Value its size, and LabelText feeds the BubbleSize, XValue and LegendLabel
            // members.
            SeriesMapping PieSeriesMapping = new SeriesMapping();

            //First item mapping
            PieSeriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            PieSeriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            PieSeriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.BubbleSize));
            PieSeriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.XValue));
            PieSeriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.LegendLabel));

            PieSeriesMapping.LegendLabel = "Motifs";
            rcChart.SeriesMappings.Add(PieSeriesMapping);

            seriesDefinition.ShowItemLabels = true;
            seriesDefinition.ShowItemToolTips = true;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            rcChart.DefaultSeriesDefinition.LegendDisplayMode = LegendDisplayMode.SeriesLabel;
            rcChart.DefaultSeriesDefinition = seriesDefinition;
            rcChart.DefaultView.ChartArea.EnableAnimations = true;
            rcChart.DefaultView.ChartArea.AxisX.DefaultLabelFormat = "#LABEL";
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            // When the "all" box is checked this list stays empty; otherwise it holds the Tag of
            // each ticked practitioner. PayModesPicked below follows the same rule.
            List<string> PracPicked = new List<string>();
            if (!chkAllPractitioners.Checked)
            {
                foreach (PodosatCheckBox chk in spPractitioner.Children)
                {
                    if (chk.Checked)
                        PracPicked.Add(chk.Tag.ToString());
                }
            }
            List<string> PayModesPicked = new List<string>();
            if (!chkAllPayments.Checked)
            {
                foreach (PodosatCheckBox chk in spModes.Children)
                {
                    if (chk.Checked)
                        PayModesPicked.Add(chk.Tag.ToString());
                }
            }
            // dtStart and dtEnd may be null, as after rbDeactivateDates_Click, and are passed on
            // unchanged.
            List<ChartObject> receipts = PodosatDataProvider.ReturnRecetteStat(Tools.CurrentLanguage, dtStart.SelectedDate, dtEnd.SelectedDate, PracPicked, PayModesPicked);
            rcChart.ItemsSource = receipts;
        }
        private void FillBars()
        {
            // The bar view hides the legend; FillPie shows it again.
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;
            rcChart.SeriesMappings.Clear();

            HorizontalBarSeriesDefinition seriesDefinition = new HorizontalBarSeriesDefinition();

            SeriesMapping BarSeriesMapping = new SeriesMapping();
            // Unlike the pie, Value also drives BubbleSize and Text drives XValue, so LabelText
            // supplies only the legend label.
            BarSeriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            BarSeriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            BarSeriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.BubbleSize));
            BarSeriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XValue));
            BarSeriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.LegendLabel));
            rcChart.SeriesMappings.Add(BarSeriesMapping);

            seriesDefinition.ShowItemLabels = true;
            seriesDefinition.ShowItemToolTips = true;

            rcChart.DefaultSeriesDefinition.LegendDisplayMode = LegendDisplayMode.SeriesLabel;
            rcChart.DefaultSeriesDefinition = seriesDefinition;
            rcChart.DefaultView.ChartArea.EnableAnimations = true;
            // The bar view hides the Y-axis grid lines, and FillPie makes them visible again.
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Collapsed;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            // The filter lists are built exactly as in FillPie.
            List<string> PracPicked = new List<string>();
            if (!chkAllPractitioners.Checked)
            {
                foreach (PodosatCheckBox chk in spPractitioner.Children)
                {
                    if (chk.Checked)
                        PracPicked.Add(chk.Tag.ToString());
                }
            }
            List<string> PayModesPicked = new List<string>();
            if (!chkAllPayments.Checked)
            {
                foreach (PodosatCheckBox chk in spModes.Children)
                {
                    if (chk.Checked)
                        PayModesPicked.Add(chk.Tag.ToString());
                }
            }
            List<ChartObject> receipts = PodosatDataProvider.ReturnRecetteStat(Tools.CurrentLanguage, dtStart.SelectedDate, dtEnd.SelectedDate, PracPicked, PayModesPicked);
            rcChart.ItemsSource = receipts;
        }
        /// <summary>
        /// The list view leaves rcChart untouched. It calls ReturnRecetteList instead of
        /// ReturnRecetteStat with the same filter rules and binds the rows to grdRecettes.
        /// </summary>
        private void FillListe()
        {
            List<string> PracPicked = new List<string>();
            if (!chkAllPractitioners.Checked)
            {
                foreach (PodosatCheckBox chk in spPractitioner.Children)
                {
                    if (chk.Checked)
                        PracPicked.Add(chk.Tag.ToString());
                }
            }
            List<string> PayModesPicked = new List<string>();
            if (!chkAllPayments.Checked)
            {
                foreach (PodosatCheckBox chk in spModes.Children)
                {
                    if (chk.Checked)
                        PayModesPicked.Add(chk.Tag.ToString());
                }
            }
            var receipts = PodosatDataProvider.ReturnRecetteList(Tools.CurrentLanguage, dtStart.SelectedDate, dtEnd.SelectedDate, PracPicked, PayModesPicked);
            grdRecettes.ItemsSource = receipts;

        }
        #endregion

        private void grdRecettes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
