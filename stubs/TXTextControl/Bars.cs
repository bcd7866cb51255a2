// Stand-in for the bars, sidebars and ribbon tabs that TX Text Control (TXTextControl.WPF) puts
// around its editor; the commercial component is served by no package registry. They are plain WPF
// elements keeping the settings they are given; none of them measures or edits the document.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;

namespace TXTextControl.WPF
{
    public class RulerBarColors
    {
        public Color GradientBackColor { get; set; }
        public Color BackColor { get; set; }
    }

    /// <summary>A bar painted in its display colours (no scale is drawn).</summary>
    public class RulerBar : FrameworkElement
    {
        public RulerBarColors DisplayColors { get; } = new RulerBarColors { GradientBackColor = Colors.White, BackColor = Colors.White };

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(new LinearGradientBrush(DisplayColors.GradientBackColor, DisplayColors.BackColor, 90), null, new Rect(RenderSize));
        }
    }

    /// <summary>Shows the four captions it is given.</summary>
    public class StatusBar : ContentControl
    {
        private string m_line, m_page, m_column, m_section;

        public string LineText { get { return m_line; } set { m_line = value; Show(); } }
        public string PageText { get { return m_page; } set { m_page = value; Show(); } }
        public string ColumnText { get { return m_column; } set { m_column = value; Show(); } }
        public string SectionText { get { return m_section; } set { m_section = value; Show(); } }

        private void Show() { Content = string.Join("   ", m_section, m_page, m_line, m_column); }
    }

    /// <summary>A side panel that is shown or hidden; its content is set by the host.</summary>
    public class Sidebar : ContentControl
    {
        public enum SidebarContentLayout { FieldNavigator, NotificationCenter, Comments }

        public static readonly DependencyProperty ContentLayoutProperty = DependencyProperty.Register(
            "ContentLayout", typeof(SidebarContentLayout), typeof(Sidebar), new PropertyMetadata(SidebarContentLayout.FieldNavigator));

        public SidebarContentLayout ContentLayout
        {
            get { return (SidebarContentLayout)GetValue(ContentLayoutProperty); }
            set { SetValue(ContentLayoutProperty, value); }
        }

        public bool ShowPinButton { get; set; }
        public bool IsPinned { get; set; }

        public bool IsShown
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }

    /// <summary>The mail-merge tab of the ribbon; its groups are added by the host.</summary>
    public class RibbonReportingTab : RibbonTab
    {
        public enum RibbonItem { TXITEM_Field_Properties, TXITEM_Field_Delete, TXITEM_DataSource_DataSource }
    }

    /// <summary>The permissions tab; it lists the user names it is given.</summary>
    public class RibbonPermissionsTab : RibbonTab
    {
        private readonly RibbonGroup m_users = new RibbonGroup();

        public RibbonPermissionsTab() { Items.Add(m_users); }

        public string[] RegisteredUserNames
        {
            get { return (string[])m_users.ItemsSource; }
            set { m_users.ItemsSource = value; }
        }
    }
}
