namespace P7DataCenter.Helpers
{
    using System.Collections.Generic;

    /// <summary>
    /// A mail to send. To, Cc and Bcc may each hold several addresses separated by ";";
    /// Attachments holds file paths.
    /// </summary>
    public class MailModel
    {
        public MailModel(string to, string subject, string body)
        {
            this.To = to;
            this.Subject = subject;
            this.Body = body;
            this.Attachments = new List<string>();
        }

        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public List<string> Attachments { get; private set; }
    }
}
