/*
 * Charts the per-pathology data from PodosatDataProvider.ReturnByPathology, in the current
 * language, as a pie or as bars, with a hand-built legend beside the pie. On load the chart's own
 * legend is hidden, its palette brushes are copied and the pie is drawn. The two buttons redraw
 * through FillPie or FillBars, then show or hide the legend border and resize the chart margin to
 * match. Each fill clears the series mappings, installs a new series definition, maps
 * ChartObject's Text, Value and LabelText onto data point parts, reloads the data and rebuilds
 * spLegend with one coloured entry per item. The copied palette is the state the fills share, so
 * they need Loaded to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using P7DataCenter;
using P7DataCenter.Models;
using AlleVo;
using Telerik.Windows.Controls.Charting;

namespace PodosatStatistics.Patients
{
    /// <summary>
    /// Interaction logic for ucByPathology.xaml
    /// </summary>
    public partial class ucByPathology : UserControl
    {
        /// <summary>
        /// Palette brushes copied from the chart area in UserControl_Loaded; null until then, and
        /// both fill methods index into it to colour the legend entries.
        /// </summary>
        List<Brush> SolidBrushes = null;

        public ucByPathology()
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(this.LayoutRoot, "ucByPathology");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            rcChart.DefaultView.ChartLegend.Visibility
                    = System.Windows.Visibility.Hidden;
            // The palette is copied before the first draw because FillPie reads SolidBrushes.
            SolidBrushes = rcChart.DefaultView.ChartArea.PaletteBrushes.ToList();
            this.FillPie();
        }

        private void btnPieChart_Click(object sender)
        {
            FillPie();
            // Pie mode shows the legend panel and gives the chart border a 400-unit right margin;
            // bar mode below hides the panel and sets that margin to 0.
            BrdLegend.Visibility = Visibility.Visible;
            brdChart.Margin = new Thickness(0, -1, 400, -1);
        }

        private void btnBarChart_Click(object sender)
        {
            FillBars(); 
            BrdLegend.Visibility = Visibility.Hidden;
            brdChart.Margin = new Thickness(0, -1, 0, -1);
        }

        private void FillBars()
        {
            // Only the bar path hides the chart's own legend here; the pie path relies on Loaded
            // having hidden it, so spLegend stands in for it in both modes.
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Hidden;
            rcChart.SeriesMappings.Clear();
            BarSeriesDefinition sd = new BarSeriesDefinition();
            SeriesMapping sm = new SeriesMapping();
            // Bars use Text for the category and axis label, print Value on each bar and keep
            // LabelText for the tooltip.
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.LabelText));
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XLabel));
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.ToolTip));
            sm.LegendLabel = "Motifs"; 

            rcChart.SeriesMappings.Add(sm);
            sd.ShowItemLabels = true;
            sd.ShowItemToolTips = true;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            rcChart.DefaultSeriesDefinition.LegendDisplayMode = LegendDisplayMode.DataPointLabel;
            rcChart.DefaultSeriesDefinition = sd;
            rcChart.DefaultView.ChartArea.EnableAnimations = true;
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            // Data is fetched again on every redraw, so each switch of view reloads it from the
            // provider.
            List<ChartObject> pathologies = PodosatDataProvider.ReturnByPathology(Tools.CurrentLanguage);

            rcChart.ItemsSource = pathologies;
            spLegend.Children.Clear();
            // The brush is picked by the item's index in pathologies, round the palette. IndexOf
            // returns the first match, so equal items share a colour.
            foreach (var pathology in pathologies)
                spLegend.Children.Add(new AlleVo.SecondaryControls.Statistics.LegendPresenter(SolidBrushes[pathologies.IndexOf(pathology) % SolidBrushes.Count] as SolidColorBrush, pathology.LabelText));
        }

        private void FillPie()
        {
            rcChart.SeriesMappings.Clear();
            var rlSettings = new RadialLabelSettings()
            {
                SpiderModeEnabled = true,
                ShowConnectors = true,
                Distance = 15
            };

            var sd = new PieSeriesDefinition
            {
                LabelSettings = rlSettings
            };

            SeriesMapping sm = new SeriesMapping();
            // For slices, Value sets the size and LabelText serves as label, axis label and
            // tooltip.
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.LabelText));
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.XLabel));
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.ToolTip));
            sm.LegendLabel = "Motifs";

            rcChart.SeriesMappings.Add(sm);
            sd.ShowItemLabels = true;
            sd.ShowItemToolTips = true;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            rcChart.DefaultSeriesDefinition.LegendDisplayMode = LegendDisplayMode.DataPointLabel;
            rcChart.DefaultSeriesDefinition = sd;
            rcChart.DefaultView.ChartArea.EnableAnimations = true;
            // Only the pie path sets this; FillBars never resets it, so bars drawn after a pie
            // keep this axis label format.
            rcChart.DefaultView.ChartArea.AxisX.DefaultLabelFormat = "#LABEL";
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            List<ChartObject> pathologies = PodosatDataProvider.ReturnByPathology(Tools.CurrentLanguage);

            rcChart.ItemsSource = pathologies;
            spLegend.Children.Clear();
            // With a palette of 5 brushes, the item at index 6 gets brush 6 % 5 = 1; the palette's
            // count is the divisor, so it must not be empty.
            foreach (var pathology in pathologies)
                spLegend.Children.Add(new AlleVo.SecondaryControls.Statistics.LegendPresenter(SolidBrushes[pathologies.IndexOf(pathology) % SolidBrushes.Count] as SolidColorBrush, pathology.LabelText));
        }
    }
}
