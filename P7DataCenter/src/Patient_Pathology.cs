/*
 * A link row joining one patient to one Pathology entry by their string ids.
 */
namespace P7DataCenter
{
    public class Patient_Pathology
    {
        public string Papa_ID { get; set; }
        public string Papa_PatientID { get; set; }
        public string Papa_PathologyID { get; set; }
    
        public virtual Pathology Pathology { get; set; }
        public virtual Patient Patient { get; set; }
    }
}
