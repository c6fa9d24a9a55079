/*
 * Recipient, subject and body that SendMail sends as HTML.
 */
namespace Welveto.Services
{
    public class MailContent
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
