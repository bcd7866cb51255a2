/*
 * Records one prescribed item: a nullable quantity and a posology text for a prescription line,
 * tied to an appointment and a header, with created and updated audit fields.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class Prescriptions
    {
        public string Prit_ID { get; set; }
        public string Prit_LineID { get; set; }
        public Nullable<int> Prit_Quantity { get; set; }
        public string Prit_Posology { get; set; }
        public string Prit_CreatedBy { get; set; }
        public Nullable<System.DateTime> Prit_CreatedDate { get; set; }
        public string Prit_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Prit_UpdatedDate { get; set; }
        /// <summary>
        /// Pres_AppointmentID and Pres_HeaderID are the keys that go with the Appointment and
        /// PrescriptionHeader references below.
        /// </summary>
        public string Pres_AppointmentID { get; set; }
        public string Pres_HeaderID { get; set; }
    
        /// <summary>
        /// Two separate Practitioner references, matching the Prescriptions and Prescriptions1 sets
        /// on Practitioner.
        /// </summary>
        public virtual Practitioner Practitioner { get; set; }
        public virtual Practitioner Practitioner1 { get; set; }
        public virtual PrescriptionLine PrescriptionLine { get; set; }
        public virtual Appointment Appointment { get; set; }
        public virtual PrescriptionHeader PrescriptionHeader { get; set; }
    }
}
