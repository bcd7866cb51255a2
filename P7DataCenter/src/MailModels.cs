/*
 * Holds a subject and body pair linked to a practitioner and an agency, kept in the MailModels set
 * of Podosat7Entities.
 */
namespace P7DataCenter
{
    public class MailModels
    {
        public string Mamo_ID { get; set; }
        public string Mamo_PractitionerID { get; set; }
        public string Mamo_Subject { get; set; }
        public string Mamo_Body { get; set; }
        public string Mamo_AgencyID { get; set; }
    
        public virtual Agency Agency { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
