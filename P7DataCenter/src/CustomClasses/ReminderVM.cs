namespace P7DataCenter.CustomClasses
{
    using System;

    /// <summary>
    /// One open reminder of the home page, filled by raw SQL (column names as aliased there).
    /// </summary>
    public class ReminderVM
    {
        public string Remi_ID { get; set; }
        public Nullable<bool> Remi_Completed { get; set; }
        public Nullable<DateTime> Remi_Date { get; set; }
        public string Remi_Message { get; set; }
        public string Remi_PatientID { get; set; }
        public string Remi_PractitionerID { get; set; }
        public string PatientName { get; set; }
        public string PractitionerName { get; set; }
        public Nullable<DateTime> LastAppointmentDate { get; set; }
    }
}
