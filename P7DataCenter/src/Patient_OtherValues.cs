/*
 * Stores one patient's value for one CustomFields entry in separate text, numeric, boolean, radio
 * and date slots. Nothing here enforces which slot is filled, so readers must know which one to
 * read.
 */
namespace P7DataCenter
{
    using System;
    
    public class Patient_OtherValues
    {
        public string PaOt_ID { get; set; }
        public string PaOt_PatientID { get; set; }
        public string PaOt_FieldID { get; set; }
        public string PaOt_TextValue { get; set; }
        public Nullable<decimal> PaOt_NumericValue { get; set; }
        public Nullable<bool> PaOt_BoolValue { get; set; }
        public string PaOt_RadioValue { get; set; }
        public Nullable<System.DateTime> PaOt_DateValue { get; set; }
    
        public virtual CustomFields CustomFields { get; set; }
        public virtual Patient Patient { get; set; }
    }
}
