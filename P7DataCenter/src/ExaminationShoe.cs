namespace P7DataCenter
{
    /// <summary>
    /// Shoe examination notes of one appointment.
    /// </summary>
    public partial class ExaminationShoe
    {
        public string Exsh_AppointmentID { get; set; }
        public string Exsh_Notes { get; set; }
    }
}
