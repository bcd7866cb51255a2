/*
 * Holds a header owned by an agency, with an ordering value and a collection of Interrogatory
 * rows, and is stored through the InterrogatoryHeader set of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public class InterrogatoryHeader
    {
        /// <summary>
        /// The collection starts as an empty HashSet, so rows can be added to a new header right
        /// away.
        /// </summary>
        public InterrogatoryHeader()
        {
            this.Interrogatory = new HashSet<Interrogatory>();
        }
    
        public string Inhe_ID { get; set; }
        public string Inhe_Code { get; set; }
        public string Inhe_Text { get; set; }
        public string Inhe_CreatedBy { get; set; }
        public Nullable<System.DateTime> Inhe_CreatedDate { get; set; }
        public string Inhe_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Inhe_UpdatedDate { get; set; }
        public Nullable<bool> Inhe_Deleted { get; set; }
        public Nullable<int> Inhe_Podosat6ID { get; set; }
        public Nullable<int> Inhe_Order { get; set; }
        public string Inhe_AgencyID { get; set; }
    
        public virtual Agency Agency { get; set; }
        public virtual ICollection<Interrogatory> Interrogatory { get; set; }
    }
}
