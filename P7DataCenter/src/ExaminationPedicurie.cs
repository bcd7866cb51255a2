namespace P7DataCenter
{
    /// <summary>
    /// Pedicure examination notes of one appointment.
    /// </summary>
    public partial class ExaminationPedicurie
    {
        public string Exsp_AppointmentID { get; set; }
        public string Exsp_Notes { get; set; }
    }
}
