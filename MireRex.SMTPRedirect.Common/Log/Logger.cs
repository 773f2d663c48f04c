/*
 * Records one relayed message to a log store on its own background thread, either as a row
 * inserted through the data access layer or as an XML file under a date and hour folder tree. The
 * constructor reads the configured log type, points the worker thread at SQLLog or XMLLog and
 * starts it straight away, so the caller needs only the `new` expression and can drop the object.
 * Both log methods read the Mailer passed to the constructor and swallow every exception, so a
 * failed log write never reaches the SMTP dialog that requested it.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Threading;

using MireRex.Library.Mail;
using MireRex.SMTPRedirect.Common.Mail;
using Mailer = MireRex.SMTPRedirect.Common.Mail.Mailer;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.DataAccessLayer;
using MireRex.SMTPRedirect.DataAccessLayer.Entities;

namespace MireRex.SMTPRedirect.Common.Log {
    public class Logger {
        /// <summary>
        /// The Mailer is read from the worker thread after the constructor returns, so its fields
        /// should be final before a Logger is created.
        /// </summary>
        private Mailer _message = null;
        private Thread thrLogger = null;

        /// <summary>
        /// The constructor returns as soon as the thread is started, and any failure while setting
        /// the thread up is ignored, so no log is written in that case.
        /// </summary>
        public Logger(Mailer Message) {
            try {
                this._message = Message;
                // LOG_TYPE_SQL selects exactly one store per message; the thread name carries the
                // store tag and the creation time down to milliseconds.
                if (MireRex.SMTPRedirect.Common.Service.Parameters.LOG_TYPE_SQL == true) {
                    this.thrLogger = new Thread(new ThreadStart(this.SQLLog));
                    this.thrLogger.Name = string.Format("Logger_{0}_{1:yyyy-MM-dd_HH-mm-ss-fff}", "[SQL]", DateTime.Now);
                } else {
                    this.thrLogger = new Thread(new ThreadStart(this.XMLLog));
                    this.thrLogger.Name = string.Format("Logger_{0}_{1:yyyy-MM-dd_HH-mm-ss-fff}", "[XML]", DateTime.Now);
                }
                // As a background thread it will not keep the process alive, so a log write still
                // running at shutdown can be cut off.
                this.thrLogger.IsBackground = true;
                this.thrLogger.Start();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Copies the Mailer into a Messages entity (attachments, destinations, flags, sender,
        /// subject) and inserts it in one Execute call at the end, so nothing is stored if any
        /// earlier step throws.
        /// </summary>
        private void SQLLog() {
            Messages newMessage = null;
            DateTime sentDate;
            // Sequence counter shared by attachments and embedded items, starting at 1.
            int i = 1;
            long attachmentSize = 0;

            Manager manDataAccess = null;
            try {
                newMessage = new Messages();
                sentDate = DateTime.Now;
                foreach (MireRex.Library.Mail.Attachment attachmentItem in this._message.Attachments) {
                    // Size is whole megabytes by integer division: 3,500,000 bytes gives 3500000 /
                    // 1024 = 3417, then 3417 / 1024 = 3, and anything under 1,048,576 bytes gives
                    // 0.
                    attachmentSize = attachmentItem.Data.Length / 1024 / 1024;
                    newMessage.Attachments.Add(new MessageAttachments() {Name = attachmentItem.Name,
                                                                         Sequence = i,
                                                                         Data = attachmentItem.Data,
                                                                         Size = attachmentSize,
                                                                         Embed = false});
                    i++;
                }

                // Embedded items continue the same numbering, so two attachments followed by one
                // embedded item get sequences 1, 2 and 3, and Embed tells the two kinds apart.
                foreach (MireRex.Library.Mail.EmbedItem embedItem in this._message.EmbedItems) {
                    attachmentSize = embedItem.Data.Length / 1024 / 1024;
                    newMessage.Attachments.Add(new MessageAttachments() {Name = embedItem.Name,
                                                                         Sequence = i,
                                                                         Data = embedItem.Data,
                                                                         Size = attachmentSize,
                                                                         Embed = true});
                    i++;
                }

                newMessage.AuthenticationStatus = this._message.IsAuthenticated;
                newMessage.BodyMessage = this._message.Body;
                newMessage.ConsistencyStatus = this._message.IsConsistent;
                newMessage.DeliveryNotification = this._message.RequestDeliveryNotificationStatus;
                // Exactly one of IsTo, IsCC and IsBCC is true, taken from the recipient's Type;
                // recipients added by the SMTP handler are always BCC.
                foreach (MireRex.Library.Mail.Recipient reciepientItem in this._message.Recipients) {
                    newMessage.Destinations.Add(new MessageDestinations() {Recipient = new MireRex.SMTPRedirect.DataAccessLayer.Entities.Recipients() {Name = reciepientItem.PassedDisplayName,
                                                                                                                                                        EMail = reciepientItem.PassedEmailAddress},
                                                                           IsTo = reciepientItem.Type == Recipient.RecipientType.TO,
                                                                           IsCC = reciepientItem.Type == Recipient.RecipientType.CC,
                                                                           IsBCC = reciepientItem.Type == Recipient.RecipientType.BCC,
                                                                           IsReplayTo = false});
                }

                // Reply-to addresses become destinations with an empty name and only IsReplayTo
                // set.
                foreach (MireRex.Library.Mail.SimpleRecipient reciepientItem in this._message.ReplayTo) {
                    newMessage.Destinations.Add(new MessageDestinations() {Recipient = new MireRex.SMTPRedirect.DataAccessLayer.Entities.Recipients() {Name = "",
                                                                                                                                                        EMail = reciepientItem.PassedEmailAddress},
                                                                           IsTo = false,
                                                                           IsCC = false,
                                                                           IsBCC = false,
                                                                           IsReplayTo = true});
                }

                newMessage.HandShakeStatus = this._message.IsAuthenticated;
                newMessage.IsHTMLBody = this._message.IsBodyHTML;
                // Stored priority codes: High is 1, Low is 2, and Normal or any other value is 0.
                switch (this._message.Priority) {
                    case MailPriority.High:
                        newMessage.Priority = 1;
                        break;
                    case MailPriority.Low:
                        newMessage.Priority = 2;
                        break;
                    default:
                        newMessage.Priority = 0;
                        break;
                }
                newMessage.ReadNotification = this._message.RequestReadNotification;
                newMessage.RecipientsAllowedStatus = this._message.IsRecipientsAllowed;
                newMessage.SenderName = this._message.RealSender.PassedDisplayName;
                newMessage.SenderEmail = this._message.RealSender.PassedEmailAddress;
                newMessage.SentDate = sentDate;
                newMessage.Subject = this._message.Subject;

                // LOG_SQL_SERVER is handed to the Manager, which performs the insert of the whole
                // entity graph.
                manDataAccess = new Manager(Parameters.LOG_SQL_SERVER);
                manDataAccess.Execute(newMessage, MireRex.SMTPRedirect.DataAccessLayer.Entities.IEntity.OperationType.Insert);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Writes the message as XML to LOG_XML_PATH\date\hour\timestamp_user.xml; it returns
        /// without writing when that path resolves outside the log folder.
        /// </summary>
        private void XMLLog() {
            DateTime? systemCurrentDate = null;
            string directoryName = null;
            string xmlOutput = null;
            try {
                systemCurrentDate = DateTime.Now;
                // Base64 text can contain '/', which would add directory levels, so it is turned
                // into '_'; the backslashes in the format string make the day and the hour
                // separate folders.
                directoryName = Path.Combine(MireRex.SMTPRedirect.Common.Service.Parameters.LOG_XML_PATH, string.Format("{0:yyyy-MM-dd}\\{0:HH}\\{0:yyyy-MM-dd_HH-mm-ss-fff}_{1}.xml", systemCurrentDate, this._message.Base64User).Replace("/", "_"));
                // Base64User comes from the client, so the combined path is resolved and checked
                // against the log root before anything is created.
                if (!this.IsInsideLogFolder(MireRex.SMTPRedirect.Common.Service.Parameters.LOG_XML_PATH, directoryName)) {
                    return;
                }
                // Everything before the last backslash is the hour folder; CreateDirectory also
                // makes the day folder when it is missing.
                if (!Directory.Exists(directoryName.Substring(0, directoryName.LastIndexOf("\\")))) {
                    Directory.CreateDirectory(directoryName.Substring(0, directoryName.LastIndexOf("\\")));
                }
                // LOG_SAVE_ATTACHMENTS decides what the Mailer's ToString includes; the file is
                // created or overwritten in one write.
                xmlOutput = this._message.ToString(false, (bool)MireRex.SMTPRedirect.Common.Service.Parameters.LOG_SAVE_ATTACHMENTS);
                File.WriteAllText(directoryName, xmlOutput);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// True only when filePath, once resolved to an absolute path, starts with the resolved
        /// base folder; the comparison ignores case.
        /// </summary>
        private bool IsInsideLogFolder(string basePath, string filePath) {
            // An empty base means the current directory; trailing separators are trimmed and one
            // is appended, so root C:\Logs\ does not match C:\LogsOld\a.xml.
            string rootPath = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(rootPath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
