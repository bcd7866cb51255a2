namespace P7DataCenter
{
    /// <summary>
    /// Equipment examination notes of one appointment.
    /// </summary>
    public partial class ExaminationEquipment
    {
        public string Exeq_AppointmentID { get; set; }
        public string Exeq_Notes { get; set; }
    }
}
