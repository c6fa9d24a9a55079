/*
 * Exposes a POST endpoint that takes a recipient from the request body, builds a message with a
 * fixed subject and body, and passes it to the injected mail service, returning that service's
 * result unchanged.
 */
using Microsoft.AspNetCore.Mvc;
using System.Net.Mail; 
using Welveto.Services;
using MailKit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Welveto.Api
{
    [Route("api/[controller]")]
    [ApiController]
    public class SendMailController : ControllerBase
    {
        private readonly SendMailService _sendMailService;
        public SendMailController(SendMailService sendMailService)
        {
            _sendMailService = sendMailService;
        }
        /// <summary>
        /// Combined with the class route, this answers at api/SendMail/send.
        /// </summary>
        [Route("send")]
        [HttpPost]
        public object SendMailApi( dynamic obj )
        {
            var content = new MailContent();

            // Only the recipient comes from the caller; `_to` is resolved at run time because
            // `obj` is dynamic.
            content.To = obj._to;
            content.Subject = "kiem thue email";
            content.Body = "<h1>ok</h1>";

            return _sendMailService.SendMail(content);
           
        }
    }

}
