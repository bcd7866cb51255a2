namespace P7DataCenter
{
    using System;
    
    /// <summary>
    /// One caption (family + code) with one column per language; Capt_ plus the language code names the column.
    /// </summary>
    public partial class CustomCaption
    {
        public string Capt_ID { get; set; }
        public string Capt_Family { get; set; }
        public string Capt_Code { get; set; }
        public Nullable<short> Capt_Order { get; set; }
        public Nullable<bool> Capt_Deleted { get; set; }
        public string Capt_FR { get; set; }
        public string Capt_EN { get; set; }
        public string Capt_CH { get; set; }
        public string Capt_CS { get; set; }
        public string Capt_DE { get; set; }
        public string Capt_ES { get; set; }
        public string Capt_IT { get; set; }
        public string Capt_JA { get; set; }
        public string Capt_NL { get; set; }
        public string Capt_PL { get; set; }
        public string Capt_PT { get; set; }
        public string Capt_TR { get; set; }
    }
}
