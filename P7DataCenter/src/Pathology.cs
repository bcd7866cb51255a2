/*
 * Holds a named entry that belongs to an agency and carries three byte values. Patients link to it
 * through Patient_Pathology rows, and it is stored via the Pathology set of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public class Pathology
    {
        public Pathology()
        {
            this.Patient_Pathology = new HashSet<Patient_Pathology>();
        }
    
        public string Path_ID { get; set; }
        public string Path_Name { get; set; }
        /// <summary>
        /// Held as a string, unlike the nullable int Podosat6ID properties on the other classes
        /// here, so matching values across them needs a conversion.
        /// </summary>
        public string Path_Podosat6ID { get; set; }
        /// <summary>
        /// Each of these three holds a value from 0 to 255, or null.
        /// </summary>
        public Nullable<byte> Path_R { get; set; }
        public Nullable<byte> Path_G { get; set; }
        public Nullable<byte> Path_B { get; set; }
        public string Path_AgencyID { get; set; }
        public string Path_CreatedBy { get; set; }
        public Nullable<System.DateTime> Path_CreatedDate { get; set; }
        public string Path_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Path_UpdatedDate { get; set; }
        public Nullable<bool> Path_Deleted { get; set; }
    
        public virtual Agency Agency { get; set; }
        public virtual ICollection<Patient_Pathology> Patient_Pathology { get; set; }
    }
}
