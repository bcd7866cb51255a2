namespace P7DataCenter
{
    /// <summary>
    /// A custom patient field owned by a practitioner; Patient_OtherValues rows point at it through PaOt_FieldID.
    /// </summary>
    public partial class CustomFields
    {
        public string Cufi_ID { get; set; }
        public string Cufi_PractitionerID { get; set; }
    
        public virtual Practitioner Practitioner { get; set; }
    }
}
