namespace P7DataCenter
{
    /// <summary>
    /// Sub-pedicure examination of one appointment; no code reads its other columns.
    /// </summary>
    public partial class ExaminationSubPedicurie
    {
        public string Exsu_AppointmentID { get; set; }
    }
}
