namespace P7DataCenter
{
    /// <summary>
    /// Entitiy table (name as in the model); no code reads its columns, so only the key is mapped.
    /// </summary>
    public partial class Entitiy
    {
        public string Enti_ID { get; set; }
    }
}
