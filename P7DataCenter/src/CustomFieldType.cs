namespace P7DataCenter
{
    /// <summary>
    /// Type of a custom field; no code reads its columns, so only the key is mapped.
    /// </summary>
    public partial class CustomFieldType
    {
        public string Cuft_ID { get; set; }
    }
}
