namespace P7DataCenter.CustomClasses
{
    using System;

    /// <summary>
    /// One row of the consultations grid. The Appo_ columns up to Appo_Status and Appo_FullName come from raw SQL
    /// (Appo_Motif, Appo_Room and Appo_Status as display texts, Appo_FullName the patient's name); the others are set in code.
    /// </summary>
    public class AppointmentVM
    {
        public string Appo_AgencyID { get; set; }
        public string Appo_ID { get; set; }
        public string Appo_PatientID { get; set; }
        public Nullable<DateTime> Appo_StartDate { get; set; }
        public Nullable<int> Appo_Duration { get; set; }
        public string Appo_Subject { get; set; }
        public Nullable<int> Appo_Order { get; set; }
        public string Prac_FullName { get; set; }
        public string Appo_Motif { get; set; }
        public string Appo_Room { get; set; }
        public string Appo_Status { get; set; }

        public Nullable<DateTime> Appo_EndDate { get; set; }
        public string Appo_FullName { get; set; }
        public string Appo_PractitionerId { get; set; }
        public string CreatedBy { get; set; }
        public int LabelId { get; set; }
        public int StatusId { get; set; }
        public string Notes { get; set; }
    }
}
