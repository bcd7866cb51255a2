namespace P7DataCenter
{
    /// <summary>
    /// Bank table; no code reads its columns, so only the key is mapped.
    /// </summary>
    public partial class Bank
    {
        public string Bank_ID { get; set; }
    }
}
