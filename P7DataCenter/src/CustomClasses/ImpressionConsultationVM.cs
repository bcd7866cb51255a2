namespace P7DataCenter.CustomClasses
{
    using System;

    /// <summary>
    /// One consultation offered for printing, projected from VAppointment.
    /// </summary>
    public class ImpressionConsultationVM
    {
        public string AppointmentID { get; set; }
        public string PatientID { get; set; }
        public DateTime Start { get; set; }
        public int Duration { get; set; }
        public string Patient { get; set; }
        public Nullable<DateTime> BirthDate { get; set; }
    }
}
