namespace P7DataCenter
{
    /// <summary>
    /// Body examination remarks of one appointment (front and back).
    /// </summary>
    public partial class ExaminationBody
    {
        public string Exbo_AppointmentID { get; set; }
        public string Exbo_Remarques_Front { get; set; }
        public string Exbo_Remarques_Back { get; set; }
    }
}
