/*
 * Turns agenda rows into items for a Telerik ScheduleView. MeetingAppointment adds practitioner,
 * patient, status, motif and display properties to the library Appointment. Its static converter
 * builds one item per VAppointment record. Colours come from the same index-based palette lookup
 * that ucAgenda uses for its motif buttons, and records whose AppoID is "-1" get their own
 * background brush.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using Telerik.Windows.Controls.ScheduleView;
using AlleVo;
using Telerik.Windows.Controls;
using P7DataCenter;

namespace PodosatAgenda.Model
{
    public class MeetingAppointment : Telerik.Windows.Controls.ScheduleView.Appointment
    {
        /// <summary>
        /// The converter fills this with an entry of Tools.StaticColors, not a room name; the
        /// Appo_Room text goes into Subject instead.
        /// </summary>
        private string meetingRoom;
        string borderColor;
        private string  indicatorImagePath;
        private string  contactImagePath;
        /// <summary>
        /// The auto-properties from here to BgColor raise no PropertyChanged, so changing one on a
        /// bound item does not notify the view.
        /// </summary>
        public string Practitioner
        {
            get;
            set;
        }
        public string Patient
        {
            get;
            set;
        }
        public string Status
        {
            get;
            set;
        }
        public string Type
        {
            get;
            set;
        }
        public string AppoID
        {
            get;
            set;
        }
        public SolidColorBrush BgColor
        {
            get;
            set;
        }
        /// <summary>
        /// Raises PropertyChanged on every set, even for an unchanged value, whereas MeetingRoom
        /// and BorderColor compare first.
        /// </summary>
        public string IndicatorImagePath
        {
            get
            {
                return this.indicatorImagePath;
            }
            set
            {
                this.indicatorImagePath = value;
                this.OnPropertyChanged("IndicatorImagePath");
            }
        }
        public string ContactImagePath
        {
            get
            {
                return this.contactImagePath;
            }
            set
            {
                this.contactImagePath = value;
                this.OnPropertyChanged("ContactImagePath");
            }
        }

        public string MeetingRoom
        {
            get
            {
                return this.meetingRoom;
            }
            set
            {
                if (this.meetingRoom != value)
                {
                    this.meetingRoom = value;
                    this.OnPropertyChanged("MeetingRoom");
                }
            }
        }
        public string BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }
        public override IAppointment Copy()
        {
            MeetingAppointment appointment = new MeetingAppointment();
            appointment.CopyFrom(this);
            return appointment;
        }

        public override void CopyFrom(IAppointment other)
        {
            base.CopyFrom(other);
            // Custom fields are copied only when the source is a MeetingAppointment, and then only
            // MeetingRoom and IndicatorImagePath; the other custom properties keep their defaults
            // on the copy.
            MeetingAppointment appointment = other as MeetingAppointment;
            if (appointment != null)
            {
                this.MeetingRoom = appointment.MeetingRoom;
                this.IndicatorImagePath = appointment.IndicatorImagePath;
            }
        }
        /// <summary>
        /// Yields one item per record in list order, or an empty list for an empty input. motifIDs
        /// must be the complete id list because the colour index is the position in it modulo the
        /// palette size: with ids ["0","4","9"] and two colours, type "9" sits at index 2 and gets
        /// StaticColors[0].
        /// </summary>
        public static List<MeetingAppointment> AppointmentListToMeetingAppointmentList(List<VAppointment> list, List<string> motifIDs)
        {
            List<MeetingAppointment> meetingAppointments = new List<MeetingAppointment>();
            MeetingAppointment meetingAppointment;
            // Each call creates two brushes, and every item it builds shares one of them.
            SolidColorBrush slotBrush = new SolidColorBrush(Color.FromArgb(255, 111, 93, 245));
            SolidColorBrush appointmentBrush = new SolidColorBrush(Color.FromArgb(255, 245, 245, 245));
            foreach (VAppointment item in list)
            {
                meetingAppointment = new MeetingAppointment();
                meetingAppointment.AppoID = item.Appo_ID;
                meetingAppointment.Body = item.Appo_Motif + "\n" + item.Pati_FullName;
                meetingAppointment.Subject = item.Appo_Motif + " - " + item.Pati_FullName + "\n" + item.Appo_Room + "\n" + string.Format("{0:dd/MM/yyyy HH:mm}", item.Appo_StartDate) + "\n" + item.Appo_Subject;
                // Both nullable values must be set, because Value throws InvalidOperationException
                // on null. End is the start plus the duration in minutes: 09:30 with 45 gives
                // 10:15.
                meetingAppointment.Start = item.Appo_StartDate.Value;
                meetingAppointment.End = item.Appo_StartDate.Value.AddMinutes(item.Appo_Duration.Value);
                meetingAppointment.Status = item.Appo_Status;
                meetingAppointment.Type = item.Appo_Motif;
                // The colour is looked up by the position of Appo_TypeID in the full motif id
                // list; a type not in that list (deleted motif) gets none. It is written to the
                // field, so no MeetingRoom change notification is raised.
                if (!string.IsNullOrEmpty(item.Appo_Motif) && motifIDs.Contains(item.Appo_TypeID))
                meetingAppointment.meetingRoom = Tools.StaticColors[motifIDs.IndexOf(item.Appo_TypeID) % Tools.StaticColors.Count];
                // "-1" is the id ucAgenda gives to free slots from the slot finder, so they get
                // the slot brush.
                if (meetingAppointment.AppoID == "-1")
                    meetingAppointment.BgColor = slotBrush;
                else
                    meetingAppointment.BgColor = appointmentBrush;

                meetingAppointments.Add(meetingAppointment);
            }
            return meetingAppointments;
        }
    }
}
