// Stand-in for the input controls of Telerik UI for WPF (RadNumericUpDown, RadTimePicker,
// RadCalendar), a commercial library that no package registry serves. Only the members the code
// and XAML of this repository use are here, done by plain WPF controls: a number box, a time box
// and the WPF calendar.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A text box holding a number: Value follows what is typed (null when empty) and the text
    /// shows Value with NumberDecimalDigits decimals (as typed when negative).
    /// </summary>
    public class RadNumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty NumberDecimalDigitsProperty = DependencyProperty.Register("NumberDecimalDigits", typeof(int), typeof(RadNumericUpDown), new PropertyMetadata(-1));

        private bool busy;

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int NumberDecimalDigits
        {
            get { return (int)GetValue(NumberDecimalDigitsProperty); }
            set { SetValue(NumberDecimalDigitsProperty, value); }
        }

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var nu = (RadNumericUpDown)d;
            if (!nu.busy)
                nu.ShowValue();
            if (nu.ValueChanged != null)
                nu.ValueChanged(nu, new RadRangeBaseValueChangedEventArgs());
        }

        private void ShowValue()
        {
            busy = true;
            Text = Value.HasValue ? Value.Value.ToString(NumberDecimalDigits >= 0 ? "F" + NumberDecimalDigits : "G", CultureInfo.CurrentCulture) : string.Empty;
            busy = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (busy)
                return;
            double typed;
            busy = true;
            if (Text.Trim().Length == 0)
                Value = null;
            else if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                Value = NumberDecimalDigits >= 0 ? Math.Round(typed, NumberDecimalDigits) : typed;
            busy = false;
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ShowValue();
        }
    }

    /// <summary>
    /// An editable list of the times of day by quarter hours. SelectedValue is a date and time,
    /// SelectedTime its time of day; choosing or typing a time keeps the date.
    /// </summary>
    public class RadTimePicker : ContentControl
    {
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(DateTime?), typeof(RadTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        private readonly ComboBox box = new ComboBox { IsEditable = true };
        private bool busy;

        public RadTimePicker()
        {
            for (int minutes = 0; minutes < 24 * 60; minutes += 15)
                box.Items.Add(TimeSpan.FromMinutes(minutes).ToString(@"hh\:mm"));
            box.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(Box_TextChanged));
            Content = box;
        }

        public DateTime? SelectedValue
        {
            get { return (DateTime?)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public TimeSpan? SelectedTime
        {
            get { return SelectedValue.HasValue ? SelectedValue.Value.TimeOfDay : (TimeSpan?)null; }
            set { SelectedValue = value.HasValue ? (SelectedValue ?? DateTime.Today).Date + value.Value : (DateTime?)null; }
        }

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (RadTimePicker)d;
            if (!picker.busy)
                picker.box.Text = picker.SelectedValue.HasValue ? picker.SelectedValue.Value.ToString("HH:mm") : string.Empty;
        }

        private void Box_TextChanged(object sender, TextChangedEventArgs e)
        {
            TimeSpan typed;
            busy = true;
            if (string.IsNullOrWhiteSpace(box.Text))
                SelectedValue = null;
            else if (TimeSpan.TryParse(box.Text, CultureInfo.InvariantCulture, out typed) && typed >= TimeSpan.Zero && typed < TimeSpan.FromDays(1))
                SelectedTime = typed;
            busy = false;
        }
    }

    /// <summary>
    /// The WPF calendar, raising SelectionChanged when the selected date changes.
    /// </summary>
    public class RadCalendar : System.Windows.Controls.Calendar
    {
        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectedDatesChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDatesChanged(e);
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }
    }
}
