// Stand-in for Telerik's legacy RadChart (assembly Telerik.Windows.Controls.Charting), a paid library that no
// package registry serves. Written from the calls in PodosatStatistics only: the chart keeps its series
// mappings, series definition and items, and draws every mapped series as plain bars beside a legend.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;
using Telerik.Windows.Controls.Charting;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Charting")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Chart control: each SeriesMapping turns the items of ItemsSource into one series, drawn the way
    /// DefaultSeriesDefinition says. Any change of items, mappings or definition redraws it.
    /// </summary>
    public class RadChart : ContentControl
    {
        IEnumerable itemsSource;
        SeriesDefinition defaultSeriesDefinition = new BarSeriesDefinition();

        public ChartDefaultView DefaultView { get; } = new ChartDefaultView();
        public SeriesMappingCollection SeriesMappings { get; } = new SeriesMappingCollection();

        public SeriesDefinition DefaultSeriesDefinition
        {
            get => defaultSeriesDefinition;
            set { defaultSeriesDefinition = value; Refresh(); }
        }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set { itemsSource = value; Refresh(); }
        }

        public RadChart()
        {
            Content = DefaultView;
            SeriesMappings.CollectionChanged += (s, e) => Refresh();
        }

        void Refresh()
        {
            var series = new List<DataSeries>();
            foreach (SeriesMapping mapping in SeriesMappings)
                series.Add(new DataSeries(mapping, itemsSource));
            DefaultView.ChartArea.Draw(series, defaultSeriesDefinition);
            DefaultView.ChartLegend.Draw(series, defaultSeriesDefinition, DefaultView.ChartArea.PaletteBrushes);
        }
    }
}
