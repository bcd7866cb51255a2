/*
 * A link row joining one patient to one prescriber, with a free-text type for the link.
 */
namespace P7DataCenter
{
    public class Patient_Prescriber
    {
        public string Papr_ID { get; set; }
        public string Papr_Type { get; set; }
        public string Papr_PrescriberID { get; set; }
        public string Papr_PatientID { get; set; }
    
        public virtual Patient Patient { get; set; }
        public virtual Prescriber Prescriber { get; set; }
    }
}
