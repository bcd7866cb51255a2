/*
 * Holds one comment row for an appointment, tied to a header id, and is kept in the Interrogatory
 * set of Podosat7Entities; InterrogatoryHeader carries a collection of this type.
 */
namespace P7DataCenter
{
    using System;
    
    public class Interrogatory
    {
        public string Inter_ID { get; set; }
        public string Inter_AppointmentID { get; set; }
        public string Inter_Comment { get; set; }
        public string Inter_CreatedBy { get; set; }
        public Nullable<System.DateTime> Inter_CreatedDate { get; set; }
        public string Inter_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Inter_UpdatedDate { get; set; }
        /// <summary>
        /// Deleted and Synchronised are nullable, so code reading them must treat null separately
        /// from false.
        /// </summary>
        public Nullable<bool> Inter_Deleted { get; set; }
        public Nullable<bool> Inter_Synchronised { get; set; }
        public string Inter_HeaderID { get; set; }
        public Nullable<int> Inter_Podosat6ID { get; set; }
    
        public virtual InterrogatoryHeader InterrogatoryHeader { get; set; }
        public virtual Appointment Appointment { get; set; }
    }
}
