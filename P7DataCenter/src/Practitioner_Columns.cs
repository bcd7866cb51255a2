namespace P7DataCenter
{
    using System;
    
    public partial class Practitioner_Columns
    {
        public string Prco_ID { get; set; }
        public string Prco_PractitionerID { get; set; }
        public string Prco_ColumnID { get; set; }
        /// <summary>
        /// Order and Width are nullable, so a column row can exist without a saved position or
        /// size.
        /// </summary>
        public Nullable<byte> Prco_Order { get; set; }
        public Nullable<int> Prco_Width { get; set; }
    
        /// <summary>
        /// Prco_ColumnID refers to the CustomColumns row for this column.
        /// </summary>
        public virtual CustomColumns CustomColumns { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
