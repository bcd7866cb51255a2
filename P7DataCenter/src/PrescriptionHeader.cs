/*
 * Models a prescription header: a display label with an optional int order, audit fields and a
 * nullable deleted flag, owned by an agency. It holds its PrescriptionLine entries and the
 * Prescriptions that refer to it, both started as empty sets in the constructor.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public partial class PrescriptionHeader
    {
        public PrescriptionHeader()
        {
            this.PrescriptionLine = new HashSet<PrescriptionLine>();
            this.Prescriptions = new HashSet<Prescriptions>();
        }
    
        public string Prhe_ID { get; set; }
        public string Prhe_Display { get; set; }
        public Nullable<int> Prhe_Order { get; set; }
        public string Prhe_AgencyID { get; set; }
        public string Prhe_CreatedBy { get; set; }
        public Nullable<System.DateTime> Prhe_CreatedDate { get; set; }
        public string Prhe_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Prhe_UpdatedDate { get; set; }
        public Nullable<bool> Prhe_Deleted { get; set; }
    
        public virtual Agency Agency { get; set; }
        public virtual Practitioner Practitioner { get; set; }
        /// <summary>
        /// Two Practitioner references, each matched by its own PrescriptionHeader collection on
        /// Practitioner.
        /// </summary>
        public virtual Practitioner Practitioner1 { get; set; }
        public virtual ICollection<PrescriptionLine> PrescriptionLine { get; set; }
        public virtual ICollection<Prescriptions> Prescriptions { get; set; }
    }
}
