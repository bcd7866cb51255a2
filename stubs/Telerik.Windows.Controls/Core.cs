// Stand-in for the core and navigation types of Telerik UI for WPF (Telerik.Windows.Controls),
// a commercial library that no package registry serves. Only the members the code and XAML of this
// repository use are here, done by plain WPF controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Raised by RadNumericUpDown when its value changes.
    /// </summary>
    public class RadRangeBaseValueChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A plain list box; its items are RadListBoxItem elements.
    /// </summary>
    public class RadListBox : ListBox
    {
    }

    public class RadListBoxItem : ListBoxItem
    {
    }

    /// <summary>
    /// A vertical stack of collapsible RadPanelBarItem elements.
    /// </summary>
    public class RadPanelBar : ItemsControl
    {
    }

    /// <summary>
    /// A header that opens and closes the item's children; opening raises Expanded.
    /// </summary>
    public class RadPanelBarItem : HeaderedItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(RadPanelBarItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));

        public static readonly RoutedEvent ExpandedEvent = EventManager.RegisterRoutedEvent("Expanded", RoutingStrategy.Bubble, typeof(Telerik.Windows.RadRoutedEventHandler), typeof(RadPanelBarItem));

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public event Telerik.Windows.RadRoutedEventHandler Expanded
        {
            add { AddHandler(ExpandedEvent, value); }
            remove { RemoveHandler(ExpandedEvent, value); }
        }

        static RadPanelBarItem()
        {
            // Header as a toggle button on top, the children below it while expanded.
            var self = new RelativeSource(RelativeSourceMode.TemplatedParent);
            var header = new FrameworkElementFactory(typeof(ToggleButton));
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            header.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            header.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded") { RelativeSource = self, Mode = BindingMode.TwoWay });
            var items = new FrameworkElementFactory(typeof(ItemsPresenter));
            items.SetBinding(VisibilityProperty, new Binding("IsExpanded") { RelativeSource = self, Converter = new BooleanToVisibilityConverter() });
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(header);
            root.AppendChild(items);
            TemplateProperty.OverrideMetadata(typeof(RadPanelBarItem), new FrameworkPropertyMetadata(new ControlTemplate(typeof(RadPanelBarItem)) { VisualTree = root }));
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (RadPanelBarItem)d;
            if ((bool)e.NewValue)
                item.RaiseEvent(new Telerik.Windows.RadRoutedEventArgs(ExpandedEvent, item));
        }
    }
}
