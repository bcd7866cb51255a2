/*
 * Holds a dated reminder message for a patient, which can also be tied to a practitioner and an
 * appointment, with audit fields and deleted and completed flags.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class Reminder
    {
        public string Remi_ID { get; set; }
        public string Remi_PatientID { get; set; }
        public Nullable<System.DateTime> Remi_Date { get; set; }
        public string Remi_Message { get; set; }
        public string Remi_CreatedBy { get; set; }
        public Nullable<System.DateTime> Remi_CreatedDate { get; set; }
        public string Remi_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Remi_UpdatedDate { get; set; }
        /// <summary>
        /// Both flags are nullable, so a reminder can be marked neither true nor false; filters
        /// must treat null explicitly.
        /// </summary>
        public Nullable<bool> Remi_Deleted { get; set; }
        public string Remi_PractitionerID { get; set; }
        public Nullable<bool> Remi_Completed { get; set; }
        public string Remi_AppointmentID { get; set; }
    
        public virtual Appointment Appointment { get; set; }
        public virtual Patient Patient { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
