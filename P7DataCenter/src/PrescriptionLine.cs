/*
 * Models one line under a prescription header, linked through Prli_HeaderID, with an optional int
 * order and display text. The constructor starts its Prescriptions set empty, so items can be
 * added at once.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public partial class PrescriptionLine
    {
        public PrescriptionLine()
        {
            this.Prescriptions = new HashSet<Prescriptions>();
        }
    
        public string Prli_ID { get; set; }
        public string Prli_HeaderID { get; set; }
        public Nullable<int> Prli_Order { get; set; }
        public string Prli_Display { get; set; }
    
        public virtual PrescriptionHeader PrescriptionHeader { get; set; }
        public virtual ICollection<Prescriptions> Prescriptions { get; set; }
    }
}
