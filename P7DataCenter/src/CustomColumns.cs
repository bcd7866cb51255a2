namespace P7DataCenter
{
    /// <summary>
    /// A grid column that Practitioner_Columns rows point at through Prco_ColumnID.
    /// </summary>
    public partial class CustomColumns
    {
        public string Cuco_ID { get; set; }
    }
}
