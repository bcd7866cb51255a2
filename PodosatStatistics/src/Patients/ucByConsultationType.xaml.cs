/*
 * Charts consultation counts per reason, taken from PodosatDataProvider.ReturnByMotif, as a pie or
 * a bar chart in rcChart, with a legend built by hand in spLegend. Loaded hides the chart's own
 * legend, copies its palette into SolidBrushes, then draws the pie. The two buttons switch between
 * FillPie and FillBars. Each fill clears the series mappings, installs a new series definition,
 * refetches the data in the current language and rebuilds the legend. Both fill methods index
 * SolidBrushes, so they can only run after Loaded has set it.
 */
using P7DataCenter;
using AlleVo.SecondaryControls.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlleVo;
using Telerik.Windows.Controls.Charting;
using System.Windows.Media;
using System.Windows.Media.Effects;
using P7DataCenter.Models;

namespace PodosatStatistics.Patients
{
    /// <summary>
    /// Interaction logic for ucByConsultationType.xaml
    /// </summary>
    public partial class ucByConsultationType : UserControl
    {
        /// <summary>
        /// Holds the chart's palette brushes, copied once on load, so that legend swatches use the
        /// same colours as the chart. The field is null until Loaded runs.
        /// </summary>
        List<Brush> SolidBrushes = null;

        public ucByConsultationType()
        {
            this.InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(this.LayoutRoot, "ucByConsultationType");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The chart's built-in legend stays hidden because spLegend takes its place.
            this.rcChart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;
            SolidBrushes = this.rcChart.DefaultView.ChartArea.PaletteBrushes.ToList();

            FillPie();
        }

        private void btnPieChart_Click(object sender)
        {
            FillPie();
            BrdLegend.Visibility = System.Windows.Visibility.Visible;
            // The 400-unit right margin leaves room for the side legend in pie mode. Bar mode sets
            // it back to 0 and hides the legend, since the bars carry their own category labels.
            this.brdChart.Margin = new Thickness(0, -1, 400, -1);
        }

        private void btnBarChart_Click(object sender)
        {
            FillBars();

            BrdLegend.Visibility = System.Windows.Visibility.Collapsed;
            this.brdChart.Margin = new Thickness(0, -1, 0, -1);
        }

        private void FillBars()
        {
            this.rcChart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;
            // Clearing first leaves only the new mapping, so repeated clicks do not stack
            // duplicate series on the chart.
            this.rcChart.SeriesMappings.Clear();

            BarSeriesDefinition barSeriesDefinition = new BarSeriesDefinition();
            SeriesMapping seriesMapping = new SeriesMapping();
            // Text becomes the bar category and Value becomes both the bar height and the bubble
            // size. LabelText feeds the legend label.
            seriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            seriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            seriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.BubbleSize));
            seriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XValue));
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.LegendLabel));
            seriesMapping.LegendLabel = "Motifs";
            this.rcChart.SeriesMappings.Add(seriesMapping);
            barSeriesDefinition.ShowItemLabels = true;
            barSeriesDefinition.ShowItemToolTips = true;


            this.rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            this.rcChart.DefaultSeriesDefinition.LegendDisplayMode = Telerik.Windows.Controls.Charting.LegendDisplayMode.SeriesLabel;

            // The mapping has no series definition of its own, so replacing the default definition
            // is what turns the chart into bars.
            this.rcChart.DefaultSeriesDefinition = barSeriesDefinition;

            this.rcChart.DefaultView.ChartArea.EnableAnimations = true;

            this.rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            this.rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            // Data is fetched again on every switch, using the current UI language.
            List<ChartObject> motifs = P7DataCenter.PodosatDataProvider.ReturnByMotif(Tools.CurrentLanguage);
            this.rcChart.ItemsSource = motifs;

            spLegend.Children.Clear();

            // The legend is rebuilt from the same collection given to the chart, so entry order
            // follows data-point order. The palette index is the item position round the palette
            // (ChartObject keeps reference equality, so IndexOf finds each item's own position).
            foreach (var motif in motifs)
            {
                // The brush index wraps around the palette. With 10 brushes, the item at position
                // 11 gets brush 1. If a palette brush is not a SolidColorBrush, the "as" cast
                // passes null.
                LegendPresenter lp = new LegendPresenter(SolidBrushes[motifs.IndexOf(motif) % SolidBrushes.Count] as SolidColorBrush, motif.LabelText);
                spLegend.Children.Add(lp);
            }

        }

        /// <summary>
        /// Builds the same data and legend as FillBars but with a pie definition. The chart legend
        /// is not collapsed here, because Loaded has already done that.
        /// </summary>
        private void FillPie()
        {

            this.rcChart.SeriesMappings.Clear();

            Telerik.Windows.Controls.Charting.RadialLabelSettings labelSettings = new Telerik.Windows.Controls.Charting.RadialLabelSettings();
            // Spider mode with connectors, at a distance of 15, draws the slice labels outside the
            // pie and links each one to its slice with a line.
            labelSettings.SpiderModeEnabled = true;
            labelSettings.ShowConnectors = true;
            labelSettings.Distance = 15;

            Telerik.Windows.Controls.Charting.PieSeriesDefinition pieSeriesDefinition = new Telerik.Windows.Controls.Charting.PieSeriesDefinition();
            pieSeriesDefinition.LabelSettings = labelSettings;
            SeriesMapping seriesMapping = new SeriesMapping();
            seriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            seriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            // In the pie, bubble size and XValue are mapped to LabelText rather than to Text and
            // Value as in the bars. The x-axis "#LABEL" format set below shows each point's label.
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.BubbleSize));
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.XValue));
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.LegendLabel));
            seriesMapping.LegendLabel = "Motifs";
            this.rcChart.SeriesMappings.Add(seriesMapping);

            pieSeriesDefinition.ShowItemLabels = true;
            pieSeriesDefinition.ShowItemToolTips = true;


            this.rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            this.rcChart.DefaultSeriesDefinition.LegendDisplayMode = Telerik.Windows.Controls.Charting.LegendDisplayMode.SeriesLabel;

            this.rcChart.DefaultSeriesDefinition = pieSeriesDefinition;

            this.rcChart.DefaultView.ChartArea.EnableAnimations = true;

            this.rcChart.DefaultView.ChartArea.AxisX.DefaultLabelFormat = "#LABEL";
            this.rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            this.rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            List<ChartObject> motifs = P7DataCenter.PodosatDataProvider.ReturnByMotif(Tools.CurrentLanguage);
            this.rcChart.ItemsSource = motifs;

            spLegend.Children.Clear();
            foreach (var motif in motifs)
            {
                // This uses the same position rule as the bar legend, so a reason keeps its colour
                // in both chart types.
                LegendPresenter lp = new LegendPresenter(SolidBrushes[motifs.IndexOf(motif) % SolidBrushes.Count] as SolidColorBrush, motif.LabelText);
                spLegend.Children.Add(lp);
            }
        }

    }
}
