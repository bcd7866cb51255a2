namespace P7DataCenter
{
    /// <summary>
    /// An agency of a headquarters; the other tables point at it through their _AgencyID columns.
    /// </summary>
    public partial class Agency
    {
        public string Agen_ID { get; set; }
        public string Agen_HeadQuarterID { get; set; }
    
        public virtual HeadQuarter HeadQuarter { get; set; }
    }
}
