namespace P7DataCenter.CustomClasses
{
    /// <summary>
    /// The candidate addresses of a patient's mail bar; each stays null unless it is a valid address.
    /// </summary>
    public class MailBarVM
    {
        public string PatientMail { get; set; }
        public string PrescriberMail { get; set; }
        public string SentByMail { get; set; }
    }
}
