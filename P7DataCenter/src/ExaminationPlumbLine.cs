namespace P7DataCenter
{
    /// <summary>
    /// Plumb-line examination remarks of one appointment.
    /// </summary>
    public partial class ExaminationPlumbLine
    {
        public string Expl_AppointmentID { get; set; }
        public string Expl_Remarques { get; set; }
    }
}
