namespace P7DataCenter.Models
{
    /// <summary>
    /// Number of patients (Quantity) of one age in years (Display), as the age query returns them.
    /// </summary>
    public class AgeStatisticsObject
    {
        public int Quantity { get; set; }
        public int Display { get; set; }
    }
}
