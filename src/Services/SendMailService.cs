/*
 * Sends one HTML mail over SMTP with MailKit, taking sender name, address, host, port and password
 * from the MailSettings configuration section. SendMail returns true on success, and on any
 * exception returns that exception's message. Errors from parsing the recipient, connecting,
 * logging in or sending are all caught this way, so callers receive either a bool or a string.
 */
using MailKit.Net.Smtp;
using Microsoft.Extensions.Configuration;
using MimeKit;
using System;

namespace Welveto.Services
{
    public class SendMailService
    {
        private readonly IConfigurationSection _mailSettings;

        public SendMailService(IConfiguration configuration)
        {
            _mailSettings = configuration.GetSection("MailSettings");
        }

        public dynamic SendMail(MailContent mailContent)
        {
            try
            {
                var email = new MimeMessage();
                email.From.Add(new MailboxAddress(_mailSettings["DisplayName"], _mailSettings["Mail"]));
                email.To.Add(MailboxAddress.Parse(mailContent.To));
                email.Subject = mailContent.Subject;
                email.Body = new TextPart("html") { Text = mailContent.Body };

                using (var smtp = new SmtpClient())
                {
                    smtp.Connect(_mailSettings["Host"], _mailSettings.GetValue<int>("Port"));
                    // An empty or missing password skips login, and the mail is sent without
                    // authentication.
                    if (!string.IsNullOrEmpty(_mailSettings["Password"]))
                    {
                        smtp.Authenticate(_mailSettings["Mail"], _mailSettings["Password"]);
                    }
                    smtp.Send(email);
                    // Disconnect(true) ends the session politely before the using block disposes
                    // the client.
                    smtp.Disconnect(true);
                }
                return true;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
