/*
 * A link row joining one patient to one Antecedents entry, with value and treatment text for that
 * pairing.
 */
namespace P7DataCenter
{
    public class Patient_Antecedents
    {
        public string PaAn_ID { get; set; }
        public string PaAn_PatientID { get; set; }
        public string PaAn_Value { get; set; }
        public string PaAn_Treatment { get; set; }
        public string PaAn_AntecedentID { get; set; }
    
        public virtual Antecedents Antecedents { get; set; }
        public virtual Patient Patient { get; set; }
    }
}
