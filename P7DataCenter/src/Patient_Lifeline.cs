/*
 * Holds an ordered event and support entry for one patient; PaLi_Order is a nullable byte, so it
 * can hold only 0 to 255.
 */
namespace P7DataCenter
{
    using System;
    
    public class Patient_Lifeline
    {
        public string PaLi_ID { get; set; }
        public string PaLi_PatientID { get; set; }
        public string PaLi_Event { get; set; }
        public string PaLi_Support { get; set; }
        public Nullable<byte> PaLi_Order { get; set; }
    
        public virtual Patient Patient { get; set; }
    }
}
