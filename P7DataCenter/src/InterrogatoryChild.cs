/*
 * Holds a labelled entry under a header id with an optional order value; it has no navigation
 * properties, so related rows are reached only by querying on Inch_HeaderID.
 */
namespace P7DataCenter
{
    using System;
    
    public class InterrogatoryChild
    {
        public string Inch_ID { get; set; }
        public string Inch_HeaderID { get; set; }
        public string Inch_Label { get; set; }
        public string Inch_CreatedBy { get; set; }
        public Nullable<System.DateTime> Inch_CreatedDate { get; set; }
        public string Inch_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Inch_UpdatedDate { get; set; }
        public Nullable<bool> Inch_Deleted { get; set; }
        public Nullable<int> Inch_Podosat6ID { get; set; }
        public Nullable<int> Inch_Order { get; set; }
    }
}
