// Stand-in for the field adapters of TX Text Control (TXTextControl.DocumentServer.Fields), a
// commercial component that no package registry serves. Each wraps an ApplicationField, and its
// ShowDialog lets the user edit the field's parameters in a plain WPF window.
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TXTextControl.DocumentServer.Fields
{
    public class MergeField
    {
        private readonly ApplicationField m_field;
        public MergeField(ApplicationField field) { m_field = field; }
        public bool? ShowDialog() { return FieldDialog.Show(m_field); }
    }

    public class DateField
    {
        private readonly ApplicationField m_field;
        public DateField(ApplicationField field) { m_field = field; }
        public bool? ShowDialog() { return FieldDialog.Show(m_field); }
    }

    public class IncludeText
    {
        private readonly ApplicationField m_field;
        public IncludeText(ApplicationField field) { m_field = field; }
        public bool? ShowDialog() { return FieldDialog.Show(m_field); }
    }

    internal static class FieldDialog
    {
        /// <summary>One parameter per line; OK stores them back into the field.</summary>
        public static bool? Show(ApplicationField field)
        {
            var box = new TextBox { Text = string.Join("\n", field.Parameters ?? new string[0]), AcceptsReturn = true, Height = 80, Margin = new Thickness(8) };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            var window = new Window { Title = field.TypeName, Width = 360, SizeToContent = SizeToContent.Height, WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new StackPanel { Children = { box, ok } } };
            ok.Click += (s, e) => window.DialogResult = true;
            bool? result = window.ShowDialog();
            if (result == true)
                field.Parameters = box.Text.Replace("\r", "").Split('\n').Where(p => p.Length > 0).ToArray();
            return result;
        }
    }
}
