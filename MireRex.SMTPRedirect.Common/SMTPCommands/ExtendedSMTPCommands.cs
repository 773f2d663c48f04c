/*
 * Holds the fixed SMTP reply lines and AUTH prompts that the client handler writes to connections,
 * with {0} and {1} placeholders filled through string.Format. The three-digit code at the start of
 * each line is the SMTP status the client acts on, and lines whose code is followed by a dash mark
 * a reply that continues on the next line.
 */
using MireRex.Library.Mail;

namespace MireRex.SMTPRedirect.Common.SMTPCommands {
    public class ExtendedSMTPCommands {
        public const string DEFAULT_AUTHENTICATION_FAILED = "535 Authentication Failed";
        public const string DEFAULT_AUTHENTICATION_SUCCESS = "235 Authentication successful";
        /// <summary>
        /// The 250- lines make up the multi-line EHLO reply; only a line with a space after the
        /// code, such as DEFAULT_HELP, ends it.
        /// </summary>
        public const string DEFAULT_COMMUNICATION_INITIATION = "250-{0} Hello [{1}]";
        public const string DEFAULT_HANDSHAKE = "220 {0} Service ready";
        /// <summary>
        /// The 334 continuation reply used for each AUTH step, filled with either an echoed value
        /// or one of the Base64 prompts below.
        /// </summary>
        public const string DEFAULT_LOGIN_CONFIRMATION = "334 {0}";
        public const string DEFAULT_AUTHENTICAITON_REQUEST = "250-AUTH LOGIN PLAIN";
        public const string DEFAULT_PIPELINING = "250-PIPELINING";
        public const string DEFAULT_MIME = "250-8BITMIME";
        public const string DEFAULT_CHUNKING = "250-CHUNKING";
        public const string DEFAULT_HELP = "250 HELP";
        public const string DEFAULT_SINTAX_ERROR = "500 Syntax error";
        public const string DEFAULT_CONFIRMATION_FROM = "250 OK {0} Sender ok";
        public const string DEFAULT_RECIPIENT_ADDED = "250 OK {0} Recipient OK";
        public const string DEFAULT_RECIPIENT_DENIED = "500 Destination Recipeint Denied.";
        public const string DEFAULT_CONTENT_REQUEST = "354 Send message, end with a \".\" on a line by itself";
        public const string DEFAULT_FINALIZE = "250 OK, message accepted for delivery";
        public const string DEFAULT_QUIT = "221 Bye";
        public const string DEFAULT_EXCEPTION = "500 An error was found trying to process the e-mail.";
        /// <summary>
        /// Base64 prompts sent after 334: this one precedes reading the user name,
        /// PASSWORD_QUESTION precedes reading the password.
        /// </summary>
        public const string LOGIN_QUESTION = "VXNlcm5hbWU6";
        public const string PASSWORD_QUESTION = "UGFzc3dvcmQ6";
    }
}
