namespace P7DataCenter
{
    /// <summary>
    /// A document filed for a patient, optionally under one of the patient's events.
    /// </summary>
    public partial class Documents
    {
        public string Docu_ID { get; set; }
        public string Docu_PatientID { get; set; }
        public string Docu_EventID { get; set; }
    
        public virtual Patient Patient { get; set; }
        public virtual PatientEvents PatientEvents { get; set; }
    }
}
