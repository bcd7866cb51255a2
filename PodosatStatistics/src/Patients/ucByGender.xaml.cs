/*
 * Draws the patient split by gender as a pie in rcChart, with a legend built by hand in spLegend.
 * Loaded hides the chart's own legend, blanks the Y-axis title, copies the palette brushes and
 * calls FillPie(true). The flag picks percentage data or raw counts from PodosatDataProvider.
 * Loaded is the only caller shown, so the view displays percentages.
 */
using P7DataCenter;
using P7DataCenter.Models;
using AlleVo.SecondaryControls.Statistics;
using Telerik.Windows.Controls.Charting;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using AlleVo;

namespace PodosatStatistics.Patients
{
    /// <summary>
    /// Interaction logic for ucByGender.xaml
    /// </summary>
    public partial class ucByGender : UserControl
    {
        /// <summary>
        /// Holds the palette brushes copied on load so that legend swatches match the slice
        /// colours. The field is null until Loaded sets it.
        /// </summary>
        List<Brush> SolidBrushes = null;

        public ucByGender()
        {
            this.InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(this.LayoutRoot, "ucByGender");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.rcChart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;

            this.rcChart.DefaultView.ChartArea.AxisY.Title = "";
            SolidBrushes = this.rcChart.DefaultView.ChartArea.PaletteBrushes.ToList();
            // The view only ever passes true, so the percentage data is shown.
            FillPie(true);
        }

        private void FillPie(bool percents)
        {
            // Clearing first leaves the new mapping as the only series.
            this.rcChart.SeriesMappings.Clear();

            Telerik.Windows.Controls.Charting.RadialLabelSettings labelSettings = new Telerik.Windows.Controls.Charting.RadialLabelSettings();
            // Spider mode is not enabled here, so label placement rests only on the distance and
            // offset values.
            labelSettings.Distance = 15;
            labelSettings.LabelOffset = 0.5;

            Telerik.Windows.Controls.Charting.PieSeriesDefinition pieSeriesDefinition = new Telerik.Windows.Controls.Charting.PieSeriesDefinition();
            pieSeriesDefinition.LabelSettings = labelSettings;
            SeriesMapping seriesMapping = new SeriesMapping();
            seriesMapping.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            seriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.BubbleSize));
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.XValue));
            seriesMapping.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.LegendLabel));
            seriesMapping.LegendLabel = "Sexe";
            this.rcChart.SeriesMappings.Add(seriesMapping);

            pieSeriesDefinition.ShowItemLabels = true;
            pieSeriesDefinition.ShowItemToolTips = true;

            this.rcChart.DefaultSeriesDefinition.LegendDisplayMode = Telerik.Windows.Controls.Charting.LegendDisplayMode.SeriesLabel;



            this.rcChart.DefaultSeriesDefinition = pieSeriesDefinition;

            this.rcChart.DefaultView.ChartArea.EnableAnimations = true;

            this.rcChart.DefaultView.ChartArea.AxisX.DefaultLabelFormat = "#LABEL";
            List<ChartObject> genders = null;
            // Both provider methods return ChartObject lists in the current language, so the
            // mapping above works for either choice.
            if (percents) genders = P7DataCenter.PodosatDataProvider.ReturnGendersAsPercent(Tools.CurrentLanguage);
            else genders = P7DataCenter.PodosatDataProvider.ReturnGendersAsAmount(Tools.CurrentLanguage);
            this.rcChart.ItemsSource = genders;

            spLegend.Children.Clear();
            foreach (var gender in genders)
            {
                // Unlike the consultation view, the brush index does not wrap around the palette.
                // The palette must therefore hold at least as many brushes as there are gender
                // entries; for example, two entries use brushes 0 and 1. The legend shows Text
                // rather than LabelText.
                LegendPresenter lp = new LegendPresenter(SolidBrushes[genders.IndexOf(gender)] as SolidColorBrush, gender.Text);
                spLegend.Children.Add(lp);
            }
        }
    }
}
