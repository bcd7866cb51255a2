/*
 * A menu entry whose text color and hover indicator show whether it is the selected item among its
 * siblings. When a Click handler is attached, clicking it clears IsActive on every
 * PodosatMenuButton in the same parent Panel, marks itself active and then raises Click. The hover
 * handlers show the indicator only for inactive entries, and the Loaded handler recolors an entry
 * that starts active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo
{
    /// <summary>
    /// Logique d'interaction pour PodosatMenuButton.xaml
    /// </summary>
    public partial class PodosatMenuButton : UserControl
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(Boolean), typeof(PodosatMenuButton));

        public static readonly DependencyProperty DisplayProperty = DependencyProperty.Register("Display", typeof(string), typeof(PodosatMenuButton));

        /// <summary>
        /// Opaque brushes created for each instance; the active brush also serves as the hover
        /// highlight.
        /// </summary>
        SolidColorBrush ActiveColor = new SolidColorBrush(Color.FromArgb(255, 111, 93, 245));
        SolidColorBrush InactiveColor = new SolidColorBrush(Color.FromArgb(255, 83, 95, 127));


        /// <summary>
        /// Only assignments made through this property recolor the text; a value that reaches
        /// IsActiveProperty by another route is applied only when pmb_Loaded runs.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return (Boolean)GetValue(IsActiveProperty);
            }
            set
            {
                SetValue(IsActiveProperty, value);
                if (value)
                {
                    tbDisplay.Foreground = ActiveColor;
                }
                else
                {
                    tbDisplay.Foreground = InactiveColor;
                }
            }
        }

        public string Display
        {
            get
            {
                return (String)GetValue(DisplayProperty);
            }
            set
            {
                SetValue(DisplayProperty, value);
            }
        }

        public PodosatMenuButton()
        {
            InitializeComponent();
        }

        #region Delegates

        public delegate void ClickEventHandler(object sender);

        #endregion

        #region Events

        public event ClickEventHandler Click;

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {

            // With no Click subscriber the click changes nothing, not even the selection.
            if (Click != null)
            {
                IsActive = true;

                try
                {
                    // The loop also reaches this button, so the earlier IsActive = true is undone
                    // here and restored after the loop. If the parent is not a Panel, the cast
                    // gives null and the resulting exception goes to the catch below.
                    foreach (var control in (this.Parent as Panel).Children)
                    {
                        if (control is PodosatMenuButton)
                        {
                            (control as PodosatMenuButton).IsActive = false;
                        }
                    }
                    IsActive = true;

                    Click(this);
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by Click subscribers are logged here as well.
                    PodosatLogManager.LogManager.ParseError(ex, "MenuButtonSelected", true);
                }
            }
        }

        private void pmb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {


            tbDisplay.Foreground = ActiveColor;


            if (!IsActive)
                brdIndicator.Visibility = Visibility.Visible;
        }

        private void pmb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsActive)
                tbDisplay.Foreground = InactiveColor;


            brdIndicator.Visibility = Visibility.Hidden;
        }

        #endregion

        private void pmb_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsActive)
            {
                tbDisplay.Foreground = ActiveColor;

            }
        }
    }
}
