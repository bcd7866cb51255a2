namespace P7DataCenter.CustomClasses
{
    /// <summary>
    /// One of today's following appointments: time span, motif and room, patient and phone.
    /// </summary>
    public class ConsultationVM
    {
        public string Time { get; set; }
        public string FirstLine { get; set; }
        public string SecondLine { get; set; }
    }
}
