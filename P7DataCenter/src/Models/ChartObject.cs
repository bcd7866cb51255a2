namespace P7DataCenter.Models
{
    /// <summary>
    /// One chart point; charts map Text, Value and LabelText by name, so keep the names.
    /// </summary>
    public class ChartObject
    {
        public string Text { get; set; }
        public int Value { get; set; }
        public string LabelText { get; set; }
        public double DoubleValue { get; set; }
    }
}
