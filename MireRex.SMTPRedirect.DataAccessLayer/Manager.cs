/*
 * Reads messages, attachments, destinations, recipients and two report views from a SQL Server
 * database, and runs write commands whose status rows it collects. Each public query method
 * funnels through one full overload. That overload asks an entity object to build the SQL text,
 * opens a fresh connection from the stored connection string, runs the text through CreateReader
 * and hands the reader back to the same entity to map rows into a list. The only shared state is
 * _connection, which is read for its ConnectionString and never opened here. Message queries chain
 * further queries for each message's destinations and, on request, its attachments. Write commands
 * go through Execute, whose result set FillReturn turns into OperationReturn entries.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using MireRex.SMTPRedirect.DataAccessLayer.Entities;

namespace MireRex.SMTPRedirect.DataAccessLayer
{
    [Serializable()]
    public class Manager
    {
        /// <summary>
        /// Template for every query: each method copies this object's ConnectionString into a new
        /// SqlConnection, so the class never opens or closes this instance, and only its connection
        /// string matters.
        /// </summary>
        private SqlConnection _connection = null;

        /// <summary>
        /// Keeps the caller's connection as given; it need not be open, because only its connection
        /// string is read later.
        /// </summary>
        public Manager(SqlConnection Connection)
        {
            try
            {
                _connection = Connection;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stores the SqlConnection produced by the library object's GetConnection; a null argument
        /// surfaces as an exception from the constructor.
        /// </summary>
        public Manager(MireRex.Library.SQL.ConnectionString Connection)
        {
            try
            {
                _connection = Connection.GetConnection();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the connection from raw text by handing it, together with IsPasswordEncrypted, to
        /// a new library ConnectionString object.
        /// </summary>
        public Manager(string Connection, bool IsPasswordEncrypted)
        {
            MireRex.Library.SQL.ConnectionString cs = null;

            try
            {
                cs = new MireRex.Library.SQL.ConnectionString();
                // Parse has to run before GetConnection so the connection is built from the parsed
                // values.
                cs.Parse(Connection, IsPasswordEncrypted);
                _connection = cs.GetConnection();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region "Generic GetSelect"
         #region "Messages"
        /// <summary>
        /// With every filter null and IncludeAttachments false, this returns all messages with
        /// their destinations and no attachments.
        /// </summary>
        public List<Messages> GetMessages()
        {
            // Arguments are positional in the full overload's order: Code through EndSentDate fill
            // the first fifteen slots, then IncludeAttachments, IncludeAttachmentsFile,
            // ReadNotification, DeliveryNotification, OriginatingUsers, DestinationEMailDomains,
            // Priorities, IsSourceXML and IsReportLanguageEN.
            return GetMessages(null, null, null, null, null,
                                null, null, null, null, null,
                                null, null, null, null, null,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Looks a message up by its key pair, Code with DateCode; null values go unchanged to the
        /// select builder.
        /// </summary>
        public List<Messages> GetMessages(long? Code, DateTime? DateCode)
        {
            return GetMessages(Code, DateCode, null, null, null,
                                null, null, null, null, null, 
                                null, null, null, null, null,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Same key lookup narrowed by flags, which land in slot 6 (IsHTMLBody) and slots 10 to 13
        /// (the four statuses).
        /// </summary>
        public List<Messages> GetMessages(long? Code, DateTime? DateCode,
                                           bool? IsHTMLBody, bool? HandShakeStatus,
                                           bool? AuthenticationStatus, bool? RecipientsAllowedStatus,
                                           bool? ConsistencyStatus)
        {
            return GetMessages(Code, DateCode, null, null, null,
                                IsHTMLBody, null, null, null, HandShakeStatus,
                                AuthenticationStatus, RecipientsAllowedStatus, ConsistencyStatus, null, null,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Filters by sent date alone; the range fills slots 14 and 15.
        /// </summary>
        public List<Messages> GetMessages(DateTime? StartSentDate, DateTime? EndSentDate)
        {            
            return GetMessages(null, null, null, null, null,
                                null, null, null, null, null,
                                null, null, null, StartSentDate, EndSentDate, 
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Sent-date range combined with the HTML-body and status flags.
        /// </summary>
        public List<Messages> GetMessages(DateTime? StartSentDate, DateTime? EndSentDate,
                                          bool? IsHTMLBody, bool? HandShakeStatus,
                                          bool? AuthenticationStatus, bool? RecipientsAllowedStatus,
                                          bool? ConsistencyStatus)
        {
            return GetMessages(null, null, null, null, null,
                                IsHTMLBody, null, null, null, HandShakeStatus,
                                AuthenticationStatus, RecipientsAllowedStatus, ConsistencyStatus, StartSentDate, EndSentDate,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Key pair combined with a sent-date range.
        /// </summary>
        public List<Messages> GetMessages(long? Code, DateTime? DateCode, 
                                          DateTime? StartSentDate, DateTime? EndSentDate)
        {
            return GetMessages(Code, DateCode, null, null, null, 
                                null, null, null, null, null, 
                                null, null, null, StartSentDate, EndSentDate, 
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Key pair, sent-date range and flags together; the sender, subject and body slots stay
        /// null.
        /// </summary>
        public List<Messages> GetMessages(long? Code, DateTime? DateCode,
                                          DateTime? StartSentDate, DateTime? EndSentDate,
                                          bool? IsHTMLBody, bool? HandShakeStatus,
                                          bool? AuthenticationStatus, bool? RecipientsAllowedStatus,
                                          bool? ConsistencyStatus)
        {
            return GetMessages(Code, DateCode, null, null, null,
                                IsHTMLBody, null, null, null, HandShakeStatus,
                                AuthenticationStatus, RecipientsAllowedStatus, ConsistencyStatus, StartSentDate, EndSentDate,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Filters by the sender fields in slots 3 to 5 within a sent-date range.
        /// </summary>
        public List<Messages> GetMessages(long? SenderCode, string SenderEmail, string SenderName, DateTime? StartSentDate, DateTime? EndSentDate)
        {
            return GetMessages(null, null, SenderCode, SenderEmail, SenderName,
                                null, null, null, null, null,
                                null, null, null, StartSentDate, EndSentDate,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Sender fields, sent-date range and flags together.
        /// </summary>
        public List<Messages> GetMessages(long? SenderCode, string SenderEmail, string SenderName, 
                                          DateTime? StartSentDate, DateTime? EndSentDate, 
                                          bool? IsHTMLBody, bool? HandShakeStatus,
                                          bool? AuthenticationStatus, bool? RecipientsAllowedStatus,
                                          bool? ConsistencyStatus)
        {
            return GetMessages(null, null, SenderCode, SenderEmail, SenderName, 
                                IsHTMLBody, null, null, null, HandShakeStatus,
                                AuthenticationStatus, RecipientsAllowedStatus, ConsistencyStatus, StartSentDate, EndSentDate,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Filters by subject code or text in slots 7 and 8 within a sent-date range.
        /// </summary>
        public List<Messages> GetMessages(long? SubjectCode, string Subject, DateTime? StartSentDate, DateTime? EndSentDate)
        {
            return GetMessages(null, null, null, null, null,
                                null, SubjectCode, Subject, null, null,
                                null, null, null, StartSentDate, EndSentDate,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Subject filters, date range and flags; IsHTMLBody sits in slot 6, just before
        /// SubjectCode.
        /// </summary>
        public List<Messages> GetMessages(long? SubjectCode, string Subject, DateTime? StartSentDate, DateTime? EndSentDate,
                                          bool? IsHTMLBody, bool? HandShakeStatus,
                                          bool? AuthenticationStatus, bool? RecipientsAllowedStatus,
                                          bool? ConsistencyStatus)
        {
            return GetMessages(null, null, null, null, null,
                                IsHTMLBody, SubjectCode, Subject, null, HandShakeStatus,
                                AuthenticationStatus, RecipientsAllowedStatus, ConsistencyStatus, StartSentDate, EndSentDate,
                                false, false, null, null, null, null,
                                null, false, true);
        }

        /// <summary>
        /// Core message query. A throwaway Messages instance both builds the SQL text and maps the
        /// reader, so its two GetSelect methods must agree on columns. IncludeAttachments and
        /// IncludeAttachmentsFile are not given to the builder; they only steer the follow-up
        /// queries. BodyCode is reachable only here, because every shorter overload passes null in
        /// slot 9.
        /// </summary>
        public List<Messages> GetMessages(long? Code, DateTime? DateCode,
                                          long? SenderCode, string SenderEmail, string SenderName,
                                          bool? IsHTMLBody, long? SubjectCode, string Subject, long? BodyCode,
                                          bool? HandShakeStatus, bool? AuthenticationStatus, bool? RecipientsAllowedStatus,
                                          bool? ConsistencyStatus, DateTime? StartSentDate, DateTime? EndSentDate,
                                          bool IncludeAttachments = false, bool IncludeAttachmentsFile = false,
                                          bool? ReadNotification = null, bool? DeliveryNotification = null,
                                          List<string> OriginatingUsers = null, List<string> DestinationEMailDomains = null,
                                          List<short> Priorities = null, bool IsSourceXML = false, bool IsReportLanguageEN = true)
        {
            SqlConnection Conn = null;
            SqlDataReader Reader = null;
            List<Messages> Retorno = null;
            Messages o = null;
            string CommandText = null;
                        
            try 
            { 
                // The instance holds no row data; it serves only as the builder and the mapper.
                o = new Messages(); 
                CommandText = o.GetSelect(Code, DateCode,
                                          SenderCode, SenderEmail, SenderName,
                                          IsHTMLBody, SubjectCode, Subject, BodyCode,
                                          HandShakeStatus, AuthenticationStatus, RecipientsAllowedStatus,
                                          ConsistencyStatus, StartSentDate, EndSentDate, ReadNotification, DeliveryNotification,
                                          OriginatingUsers, DestinationEMailDomains, Priorities, IsSourceXML, IsReportLanguageEN);
                // Each call gets its own connection from the stored string, so no connection is
                // held between calls.
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                // CreateReader needs an open connection, so Open must come first.
                Reader = CreateReader(ref Conn, CommandText);
                Retorno = o.GetSelect(ref Reader);
                // The reader and connection close before the loop because each lookup below opens
                // its own connection, and the mapped list no longer needs them.
                Reader.Close();
                Conn.Close();

                // Each message costs one destinations query, plus one attachments query when
                // requested: 50 messages with attachments take 1 + 50 + 50 = 101 round trips.
                foreach (Messages item in Retorno)
                {
                    // Destinations are always loaded, matched on the same Code and DateCode pair
                    // that keys the message.
                    item.Destinations = GetMessageDestinations(item.Code, item.DateCode);

                    /// need this flag, because this property has impact on performance, 
                    /// because have binary and with big content
                    if (IncludeAttachments)
                        item.Attachments = GetMessageAttachments(item.Code, item.DateCode, IncludeAttachmentsFile);
                }
            }
            catch (Exception ex) { Retorno = null; if (Conn != null) Conn.Close(); throw ex; }
            
            // Success returns the mapped list; on failure the method throws, so callers never
            // receive the null set in the catch.
            return Retorno;
        }
         #endregion

         #region "Messages Attachments"
        /// <summary>
        /// Returns every attachment row; unlike GetMessages, file content defaults to included
        /// here.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(bool IncludeAttachmentsFile = true)
        {
            // Full-overload order is MessageCode, MessageDateCode, Sequence, Name, Size, Embed,
            // then IncludeAttachmentsFile.
            return GetMessageAttachments(null, null, null, null, null, null, IncludeAttachmentsFile);
        }

        /// <summary>
        /// All attachments of one message; this is the overload GetMessages calls, passing its own
        /// IncludeAttachmentsFile.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, null, null, null, null, IncludeAttachmentsFile);
        }

        /// <summary>
        /// One message's attachments narrowed by the Embed flag.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, bool? Embed, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, null, null, null, Embed, IncludeAttachmentsFile);
        }

        /// <summary>
        /// Picks attachments by Sequence within the message.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, long? Sequence, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, Sequence, null, null, null, IncludeAttachmentsFile);
        }

        /// <summary>
        /// Sequence and Embed together; Name and Size stay null.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, long? Sequence, bool? Embed, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, Sequence, null, null, Embed, IncludeAttachmentsFile);
        }

        /// <summary>
        /// Matches attachments of the message by Name.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, string Name, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, null, Name, null, null, IncludeAttachmentsFile);
        }

        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, string Name, bool? Embed, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, null, Name, null, Embed, IncludeAttachmentsFile);
        }

        /// <summary>
        /// Name and Size together.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, string Name, long? Size, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, null, Name, Size, null, IncludeAttachmentsFile);
        }

        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, string Name, long? Size, bool? Embed, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, null, Name, Size, Embed, IncludeAttachmentsFile);
        }

        /// <summary>
        /// Sequence and Size together; Name and Embed stay null.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, long? Sequence, long? Size, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, Sequence, null, Size, null, IncludeAttachmentsFile);
        }

        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, long? Sequence, long? Size,
                                                              bool? Embed, bool IncludeAttachmentsFile = true)
        {
            return GetMessageAttachments(MessageCode, MessageDateCode, Sequence, null, Size, Embed, IncludeAttachmentsFile);
        }

        /// <summary>
        /// Core attachment query. Unlike in the message query, IncludeAttachmentsFile goes into the
        /// select builder, so it shapes the SQL text instead of deciding whether a query runs.
        /// </summary>
        public List<MessageAttachments> GetMessageAttachments(long? MessageCode, DateTime? MessageDateCode, 
                                                              long? Sequence, string Name, long? Size, bool? Embed, bool IncludeAttachmentsFile = true)
        {
            SqlConnection Conn = null;
            SqlDataReader Reader = null;
            List<MessageAttachments> Retorno = null;
            MessageAttachments o = null;
            string CommandText = null;

            try
            {
                o = new MessageAttachments();
                CommandText = o.GetSelect(MessageCode, MessageDateCode, Sequence, Name, Size, Embed, IncludeAttachmentsFile);
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                Reader = CreateReader(ref Conn, CommandText);
                // The same entity instance that built the text maps the rows, so columns match
                // what GetSelect asked for.
                Retorno = o.GetSelect(ref Reader);
                Reader.Close();
                Conn.Close();
            }
            catch (Exception ex) { Retorno = null; if (Conn != null) Conn.Close(); throw ex; }

            return Retorno;
        }
         #endregion

         #region "Message Destinations"
        /// <summary>
        /// Returns every destination row across all messages.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations()
        {
            // Full-overload order is MessageCode, MessageDateCode, RecipientCode, RecipientEmail,
            // RecipientName, To, CC, BCC, ReplyTo.
            return GetMessageDestinations(null, null, null, null, null,
                                          null, null, null, null);
        }

        /// <summary>
        /// All destinations of one message; GetMessages calls this once per loaded message.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(long? MessageCode, DateTime? MessageDateCode)
        {
            return GetMessageDestinations(MessageCode, MessageDateCode, null, null, null,
                                            null, null, null, null);
        }

        /// <summary>
        /// One message's destinations narrowed by the role flags To, CC, BCC and ReplyTo.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(long? MessageCode, DateTime? MessageDateCode,
                                                                bool? To, bool? CC, bool? BCC, bool? ReplyTo)
        {
            return GetMessageDestinations(MessageCode, MessageDateCode, null, null, null,
                                            To, CC, BCC, ReplyTo);
        }

        /// <summary>
        /// Destinations that reference one recipient code, across messages.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(long? RecipientCode)
        {
            return GetMessageDestinations(null, null, RecipientCode, null, null,
                                            null, null, null, null);
        }

        /// <summary>
        /// Destinations that match a recipient email, across messages.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(string RecipientEmail)
        {
            return GetMessageDestinations(null, null, null, RecipientEmail, null,
                                            null, null, null, null);
        }

        /// <summary>
        /// Recipient code combined with role flags.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(long? RecipientCode, bool? To, bool? CC, bool? BCC, bool? ReplyTo)
        {
            return GetMessageDestinations(null, null, RecipientCode, null, null,
                                            To, CC, BCC, ReplyTo);
        }

        /// <summary>
        /// Recipient email combined with role flags.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(string RecipientEmail, bool? To, bool? CC, bool? BCC, bool? ReplyTo)
        {
            return GetMessageDestinations(null, null, null, RecipientEmail, null,
                                            To, CC, BCC, ReplyTo);
        }
        
        /// <summary>
        /// Matches the date half of the message key with a recipient name and role flags, without a
        /// message code.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(DateTime? MessageDateCode, string RecipientName,
                                                                bool? To, bool? CC, bool? BCC, bool? ReplyTo)
        {
            return GetMessageDestinations(null, MessageDateCode, null, null, RecipientName,
                                            To, CC, BCC, ReplyTo);
        }

        /// <summary>
        /// Core destination query, following the same build, open, read, map and close sequence as
        /// the other queries.
        /// </summary>
        public List<MessageDestinations> GetMessageDestinations(long? MessageCode, DateTime? MessageDateCode, 
                                                                long? RecipientCode, string RecipientEmail, string RecipientName,
                                                                bool? To, bool? CC, bool? BCC, bool? ReplyTo)
        {
            SqlConnection Conn = null;
            SqlDataReader Reader = null;
            List<MessageDestinations> Retorno = null;
            MessageDestinations o = null;
            string CommandText = null;

            try
            {
                o = new MessageDestinations();
                CommandText = o.GetSelect(MessageCode, MessageDateCode, RecipientCode, RecipientEmail, RecipientName, To, CC, BCC, ReplyTo);
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                Reader = CreateReader(ref Conn, CommandText);
                Retorno = o.GetSelect(ref Reader);
                Reader.Close();
                Conn.Close();
            }
            catch (Exception ex) { Retorno = null; if (Conn != null) Conn.Close(); throw ex; }

            return Retorno;
        }
         #endregion
         
         #region "Recipients"
        /// <summary>
        /// Returns all recipients.
        /// </summary>
        public List<Recipients> GetRecipients()
        { 
            return GetRecipients(null, null, null);
        }

        public List<Recipients> GetRecipients(long? Code)
        {
            return GetRecipients(Code, null, null);
        }

        public List<Recipients> GetRecipients(string EMail)
        {
            return GetRecipients(null, EMail, null);
        }


        /// <summary>
        /// EMail is skipped here: the middle slot gets null and Name goes last.
        /// </summary>
        public List<Recipients> GetRecipients(long? Code, string Name)
        {
            return GetRecipients(Code, null, Name);
        }

        /// <summary>
        /// Core recipient query; Recipients.GetSelect takes Code, EMail and Name in that order.
        /// </summary>
        public List<Recipients> GetRecipients(long? Code, string EMail, string Name)
        {
            SqlConnection Conn = null;
            SqlDataReader Reader = null;
            List<Recipients> Retorno = null;
            Recipients o = null;
            string CommandText = null;

            try
            {
                o = new Recipients();
                CommandText = o.GetSelect(Code, EMail, Name);
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                Reader = CreateReader(ref Conn, CommandText);
                Retorno = o.GetSelect(ref Reader);
                Reader.Close();
                Conn.Close();
            }
            catch (Exception ex)
            {
                Retorno = null;
                if (Conn != null) Conn.Close();
                throw ex;
            }

            return Retorno;
        }

         #endregion

        /// <summary>
        /// Analytical report query with named optional filters, so callers pass only what they
        /// need. It has no message-key or sender filters, and it returns AnalyticalReport rows with
        /// no follow-up queries per row.
        /// </summary>
        public List<Entities.ReportEntities.AnalyticalReport> GetAnalyticalReport(bool? IsHTMLBody = null,
                                              long? SubjectCode = null, string Subject = null, long? BodyCode = null,
                                              bool? HandShakeStatus = null, bool? AuthenticationStatus = null,
                                              bool? RecipientsAllowedStatus = null,
                                              bool? ConsistencyStatus = null,
                                              DateTime? StartSentDate = null, DateTime? EndSentDate = null,
                                              bool? ReadNotification = null, bool? DeliveryNotification = null,
                                              List<string> OriginatingUsers = null, List<string> DestinationEMailDomains = null,
                                              List<short> Priorities = null, bool IsSourceXML = false, bool IsReportLanguageEN = true)
        {
            SqlConnection Conn = null;
            SqlDataReader Reader = null;
            List<Entities.ReportEntities.AnalyticalReport> Retorno = null;
            Entities.ReportEntities.AnalyticalReport o = null;
            string CommandText = null;

            try
            {
                o = new Entities.ReportEntities.AnalyticalReport();
                // The filters reach the report's select builder in declaration order; IsSourceXML
                // and IsReportLanguageEN default to false and true, as in GetMessages.
                CommandText = o.GetSelect(IsHTMLBody, SubjectCode, Subject, BodyCode, HandShakeStatus, AuthenticationStatus,
                                          RecipientsAllowedStatus, ConsistencyStatus, StartSentDate, EndSentDate,
                                          ReadNotification, DeliveryNotification, OriginatingUsers, DestinationEMailDomains,
                                          Priorities, IsSourceXML, IsReportLanguageEN);
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                Reader = CreateReader(ref Conn, CommandText);
                Retorno = o.GetSelect(ref Reader);
                Reader.Close();
                Conn.Close();
            }
            catch (Exception ex)
            {
                Retorno = null;
                throw ex;
            }

            return Retorno;
        }
        
        /// <summary>
        /// Takes the same filters as GetAnalyticalReport and maps the rows to ByDestinationReport
        /// entries.
        /// </summary>
        public List<Entities.ReportEntities.ByDestinationReport> GetByDestinationReport(bool? IsHTMLBody = null,
                                              long? SubjectCode = null, string Subject = null, long? BodyCode = null,
                                              bool? HandShakeStatus = null, bool? AuthenticationStatus = null,
                                              bool? RecipientsAllowedStatus = null, bool? ConsistencyStatus = null,
                                              DateTime? StartSentDate = null, DateTime? EndSentDate = null,
                                              bool? ReadNotification = null, bool? DeliveryNotification = null,
                                              List<string> OriginatingUsers = null, List<string> DestinationEMailDomains = null,
                                              List<short> Priorities = null, bool IsSourceXML = false, bool IsReportLanguageEN = true)
        {
            SqlConnection Conn = null;
            SqlDataReader Reader = null;
            List<Entities.ReportEntities.ByDestinationReport> Retorno = null;
            Entities.ReportEntities.ByDestinationReport o = null;
            string CommandText = null;

            try
            {
                o = new Entities.ReportEntities.ByDestinationReport();
                // Same argument order as the analytical builder, so both reports can be driven
                // from one set of filter values.
                CommandText = o.GetSelect(IsHTMLBody, SubjectCode, Subject, BodyCode, HandShakeStatus, AuthenticationStatus,
                                          RecipientsAllowedStatus, ConsistencyStatus, StartSentDate, EndSentDate,
                                          ReadNotification, DeliveryNotification, OriginatingUsers, DestinationEMailDomains,
                                          Priorities, IsSourceXML, IsReportLanguageEN);
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                Reader = CreateReader(ref Conn, CommandText);
                Retorno = o.GetSelect(ref Reader);
                Reader.Close();
                Conn.Close();
            }
            catch (Exception ex)
            {
                Retorno = null;
                throw ex;
            }

            return Retorno;
        }
        #endregion

        #region "Generic Execute"
        /// <summary>
        /// Gets the command text for the requested operation from the message entity, then runs it
        /// through Execute(String), so the result is whatever FillReturn reads from that command's
        /// rows.
        /// </summary>
        public List<Entities.OperationReturn> Execute(Messages Entity, Entities.IEntity.OperationType Type)
        {
            List<Entities.OperationReturn> Retorno = null;
            string CommandText = null;
            
            try
            {
                CommandText = Entity.GetOperation(Type);
                Retorno = Execute(CommandText);
            }
            catch (Exception ex)
            {
                Retorno = null;
                throw ex;
            }

            return Retorno;
        }        
        #endregion
        
        #region "Specific Task"
        /// <summary>
        /// Runs Query on a connection the caller has already opened and returns the live reader.
        /// The default CommandBehavior leaves the connection open when the reader closes, which is
        /// why every caller closes the reader and then the connection.
        /// </summary>
        private SqlDataReader CreateReader(ref SqlConnection Connection, string Query)
        {
            SqlCommand cmd = null;
            SqlDataReader Reader = null;

            try
            {
                // The command uses CommandType.Text and the default timeout.
                cmd = new SqlCommand(Query, Connection);
                Reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return Reader;
        }

        /// <summary>
        /// Runs any command text. When the command returns rows, they must include ErrCode and
        /// ErrDescription columns. A command that returns no rows yields an empty list.
        /// </summary>
        public List<Entities.OperationReturn> Execute(String Command)
        {
            List<Entities.OperationReturn> Retorno = null;
            SqlConnection Conn = null;
            SqlDataReader Reader = null;

            try
            {
                Conn = new SqlConnection(_connection.ConnectionString);
                Conn.Open();
                Reader = CreateReader(ref Conn, Command);
                Retorno = FillReturn(ref Reader);
                Reader.Close();
                Conn.Close();
            }
            catch (Exception ex)
            {
                Retorno = null;
                throw ex;
            }

            return Retorno;
        }

        /// <summary>
        /// Maps status rows: ErrCode becomes ErrorCode through Convert.ToInt64, so any numeric
        /// column type is accepted. ErrDescription becomes ErrorDescription, and any further
        /// columns become Args.
        /// </summary>
        public List<Entities.OperationReturn> FillReturn(ref SqlDataReader Reader)
        {
            List<Entities.OperationReturn> Retorno = null;
            // These ordinals are used only when rows exist, and in that case they are always
            // replaced by the real lookups.
            int p1 = 0;
            int p2 = 1;
            object[] args = null;

            try
            {
                Retorno = new List<Entities.OperationReturn>();

                // With no rows, the column lookups are skipped and an empty list, not null, is
                // returned.
                if (Reader.HasRows)
                {
                    // GetOrdinal throws when either column name is absent, so a command that
                    // returns rows without both columns fails the whole call.
                    p1 = Reader.GetOrdinal("ErrCode");
                    p2 = Reader.GetOrdinal("ErrDescription");
                    
                    // The count of extra columns sizes the argument array: FieldCount 5 gives an
                    // array of 3, while FieldCount 2 leaves args null and every entry's Args null.
                    if ((Reader.FieldCount - 2) > 0)
                        args = new object[Reader.FieldCount - 2];

                    while (Reader.Read())
                    {
                        // A database null in either named column makes the conversion or GetString
                        // throw.
                        Retorno.Add(new Entities.OperationReturn()
                                        {
                                            ErrorCode = Convert.ToInt64(Reader.GetValue(p1)),
                                            ErrorDescription = Reader.GetString(p2)
                                        });
                        
                        if (args != null)
                        {
                            // A fresh array for each row keeps each entry's Args independent;
                            // otherwise every entry would share the last row's values.
                            args = new object[args.Length];
                            // The copy is positional from ordinal 2 and assumes ErrCode and
                            // ErrDescription are the first two columns: columns ErrCode,
                            // ErrDescription, Id, Name give Args = [Id, Name].
                            for (int i = 2; i < Reader.FieldCount; i++)
                                args[i - 2] = Reader.GetValue(i);
                        }

                        // Attaches the argument array to the entry just added, which is always the
                        // last one in the list.
                        Retorno[Retorno.Count-1].Args = args;
                    }
                }
            }
            catch (Exception ex)
            {
                Retorno = null;
                throw ex;
            }

            return Retorno;
        }
        #endregion
    }
}
