namespace P7DataCenter
{
    /// <summary>
    /// Card-reader table; no code reads its columns, so only the key is mapped.
    /// </summary>
    public partial class CardReader
    {
        public string Card_ID { get; set; }
    }
}
