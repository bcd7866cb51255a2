namespace P7DataCenter
{
    using System;
    
    /// <summary>
    /// Motif of an appointment with its default duration in minutes.
    /// </summary>
    public partial class AppointmentType
    {
        public string Apty_ID { get; set; }
        public string Apty_Label { get; set; }
        public Nullable<int> Apty_Duration { get; set; }
        public Nullable<bool> Apty_Deleted { get; set; }
    }
}
