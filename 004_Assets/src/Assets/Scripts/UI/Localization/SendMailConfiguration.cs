using System;

namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// What the mail screen opens with: the receiver, an optional subject and body, and what to do
    /// once the mail is sent (called with the receiver's id).
    /// </summary>
    public class SendMailConfiguration
    {
        public string RecieverId { get; set; }
        public string RecieverName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public Action<string> OnMailSent { get; set; }
    }
}
