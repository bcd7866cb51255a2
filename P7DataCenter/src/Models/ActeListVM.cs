namespace P7DataCenter.Models
{
    using System;

    /// <summary>
    /// One billed act of the income list, filled by raw SQL (column names as aliased there).
    /// </summary>
    public class ActeListVM
    {
        public string ID { get; set; }
        public Nullable<DateTime> AppointmentDate { get; set; }
        public string Pati_FullName { get; set; }
        public string Prac_FullName { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public string PaymentMode { get; set; }
        public string ActeLabel { get; set; }
    }
}
