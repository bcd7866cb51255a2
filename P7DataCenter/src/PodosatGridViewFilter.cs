/*
 * Stores one saved grid filter for a practitioner and a named grid: a member and type, and up to
 * two operator and value conditions joined by a logical operator, each with its own case flag.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class PodosatGridViewFilter
    {
        public string Filt_ID { get; set; }
        public string Filt_Member { get; set; }
        public string Filt_Type { get; set; }
        public string Filt_Operator { get; set; }
        public string Filt_Direction { get; set; }
        public Nullable<bool> Filt_CaseSenstive { get; set; }
        public string Filt_Value2 { get; set; }
        public Nullable<bool> Filt_CaseSensitive2 { get; set; }
        public string Filt_Operator2 { get; set; }
        public string Filt_LogicalOperator { get; set; }
        /// <summary>
        /// The first condition's value is raw bytes while Filt_Value2 is a string, so the two
        /// values are read back in different ways.
        /// </summary>
        public byte[] Filt_Value { get; set; }
        public string Filt_PracticionnerID { get; set; }
        public string Filt_GridName { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
