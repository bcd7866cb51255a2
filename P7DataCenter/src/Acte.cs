namespace P7DataCenter
{
    using System;
    
    /// <summary>
    /// A billable act with its price including tax.
    /// </summary>
    public partial class Acte
    {
        public string Acte_ID { get; set; }
        public string Acte_Description { get; set; }
        public Nullable<decimal> Acte_TTC { get; set; }
        public string Acte_CreatedBy { get; set; }
        public Nullable<System.DateTime> Acte_CreatedDate { get; set; }
        public Nullable<bool> Acte_Deleted { get; set; }
    }
}
