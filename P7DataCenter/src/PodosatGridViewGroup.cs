/*
 * Records a practitioner's column grouping for one screen, with its column entries held as
 * PodosatGridViewGroupDetails items.
 */
namespace P7DataCenter
{
    using System.Collections.Generic;
    
    public partial class PodosatGridViewGroup
    {
        public PodosatGridViewGroup()
        {
            // Starting with an empty set lets callers add details at once without a null check.
            this.PodosatGridViewGroupDetails = new HashSet<PodosatGridViewGroupDetails>();
        }
    
        public string Group_ID { get; set; }
        public string Group_Screen { get; set; }
        public string Group_PracticionnerID { get; set; }
    
        public virtual ICollection<PodosatGridViewGroupDetails> PodosatGridViewGroupDetails { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
