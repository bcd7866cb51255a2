using P7DataCenter;
using Telerik.Windows.Controls.Charting;
using System.Windows;
using System.Windows.Controls;
using AlleVo;

namespace PodosatStatistics.Patients
{
    /// <summary>
    /// Patients by age band, 0-10 up to >91: one horizontal bar per band.
    /// </summary>
    public partial class ucPyramide : UserControl
    {
        public ucPyramide()
        {
            this.InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(this.LayoutRoot, "ucPyramide");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.rcPyramid.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;
            // Clearing first keeps a second Loaded from adding a duplicate mapping.
            this.rcPyramid.SeriesMappings.Clear();
            SeriesMapping sm = new SeriesMapping();
            sm.ItemMappings.Add(new ItemMapping("Text", DataPointMember.XCategory));
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
            // Value is mapped twice, so the bar length and its label both show the patient count.
            sm.ItemMappings.Add(new ItemMapping("Value", DataPointMember.LabelText));
            // LabelText reads "<band> > <number of patients>".
            sm.ItemMappings.Add(new ItemMapping("LabelText", DataPointMember.ToolTip));
            this.rcPyramid.SeriesMappings.Add(sm);
            this.rcPyramid.DefaultSeriesDefinition = new HorizontalBarSeriesDefinition { ShowItemLabels = true, ShowItemToolTips = true };
            this.rcPyramid.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Visible;
            // ItemsSource is set last, after the mappings and series definition, so the items are
            // bound with them. Each item needs Text, Value and LabelText.
            this.rcPyramid.ItemsSource = PodosatDataProvider.ReturnAgeStat();
        }
    }
}
