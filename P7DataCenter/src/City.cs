namespace P7DataCenter
{
    /// <summary>
    /// A city with its post code; searched by post-code prefix.
    /// </summary>
    public partial class City
    {
        public string City_ID { get; set; }
        public string City_Name { get; set; }
        public string City_PostCode { get; set; }
    }
}
