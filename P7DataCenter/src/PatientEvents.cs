/*
 * Holds a dated, typed event for one patient, with audit fields and a collection of Documents,
 * stored through the PatientEvents set of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public class PatientEvents
    {
        /// <summary>
        /// Documents starts as an empty HashSet, so documents can be attached to a new event before
        /// it is saved.
        /// </summary>
        public PatientEvents()
        {
            this.Documents = new HashSet<Documents>();
        }
    
        public string Event_ID { get; set; }
        public string Event_PatientID { get; set; }
        public string Event_Type { get; set; }
        public string Event_Event { get; set; }
        public Nullable<System.DateTime> Event_Date { get; set; }
        public string Event_Info { get; set; }
        public string Event_CreatedBy { get; set; }
        public Nullable<System.DateTime> Event_CreatedDate { get; set; }
        public string Event_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Event_UpdatedDate { get; set; }
        public Nullable<bool> Event_Deleted { get; set; }
    
        public virtual ICollection<Documents> Documents { get; set; }
        public virtual Patient Patient { get; set; }
    }
}
