// Stand-in for Telerik's RadScheduleView (Telerik UI for WPF, a commercial assembly no package
// registry serves). Written from its callers (PodosatAgenda ucAgenda, Model/MeetingAppointment): a plain WPF
// grid of time cells that holds the current date, the active view and the appointments, and raises
// the creating, editing, dialog and visible-range events the agenda handles. A double click on an
// empty cell creates, a double click on an appointment edits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.ScheduleView;

namespace Telerik.Windows.Controls.ScheduleView
{
    public interface IAppointment
    {
        DateTime Start { get; }
        DateTime End { get; }
        string Subject { get; }
        string Body { get; }
    }

    /// <summary>Plain data object (no WPF type), so a derived appointment can be copied and compared anywhere.</summary>
    public class Appointment : IAppointment, INotifyPropertyChanged
    {
        private DateTime start, end;
        private string subject, body;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime Start { get { return start; } set { start = value; OnPropertyChanged("Start"); } }
        public DateTime End { get { return end; } set { end = value; OnPropertyChanged("End"); } }
        public string Subject { get { return subject; } set { subject = value; OnPropertyChanged("Subject"); } }
        public string Body { get { return body; } set { body = value; OnPropertyChanged("Body"); } }

        public virtual IAppointment Copy()
        {
            Appointment copy = new Appointment();
            copy.CopyFrom(this);
            return copy;
        }

        public virtual void CopyFrom(IAppointment other)
        {
            Start = other.Start;
            End = other.End;
            Subject = other.Subject;
            Body = other.Body;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>What an appointment item's content template binds to, as in Telerik: the subject, and the appointment itself for its own properties.</summary>
    public class AppointmentItemProxy
    {
        public AppointmentItemProxy(IAppointment appointment) { Appointment = appointment; }
        public IAppointment Appointment { get; private set; }
        public string Subject { get { return Appointment.Subject; } }
    }

    /// <summary>A range of time, End excluded.</summary>
    public class DateSpan
    {
        public DateSpan(DateTime start, DateTime end) { Start = start; End = end; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
    }

    /// <summary>A view: its first day for a given date, its number of days, and whether its cells are hours or days.</summary>
    public abstract class ViewDefinitionBase
    {
        internal abstract DateTime FirstDay(DateTime current);
        internal abstract int Days { get; }
        internal virtual bool Hourly { get { return true; } }
        internal virtual DateTime Next(DateTime current, int direction) { return current.AddDays(direction * Days); }

        internal static DateTime WeekStart(DateTime date)
        {
            int shift = (7 + (int)date.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek) % 7;
            return date.Date.AddDays(-shift);
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class DayViewDefinition : ViewDefinitionBase
    {
        internal override DateTime FirstDay(DateTime current) { return current.Date; }
        internal override int Days { get { return 1; } }
    }

    public class WeekViewDefinition : ViewDefinitionBase
    {
        internal override DateTime FirstDay(DateTime current) { return WeekStart(current); }
        internal override int Days { get { return 7; } }
    }

    /// <summary>Six weeks of day cells, from the week holding the first of the month.</summary>
    public class MonthViewDefinition : ViewDefinitionBase
    {
        internal override DateTime FirstDay(DateTime current) { return WeekStart(new DateTime(current.Year, current.Month, 1)); }
        internal override int Days { get { return 42; } }
        internal override bool Hourly { get { return false; } }
        internal override DateTime Next(DateTime current, int direction) { return current.AddMonths(direction); }
    }

    public class AppointmentCreatingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public AppointmentCreatingEventArgs(IAppointment appointment) { Appointment = appointment; }
        public IAppointment Appointment { get; private set; }
    }

    public class AppointmentEditingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public AppointmentEditingEventArgs(IAppointment appointment) { Appointment = appointment; }
        public IAppointment Appointment { get; private set; }
    }

    /// <summary>Raised where the scheduler would open its own dialog; the stand-in has none, so nothing follows either way.</summary>
    public class ShowDialogEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class RadScheduleView : ContentControl
    {
        private readonly UniformGrid cells = new UniformGrid();
        private readonly TextBlock header = new TextBlock { Margin = new Thickness(5, 0, 5, 0), VerticalAlignment = VerticalAlignment.Center };
        private DateTime currentDate = DateTime.Today;
        private int activeViewDefinitionIndex;
        private IEnumerable appointmentsSource;

        public RadScheduleView()
        {
            ViewDefinitions = new ObservableCollection<ViewDefinitionBase>();
            ViewDefinitions.CollectionChanged += (s, e) => Refresh();
            StackPanel bar = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 3) };
            bar.Children.Add(NavigationButton("<", -1));
            bar.Children.Add(NavigationButton(">", 1));
            bar.Children.Add(header);
            DockPanel.SetDock(bar, Dock.Top);
            DockPanel root = new DockPanel();
            root.Children.Add(bar);
            root.Children.Add(new ScrollViewer { Content = cells, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = root;
            Refresh();
        }

        public event EventHandler<AppointmentCreatingEventArgs> AppointmentCreating;
        public event EventHandler<AppointmentEditingEventArgs> AppointmentEditing;
        public event EventHandler<ShowDialogEventArgs> ShowDialog;
        public event EventHandler VisibleRangeChanged;

        public ObservableCollection<ViewDefinitionBase> ViewDefinitions { get; }

        /// <summary>When set, shows each appointment's content (its DataContext is an AppointmentItemProxy) instead of the plain subject.</summary>
        public DataTemplate AppointmentItemContentTemplate { get; set; }

        public DateSpan VisibleRange { get; private set; }

        public int ActiveViewDefinitionIndex
        {
            get { return activeViewDefinitionIndex; }
            set { activeViewDefinitionIndex = value; Refresh(); }
        }

        public DateTime CurrentDate
        {
            get { return currentDate; }
            set { currentDate = value.Date; Refresh(); }
        }

        public IEnumerable AppointmentsSource
        {
            get { return appointmentsSource; }
            set { appointmentsSource = value; Render(); }
        }

        private ViewDefinitionBase ActiveView
        {
            get
            {
                if (ViewDefinitions.Count == 0) return new DayViewDefinition();
                return ViewDefinitions[Math.Max(0, Math.Min(activeViewDefinitionIndex, ViewDefinitions.Count - 1))];
            }
        }

        private Button NavigationButton(string text, int direction)
        {
            Button button = new Button { Content = text, Width = 24 };
            button.Click += (s, e) => CurrentDate = ActiveView.Next(currentDate, direction);
            return button;
        }

        /// <summary>Recomputes the visible range, redraws, and raises VisibleRangeChanged when the range moved.</summary>
        private void Refresh()
        {
            DateSpan old = VisibleRange;
            ViewDefinitionBase view = ActiveView;
            DateTime first = view.FirstDay(currentDate);
            VisibleRange = new DateSpan(first, first.AddDays(view.Days));
            Render();
            if ((old == null || old.Start != VisibleRange.Start || old.End != VisibleRange.End) && VisibleRangeChanged != null)
                VisibleRangeChanged(this, EventArgs.Empty);
        }

        /// <summary>Hourly views: one row per hour and one column per day; the month view: one cell per day, seven columns.</summary>
        private void Render()
        {
            ViewDefinitionBase view = ActiveView;
            List<IAppointment> appointments = appointmentsSource == null ? new List<IAppointment>() : appointmentsSource.OfType<IAppointment>().ToList();
            int columns = Math.Min(view.Days, 7);
            int rows = view.Hourly ? 24 : view.Days / 7;
            header.Text = string.Format("{0:d} - {1:d}", VisibleRange.Start, VisibleRange.End.AddDays(-1));
            cells.Children.Clear();
            cells.Columns = columns;
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    DateTime start = view.Hourly ? VisibleRange.Start.AddDays(column).AddHours(row) : VisibleRange.Start.AddDays(row * 7 + column);
                    cells.Children.Add(Cell(start, view.Hourly ? start.AddHours(1) : start.AddDays(1), appointments, view.Hourly));
                }
            }
        }

        private UIElement Cell(DateTime start, DateTime end, List<IAppointment> appointments, bool hourly)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = start.ToString(hourly ? "ddd dd HH:mm" : "ddd dd"), FontSize = 10, Foreground = Brushes.Gray });
            foreach (IAppointment appointment in appointments.Where(a => a.Start >= start && a.Start < end).OrderBy(a => a.Start))
            {
                IAppointment current = appointment;
                Border item = new Border { Background = Brushes.LightSteelBlue, Margin = new Thickness(1), Padding = new Thickness(2), ToolTip = current.Body, Cursor = Cursors.Hand };
                if (AppointmentItemContentTemplate != null)
                    item.Child = new ContentPresenter { Content = new AppointmentItemProxy(current), ContentTemplate = AppointmentItemContentTemplate };
                else
                    item.Child = new TextBlock { Text = current.Subject, TextWrapping = TextWrapping.Wrap };
                item.MouseLeftButtonDown += (s, e) =>
                {
                    if (e.ClickCount != 2) return;
                    e.Handled = true;
                    AppointmentEditingEventArgs args = new AppointmentEditingEventArgs(current);
                    if (AppointmentEditing != null) AppointmentEditing(this, args);
                    if (!args.Cancel) RaiseShowDialog();
                };
                panel.Children.Add(item);
            }
            Border cell = new Border { Child = panel, MinHeight = 30, Background = Brushes.White, BorderBrush = Brushes.LightGray, BorderThickness = new Thickness(0.5) };
            cell.MouseLeftButtonDown += (s, e) =>
            {
                if (e.ClickCount != 2 || e.Handled) return;
                e.Handled = true;
                AppointmentCreatingEventArgs args = new AppointmentCreatingEventArgs(new Appointment { Start = start, End = end });
                if (AppointmentCreating != null) AppointmentCreating(this, args);
                if (!args.Cancel) RaiseShowDialog();
            };
            return cell;
        }

        private void RaiseShowDialog()
        {
            if (ShowDialog != null) ShowDialog(this, new ShowDialogEventArgs());
        }
    }
}
