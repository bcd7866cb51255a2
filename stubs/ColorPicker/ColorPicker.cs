// Stand-in for the outside colour picker control (assembly and namespace ColorPicker) that the
// pathology editor of AlleVo uses; the repository does not hold it and no package registry serves
// one of this shape. Three sliders (red, green, blue) choose the colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ColorPicker
{
    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        private readonly Slider red = NewSlider(Brushes.Red), green = NewSlider(Brushes.Green), blue = NewSlider(Brushes.Blue);
        private bool busy;

        public ColorPicker()
        {
            var panel = new StackPanel();
            foreach (var slider in new[] { red, green, blue })
            {
                slider.ValueChanged += Slider_ValueChanged;
                panel.Children.Add(slider);
            }
            Content = panel;
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static Slider NewSlider(Brush brush)
        {
            return new Slider { Minimum = 0, Maximum = 255, SmallChange = 1, LargeChange = 16, IsSnapToTickEnabled = true, TickFrequency = 1, Foreground = brush, Background = brush, Margin = new Thickness(0, 2, 0, 2) };
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!busy)
                SelectedColor = Color.FromRgb((byte)red.Value, (byte)green.Value, (byte)blue.Value);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            Color color = (Color)e.NewValue;
            picker.busy = true;
            picker.red.Value = color.R;
            picker.green.Value = color.G;
            picker.blue.Value = color.B;
            picker.busy = false;
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, color, SelectedColorChangedEvent));
        }
    }
}
