// Stand-in for Telerik's AppointmentCalendarExporter (Telerik UI for WPF, ScheduleView, a commercial
// assembly no package registry serves). Written from its caller (PodosatAgenda ucAgenda's .ics export): writes
// the given appointments as an iCalendar (RFC 5545) file, one VEVENT each, times in UTC.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Telerik.Windows.Controls.ScheduleView.ICalendar
{
    public class AppointmentCalendarExporter
    {
        public void Export(IEnumerable<IAppointment> appointments, TextWriter writer)
        {
            string stamp = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            WriteLine(writer, "BEGIN:VCALENDAR");
            WriteLine(writer, "VERSION:2.0");
            WriteLine(writer, "PRODID:-//Podosat 7//Agenda//FR");
            foreach (IAppointment appointment in appointments)
            {
                WriteLine(writer, "BEGIN:VEVENT");
                WriteLine(writer, "UID:" + Guid.NewGuid().ToString("N") + "@podosat");
                WriteLine(writer, "DTSTAMP:" + stamp);
                WriteLine(writer, "DTSTART:" + Time(appointment.Start));
                WriteLine(writer, "DTEND:" + Time(appointment.End));
                WriteLine(writer, "SUMMARY:" + Text(appointment.Subject));
                if (!string.IsNullOrEmpty(appointment.Body))
                    WriteLine(writer, "DESCRIPTION:" + Text(appointment.Body));
                WriteLine(writer, "END:VEVENT");
            }
            WriteLine(writer, "END:VCALENDAR");
            writer.Flush();
        }

        private static string Time(DateTime value)
        {
            return value.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'");
        }

        /// <summary>Escapes a TEXT value: backslash, semicolon, comma, and line breaks as \n.</summary>
        private static string Text(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        /// <summary>Ends lines with CRLF and folds them at 75 octets (UTF-8), continuation lines starting with a space.</summary>
        private static void WriteLine(TextWriter writer, string line)
        {
            int octets = 0;
            foreach (char c in line)
            {
                int size = Encoding.UTF8.GetByteCount(c.ToString());
                if (octets + size > 75)
                {
                    writer.Write("\r\n ");
                    octets = 1;
                }
                writer.Write(c);
                octets += size;
            }
            writer.Write("\r\n");
        }
    }
}
