namespace P7DataCenter.CustomClasses
{
    using System;

    /// <summary>
    /// A time span already taken in the agenda (Duration in minutes).
    /// </summary>
    public class AppointmentSlot
    {
        public DateTime StartDate { get; set; }
        public int Duration { get; set; }
        public DateTime EndDate { get; set; }
    }
}
