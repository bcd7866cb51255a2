namespace P7DataCenter
{
    using System;
    
    public partial class Practitioner_Moduls
    {
        public string PrMd_ID { get; set; }
        public string PrMd_PractitionerID { get; set; }
        public string PrMd_MenuButtonID { get; set; }
        /// <summary>
        /// The byte order limits positions to the range 0 to 255.
        /// </summary>
        public Nullable<byte> PrMd_Order { get; set; }
        public Nullable<bool> PrMd_Required { get; set; }
    
        /// <summary>
        /// PrMd_MenuButtonID refers to the Moduls entry this practitioner uses.
        /// </summary>
        public virtual Moduls Moduls { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
