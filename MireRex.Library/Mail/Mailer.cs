/*
 * Holds the settings and content of one outgoing message and sends it through System.Net.Mail.
 * Callers set server, credentials, sender, recipients, reply-to addresses, attachments and
 * embedded items through properties, then call Send. Send builds a MailMessage and an SmtpClient
 * from that state, checks that the server name resolves, sends, and disposes both. All recipients
 * live in one typed list, and the To, CC and BCC properties are views over it made by
 * RecipientHelper on every access. ToString renders the same state as XML under
 * MireRex/Library/Mailer, optionally with server settings and attachment data.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace MireRex.Library.Mail
{
    public class Mailer
    {
        /// <summary>
        /// Null until set; Send passes it to SmtpClient, and isSMTPAvailable resolves it through
        /// DNS before anything is sent.
        /// </summary>
        private string _smtpServer = null;
        /// <summary>
        /// Used by Send as given; no range check is made.
        /// </summary>
        private int _smtpPort = 587;
        private string _smtpUser = null;
        private string _smtpPassword = null;
        private string _displayName = null;
        private string _displayMail = null;
        /// <summary>
        /// One list for every recipient kind; each Recipient carries its own Type, which Send and
        /// the To/CC/BCC views filter on.
        /// </summary>
        private List<Recipient> _recipients = null;
        private bool _isBodyHTML = true;
        /// <summary>
        /// Null means Send leaves the SmtpClient's EnableSsl at its default; true or false is
        /// applied as given.
        /// </summary>
        private bool? _isSSL = null;
        private List<Attachment> _attachments = null;
        /// <summary>
        /// Reply-to addresses; when a read notification is requested they also receive the
        /// Disposition-Notification-To headers.
        /// </summary>
        private List<SimpleRecipient> _replayTo = null;
        private bool _requestReadNotification = false;
        private MailPriority _priority = MailPriority.Normal;
        private bool _requestDeliveryNotificationStatus = false;
        /// <summary>
        /// Items embedded in the body; Send uses them only when IsBodyHTML is true.
        /// </summary>
        private List<EmbedItem> _embedItems = null;
        

        /// <summary>
        /// Creates the four lists empty, so Send and ToString can enumerate them without null
        /// checks as long as callers do not assign null through the setters.
        /// </summary>
        public Mailer()
        {
            _recipients = new List<Recipient>();
            _attachments = new List<Attachment>();
            _replayTo = new List<SimpleRecipient>();
            _embedItems = new List<EmbedItem>();
        }

        #region Properties

        public string SMTPServer
        {
            get
            {
                return _smtpServer;
            }
            set
            {
                _smtpServer = value;
            }
        }

        public int SMTPPort
        {
            get
            {
                return _smtpPort;
            }
            set
            {
                _smtpPort = value;
            }
        }

        public string SMTPUser
        {
            get
            {
                // Returns an empty string in place of null, so IsUsingCredential and the
                // NetworkCredential in Send never see null.
                string result = null;
                if (_smtpUser == null)
                    result = "";
                else
                    result = _smtpUser;
                return result;
            }
            set
            {
                _smtpUser = value;
            }
        }

        public string SMTPPassword
        {
            get
            {
                // Like SMTPUser, an unset password is reported as an empty string.
                string result = null;
                if (_smtpPassword == null)
                    result = "";
                else
                    result = _smtpPassword;
                return result;
            }
            set
            {
                _smtpPassword = value;
            }
        }

        public bool IsUsingCredential
        {
            get
            {
                // Credentials are attached only for a non-empty user name; because the SMTPUser
                // getter maps null to an empty string, the length test is what decides for an
                // unset user.
                bool result = true;
                if (SMTPUser == null)
                    result = false;
                else
                    if (SMTPUser.Length == 0)
                    result = false;
                return result;
            }
        }

        public string DisplayName
        {
            get
            {
                // Null becomes empty, which ToString relies on, since an element value must not be
                // null.
                string result = null;
                if (_displayName == null)
                    result = "";
                else
                    result = _displayName;
                return result;
            }
            set
            {
                _displayName = value;
            }
        }

        public string DisplayMail
        {
            get
            {
                // Null becomes empty for the same reason as DisplayName.
                string result = null;
                if (_displayMail == null)
                    result = "";
                else
                    result = _displayMail;
                return result;
            }
            set
            {
                _displayMail = value;
            }
        }

        public List<Recipient> Recipients
        {
            get
            {
                return _recipients;
            }
            set
            {
                _recipients = value;
            }
        }

        #region Easy Address Recipient Properties 

        public List<MailAddress> To
        {
            get
            {
                // Each get calls ToMailAddressList on the shared _recipients with type TO; CC and
                // BCC below do the same with their own type.
                RecipientHelper helper = new RecipientHelper();
                return helper.ToMailAddressList(_recipients, Recipient.RecipientType.TO);
            }
            set
            {
                RecipientHelper helper = new RecipientHelper();
                // The setter replaces the whole _recipients list with ToRecipientList's result for
                // the current list, the given addresses and type TO; CC and BCC work the same way.
                _recipients = helper.ToRecipientList(_recipients, value, Recipient.RecipientType.TO);
            }
        }

        public List<MailAddress> CC
        {
            get
            {
                RecipientHelper helper = new RecipientHelper();
                return helper.ToMailAddressList(_recipients, Recipient.RecipientType.CC);
            }
            set
            {
                RecipientHelper helper = new RecipientHelper();
                _recipients = helper.ToRecipientList(_recipients, value, Recipient.RecipientType.CC);
            }
        }

        public List<MailAddress> BCC
        {
            get
            {
                RecipientHelper helper = new RecipientHelper();
                return helper.ToMailAddressList(_recipients, Recipient.RecipientType.BCC);
            }
            set
            {
                RecipientHelper helper = new RecipientHelper();
                _recipients = helper.ToRecipientList(_recipients, value, Recipient.RecipientType.BCC);
            }
        }

        #endregion Easy Address Recipient Properties 

        public bool IsBodyHTML
        {
            get
            {
                return _isBodyHTML;
            }
            set
            {
                _isBodyHTML = value;
            }
        }

        public bool? IsSSL
        {
            get
            {
                return _isSSL;
            }
            set
            {
                _isSSL = value;
            }
        }

        public List<Attachment> Attachments
        {
            get
            {
                return _attachments;
            }
            set
            {
                _attachments = value;
            }
        }

        public List<System.Net.Mail.Attachment> DotNetAttachments
        {
            get
            {
                AttachmentHelper helper = new AttachmentHelper();
                // Converted through AttachmentHelper on each access; the setter replaces
                // _attachments with the converted list.
                return helper.ToMailMicrosoftAttachment(_attachments);
            }
            set
            {
                AttachmentHelper helper = new AttachmentHelper();
                _attachments = helper.ToMailAttachment(value);
            }
        }

        public List<SimpleRecipient> ReplayTo
        {
            get
            {
                return _replayTo;
            }
            set
            {
                _replayTo = value;
            }
        }

        public bool RequestReadNotification
        {
            get
            {
                return _requestReadNotification;
            }
            set
            {
                _requestReadNotification = value;
            }
        }

        public MailPriority Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }

        public bool RequestDeliveryNotificationStatus
        {
            get
            {
                return _requestDeliveryNotificationStatus;
            }
            set
            {
                _requestDeliveryNotificationStatus = value;
            }
        }

        public List<EmbedItem> EmbedItems
        {
            get
            {
                return _embedItems;
            }
            set
            {
                _embedItems = value;
            }
        }
        #endregion Properties

        #region Send Methods

        public void Send(string Subject, string Message)
        {
            MailAddress fromAddress = null;
            SmtpClient mailer = null;
            MailMessage message = null;
            try
            {
                // Sender address choice: DisplayMail is used when longer than six characters,
                // otherwise the SMTP user name. With DisplayMail, DisplayName is the display name
                // when longer than one character; otherwise the text before the first '@' is used,
                // or the whole address if there is no '@'.
                if (_displayMail != null)
                {
                    if (_displayMail.Length > 6)
                    {
                        if (_displayName != null)
                        {
                            if (_displayName.Length > 1)
                            {
                                fromAddress = new MailAddress(_displayMail, _displayName);
                            }
                            else
                            {
                                if (_displayMail.Contains("@"))
                                    fromAddress = new MailAddress(_displayMail, _displayMail.Substring(0, _displayMail.IndexOf("@")));
                                else
                                    fromAddress = new MailAddress(_displayMail, _displayMail);
                            }
                        }
                        else
                        {
                            if (_displayMail.Contains("@"))
                                fromAddress = new MailAddress(_displayMail, _displayMail.Substring(0, _displayMail.IndexOf("@")));
                            else
                                fromAddress = new MailAddress(_displayMail, _displayMail);
                        }
                    }
                    else
                    {
                        // When DisplayMail is too short, the SMTP user name becomes the sender
                        // address, so _smtpUser must be set in this case.
                        if (_smtpUser.Contains("@"))
                            fromAddress = new MailAddress(_smtpUser, _smtpUser.Substring(0, _smtpUser.IndexOf("@")));
                        else
                            fromAddress = new MailAddress(_smtpUser, _smtpUser);                                
                    }
                }
                else
                {
                    // Same fallback when DisplayMail was never set.
                    if (_smtpUser.Contains("@"))
                        fromAddress = new MailAddress(_smtpUser, _smtpUser.Substring(0, _smtpUser.IndexOf("@")));
                    else
                        fromAddress = new MailAddress(_smtpUser, _smtpUser);
                }

                // Created inside the try block, so the finally block disposes whichever objects
                // exist if a later step throws.
                mailer = new SmtpClient(_smtpServer, _smtpPort);
                message = new MailMessage();
                message.From = fromAddress;

                // Every reply-to address is copied to the message. When a read notification is
                // requested, each address also gets a Disposition-Notification-To header, so
                // receipts go to the reply-to addresses rather than to the sender.
                if (_replayTo.Count > 0)
                {
                    foreach (SimpleRecipient item in _replayTo)
                    {
                        message.ReplyToList.Add(item);

                        if (_requestReadNotification)
                            message.Headers.Add("Disposition-Notification-To", item.Address);
                    }                        
                }

                // Without reply-to addresses, the receipt request points at the From address
                // chosen above.
                if (_requestReadNotification)
                {
                    if (_replayTo.Count == 0)
                        message.Headers.Add("Disposition-Notification-To", message.From.Address);
                }
                                        
                message.Priority = _priority;

                // Asks the server for delivery status on success, failure and delay; otherwise the
                // MailMessage default is left in place.
                if (_requestDeliveryNotificationStatus)
                    message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess | DeliveryNotificationOptions.OnFailure | DeliveryNotificationOptions.Delay;

                // Three passes add the TO, CC and BCC entries in list order; entries of any other
                // Type are not added.
                foreach (Recipient item in _recipients)
                { 
                    if(item.Type== Recipient.RecipientType.TO)
                        message.To.Add(item.GetUpdatedMailAddress());
                }

                foreach (Recipient item in _recipients)
                {
                    if(item.Type== Recipient.RecipientType.CC)
                        message.CC.Add(item.GetUpdatedMailAddress());
                }

                foreach (Recipient item in _recipients)
                {
                    if(item.Type== Recipient.RecipientType.BCC)
                        message.Bcc.Add(item.GetUpdatedMailAddress());
                }

                // EnableSsl changes only when IsSSL has a value.
                if (IsSSL.HasValue)
                    mailer.EnableSsl = (bool)IsSSL;

                message.Subject = Subject;
                message.IsBodyHtml = IsBodyHTML;
                message.Body = Message; 
                
                // Embedded items need an HTML body. For each item with a non-blank ID, every
                // occurrence of that ID text in message.Body, which already holds Message, is
                // replaced by the item's Name, and the item is attached. These go in before the
                // ordinary attachments, so they come first in message.Attachments.
                if(IsBodyHTML==true)
                {
                    if (_embedItems != null)
                    {
                        if (_embedItems.Count > 0)
                        {
                            foreach (var item in _embedItems)
                            {
                                if (item.ID != null)
                                    if (item.ID.Trim().Length > 0)
                                        message.Body = message.Body.Replace(item.ID, item.Name);
                                message.Attachments.Add(item.GetUpdatedAttachment());
                            }
                        }
                    }
                }
                
                if (Attachments != null)
                {
                    if (Attachments.Count > 0)
                    {
                        foreach (Attachment item in Attachments)
                        {
                            message.Attachments.Add(item.GetUpdatedAttachment());
                        }
                    }
                }

                // NetworkCredential is built from the getters, so an unset password is sent as an
                // empty string.
                if (IsUsingCredential)
                         mailer.Credentials = new System.Net.NetworkCredential(SMTPUser, SMTPPassword);
                // The server name is first resolved through DNS; an unresolvable name throws here
                // and nothing is sent.
                if (isSMTPAvailable(SMTPServer))
                    mailer.Send(message);
                else
                {
                    throw new Exception("The SMTP Server is Unavailable.");
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure; disposing the MailMessage also disposes the
                // attachments it holds.
                if (message != null) message.Dispose();
                if (mailer != null) mailer.Dispose();
            }
        }
            
        #endregion Send Methods

        #region System Overrides

        /// <summary>
        /// The default text omits server settings and attachment data.
        /// </summary>
        public override string ToString()
        {
            return ToString(false);
        }

        public string ToString(bool IncludeSTMPServer)
        {
            return ToString(IncludeSTMPServer,false);
        }

        public string ToString(bool IncludeSTMPServer, bool IncludeAttachments)
        {
            System.Xml.Linq.XElement root = null;            
            System.Xml.Linq.XElement elrecipients = null;
            System.Xml.Linq.XElement elrecipient = null;
            System.Xml.Linq.XElement element = null;
            MireRex.Library.SQL.Utility utility = null;
            try
            {
                #region Main

                // Elements are appended in a fixed order; the derived Mailer finds this element
                // through the path Library/Mailer under the returned root and appends to it.
                root = new System.Xml.Linq.XElement("Mailer");

                element = new System.Xml.Linq.XElement("Date");
                // A literal ':' in a custom date format stands for the culture's time separator.
                // The placeholders, replaced afterwards, give fixed colons and the 'T', producing
                // the form yyyy-MM-ddTHH:mm:ss.fff.
                element.Value = string.Format("{0:yyyy-MM-dd~.~HH*.*mm*.*ss.fff}", DateTime.Now).Replace("*.*", ":").Replace("~.~", "T");
                root.Add(element);

                // Server, port, user and password (as stored) are written only when
                // IncludeSTMPServer is true; the four blocks share that one flag.
                if(IncludeSTMPServer)
                {
                    element = new System.Xml.Linq.XElement("SMTPServer");
                    element.Value = SMTPServer ?? "";
                    root.Add(element);
                }

                if (IncludeSTMPServer)
                {
                    element = new System.Xml.Linq.XElement("SMTPPort");
                    element.Value = SMTPPort.ToString();
                    root.Add(element);
                }

                if (IncludeSTMPServer)
                {
                    element = new System.Xml.Linq.XElement("SMTPUser");
                    element.Value = SMTPUser ?? "";
                    root.Add(element);
                }

                if (IncludeSTMPServer)
                {
                    element = new System.Xml.Linq.XElement("SMTPPassword");
                    element.Value = SMTPPassword ?? "";
                    root.Add(element);
                }

                // The DisplayName and DisplayMail getters never return null, so XElement always
                // accepts these values.
                element = new System.Xml.Linq.XElement("DisplayName");
                element.Value = DisplayName;
                root.Add(element);

                element = new System.Xml.Linq.XElement("DisplayMail");
                element.Value = DisplayMail;
                root.Add(element);
                #endregion Main

                #region Recipients

                elrecipients = new System.Xml.Linq.XElement("Recipients");
                // One Recipient element per list entry, in list order, across all types.
                foreach (Recipient item in Recipients)
                {
                    elrecipient = new System.Xml.Linq.XElement("Recipient");

                    element = new System.Xml.Linq.XElement("Address");
                    element.Value = item.Address;
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("DisplayName");
                    element.Value = item.DisplayName;
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("IsValid");
                    element.Value = item.IsValid.ToString();
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("PassedDisplayName");
                    element.Value = item.PassedDisplayName;
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("PassedEmailAddress");
                    element.Value = item.PassedEmailAddress;
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("Type");
                    // Types other than TO, CC and BCC leave an empty Type element.
                    switch (item.Type)
                    {
                        case Recipient.RecipientType.TO:
                            element.Value = "TO";
                            break;
                        case Recipient.RecipientType.CC:
                            element.Value = "CC";
                            break;
                        case Recipient.RecipientType.BCC:
                            element.Value = "BCC";
                            break;
                        default:
                            break;
                    }
                    elrecipient.Add(element);

                    elrecipients.Add(elrecipient);
                }
                root.Add(elrecipients);
                #endregion Recipients

                #region MailSettings

                element = new System.Xml.Linq.XElement("IsBodyHTML");
                element.Value = IsBodyHTML.ToString();
                root.Add(element);

                element = new System.Xml.Linq.XElement("IsSSL");
                // A null IsSSL is written as an empty string, which is how Nullable<bool>.ToString
                // renders a missing value.
                element.Value = IsSSL.ToString();
                root.Add(element);
                #endregion MailSettings

                #region ReplayTo 

                elrecipients = new System.Xml.Linq.XElement("ReplayToList");
                foreach (SimpleRecipient item in ReplayTo)
                {
                    elrecipient = new System.Xml.Linq.XElement("ReplayTo");

                    element = new System.Xml.Linq.XElement("Address");
                    element.Value = item.Address;
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("DisplayName");
                    element.Value = item.DisplayName;
                    elrecipient.Add(element);

                    element = new System.Xml.Linq.XElement("PassedEmailAddress");
                    element.Value = item.PassedEmailAddress;
                    elrecipient.Add(element);

                    elrecipients.Add(elrecipient);
                }
                root.Add(elrecipients);
                #endregion  ReplayTo 

                // Converts attachment and embedded-item bytes to text through
                // ConvertByteArrayToVarbinary.
                utility = new SQL.Utility();

                // Attachments and embedded items, with their data, are written only when
                // IncludeAttachments is true.
                if (IncludeAttachments)
                {
                    #region Attachments

                    elrecipients = new System.Xml.Linq.XElement("Attachments");
                    foreach (Attachment item in Attachments)
                    {
                        elrecipient = new System.Xml.Linq.XElement("Attachment");

                        element = new System.Xml.Linq.XElement("Name");
                        element.Value = item.Name;
                        elrecipient.Add(element);

                        element = new System.Xml.Linq.XElement("ContentId");
                        // A null ContentId is written as empty.
                        element.Value = item.ContentId ?? "";
                        elrecipient.Add(element);

                        element = new System.Xml.Linq.XElement("Data");
                        element.Value = utility.ConvertByteArrayToVarbinary(item.Data);
                        elrecipient.Add(element);

                        elrecipients.Add(elrecipient);
                    }
                    root.Add(elrecipients);
                    #endregion Attachments
                }

                if (IncludeAttachments)
                {
                    #region Embedded Items
                    elrecipients = new System.Xml.Linq.XElement("EmbedItems");
                    foreach (var item in EmbedItems)
                    {
                        elrecipient = new System.Xml.Linq.XElement("EmbedItem");

                        element = new System.Xml.Linq.XElement("Name");
                        element.Value = item.Name;
                        elrecipient.Add(element);

                        element = new System.Xml.Linq.XElement("ID");
                        element.Value = item.ID ?? "";
                        elrecipient.Add(element);

                        element = new System.Xml.Linq.XElement("Data");
                        element.Value = utility.ConvertByteArrayToVarbinary(item.Data);
                        elrecipient.Add(element);

                        elrecipients.Add(elrecipient);
                    }
                    root.Add(elrecipients);
                    #endregion Embedded Items
                }

                #region Mail Properties

                element = new System.Xml.Linq.XElement("RequestReadNotification");
                element.Value = RequestReadNotification.ToString();
                root.Add(element);

                element = new System.Xml.Linq.XElement("Priority");
                // Any value other than High or Low, including Normal, is written as Normal.
                switch (Priority)
                {
                    case MailPriority.High:
                        element.Value = "High";
                        break;
                    case MailPriority.Low:
                        element.Value = "Low";
                        break;
                    default:
                        element.Value = "Normal";
                        break;
                }
                root.Add(element);

                element = new System.Xml.Linq.XElement("RequestDeliveryNotificationStatus");
                element.Value = RequestDeliveryNotificationStatus.ToString();
                root.Add(element);
                #endregion Mail Properties


                // The Mailer element is wrapped in Library and then in MireRex, so the root of the
                // returned text is MireRex.
                elrecipient = new System.Xml.Linq.XElement("MireRex");
                elrecipients = new System.Xml.Linq.XElement("Library");

                elrecipients.Add(root);
                elrecipient.Add(elrecipients);

            }

            catch (Exception ex)
            {
                throw ex;
            }
            return elrecipient.ToString();
        }
        #endregion System Overrides

        #region Internal Private Methods 

        /// <summary>
        /// Returns false only when DNS lookup of the name raises a SocketException. A resolved name
        /// counts as available without any connection attempt, and any other exception propagates
        /// to Send.
        /// </summary>
        private bool isSMTPAvailable(string url)
        {
            bool result = true;
            try
            {
                System.Net.Dns.GetHostEntry(url);
            }
            catch (System.Net.Sockets.SocketException)            
            {
                result = false;
            }
            return result;
        }

        #endregion Internal Private Methods 
    }
}
