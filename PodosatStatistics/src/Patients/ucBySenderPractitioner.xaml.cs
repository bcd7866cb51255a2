/*
 * Draws patient counts per sending prescriber as a pie or a bar chart from the ChartObject rows of
 * PodosatDataProvider.ReturnBySender. Loaded hides the chart's own legend, copies its palette and
 * draws the pie. The two buttons redraw in either form and show or hide the side legend. Fill
 * rebuilds mapping, definition, data and side legend on every call, and indexes SolidBrushes, so
 * it needs Loaded to have run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using P7DataCenter;
using P7DataCenter.Models;
using AlleVo;
using AlleVo.SecondaryControls.Statistics;
using Telerik.Windows.Controls.Charting;

namespace PodosatStatistics.Patients
{
    /// <summary>
    /// Patients by the prescriber who sent them (the nine first, then "others"): a pie with the
    /// side legend, or bars.
    /// </summary>
    public partial class ucBySenderPractitioner : UserControl
    {
        /// <summary>
        /// Palette brushes copied from the chart on load; legend swatch i uses brush i, as slice i.
        /// </summary>
        List<Brush> SolidBrushes = null;

        public ucBySenderPractitioner()
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(this.LayoutRoot, "ucBySenderPractitioner");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The built-in legend stays hidden because spLegend shows the names beside the pie
            // instead.
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Hidden;
            SolidBrushes = rcChart.DefaultView.ChartArea.PaletteBrushes.ToList();
            Fill(true);
        }

        private void btnPieChart_Click(object sender)
        {
            Fill(true);
            BrdLegend.Visibility = Visibility.Visible;
            // The right margin of 400 leaves room for the side legend. The bar view sets it back
            // to 0.
            brdChart.Margin = new Thickness(0, -1, 400, -1);
        }

        private void btnBarChart_Click(object sender)
        {
            Fill(false);
            BrdLegend.Visibility = Visibility.Hidden;
            brdChart.Margin = new Thickness(0, -1, 0, -1);
        }

        /// <summary>
        /// Pie: slices labelled with LabelText ("name - count"). Bars: the count on each bar, the
        /// name on the axis.
        /// </summary>
        private void Fill(bool pie)
        {
            // Cleared first so that switching views replaces the single series instead of adding a
            // second one.
            rcChart.SeriesMappings.Clear();
            SeriesMapping sm = new SeriesMapping();
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            // Pie slices carry the LabelText, while bars carry their count, with the name on the
            // axis.
            sm.ItemMappings.Add(new ItemMapping(pie ? "LabelText" : "Value", DataPointMember.LabelText));
            sm.ItemMappings.Add(new ItemMapping(pie ? "LabelText" : "Text", DataPointMember.XLabel));
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.ToolTip));
            rcChart.SeriesMappings.Add(sm);

            // The spider mode with connectors keeps pie labels outside the slices, at distance 15.
            SeriesDefinition sd = pie
                ? new PieSeriesDefinition { LabelSettings = new RadialLabelSettings { SpiderModeEnabled = true, ShowConnectors = true, Distance = 15 } }
                : (SeriesDefinition)new BarSeriesDefinition();
            sd.ShowItemLabels = true;
            sd.ShowItemToolTips = true;
            sd.LegendDisplayMode = LegendDisplayMode.DataPointLabel;
            rcChart.DefaultSeriesDefinition = sd;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;

            // The data is queried again on each switch between pie and bars.
            List<ChartObject> senders = PodosatDataProvider.ReturnBySender(Tools.CurrentLanguage);
            rcChart.ItemsSource = senders;
            spLegend.Children.Clear();
            // Colors wrap with the modulo. With 8 palette brushes, row 9 reuses brush 1, matching
            // the chart.
            for (int i = 0; i < senders.Count; i++)
                spLegend.Children.Add(new LegendPresenter(SolidBrushes[i % SolidBrushes.Count] as SolidColorBrush, senders[i].LabelText));
        }
    }
}
