/*
 * A numeric spinner whose up and down buttons move Value within Minimum and Maximum, and whose
 * border turns active on hover or keyboard focus. Changes are reported through the parameterless
 * ValueChanged event, which is raised both by the Value setter and by the inner nu control's own
 * change event. The buttons step by exactly one without rounding, and either button resets an
 * empty Value to Minimum.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace AlleVo
{
    /// <summary>
    /// Logique d'interaction pour PodosatNumericUpDown.xaml
    /// </summary>
    public partial class PodosatNumericUpDown : UserControl
    {
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(int?), typeof(PodosatNumericUpDown), new PropertyMetadata(100));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int?), typeof(PodosatNumericUpDown), new PropertyMetadata(0));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(PodosatNumericUpDown), new PropertyMetadata(42.0));
        public static readonly DependencyProperty IsIntegerProperty = DependencyProperty.Register("IsInteger", typeof(bool), typeof(PodosatNumericUpDown), new PropertyMetadata(false));

        public int? Maximum
        {
            get
            {
                return (int?)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        public int? Minimum
        {
            get
            {
                return (int?)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        /// <summary>
        /// Every assignment through this setter raises ValueChanged, even when the new value equals
        /// the old one.
        /// </summary>
        public double? Value
        {
            get
            {
                return (double?)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);

                if (ValueChanged != null)
                    ValueChanged();
            }
        }



        public bool IsInteger
        {
            get
            {
                return (bool)GetValue(IsIntegerProperty);
            }
            set
            {
                SetValue(IsIntegerProperty, value);
            }
        }

        public delegate void ValueChangedEventHandler();
        public event ValueChangedEventHandler ValueChanged;

        public PodosatNumericUpDown()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Steps up only while Value is below Maximum: 99 with Maximum 100 becomes 100, and at 100
        /// the click is ignored. A null Maximum makes the lifted comparison false, so nothing
        /// changes. An empty Value starts at Minimum instead of stepping.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if (Value != null)
            {
                if (Value < Maximum)
                {
                    Value = Value + 1;
                }
            }
            else
                Value = Minimum;
        }

        /// <summary>
        /// Mirrors btnUp_Click against Minimum: 1 with Minimum 0 becomes 0, and 0 stays. An empty
        /// Value is set to Minimum, not to Minimum minus one.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (Value != null)
            {
                if (Value > Minimum)
                {
                    Value = Value - 1;
                }
            }
            else
                Value = Minimum;
        }

        private void RadNumericUpDown_MouseEnter(object sender, MouseEventArgs e)
        {
            this.BorderBrush = Tools.BorderActiveBrush;
        }

        /// <summary>
        /// The border stays active while the inner nu control holds keyboard focus, so moving the
        /// mouse away does not undo the focus highlight.
        /// </summary>
        private void RadNumericUpDown_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!nu.IsKeyboardFocused)
                this.BorderBrush = Tools.BorderInactiveBrush;
        }

        private void RadNumericUpDown_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.BorderBrush = Tools.BorderActiveBrush;

        }

        private void RadNumericUpDown_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.BorderBrush = Tools.BorderInactiveBrush;
        }

        private void btnUp_MouseEnter(object sender, MouseEventArgs e)
        {
            this.BorderBrush = Tools.BorderActiveBrush;
        }

        /// <summary>
        /// Unlike the control's own MouseLeave, this resets the border even while nu is focused.
        /// </summary>
        private void btnUp_MouseLeave(object sender, MouseEventArgs e)
        {
            this.BorderBrush = Tools.BorderInactiveBrush;
        }

        /// <summary>
        /// Relays changes made in the inner control to ValueChanged subscribers; the event carries
        /// no value, so a handler must read Value to learn the new number.
        /// </summary>
        private void nu_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged();
        }
    }
}
