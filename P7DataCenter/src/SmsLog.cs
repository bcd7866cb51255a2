/*
 * Records one SMS for a patient and an appointment, keeping the log text, a result string and an
 * optional date.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class SmsLog
    {
        public string Sms_ID { get; set; }
        public string Sms_PatientID { get; set; }
        public string Sms_AppointmentID { get; set; }
        public string Sms_Log { get; set; }
        public string Sms_Result { get; set; }
        public Nullable<System.DateTime> Sms_Date { get; set; }
    
        public virtual Patient Patient { get; set; }
        public virtual Appointment Appointment { get; set; }
    }
}
