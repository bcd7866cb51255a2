/*
 * Builds one MailMessage from a MailModel and the stored mail configuration, then sends it through
 * an SmtpClient created for that single call. The configuration supplies the sender, server, port,
 * SSL flag and encrypted password, which PasswordEncrypter decodes. The model supplies the
 * recipients, subject, body and attachment paths. Any exception inside comes back as the returned
 * text instead of propagating.
 */
namespace P7DataCenter.Helpers
{
    using PodosatLogManager;
    using System;
    using System.Net;
    using System.Net.Mail;

    public static class MailHelper
    {
        /// <summary>
        /// Sends the mail over SMTP with the stored mail configuration. Returns "ok", or the text
        /// of the error, which is logged without a message box: the callers report it.
        /// </summary>
        public static string SendMail(MailModel model)
        {
            try
            {
                MailConfiguration config = PodosatDataProvider.GetMailConfig();
                if (config == null)
                    return "No mail configuration";
                using (MailMessage message = new MailMessage())
                {
                    // A Mail_Sender that is not a valid address throws here and ends up as the
                    // returned error text; a non-empty title becomes the display name.
                    message.From = string.IsNullOrEmpty(config.Mail_Title) ? new MailAddress(config.Mail_Sender) : new MailAddress(config.Mail_Sender, config.Mail_Title);
                    AddAddresses(message.To, model.To);
                    AddAddresses(message.CC, model.Cc);
                    AddAddresses(message.Bcc, model.Bcc);
                    message.Subject = model.Subject;
                    message.Body = model.Body;
                    foreach (string path in model.Attachments)
                        message.Attachments.Add(new Attachment(path));
                    // A null port falls back to 25, and a null SSL flag counts as off.
                    using (SmtpClient client = new SmtpClient(config.Mail_OutgoingServer, config.Mail_Port ?? 25))
                    {
                        client.EnableSsl = config.Mail_SSL == true;
                        // The sender address is also the SMTP user name; a stored password that
                        // cannot be decrypted becomes an empty one.
                        client.Credentials = new NetworkCredential(config.Mail_Sender, PasswordEncrypter.Decrypt(config.Mai_Password));
                        client.Send(message);
                    }
                }
                return "ok";
            }
            catch (Exception ex)
            {
                ex.ParseError("SendMail", false);
                return ex.Message;
            }
        }

        private static void AddAddresses(MailAddressCollection list, string addresses)
        {
            if (string.IsNullOrEmpty(addresses))
                return;
            foreach (string address in addresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (address.Trim().Length > 0)
                    list.Add(address.Trim());
            }
        }
    }
}
