/*
 * Holds a dated text note owned by one practitioner, with a nullable deleted flag, stored in the
 * Notes set of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    
    public class Notes
    {
        public string Note_ID { get; set; }
        public string Note_Note { get; set; }
        public Nullable<bool> Note_Deleted { get; set; }
        public string Note_PractitionerID { get; set; }
        public Nullable<System.DateTime> Note_Date { get; set; }
    
        public virtual Practitioner Practitioner { get; set; }
    }
}
