namespace P7DataCenter
{
    /// <summary>
    /// An antecedent that Patient_Antecedents rows point at through PaAn_AntecedentID.
    /// </summary>
    public partial class Antecedents
    {
        public string Ante_ID { get; set; }
    }
}
