namespace P7DataCenter.Models
{
    /// <summary>
    /// A label and its COUNT, as the statistics queries return them.
    /// </summary>
    public class ChartItem
    {
        public string Display { get; set; }
        public int Quantity { get; set; }
    }
}
