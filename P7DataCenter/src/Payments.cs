/*
 * Records one payment against an appointment, with method, status, a nullable amount and date, and
 * a check number held as text.
 */
namespace P7DataCenter
{
    using System;
    
    public class Payments
    {
        public string Paym_ID { get; set; }
        public string Paym_Method { get; set; }
        public string Paym_AppointmentID { get; set; }
        public string Paym_Status { get; set; }
        public Nullable<decimal> Paym_Amount { get; set; }
        public string Paym_CheckNumber { get; set; }
        public Nullable<System.DateTime> Paym_Date { get; set; }
    
        public virtual Appointment Appointment { get; set; }
    }
}
