/*
 * Presents one flat row joining an appointment date and patient and practitioner names with
 * amounts, a payment mode, a label, a status and the practitioner ID.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class VActeDetails
    {
        public string ID { get; set; }
        public Nullable<System.DateTime> AppointmentDate { get; set; }
        public string Pati_FullName { get; set; }
        public string Prac_FullName { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public string PaymentMode { get; set; }
        public string Label { get; set; }
        public string PaymentStatus { get; set; }
        public Nullable<decimal> AmountToPay { get; set; }
        /// <summary>
        /// The row carries both PaymentMode and Acde_PaymentMode, so the two payment-mode values
        /// may differ.
        /// </summary>
        public string Acde_PaymentMode { get; set; }
        public string Appo_PracticionnerID { get; set; }
    }
}
