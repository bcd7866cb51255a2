/*
 * Charts the per-region data from PodosatDataProvider.ReturnByRegion, in the current language, as
 * a pie or as bars. Loading hides the chart's built-in legend, copies its palette brushes and
 * draws the pie. The pie and bar buttons call FillPie or FillBars, then toggle the legend border
 * and the chart margin. Each fill rebuilds the series mapping and definition from scratch, rebinds
 * freshly fetched ChartObject items and refills spLegend with one entry per item, coloured from
 * the copied palette. That palette is the state shared by the methods, so drawing depends on
 * Loaded having run.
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
    /// Interaction logic for ucByRegion.xaml
    /// </summary>
    public partial class ucByRegion : UserControl
    {
        /// <summary>
        /// Filled from the chart area's palette in UserControl_Loaded and null before that; the
        /// fill methods pick legend colours from it by item index.
        /// </summary>
        List<Brush> SolidBrushes = null;

        public ucByRegion()
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(this.LayoutRoot, "ucByRegion");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            rcChart.DefaultView.ChartLegend.Visibility
                    = System.Windows.Visibility.Hidden;
            // This must come before FillPie, which reads these brushes to colour the legend.
            SolidBrushes = rcChart.DefaultView.ChartArea.PaletteBrushes.ToList();
            this.FillPie();
        }

        private void btnPieChart_Click(object sender)
        {
            FillPie();
            // The legend panel is only shown with the pie, so the chart border keeps a 400-unit
            // right margin here and drops it to 0 for bars.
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
            // FillPie does not touch the built-in legend; it stays hidden from Loaded, and
            // spLegend replaces it in both views.
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Hidden;
            rcChart.SeriesMappings.Clear();
            BarSeriesDefinition sd = new BarSeriesDefinition();
            SeriesMapping sm = new SeriesMapping();
            // In bars, Text names the category and axis label, Value is printed on the bar and
            // LabelText only appears as the tooltip.
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.LabelText));
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XLabel));
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.ToolTip));
            sm.LegendLabel = "Secteurs géographiques"; 

            rcChart.SeriesMappings.Add(sm);
            sd.ShowItemLabels = true;
            sd.ShowItemToolTips = true;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            rcChart.DefaultSeriesDefinition.LegendDisplayMode = LegendDisplayMode.DataPointLabel;
            rcChart.DefaultSeriesDefinition = sd;
            rcChart.DefaultView.ChartArea.EnableAnimations = true;
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;
            // Each call asks the provider again, so toggling between views reloads the data each
            // time.
            List<ChartObject> regions = PodosatDataProvider.ReturnByRegion(Tools.CurrentLanguage);

            rcChart.ItemsSource = regions;
            spLegend.Children.Clear();
            // The colour comes from the item's position round the palette, and IndexOf returns the
            // first equal item.
            foreach (var region in regions)
                spLegend.Children.Add(new AlleVo.SecondaryControls.Statistics.LegendPresenter(SolidBrushes[regions.IndexOf(region) % SolidBrushes.Count] as SolidColorBrush, region.LabelText));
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
            // For the pie, Value sizes each slice while LabelText is used for the label, axis
            // label and tooltip.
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
            // This axis label format is set only here and FillBars never clears it, so it carries
            // over when switching to bars.
            rcChart.DefaultView.ChartArea.AxisX.DefaultLabelFormat = "#LABEL";
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            List<ChartObject> regions = PodosatDataProvider.ReturnByRegion(Tools.CurrentLanguage);

            rcChart.ItemsSource = regions;
            spLegend.Children.Clear();
            // For example, with 8 palette brushes the item at index 9 is coloured with brush 9 % 8
            // = 1; an empty palette would leave no divisor.
            foreach (var region in regions)
                spLegend.Children.Add(new AlleVo.SecondaryControls.Statistics.LegendPresenter(SolidBrushes[regions.IndexOf(region) % SolidBrushes.Count] as SolidColorBrush, region.LabelText));
        }
    }
}
