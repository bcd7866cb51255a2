/*
 * Holds one appointment row as plain properties with no logic; its _ID columns are string keys.
 */
namespace P7DataCenter
{
    using System;
    
    /// <summary>
    /// One appointment of a patient with a practitioner; Appo_Room and Appo_Status hold caption codes.
    /// </summary>
    public partial class Appointment
    {
        public string Appo_ID { get; set; }
        public string Appo_PatientID { get; set; }
        public string Appo_PracticionnerID { get; set; }
        public string Appo_AgencyID { get; set; }
        public string Appo_TypeID { get; set; }
        /// <summary>
        /// Start date and duration are nullable, so code that reads them has to handle a missing
        /// value.
        /// </summary>
        public Nullable<System.DateTime> Appo_StartDate { get; set; }
        public Nullable<int> Appo_Duration { get; set; }
        public string Appo_Subject { get; set; }
        public Nullable<int> Appo_Order { get; set; }
        public string Appo_Room { get; set; }
        public string Appo_Status { get; set; }
        public string Appo_CreatedBy { get; set; }
        public Nullable<System.DateTime> Appo_CreatedDate { get; set; }
        public string Appo_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Appo_UpdatedDate { get; set; }
        public Nullable<bool> Appo_Deleted { get; set; }
    }
}
