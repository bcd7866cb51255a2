/*
 * Holds outgoing mail settings tied to one practitioner, stored through the MailConfiguration set
 * of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    
    public class MailConfiguration
    {
        public string Mail_ID { get; set; }
        public string Mail_Title { get; set; }
        public string Mail_Sender { get; set; }
        public string Mail_OutgoingServer { get; set; }
        public string Mai_Password { get; set; }
        public Nullable<bool> Mail_SSL { get; set; }
        /// <summary>
        /// Mail_Port and Mail_SSL are nullable, so a caller must choose a value itself when either
        /// is null.
        /// </summary>
        public Nullable<int> Mail_Port { get; set; }
        public string Mail_PractitionerID { get; set; }
        public string Mail_Signature { get; set; }
    
        public virtual Practitioner Practitioner { get; set; }
    }
}
