/*
 * Turns the raw text of a received message into settings of the base Mailer, then relays it
 * through the configured server. ParseData runs a fixed chain of parsers over the same string.
 * Content type comes first, because the charset, transfer-encoding and body parsers choose the
 * HTML or plain part by IsBodyHTML. Validate checks the sender's decoded login against a domain or
 * a user list, and the recipients' domains against allowed and denied lists, setting the flags
 * that IsValid combines. Send swaps in the service Parameters for server and sender, then calls
 * the base Send. Every parser marks the instance inconsistent on failure and rethrows.
 */
using System;
using System.Collections.Generic;
using MireRex.Library.Mail;
using NetMailer = System.Net.Mail;
using System.Xml.Linq;
using MireRex.Library.Encoding;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Defines space of common enumerators, methods and classes in the MireRexs SMTP Redirect Library.
/// </summary>
namespace MireRex.SMTPRedirect.Common.Mail
{
    /// <summary>
    /// Represents the methods, fileds and events of mail sender services.
    /// </summary>
    public class Mailer : MireRex.Library.Mail.Mailer
    {
        #region ' Fields '

        /// <summary>
        /// Defines if user is allowed to send mail, according to domain or list permission.
        /// </summary>
        private bool _isAuthenticated = false;

        /// <summary>
        /// Defines if user is allowed to send mail to selected recipients, accordingly allowed and/or denied domains.
        /// </summary>
        private bool _isRecipientsAllowed = true;

        /// <summary>
        /// Defines if parser found any error during parsing process.
        /// </summary>
        private bool _isConsistent = true;

        /// <summary>
        /// Defines the object of the real mail sender.
        /// </summary>
        private Recipient _realSender = null;

        /// <summary>
        /// Defines the user base64 encoded on POP3 authencation process.
        /// </summary>
        private string _base64User = null;

        /// <summary>
        /// Defines the mail subject.
        /// </summary>
        private string _subject = null;

        /// <summary>
        /// Defines the mail body.
        /// </summary>
        private string _body = null;

        /// <summary>
        /// Defines the custom messaging encoder.
        /// </summary>
        private Encoding _messageEncoding = System.Text.Encoding.UTF8;

        /// <summary>
        /// Defines the message type.
        /// </summary>
        private TransferEncoding _transferEncoding = TransferEncoding.SevenBit;

        /// <summary>
        /// Defines the message transfer encoder.
        /// </summary>
        private enum TransferEncoding
        {
            /// <summary>
            /// SevenBit is the default and stays in force when the transfer-encoding header is
            /// missing or unrecognized; ParseBody then keeps the body text exactly as it is.
            /// </summary>
            SevenBit = 1,
            /// <summary>
            /// Base64 bodies are decoded to bytes and then read as text with MessageEncoding.
            /// </summary>
            Base64 = 2,
            QuotedPrintable = 3
        }
        #endregion

        #region ' Properties '

        /// <summary>
        /// Defines if user is allowed to send mail, according to domain or list permission.
        /// </summary>
        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
            set { _isAuthenticated = value; }
        }

        /// <summary>
        /// Defines if user is allowed to send mail to selected recipients, accordingly allowed and/or denied domains.
        /// </summary>
        public bool IsRecipientsAllowed
        {
            get { return _isRecipientsAllowed; }
            set { _isRecipientsAllowed = value; }
        }

        /// <summary>
        /// Defines if parser found any error during parsing process.
        /// </summary>
        public bool IsConsistent
        {
            get { return _isConsistent; }
            set { _isConsistent = value; }
        }

        /// <summary>
        /// Defines the object of the real mail sender.
        /// </summary>
        public Recipient RealSender
        {
            // Set from the From header by ParseData; GetNewDisplayName and ToString read it
            // without a null check, so it must be set before Send or ToString is called.
            get { return _realSender; }
            set { _realSender = value; }
        }

        /// <summary>
        /// Defines the mail subject.
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// Defines the mail body.
        /// </summary>
        public string Body
        {
            // Holds the decoded body after ParseBody; Send passes it as the message text.
            get { return _body; }
            set { _body = value; }
        }

        /// <summary>
        /// Defines the custom messaging encoder.
        /// </summary>
        internal Encoding MessageEncoding
        {
            // Starts as UTF-8 and is replaced by ParseMessageEncoding when a charset is found;
            // ParseBody decodes Base64 and quoted-printable bodies with it.
            get { return _messageEncoding; }
            set { _messageEncoding = value; }
        }
        #endregion

        /// <summary>
        /// Defines if the email message is valid to be sent.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool retVal = false;

                // All three flags must be true. _isConsistent and _isRecipientsAllowed start true,
                // but _isAuthenticated starts false, so a message becomes valid only after
                // Validate has accepted the sender.
                if (_isAuthenticated && _isConsistent && _isRecipientsAllowed)
                    retVal = true;

                return retVal;
            }
        }

        /// <summary>
        /// Defines the user base64 encoded on POP3 authencation process.
        /// </summary>
        public string Base64User
        {
            // Must hold valid Base64 before Validate runs with sender control on, because
            // GetPossibleLogins decodes it.
            get { return _base64User; }
            set { _base64User = value; }
        }

        /// <summary>
        /// Parse and defines the mail data.
        /// </summary>
        /// <param name="Data">The row monolitic data caught from the POP3 pathflow.</param>
        public void ParseData(string Data)
        {
            try
            {
                // Order matters. ParseContentType sets IsBodyHTML, which the charset,
                // transfer-encoding and body parsers use to pick their part, and both encodings
                // must be known before ParseBody decodes. Reply-to entries, attachments and
                // embedded items are appended to the base lists, so parsing the same instance
                // twice duplicates them.
                this.ParseContentType(Data);
                this.ParseMessageEncoding(Data);
                this.ParseSubject(Data);
                this.ParseFriedlyNamesAndReplyTo(Data);
                this.ParseContentTransferEnconding(Data);
                this.ParseBody(Data);
                this.ParseAttachments(Data);
                this.ParsePriority(Data);
                this.ParseReadNotification(Data);
            }
            catch (Exception ex)
            {
                // A failing step leaves the results of earlier steps in place and the instance
                // marked inconsistent.
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Sends the current mail message to the defined recipients.
        /// </summary>
        public void Send()
        {
            // Recipients see the configured sender address with the original sender's name as the
            // display name; this needs RealSender, which ParseData sets from the From header.
            base.DisplayName = GetNewDisplayName();
            base.DisplayMail = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SENDER;

            // Server settings always come from Parameters, overriding anything set on the base.
            // REAL_SMTP_PORT is read through Value, so it must have one or an
            // InvalidOperationException is thrown.
            base.SMTPPort = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_PORT.Value;
            base.SMTPServer = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SERVER;
            base.IsSSL = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SSL;
            base.SMTPUser = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_USER;
            base.SMTPPassword = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_PASSWORD;

            // The base Send builds the From address from the DisplayMail and DisplayName set
            // above, and checks the server name through DNS before sending.
            base.Send(_subject, _body);
        }

        /// <summary>
        /// Validate the message to be sent.
        /// </summary>
        public void Validate()
        {
            try
            {
                // Sender first, then destinations; an exception in ValidateSender skips the
                // destination check. A rejected sender or recipient does not throw, it only clears
                // a flag.
                ValidateSender();
                ValidateDestinations();
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Method used for Stringfy current instance of this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The default text omits server settings and attachment data, as in the base.
            return ToString(false);
        }

        /// <summary>
        /// Method used for Stringfy current instance of this object.
        /// </summary>
        /// <param name="IncludeSTMPServer">Define if SMTP Server configuration must be dumped to result string.</param>
        /// <returns></returns>
        public new string ToString(bool IncludeSTMPServer)
        {
            return ToString(IncludeSTMPServer, false);
        }

        /// <summary>
        /// Method used for Stringfy current instance of this object.
        /// </summary>
        /// <param name="IncludeSTMPServer">Define if SMTP Server configuration must be dumped to result string.</param>
        /// <param name="IncludeAttachments">Define if attachments must be dumped to result string.</param>
        /// <returns></returns>
        public new string ToString(bool IncludeSTMPServer, bool IncludeAttachments)
        {
            XElement items = null;
            XElement item = null;
            XElement subItem = null;

            try
            {
                // Fills an empty sender name and address the way Send does, so the dump shows what
                // would be sent; this changes the base values as a side effect.
                if (base.DisplayName.Length == 0)
                    base.DisplayName = GetNewDisplayName();

                if (base.DisplayMail.Length == 0)
                    base.DisplayMail = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SENDER;

                // Reparses the base XML and appends to its MireRex/Library/Mailer element, so this
                // depends on the element names the base ToString writes.
                items = XElement.Parse(base.ToString(IncludeSTMPServer, IncludeAttachments));

                subItem = new XElement("IsAuthenticated");
                subItem.Value = IsAuthenticated.ToString();
                items.Element("Library").Element("Mailer").Add(subItem);

                subItem = new XElement("IsRecipientsAllowed");
                subItem.Value = IsRecipientsAllowed.ToString();
                items.Element("Library").Element("Mailer").Add(subItem);

                subItem = new XElement("IsConsistent");
                subItem.Value = IsConsistent.ToString();
                items.Element("Library").Element("Mailer").Add(subItem);

                // RealSender is read here without a null check.
                item = new XElement("RealSender");
                subItem = new XElement("Address");
                subItem.Value = RealSender.Address;
                item.Add(subItem);
                subItem = new XElement("DisplayName");
                subItem.Value = RealSender.DisplayName;
                item.Add(subItem);
                subItem = new XElement("IsValid");
                subItem.Value = RealSender.IsValid.ToString();
                item.Add(subItem);
                subItem = new XElement("PassedDisplayName");
                subItem.Value = RealSender.PassedDisplayName;
                item.Add(subItem);
                subItem = new XElement("PassedEmailAddress");
                subItem.Value = RealSender.PassedEmailAddress;
                item.Add(subItem);
                items.Element("Library").Element("Mailer").Add(item);

                subItem = new XElement("Base64User");
                // Base64User, Body and Subject are assigned as element values, and XElement
                // rejects null, so these are expected to be set by this point.
                subItem.Value = this.Base64User;
                items.Element("Library").Element("Mailer").Add(subItem);

                subItem = new XElement("Body");
                subItem.Value = this.Body;
                items.Element("Library").Element("Mailer").Add(subItem);

                subItem = new XElement("Subject");
                subItem.Value = this.Subject;
                items.Element("Library").Element("Mailer").Add(subItem);

                subItem = new XElement("MessageEncoding");
                // Writes the encoding's descriptive name rather than its charset name.
                subItem.Value = this.MessageEncoding.EncodingName;
                items.Element("Library").Element("Mailer").Add(subItem);

                subItem = new XElement("TransferEncoding");
                // Written with the header spellings rather than the enum names.
                switch (_transferEncoding)
                {
                    case TransferEncoding.Base64: subItem.Value = "Base64"; break;
                    case TransferEncoding.QuotedPrintable: subItem.Value = "Quoted-Printable"; break;
                    case TransferEncoding.SevenBit: subItem.Value = "7bit"; break;
                }
                items.Element("Library").Element("Mailer").Add(subItem);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return items.ToString();
        }

        /// <summary>
        /// Gets the recipient object instance using the related data from the mail.
        /// </summary>
        /// <param name="MailData">Defines the string data to be parsed.</param>
        /// <returns></returns>
        private Recipient GetRecipeint(string PartialMailData, Recipient.RecipientType Type)
        {
            Recipient item = null;
            string DisplayName = null;
            string EmailAddress = null;

            try
            {
                // Blank input returns null, which the callers skip.
                if (PartialMailData.Trim().Length > 0)
                {
                    // With a display name before '<', the name is the text up to one character
                    // before '<', with quotes removed, and the address is the bracketed rest,
                    // stripped. Example: '"Display Name" <local@domain>' has '<' at 15, so
                    // Substring(0, 14) gives '"Display Name"' and then 'Display Name', while the
                    // address is 'local@domain'.
                    if (PartialMailData.IndexOf("<") > 0)
                    {
                        DisplayName = PartialMailData.Substring(0, PartialMailData.IndexOf("<") - 1).Replace("'", "").Replace("\"", "").Trim();
                        EmailAddress = PartialMailData.Substring(PartialMailData.IndexOf("<")).Trim().Replace("<", "").Replace(">", "").Replace("'", "").Replace("\"", "").Trim();
                        DisplayName = DisplayName.Replace("\"", "").Trim();
                        item = new Recipient(DisplayName, EmailAddress, Type);
                    }
                    else
                    {
                        // Without a display name, or with '<' as the first character, brackets and
                        // quotes are stripped and the rest is the address.
                        EmailAddress = PartialMailData.Replace("<", "").Replace(">", "").Replace("'", "").Replace("\"", "").Trim();
                        item = new Recipient(EmailAddress, Type);
                    }
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return item;
        }

        /// <summary>
        /// Gets the recipient object instance using the related data from the mail.
        /// </summary>
        /// <param name="MailData">Defines the string data to be parsed.</param>
        /// <returns></returns>
        private SimpleRecipient GetSimpleRecipient(string PartialMailData)
        {
            SimpleRecipient item = null;
            string DisplayName = null;
            string EmailAddress = null;

            try
            {
                if (PartialMailData.Trim().Length > 0)
                {
                    // Both branches pass only the cleaned address to SimpleRecipient, so reply-to
                    // entries carry no display name.
                    if (PartialMailData.IndexOf("<") > 0)
                    {
                        DisplayName = PartialMailData.Substring(0, PartialMailData.IndexOf("<") - 1).Replace("'", "").Replace("\"", "").Trim();
                        EmailAddress = PartialMailData.Substring(PartialMailData.IndexOf("<")).Trim().Replace("<", "").Replace(">", "").Replace("'", "").Replace("\"", "").Trim();
                        DisplayName = DisplayName.Replace("\"", "").Trim();
                        item = new SimpleRecipient(EmailAddress);
                    }
                    else
                    {
                        EmailAddress = PartialMailData.Replace("<", "").Replace(">", "").Replace("'", "").Replace("\"", "").Trim();
                        item = new SimpleRecipient(EmailAddress);
                    }

                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return item;
        }

        /// <summary>
        /// Parses the mail body from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseBody(string Data)
        {
            string temp = null;
            QuotedPrintableConverter _qpConverter = null;

            try
            {
                // Both the Content-Type and content-type spellings are brought to 'content-type:'
                // without the space, and a tab-folded charset is joined to its line, so the part
                // searches below match one form.
                temp = Data.Replace("Content-Type: ", "Content-Type:").Replace("content-type: ", "content-type:").Replace("Content-Type:", "content-type:");
                temp = temp.Replace("\r\n\tcharset=", "charset=");

                if (base.IsBodyHTML)
                {
                    // Finds the blank line after the HTML part's header. If the marker is missing,
                    // IndexOf gives -1 and Math.Max starts the search at 0, so the first blank
                    // line, where the message header ends, is used. The +2 keeps one CRLF, which
                    // the next step removes. Example: 'html\r\n\r\n<p>' becomes '\r\n<p>', then
                    // '<p>'.
                    temp = temp.Substring(temp.IndexOf("\r\n\r\n", Math.Max(temp.IndexOf("content-type:text/html"), 0)) + 2);
                }
                else
                {
                    temp = temp.Substring(temp.IndexOf("\r\n\r\n", Math.Max(temp.IndexOf("content-type:text/plain"), 0)) + 2);
                }

                // Drops everything up to and including the first CRLF, which is the one left over
                // from the blank line.
                temp = temp.Substring(temp.IndexOf("\r\n") + 2);
                // Further blank lines at the start of the body are removed.
                while (temp.Substring(0, 2) == "\r\n")
                    temp = temp.Substring(2);

                // The part ends at the next delimiter line of a boundary that the message declares.
                foreach (Match boundary in Regex.Matches(Data, "boundary=\"?([^\";\\s]+)", RegexOptions.IgnoreCase))
                {
                    // Every boundary parameter in the raw data, quoted or not, cuts temp at its
                    // first delimiter, so with nested multiparts the body ends at the earliest
                    // one.
                    if (temp.Contains("--" + boundary.Groups[1].Value))
                    {
                        temp = temp.Substring(0, temp.IndexOf("--" + boundary.Groups[1].Value));
                    }
                }
                // A line holding only a dot ends the received data; if no boundary cut the text
                // earlier, the body stops before it.
                if (temp.Contains("\r\n.\r\n"))
                {
                    temp = temp.Substring(0, temp.IndexOf("\r\n.\r\n"));
                }

                // 7bit text is kept as it is; the other two encodings are decoded with
                // MessageEncoding.
                if (_transferEncoding == TransferEncoding.SevenBit)
                {
                    _body = temp;
                }
                else if (_transferEncoding == TransferEncoding.Base64)
                {
                    // FromBase64String skips the line breaks of a wrapped body; the bytes are then
                    // read with the charset found by ParseMessageEncoding.
                    _body = MessageEncoding.GetString(Convert.FromBase64String(temp));
                }
                else if (_transferEncoding == TransferEncoding.QuotedPrintable)
                {
                    _qpConverter = new QuotedPrintableConverter();

                    _body = _qpConverter.Decode(temp, MessageEncoding);
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the mail content encoding from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseContentTransferEnconding(string Data)
        {
            string temp = null;

            try
            {

                // The whole data is lowercased, so the value comparisons below see lowercase text.
                temp = Data.ToLower().Replace("content-type: ", "content-type:");
                temp = temp.Replace("\r\n\tcharset=", "charset=");
                temp = temp.Replace("; charset=", ";charset=");

                if (base.IsBodyHTML)
                {
                    // Takes the text after the end of the line holding content-type:text/html (22
                    // is that marker's length, 23 for text/plain). Content-Transfer-Encoding is
                    // therefore recognized only on the line right after Content-Type, once a
                    // folded charset has been joined. Example:
                    // 'content-type:text/html;charset=utf-8\r\ncontent-transfer-encoding:
                    // base64\r\n' gives 'base64'.
                    temp = temp.Substring(temp.IndexOf("\r\n", temp.IndexOf("content-type:text/html") + 22) + ("\r\n".Length));
                }
                else
                {
                    temp = temp.Substring(temp.IndexOf("\r\n", temp.IndexOf("content-type:text/plain") + 23) + ("\r\n".Length));
                }

                // Keeps that single line and strips the header name from it.
                temp = temp.Substring(0, temp.IndexOf("\r\n"));
                temp = temp.Replace("content-transfer-encoding:", "").Trim();

                // Values other than these three, such as 8bit, leave _transferEncoding unchanged,
                // which is SevenBit unless it was set earlier on this instance.
                if (temp.ToLower() == "7bit")
                {
                    _transferEncoding = TransferEncoding.SevenBit;
                }
                if (temp.ToLower() == "base64")
                {
                    _transferEncoding = TransferEncoding.Base64;
                }
                if (temp.ToLower() == "quoted-printable")
                {
                    _transferEncoding = TransferEncoding.QuotedPrintable;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the mail content type from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseContentType(string Data)
        {
            string temp = null;

            try
            {
                temp = Data.ToLower();
                temp = temp.Replace("content-type: ", "content-type:");

                // Any text/html part anywhere makes the body HTML, so a message with both plain
                // and HTML parts is treated as HTML.
                if (temp.Contains("content-type:text/html"))
                {
                    base.IsBodyHTML = true;
                }
                else
                {
                    base.IsBodyHTML = false;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the friendly names and replay to from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseFriedlyNamesAndReplyTo(string Data)
        {
            string temp = null;
            string[] sectionsByCarriageReturn = null;
            Recipient recipient = null;
            string unusedTags = null;

            try
            {
                // Case-sensitive: without a 'From:' header no RealSender, display names or
                // reply-to addresses are taken.
                if (Data.Contains("From:"))
                {
                    // The From, To, Cc and Reply-To header lines (with their folded lines), in whatever order the client wrote them.
                    temp = string.Join("\n", Regex.Matches(Data.Substring(0, Data.IndexOf("\r\n\r\n")), @"^(From|To|Cc|Reply-To):[^\r\n]*(\r\n[ \t][^\r\n]*)*", RegexOptions.Multiline).Cast<Match>().Select(match => match.Value));
                    // The matched header lines were joined with a bare \n, while folded
                    // continuation lines keep their \r\n; the flattening below relies on that
                    // difference.
                    temp = temp.Trim();

                    // The match above keeps only address header lines, so these cuts and the
                    // removals below act only when such a header name appears inside them; each
                    // cut drops everything from that name on.
                    if (temp.ToLower().Contains("x-priority:"))
                        temp = temp.Substring(0, temp.IndexOf("X-Priority:") - 1).Trim();

                    if (temp.ToLower().Contains("priority:"))
                        temp = temp.Substring(0, temp.IndexOf("Priority:") - 1).Trim();

                    if (temp.ToLower().Contains("importance:"))
                        temp = temp.Substring(0, temp.IndexOf("Importance:") - 1).Trim();

                    #region " Remove Others "
                    // Removes the User-Agent text up to and including its line break, or to the
                    // end if it is last; Replace removes every identical copy. The next four
                    // blocks do the same for their headers.
                    if (temp.ToLower().Contains("user-agent:"))
                    {
                        if (temp.Substring(temp.IndexOf("User-Agent:")).Contains("\r\n"))
                        {
                            unusedTags = temp.Substring(temp.IndexOf("User-Agent:"), temp.IndexOf("\r\n", temp.IndexOf("User-Agent:")) - temp.IndexOf("User-Agent:") + 2);
                        }
                        else
                        {
                            unusedTags = temp.Substring(temp.IndexOf("User-Agent:"));
                        }
                        temp = temp.Replace(unusedTags, "");
                    }

                    if (temp.ToLower().Contains("mime-version:"))
                    {
                        if (temp.Substring(temp.IndexOf("MIME-Version:")).Contains("\r\n"))
                        {
                            unusedTags = temp.Substring(temp.IndexOf("MIME-Version:"), temp.IndexOf("\r\n", temp.IndexOf("MIME-Version:")) - temp.IndexOf("MIME-Version:") + 2);
                        }
                        else
                        {
                            unusedTags = temp.Substring(temp.IndexOf("MIME-Version:"));
                        }
                        temp = temp.Replace(unusedTags, "");
                    }

                    if (temp.ToLower().Contains("message-id:"))
                    {
                        if (temp.Substring(temp.IndexOf("Message-ID:")).Contains("\r\n"))
                        {
                            unusedTags = temp.Substring(temp.IndexOf("Message-ID:"), temp.IndexOf("\r\n", temp.IndexOf("Message-ID:")) - temp.IndexOf("Message-ID:") + 2);
                        }
                        else
                        {
                            unusedTags = temp.Substring(temp.IndexOf("Message-ID:"));
                        }
                        temp = temp.Replace(unusedTags, "");
                    }

                    if (temp.ToLower().Contains("subject:"))
                    {
                        if (temp.Substring(temp.IndexOf("Subject:")).Contains("\r\n"))
                        {
                            unusedTags = temp.Substring(temp.IndexOf("Subject:"), temp.IndexOf("\r\n", temp.IndexOf("Subject:")) - temp.IndexOf("Subject:") + 2);
                        }
                        else
                        {
                            unusedTags = temp.Substring(temp.IndexOf("Subject:"));
                        }
                        temp = temp.Replace(unusedTags, "");
                    }

                    if (temp.ToLower().Contains("date:"))
                    {
                        if (temp.Substring(temp.IndexOf("Date:")).Contains("\r\n"))
                        {
                            unusedTags = temp.Substring(temp.IndexOf("Date:"), temp.IndexOf("\r\n", temp.IndexOf("Date:")) - temp.IndexOf("Date:") + 2);
                        }
                        else
                        {
                            unusedTags = temp.Substring(temp.IndexOf("Date:"));
                        }
                        temp = temp.Replace(unusedTags, "");
                    }
                    #endregion

                    // Folded lines are joined into their header. Example: 'To: A,\r\n B' becomes
                    // 'To: A,; B', and after the semicolons are removed, 'To: A, B'.
                    temp = temp.Replace("\r\n", ";");
                    temp = temp.Replace(";To:", "\nTo:");
                    temp = temp.Replace(";Cc:", "\nCc:");
                    temp = temp.Replace(";Reply-To:", "\nReply-To:");
                    // All remaining semicolons are dropped, including any inside display names,
                    // and each piece of the split is one header.
                    temp = temp.Replace(";", "").Replace("\r", "");
                    sectionsByCarriageReturn = temp.Split('\n');

                    foreach (string section in sectionsByCarriageReturn)
                    {
                        // Addresses within a header are separated by commas.
                        string[] valuesByComma = section.Split(',');
                        int i = 0;
                        bool encounteredExistingAddress = false;

                        // The header name before the first colon selects the case; other names are
                        // ignored.
                        switch (section.Substring(0, section.IndexOf(":")).ToUpper())
                        {
                            #region " Sets the 'To' display name "
                            case "TO":
                                foreach (string value in valuesByComma)
                                {
                                    recipient = GetRecipeint(value.Replace("To:", "").Trim(), Recipient.RecipientType.TO);

                                    // Replaces the first entry in base.Recipients with the same
                                    // Address, so it now carries the header's display name and
                                    // type TO. Addresses not already listed are not added, so the
                                    // recipient list must be filled before ParseData runs.
                                    if (recipient != null)
                                    {
                                        i = 0;
                                        encounteredExistingAddress = false;
                                        while (i < base.Recipients.Count && encounteredExistingAddress == false)
                                        {
                                            // Addresses are compared as exact strings, so a
                                            // difference in letter case counts as a different
                                            // recipient.
                                            if (base.Recipients[i].Address == recipient.Address)
                                            {
                                                base.Recipients[i] = recipient;
                                                encounteredExistingAddress = true;
                                            }
                                            i++;
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region " Sets the 'Cc' display name "
                            case "CC":
                                foreach (string value in valuesByComma)
                                {
                                    recipient = GetRecipeint(value.Replace("Cc:", "").Trim(), Recipient.RecipientType.CC);

                                    // Cc entries follow the same rule, with type CC.
                                    if (recipient != null)
                                    {
                                        i = 0;
                                        encounteredExistingAddress = false;
                                        while (i < base.Recipients.Count && encounteredExistingAddress == false)
                                        {
                                            if (base.Recipients[i].Address == recipient.Address)
                                            {
                                                base.Recipients[i] = recipient;
                                                encounteredExistingAddress = true;
                                            }
                                            i++;
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region " Sets the 'From' display name "
                            case "FROM":
                                foreach (string value in valuesByComma)
                                {
                                    // Every From value is parsed; the last non-blank one becomes
                                    // RealSender.
                                    recipient = GetRecipeint(value.Replace("From:", "").Trim(), Recipient.RecipientType.TO);

                                    if (recipient != null)
                                        RealSender = recipient;
                                }
                                break;
                            #endregion

                            #region " Sets the 'Reply-To' display name "
                            case "REPLY-TO":
                                SimpleRecipient simpleRecipient = null;

                                foreach (string value in valuesByComma)
                                {
                                    simpleRecipient = GetSimpleRecipient(value.Replace("Reply-To:", "").Trim());

                                    // Reply-To entries are appended without a duplicate check.
                                    if (simpleRecipient != null)
                                        base.ReplayTo.Add(simpleRecipient);
                                }
                                break;
                            #endregion
                        }
                    }

                    recipient = null;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the mail enconding from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseMessageEncoding(string Data)
        {
            string temp = null;
            string charset = null;

            try
            {
                temp = Data.ToLower();
                temp = temp.Replace("content-type: ", "content-type:");
                temp = temp.Replace("\r\n\tcharset=", "charset=");
                temp = temp.Replace("; charset=", ";charset=");

                // A charset is read only when it directly follows 'text/plain;' or 'text/html;'
                // after spacing and folding are normalized; otherwise MessageEncoding keeps its
                // value, UTF-8 unless set earlier.
                if (temp.Contains("content-type:text/plain;charset=") || temp.Contains("content-type:text/html;charset="))
                {
                    // The part chosen by IsBodyHTML supplies the charset: take the text after the
                    // type to the end of its line, then the text after 'charset=', cut at the next
                    // semicolon.
                    if (!base.IsBodyHTML) {
                        temp = temp.Substring(temp.IndexOf("content-type:text/plain;") + ("content-type:text/plain;").Length, temp.IndexOf("\r\n", temp.IndexOf("content-type:text/plain;") + ("content-type:text/plain;").Length) - (temp.IndexOf("content-type:text/plain;") + ("content-type:text/plain;").Length));
                        temp = temp.Substring(temp.IndexOf("charset=") + ("charset=").Length);

                        if (temp.Contains(";"))
                        {
                            temp = temp.Substring(0, temp.IndexOf(";"));
                        }
                    }
                    else {
                        temp = temp.Replace("content-type: ", "content-type:");
                        // Here the start is just after 'content-type:text/html', without the
                        // semicolon, so the segment begins with ';', which the charset= search
                        // passes over. Example: ';charset="utf-8"' gives '"utf-8"'.
                        temp = temp.Substring(temp.IndexOf("content-type:text/html;") + ("content-type:text/html").Length, temp.IndexOf("\r\n", temp.IndexOf("content-type:text/html") + ("content-type:text/html").Length) - (temp.IndexOf("content-type:text/html")+ ("content-type:text/html").Length));
                        temp = temp.Substring(temp.IndexOf("charset=") + ("charset=").Length);

                        if (temp.Contains(";"))
                        {
                            temp = temp.Substring(0, temp.IndexOf(";"));
                        }
                    }

                    // charset keeps the lowercase name without quotes for the lookup by name in
                    // the default case. temp becomes the switch key, uppercased with hyphens and
                    // quotes removed, so '"utf-8"' becomes UTF8.
                    charset = temp.Replace("\"", "").Trim();
                    temp = temp.ToUpper().Replace("-", "").Replace("\"", "");

                    switch (temp)
                    {
                        case "USASCII": case "ASCII": MessageEncoding = System.Text.Encoding.ASCII; break;
                        case "BIGENDIANUNICODE": MessageEncoding = System.Text.Encoding.BigEndianUnicode; break;
                        // ANSI and DEFAULT both map to the platform's Encoding.Default.
                        case "ANSI": MessageEncoding = System.Text.Encoding.Default; break;
                        case "DEFAULT": MessageEncoding = System.Text.Encoding.Default; break;
                        case "UNICODE": MessageEncoding = System.Text.Encoding.Unicode; break;
                        case "UTF32": MessageEncoding = System.Text.Encoding.UTF32; break;
                        case "UTF7": MessageEncoding = System.Text.Encoding.UTF7; break;
                        case "UTF8": MessageEncoding = System.Text.Encoding.UTF8; break;
                        // UTF16 maps to Encoding.Unicode, the little-endian form.
                        case "UTF16": MessageEncoding = System.Text.Encoding.Unicode; break;
                        case "ISO88591": MessageEncoding = System.Text.Encoding.GetEncoding(1252); break;
                        // Any other charset the framework knows (windows-1252, iso-8859-15, ...) is used as named.
                        default: try { MessageEncoding = System.Text.Encoding.GetEncoding(charset); } catch (ArgumentException) { MessageEncoding = System.Text.Encoding.UTF8; } break;
                    }

                }

            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the mail priority from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParsePriority(string Data)
        {
            string _Importance = null;

            try
            {
                // Sources are tried in this order: Importance, X-Priority, X-MSMail-Priority. Once
                // one sets _Importance the others are skipped, even when its value is neither high
                // nor low. Each search covers the whole data, body included, without regard to
                // case.
                if (Data.ToLower().Contains("importance:") && _Importance == null)
                {
                    // The value runs from after the header name to the character before the line
                    // feed. Example: 'Importance: High\r\n' gives ' high', trimmed to 'high'; a
                    // parenthesized note is cut off.
                    _Importance = Data.ToLower().Substring(Data.ToLower().IndexOf("importance:") + ("Importance:").Length, Data.IndexOf("\n", Data.ToLower().IndexOf("importance:")) - 1 - (Data.ToLower().IndexOf("importance:") + ("Importance:").Length)).Replace("\r", "").Replace("\n", "").Trim();
                    if (_Importance.Contains("("))
                        _Importance = _Importance.Substring(0, _Importance.IndexOf("(")).Trim();
                }

                if (Data.ToLower().Contains("x-priority:") && _Importance == null)
                {
                    // Example: 'X-Priority: 1 (Highest)\r\n' gives '1 (Highest)', which is cut at
                    // '(' to '1' and mapped to high.
                    _Importance = Data.ToLower().Substring(Data.ToLower().IndexOf("x-priority:") + ("X-Priority:").Length, Data.IndexOf("\n", Data.ToLower().IndexOf("x-priority:")) - 1 - (Data.ToLower().IndexOf("x-priority:") + ("X-Priority:").Length)).Replace("\r", "").Replace("\n", "").Trim();
                    if (_Importance.Contains("("))
                        _Importance = _Importance.Substring(0, _Importance.IndexOf("(")).Trim();

                    // Only 1, 2 and 5 are mapped; other numbers such as 3 leave the priority
                    // unchanged.
                    if (_Importance == "1")    //Urgent
                        _Importance = "high";
                    if (_Importance == "2")    //Urgent
                        _Importance = "high";
                    if (_Importance == "5")    //Non-urgent
                        _Importance = "low";
                }

                if (Data.ToLower().Contains("\r\nx-msmail-priority:") && _Importance == null)
                {
                    // This header must start a line, because the search includes the preceding
                    // CRLF; the value runs to the next line feed, and the carriage return is
                    // removed afterwards.
                    _Importance = Data.ToLower().Substring(Data.ToLower().IndexOf("\r\nx-msmail-priority:") + ("\r\nX-MSMail-Priority:").Length, Data.IndexOf("\n", Data.ToLower().IndexOf("\r\nx-msmail-priority:") + ("\r\nX-MSMail-Priority:").Length) - (Data.ToLower().IndexOf("\r\nx-msmail-priority:") + ("\r\nX-MSMail-Priority:").Length)).Replace("\r", "").Replace("\n", "").Trim();
                    if (_Importance.Contains("("))
                        _Importance = _Importance.Substring(0, _Importance.IndexOf("(")).Trim();

                    // Words and numbers are mapped; anything else falls through unchanged.
                    if (_Importance == "urgent" || _Importance == "high" || _Importance=="highest" ||  _Importance == "1" || _Importance == "2")
                        _Importance = "high";

                    if (_Importance == "non-urgent" || _Importance == "low" || _Importance == "lowest" || _Importance == "5")
                        _Importance = "low";
                }

                if (Data.ToLower().Contains("importance:") && _Importance == null)
                {
                    _Importance = Data.Substring(Data.ToLower().IndexOf("importance:") + ("importance:").Length, Data.IndexOf("\n", Data.ToLower().IndexOf("importance:")) - 1 - (Data.ToLower().IndexOf("importance:") + ("importance:").Length)).Replace("\r", "").Replace("\n", "").Trim();
                    if (_Importance.Contains("("))
                        _Importance = _Importance.Substring(0, _Importance.IndexOf("(")).Trim();

                }

                // Only high and low change the base priority; anything else leaves it as it was,
                // Normal by default.
                if (_Importance != null)
                {
                    if (_Importance == "high") base.Priority = NetMailer.MailPriority.High;
                    if (_Importance == "low") base.Priority = NetMailer.MailPriority.Low;

                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the read notification request from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseReadNotification(string Data)
        {
            try
            {
                // A case-sensitive match anywhere in the data turns the receipt request on. The
                // base Send then adds Disposition-Notification-To headers for the reply-to
                // addresses or the From address, not for the address given in this header.
                if (Data.Contains("Disposition-Notification-To:"))
                {
                    base.RequestReadNotification = true;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses mail subject from the row data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseSubject(string Data)
        {
            string temp = null;

            try
            {
                if (Data.Contains("Subject:"))
                {
                    // Takes the text after the first 'Subject:' anywhere in the data, up to the
                    // next CRLF. Folded continuation lines are not included, and the value is only
                    // trimmed, not decoded.
                    temp = Data.Substring(Data.IndexOf("Subject:") + ("Subject:").Length, Data.IndexOf("\r\n", Data.IndexOf("Subject:") + ("Subject:").Length) - (Data.IndexOf("Subject:") + ("Subject:").Length));
                    _subject = temp.Trim();
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Gets the attachment content from the row data.
        /// </summary>
        /// <param name="attachmentPart">The row attatchment part into the current receited mail.</param>
        /// <returns></returns>
        private byte[] GetAttachmentByte(string attachmentPart)
        {
            byte[] retVal = null;

            try
            {
                // The content is everything after the part's first blank line, read as Base64.
                // FromBase64String skips line breaks, so wrapped lines are accepted; a part that
                // is not Base64 throws and marks the instance inconsistent.
                attachmentPart = attachmentPart.Substring(attachmentPart.IndexOf("\r\n\r\n") + ("\r\n\r\n").Length);
                retVal = Convert.FromBase64String(attachmentPart);
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the attachment name from the row data.
        /// </summary>
        /// <param name="attachmentPart">The row string attatchment part into the current receited mail.</param>
        /// <returns></returns>
        private string GetAttachmentName(string attachmentPart)
        {
            string retVal = null;

            try
            {
                int destini = 0;
                ISO88591 _isoEncoder = new ISO88591();


                // Reads after the first 'name=' in the part, which also matches inside
                // 'filename=', up to the end of that line, then removes quotes.
                destini = (attachmentPart.IndexOf("name=") + ("name=").Length);
                attachmentPart = attachmentPart.Substring(destini , attachmentPart.IndexOf("\r\n", destini) - destini);
                attachmentPart = attachmentPart.Replace("\"", "");

                // Only an encoded word with this exact uppercase ISO-8859-1 Q prefix is decoded:
                // the text between the prefix and the last '?=' goes to DecodeHexadecimal.
                if (attachmentPart.Contains("=?ISO-8859-1?Q?")) {
                    attachmentPart = attachmentPart.Substring(attachmentPart.IndexOf("=?ISO-8859-1?Q?") + ("=?ISO-8859-1?Q?").Length);
                    attachmentPart = attachmentPart.Substring(0, attachmentPart.LastIndexOf("?="));
                    // In the Q encoding an underscore stands for a space.
                    attachmentPart = _isoEncoder.DecodeHexadecimal(attachmentPart.Replace("_", " "));
                }

                retVal = attachmentPart;
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return retVal;
        }

        /// <summary>
        /// Parses the rows referring to attachments from the row string mail data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseAttachments(string Data)
        {
            string temp = null;
            string attachmentTemp = null;
            int initialPosition = 0;
            int finalPosition = 0;
            bool boundaryFound = false;

            try
            {
                // Header names are brought to lowercase without the space after the colon, for the
                // exact and all-lowercase spellings, so the searches below use one form.
                temp = Data.Replace("Content-Disposition: ", "Content-Disposition:").Replace("content-disposition: ", "content-disposition:").Replace("Content-Disposition:", "content-disposition:");
                // Dropping the semicolon after attachment, and after inline below, lets the
                // markers match whether or not parameters follow.
                temp = temp.Replace("content-disposition:attachment;", "content-disposition:attachment");

                temp = temp.Replace("Content-Type: ", "Content-Type:").Replace("content-type: ", "content-type:").Replace("Content-Type:", "content-type:");
                temp = temp.Replace("Content-ID: ", "Content-ID:").Replace("content-id: ", "content-id:").Replace("Content-ID:", "content-id:");

                temp = temp.Replace("content-disposition:attachment;", "content-disposition:attachment");
                temp = temp.Replace("content-disposition:inline;", "content-disposition:inline");

                if (temp.Contains("content-disposition:attachment"))
                {
                    // Each pass extracts one attachment part and removes it from temp; the loop
                    // ends when no attachment disposition is left.
                    while (temp.Contains("content-disposition:attachment"))
                    {
                        initialPosition = temp.IndexOf("content-disposition:attachment");
                        if (initialPosition > -1)
                        {
                            while ((boundaryFound == false) && (initialPosition > -1))
                            {
                                // Steps back 20 characters at a time and takes the first
                                // 'content-type:' at or after that position as the start of the
                                // part.
                                initialPosition = initialPosition - 20;
                                if (temp.IndexOf("content-type:", initialPosition) > -1)
                                {
                                    initialPosition = temp.IndexOf("content-type:", initialPosition);
                                    boundaryFound = true;
                                }
                            }
                            boundaryFound = false;
                            // The part ends at the next '--' after its start, and the -2 drops the
                            // CRLF before it. Example: a part ending in 'AAAA\r\n--' yields text
                            // ending in 'AAAA'.
                            finalPosition = temp.IndexOf("--", initialPosition);
                            attachmentTemp = temp.Substring(initialPosition, finalPosition - initialPosition - 2);
                            // Removing the part text, every identical copy, keeps later passes and
                            // the embedded-item search from seeing it again.
                            temp = temp.Replace(attachmentTemp, "");

                            // Name and bytes are both read from the same extracted part text.
                            base.Attachments.Add(new Library.Mail.Attachment(GetAttachmentName(attachmentTemp), GetAttachmentByte(attachmentTemp)));
                        }
                    }
                }

                // Text left after the attachments are removed goes on to embedded-item parsing
                // when it holds an inline disposition or any Content-ID.
                if (temp.Contains("content-disposition:inline") || temp.Contains("content-id:"))
                {
                    ParseEmbedItems(temp);
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Gets the embedded item content from the row data.
        /// </summary>
        /// <param name="attachmentPart">The row string embedded item part into the current receited mail.</param>
        /// <returns></returns>
        private byte[] GetEmbedItemByte(string attachmentPart)
        {
            byte[] retVal = null;

            try
            {
                // Same decoding as GetAttachmentByte: everything after the first blank line, read
                // as Base64.
                attachmentPart = attachmentPart.Substring(attachmentPart.IndexOf("\r\n\r\n") + ("\r\n\r\n").Length);
                retVal = Convert.FromBase64String(attachmentPart);
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the embedded item name from the row data.
        /// </summary>
        /// <param name="attachmentPart">The row string embedded item part into the current receited mail.</param>
        /// <returns></returns>
        private string GetEmbedItemName(string attachmentPart)
        {
            string retVal = null;
            int Destini = 0;
            ISO88591 _isoEncoder = new ISO88591();

            try
            {

                Destini = (attachmentPart.IndexOf("name=") + ("name=").Length);
                attachmentPart = attachmentPart.Substring(Destini, attachmentPart.IndexOf("\r\n", Destini) - Destini);
                attachmentPart = attachmentPart.Replace("\"", "");

                // Unlike GetAttachmentName, underscores in the encoded word are passed to
                // DecodeHexadecimal unchanged.
                if (attachmentPart.Contains("=?ISO-8859-1?Q?")) {
                    attachmentPart = attachmentPart.Substring(attachmentPart.IndexOf("=?ISO-8859-1?Q?") + ("=?ISO-8859-1?Q?").Length);
                    attachmentPart = attachmentPart.Substring(0, attachmentPart.LastIndexOf("?="));
                    attachmentPart = _isoEncoder.DecodeHexadecimal(attachmentPart);
                }

                retVal = attachmentPart;
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the embedded item ID from the row data.
        /// </summary>
        /// <param name="attachmentPart">The row string embedded item part into the current receited mail.</param>
        /// <returns></returns>
        private string GetEmbedItemsID(string attachmentPart)
        {
            string retVal = null;
            int Destini = 0;
            ISO88591 _isoEncoder = new ISO88591();

            try
            {

                // Reads the 'content-id:' value to the end of its line; ParseAttachments has
                // already lowercased the header name, while the value keeps its case.
                Destini = (attachmentPart.IndexOf("content-id:") + ("content-id:").Length);
                attachmentPart = attachmentPart.Substring(Destini, attachmentPart.IndexOf("\r\n", Destini) - Destini);
                attachmentPart = attachmentPart.Replace("\"", "");

                if (attachmentPart.Contains("=?ISO-8859-1?Q?")) {
                    attachmentPart = attachmentPart.Substring(attachmentPart.IndexOf("=?ISO-8859-1?Q?") + ("=?ISO-8859-1?Q?").Length);
                    attachmentPart = attachmentPart.Substring(0, attachmentPart.LastIndexOf("?="));
                    attachmentPart = _isoEncoder.DecodeHexadecimal(attachmentPart);
                }

                // Angle brackets are removed, so '<img1>' becomes 'img1'; the base Send replaces
                // this ID text in the HTML body with the item's Name.
                attachmentPart = attachmentPart.Replace("<", "").Replace(">", "");

                retVal = attachmentPart;
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return retVal;
        }

        /// <summary>
        /// Parses the rows referring to embedded items from the row string mail data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseEmbedItems(string data)
        {
            string temp = null;
            int initialPosition = 0;
            int finalPosition = 0;
            bool boundaryFound = false;

            try
            {
                if (data.Contains("content-disposition:inline"))
                {
                    // Extracts inline parts with the same backward search and '--' end rule as
                    // ParseAttachments; reassigning data here does not change the caller's string.
                    while (data.Contains("content-disposition:inline"))
                    {
                        initialPosition = data.IndexOf("content-disposition:inline");
                        if (initialPosition > -1)
                        {
                            while ((boundaryFound == false) && (initialPosition > -1))
                            {
                                initialPosition = initialPosition - 20;
                                if (data.IndexOf("content-type:", initialPosition) > -1)
                                {
                                    initialPosition = data.IndexOf("content-type:", initialPosition);
                                    boundaryFound = true;
                                }
                            }
                            boundaryFound = false;
                            finalPosition = data.IndexOf("--", initialPosition);
                            temp = data.Substring(initialPosition, finalPosition - initialPosition - 2);
                            data = data.Replace(temp, "");
                            base.EmbedItems.Add(new Library.Mail.EmbedItem(GetEmbedItemName(temp), GetEmbedItemByte(temp)));
                            // The ID is set on the item just added and is read from the same part
                            // text.
                            base.EmbedItems[base.EmbedItems.Count - 1].ID = GetEmbedItemsID(temp);


                        }
                    }
                }

                // Parts that carry a Content-ID but no inline disposition are still in data and
                // are handled next.
                if (data.Contains("content-id:"))
                {
                    ParseEmbedItemsNoInline(data);
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Parses the rows referring to embedded items from the row string mail data.
        /// </summary>
        /// <param name="Data">The row string containging the current received mail </param>
        private void ParseEmbedItemsNoInline(string data)
        {
            string temp = null;
            int initialPosition = 0;
            int finalPosition = 0;
            bool boundaryFound = false;

            try
            {
                if (data.Contains("content-id:"))
                {
                    // Same extraction keyed on 'content-id:'; the loop ends when no 'content-id:'
                    // text remains.
                    while (data.Contains("content-id:"))
                    {
                        initialPosition = data.IndexOf("content-id:");
                        if (initialPosition > -1)
                        {
                            while ((boundaryFound == false) && (initialPosition > -1))
                            {
                                initialPosition = initialPosition - 20;
                                if (data.IndexOf("content-type:", initialPosition) > -1)
                                {
                                    initialPosition = data.IndexOf("content-type:", initialPosition);
                                    boundaryFound = true;
                                }
                            }
                            boundaryFound = false;
                            finalPosition = data.IndexOf("--", initialPosition);
                            temp = data.Substring(initialPosition, finalPosition - initialPosition - 2);
                            data = data.Replace(temp, "");
                            base.EmbedItems.Add(new Library.Mail.EmbedItem(GetEmbedItemName(temp), GetEmbedItemByte(temp)));
                            base.EmbedItems[base.EmbedItems.Count - 1].ID = GetEmbedItemsID(temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Gets a new display name for this object instance.
        /// </summary>
        /// <returns></returns>
        private string GetNewDisplayName()
        {
            string retVal = null;

            try
            {
                // Prefers RealSender's trimmed display name, then its address as it stands, then
                // the configured REAL_SMTP_SENDER; RealSender itself must not be null.
                if (RealSender.DisplayName != null)
                {
                    if (RealSender.DisplayName.Trim().Length > 0)
                    {
                        retVal = RealSender.DisplayName.Trim();
                    }
                    else
                    {
                        if (RealSender.Address != null)
                        {
                            if (RealSender.Address.Trim().Length > 0)
                                retVal = RealSender.Address;
                            else
                                retVal = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SENDER;
                        }
                        else
                            retVal = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SENDER;
                    }
                }
                else
                    retVal = MireRex.SMTPRedirect.Common.Service.Parameters.REAL_SMTP_SENDER;
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return retVal;
        }

        /// <summary>
        /// Validates the sender profile.
        /// </summary>
        private void ValidateSender()
        {
            List<string> possibleLogins = null;

            try
            {
                // With sender control off, every sender is accepted. Otherwise _isAuthenticated
                // stays false unless a candidate login is found, and no exception signals the
                // rejection.
                if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL == true)
                {
                    possibleLogins = GetPossibleLogins();

                    // PERMISSION_ALLOW_USERS_FROM_DOMAIN chooses between a domain lookup and the
                    // configured user list.
                    if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_ALLOW_USERS_FROM_DOMAIN == true)
                    {
                        ValidateSenderInDomain(ref possibleLogins);
                    }
                    else
                    {
                        ValidateSenderInList(ref possibleLogins);
                    }
                }
                else
                {
                    _isAuthenticated = true;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

        }

        /// <summary>
        /// Validates the sender profile inside a domain.
        /// </summary>
        /// <param name="PossibleLogins"></param>
        private void ValidateSenderInDomain(ref List<string> PossibleLogins)
        {
            Library.Security.DomainAuthentication objLDAP = null;
            int i = 0;

            try
            {
                objLDAP = new Library.Security.DomainAuthentication();

                // Stops at the first candidate that VerifyUserExistence confirms in
                // PERMISSION_DOMAIN_NAME; an exception for one candidate is ignored and the next
                // one is tried.
                while ((_isAuthenticated == false) && (i < PossibleLogins.Count))
                {
                    try
                    {
                        _isAuthenticated = objLDAP.VerifyUserExistence(PossibleLogins[i], MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_DOMAIN_NAME);
                    }
                    catch (Exception) { }
                    i++;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Validates the sender profile inside a list.
        /// </summary>
        /// <param name="PossibleLogins"></param>
        private void ValidateSenderInList(ref List<string> PossibleLogins)
        {
            int i = 0;
            try
            {
                while ((_isAuthenticated == false) && (i < PossibleLogins.Count))
                {
                    try
                    {
                        string current = PossibleLogins[i];
                        // A candidate counts only when PERMISSION_LIST_USERS holds an equal
                        // string; Find returns null for a miss, and a failing lookup for one
                        // candidate is ignored.
                        if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_LIST_USERS.Find(item => item == current) != null)
                        {
                            _isAuthenticated = true;
                        }
                    }
                    catch (Exception) { }
                    i++;
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }

        /// <summary>
        /// Gets possibles logins.
        /// </summary>
        /// <returns></returns>
        private List<string> GetPossibleLogins()
        {
            List<string> PossibleLogins = null;
            List<string> LoginUsers = null;
            Encoding loginEncoding = null;
            string PossibleLogin = null;

            try
            {
                PossibleLogins = new List<string>();

                // The same Base64 bytes are decoded with eight encodings, each result passed
                // through ParseLogin, so the checks try all eight readings. Example: bytes of
                // '\0name\0pw' give 'name' with the single-byte and UTF-8 decoders, while the
                // UTF-16 and UTF-32 decoders give other strings that fail to match later.
                loginEncoding = System.Text.Encoding.Default;
                // A null or malformed Base64User throws here, which marks the instance
                // inconsistent and ends Validate.
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                loginEncoding = System.Text.Encoding.ASCII;
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                loginEncoding = System.Text.Encoding.BigEndianUnicode;
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                loginEncoding = System.Text.Encoding.Unicode;
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                loginEncoding = System.Text.Encoding.UTF7;
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                loginEncoding = System.Text.Encoding.UTF8;
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                loginEncoding = System.Text.Encoding.UTF32;
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                // ISO88591.GetEncoding supplies the eighth reading.
                loginEncoding = ISO88591.GetEncoding();
                PossibleLogin = loginEncoding.GetString(Convert.FromBase64String(this._base64User));
                ParseLogin(ref PossibleLogin);
                PossibleLogins.Add(PossibleLogin);

                // For each candidate containing '@', the text before the first '@' is appended as
                // another candidate, so a login given as a full address can also match a bare
                // account name.
                if (PossibleLogins.Exists(login => login.Contains("@")))
                {
                    LoginUsers = new List<string>();
                    foreach (string actual in PossibleLogins)
                    {
                        if (actual.Contains("@"))
                        {
                            LoginUsers.Add(actual.Substring(0, actual.IndexOf("@")));
                        }
                    }

                    PossibleLogins.AddRange(LoginUsers);
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }

            return PossibleLogins;
        }

        /// <summary>
        /// Parses the login string, removes special characters.
        /// </summary>
        /// <param name="login"></param>
        private void ParseLogin(ref string login)
        {
            // Drops one leading NUL, then cuts at the next NUL. Example: '\0name\0pw' becomes
            // 'name\0pw' and then 'name'.
            if (login.Substring(0, 1) == "\0")
            {
                login = login.Substring(1);
            }

            if (login.Contains("\0"))
            {
                login = login.Substring(0, login.IndexOf("\0"));
            }
        }

        /// <summary>
        /// Validate the current destination recipients.
        /// </summary>
        private void ValidateDestinations()
        {
            string domain = null;
            int i = 0;

            try
            {
                // With destination control off, _isRecipientsAllowed keeps its value, which is
                // true unless it was set otherwise.
                if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_ACTIVATE_DESTINATION_CONTROL == true)
                {
                    if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_ACTIVATE_ALLOWED_DOMAIN_LIST == true)
                    {
                        while (_isRecipientsAllowed == true && i < base.Recipients.Count)
                        {
                            // The domain is the text after the first '@'; an address without '@'
                            // is compared whole, because IndexOf returns -1. Recipients of every
                            // type are checked.
                            domain = base.Recipients[i].Address.Substring(base.Recipients[i].Address.IndexOf("@") + 1);
                            // Every recipient's domain must be listed; the first one missing
                            // clears the flag and ends the loop.
                            if (!MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_ALLOWED_DOMAINS.Contains(domain))
                                _isRecipientsAllowed = false;
                            i++;
                        }
                    }

                    // The counter restarts for the denied-list pass, which runs only while the
                    // flag is still true.
                    i = 0;

                    if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_ACTIVATE_DENIED_DOMAIN_LIST == true)
                    {
                        while (_isRecipientsAllowed == true && i < base.Recipients.Count)
                        {
                            domain = base.Recipients[i].Address.Substring(base.Recipients[i].Address.IndexOf("@") + 1);
                            // Any recipient whose domain is on the denied list clears the flag.
                            if (MireRex.SMTPRedirect.Common.Service.Parameters.PERMISSION_DENIED_DOMAINS.Contains(domain))
                                _isRecipientsAllowed = false;
                            i++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _isConsistent = false;
                throw ex;
            }
        }
    }
}
