// Stand-in for the Telerik.Windows.Controls.Charting namespace of Telerik's legacy RadChart, a paid library
// that no package registry serves. Only what PodosatStatistics calls, written from those calls: the
// chart's view (area, axes, legend), the series definitions, the item mappings and the data they produce.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls.Charting
{
    /// <summary>What an item field feeds in a data point.</summary>
    public enum DataPointMember { XValue = 1, YValue = 2, LabelText, XLabel, ToolTip, BubbleSize = 7, XCategory = 8, LegendLabel = 9 }

    /// <summary>Legend entries: one per series (its LegendLabel) or one per data point.</summary>
    public enum LegendDisplayMode { SeriesLabel, DataPointLabel }

    /// <summary>Binds the item property named fieldName to one member of the data point.</summary>
    public class ItemMapping
    {
        internal readonly string FieldName;
        internal readonly DataPointMember Member;

        public ItemMapping(string fieldName, DataPointMember dataPointMember)
        {
            FieldName = fieldName;
            Member = dataPointMember;
        }
    }

    public class ItemMappingCollection : Collection<ItemMapping> { }

    public class SeriesMapping
    {
        public ItemMappingCollection ItemMappings { get; } = new ItemMappingCollection();
        public string LegendLabel { get; set; }
    }

    public class SeriesMappingCollection : ObservableCollection<SeriesMapping> { }

    public abstract class SeriesDefinition
    {
        public LegendDisplayMode LegendDisplayMode { get; set; }
        public bool ShowItemLabels { get; set; }
        public bool ShowItemToolTips { get; set; }
    }

    /// <summary>Vertical bars (columns).</summary>
    public class BarSeriesDefinition : SeriesDefinition { }

    public class HorizontalBarSeriesDefinition : SeriesDefinition { }

    /// <summary>Each point's share of the total; drawn here as horizontal bars of that share.</summary>
    public class PieSeriesDefinition : SeriesDefinition
    {
        /// <summary>
        /// Stored only, because Draw never reads LabelSettings. So the distance, connectors, offset
        /// and spider mode that place pie labels in Telerik's RadChart change nothing here.
        /// </summary>
        public LabelSettings LabelSettings { get; set; }
    }

    public class LabelSettings
    {
        public double Distance { get; set; }
        public bool ShowConnectors { get; set; }
    }

    public class RadialLabelSettings : LabelSettings
    {
        public double LabelOffset { get; set; }
        public bool SpiderModeEnabled { get; set; }
    }

    /// <summary>
    /// No axis is drawn in this stub. DefaultLabelFormat, the Y axis title and its major grid line
    /// visibility are kept but never read, whereas RadChart renders its axes with these settings.
    /// </summary>
    public class AxisX
    {
        public string DefaultLabelFormat { get; set; }
    }

    public class AxisY
    {
        public Visibility MajorGridLinesVisibility { get; set; }
        public string Title { get; set; }
    }

    /// <summary>The chart's layout: the drawing area with the legend on its right.</summary>
    public class ChartDefaultView : DockPanel
    {
        public ChartLegend ChartLegend { get; } = new ChartLegend();
        public ChartArea ChartArea { get; } = new ChartArea();

        public ChartDefaultView()
        {
            SetDock(ChartLegend, Dock.Right);
            Children.Add(ChartLegend);
            Children.Add(ChartArea);
        }
    }

    public class ChartArea : UniformGrid
    {
        /// <summary>Point i of a series is drawn with brush i (modulo the count).</summary>
        public List<Brush> PaletteBrushes { get; } = new List<Brush> { Brushes.SteelBlue, Brushes.IndianRed, Brushes.OliveDrab,
            Brushes.Orange, Brushes.MediumPurple, Brushes.Teal, Brushes.Goldenrod, Brushes.SlateGray, Brushes.Tomato, Brushes.CadetBlue };
        /// <summary>
        /// Both flags are kept but never read by Draw, so nothing animates and labels are never
        /// moved apart. In RadChart, these flags turn on series animations and smart label
        /// placement.
        /// </summary>
        public bool EnableAnimations { get; set; }
        public bool SmartLabelsEnabled { get; set; }
        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();

        public ChartArea()
        {
            Grid.SetIsSharedSizeScope(this, true);
        }

        /// <summary>One cell per point: caption, bar (value against the largest one, or against the total for a pie) and, beside it, its label with room of its own.</summary>
        internal void Draw(List<DataSeries> series, SeriesDefinition definition)
        {
            Children.Clear();
            bool vertical = definition is BarSeriesDefinition;
            foreach (DataSeries s in series)
            {
                double scale = definition is PieSeriesDefinition ? s.Points.Sum(p => p.Value) : s.Points.Select(p => p.Value).DefaultIfEmpty().Max();
                for (int i = 0; i < s.Points.Count; i++)
                {
                    DataPoint point = s.Points[i];
                    double share = scale > 0 ? Math.Min(1, Math.Max(0, point.Value / scale)) : 0;
                    var cell = new Grid { Margin = new Thickness(2) };
                    var caption = new TextBlock { Text = point.Category, Margin = new Thickness(2), HorizontalAlignment = HorizontalAlignment.Center };
                    var bar = new Border { Background = PaletteBrushes[i % PaletteBrushes.Count], ToolTip = definition.ShowItemToolTips ? point.ToolTip : null };
                    var label = new TextBlock { Text = definition.ShowItemLabels ? point.Label : null, Margin = new Thickness(2) };
                    if (vertical)
                    {
                        cell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1 - share, GridUnitType.Star) });
                        cell.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        cell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(share, GridUnitType.Star) });
                        cell.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        label.HorizontalAlignment = HorizontalAlignment.Center;
                        label.VerticalAlignment = VerticalAlignment.Bottom;
                        Grid.SetRow(label, 1);
                        Grid.SetRow(bar, 2);
                        Grid.SetRow(caption, 3);
                    }
                    else
                    {
                        cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Caption" });
                        cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(share, GridUnitType.Star) });
                        cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Label" });
                        cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1 - share, GridUnitType.Star) });
                        caption.HorizontalAlignment = HorizontalAlignment.Right;
                        Grid.SetColumn(bar, 1);
                        Grid.SetColumn(label, 2);
                    }
                    cell.Children.Add(caption);
                    cell.Children.Add(bar);
                    cell.Children.Add(label);
                    Children.Add(cell);
                }
            }
            Rows = vertical ? 1 : 0;
            Columns = vertical ? 0 : 1;
        }
    }

    public class ChartLegend : StackPanel
    {
        internal void Draw(List<DataSeries> series, SeriesDefinition definition, List<Brush> palette)
        {
            Children.Clear();
            IEnumerable<string> entries = definition.LegendDisplayMode == LegendDisplayMode.DataPointLabel
                ? series.SelectMany(s => s.Points.Select(p => p.LegendLabel)) : series.Select(s => s.LegendLabel);
            int i = 0;
            foreach (string entry in entries)
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
                row.Children.Add(new Border { Width = 12, Height = 12, Background = palette[i++ % palette.Count] });
                row.Children.Add(new TextBlock { Text = entry, Margin = new Thickness(4, 0, 0, 0) });
                Children.Add(row);
            }
        }
    }

    /// <summary>The points one SeriesMapping makes from the chart's items.</summary>
    internal class DataSeries
    {
        internal readonly string LegendLabel;
        internal readonly List<DataPoint> Points = new List<DataPoint>();

        internal DataSeries(SeriesMapping mapping, IEnumerable items)
        {
            LegendLabel = mapping.LegendLabel;
            if (items != null)
                foreach (object item in items)
                    Points.Add(new DataPoint(item, mapping.ItemMappings));
        }
    }

    /// <summary>One item read through the mappings: each member holds the value of its mapped property.</summary>
    internal class DataPoint
    {
        readonly Dictionary<DataPointMember, object> values = new Dictionary<DataPointMember, object>();

        internal DataPoint(object item, ItemMappingCollection mappings)
        {
            foreach (ItemMapping mapping in mappings)
                values[mapping.Member] = item?.GetType().GetProperty(mapping.FieldName)?.GetValue(item);
        }

        /// <summary>Text of the first of these members that holds a value.</summary>
        string Text(params DataPointMember[] members)
        {
            return members.Select(m => values.TryGetValue(m, out object v) ? v : null).FirstOrDefault(v => v != null)?.ToString();
        }

        internal double Value
        {
            get
            {
                values.TryGetValue(DataPointMember.YValue, out object v);
                return double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out double d) ? d : 0;
            }
        }

        internal string Category => Text(DataPointMember.XLabel, DataPointMember.XCategory, DataPointMember.XValue);
        internal string Label => Text(DataPointMember.LabelText, DataPointMember.YValue);
        internal string ToolTip => Text(DataPointMember.ToolTip, DataPointMember.LabelText, DataPointMember.XCategory);
        internal string LegendLabel => Text(DataPointMember.LegendLabel, DataPointMember.XCategory);
    }
}
