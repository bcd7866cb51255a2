namespace P7DataCenter
{
    using System;
    
    /// <summary>
    /// One act billed in an appointment; Acde_TTC is the unit price copied from the act.
    /// </summary>
    public partial class ActeDetail
    {
        public string Acde_ID { get; set; }
        public string Acde_ActeID { get; set; }
        public string Acde_AppointmentID { get; set; }
        public Nullable<int> Acde_Quantity { get; set; }
        public Nullable<decimal> Acde_TTC { get; set; }
        public string Acde_LineDescription { get; set; }
        public string Acde_PaymentMode { get; set; }
        public string Acde_CreatedBy { get; set; }
        public Nullable<System.DateTime> Acde_CreatedDate { get; set; }
        public string Acde_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Acde_UpdatedDate { get; set; }
        public Nullable<bool> Acde_Deleted { get; set; }
    }
}
