/*
 * Groups agencies, patients and practitioners under one record, stored through the HeadQuarter set
 * of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public class HeadQuarter
    {
        /// <summary>
        /// Starts each of the three collections as an empty HashSet, so children can be added to a
        /// new instance before it is saved without a null check.
        /// </summary>
        public HeadQuarter()
        {
            this.Agency = new HashSet<Agency>();
            this.Patient = new HashSet<Patient>();
            this.Practitioner = new HashSet<Practitioner>();
        }
    
        public string Head_ID { get; set; }
        public string Head_Name { get; set; }
        public Nullable<System.DateTime> Head_CreatedDate { get; set; }
        public string Head_CreatedBy { get; set; }
        public Nullable<bool> Head_Deleted { get; set; }
        public string Head_Status { get; set; }
    
        public virtual ICollection<Agency> Agency { get; set; }
        public virtual ICollection<Patient> Patient { get; set; }
        public virtual ICollection<Practitioner> Practitioner { get; set; }
    }
}
