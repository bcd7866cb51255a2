/*
 * An entity of four free strings keyed by Pedi_ID, with no links to other entities.
 */
namespace P7DataCenter
{
    public class PedicurieOther
    {
        public string Pedi_ID { get; set; }
        public string Pedi_Other1 { get; set; }
        public string pedi_Other2 { get; set; }
        public string Pedi_Other3 { get; set; }
        public string Pedi_Other4 { get; set; }
    }
}
