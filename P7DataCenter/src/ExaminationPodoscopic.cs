namespace P7DataCenter
{
    /// <summary>
    /// Podoscope examination remarks of one appointment.
    /// </summary>
    public partial class ExaminationPodoscopic
    {
        public string Expo_AppointmentID { get; set; }
        public string Expo_Remarques { get; set; }
    }
}
