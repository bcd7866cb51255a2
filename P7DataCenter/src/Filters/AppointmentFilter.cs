namespace P7DataCenter.Filters
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Criteria of GetAppointments; a null or empty member means no filter on it.
    /// </summary>
    public class AppointmentFilter
    {
        public string Language { get; set; }
        public Nullable<DateTime> StartDate { get; set; }
        public Nullable<DateTime> EndDate { get; set; }
        public string PractitionerId { get; set; }
        public string PatientId { get; set; }
        public IEnumerable<string> AffichageIds { get; set; }
    }
}
