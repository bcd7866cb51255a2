/*
 * Names one column within a grid group, linked back through Grde_GroupID, with an optional byte
 * position among the group's columns.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class PodosatGridViewGroupDetails
    {
        public string Grde_ID { get; set; }
        public string Grde_ColumnName { get; set; }
        public string Grde_GroupID { get; set; }
        public Nullable<byte> Grde_Order { get; set; }
    
        public virtual PodosatGridViewGroup PodosatGridViewGroup { get; set; }
    }
}
