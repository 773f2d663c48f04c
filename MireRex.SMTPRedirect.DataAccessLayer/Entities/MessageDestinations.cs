/*
 * Maps rows of the Business.vwqMessageDestinations view to MessageDestinations objects. Each
 * object links one message, identified by its code and date, to one recipient, with flags for the
 * recipient's address role. A caller first builds a filtering SELECT with the parameterised
 * GetSelect overload, runs it, and passes the resulting SqlDataReader to the reader overload,
 * which turns each row into an object with a nested Recipients. The entity is read-only: the
 * insert, update and delete builders throw, so GetOperation never yields SQL for those operations.
 * DescriptiveRecipientType turns the role flags into a display label whose wording depends on an
 * internal language switch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MireRex.SMTPRedirect.DataAccessLayer.Properties;

namespace MireRex.SMTPRedirect.DataAccessLayer.Entities
{
    /// <summary>
    /// Row object holding a message code, a message date and a recipient code, plus four role
    /// flags, as returned by the view query built below.
    /// </summary>
    public class MessageDestinations : IEntity
    {
        #region Members And Properties

        private long _messageCode = 0;
        public long MessageCode
        {
            get { return _messageCode; }
            set { _messageCode = value; }
        }

        /// <summary>
        /// Starts at the same sentinel date that GetSelect substitutes for a missing date filter,
        /// so an unset date and "no date filter" share one value.
        /// </summary>
        private DateTime _messageDateCode = Convert.ToDateTime("1900-01-01");
        public DateTime MessageDateCode
        {
            get { return _messageDateCode; }
            set { _messageDateCode = value; }
        }

        private long _recipientCode = 0;
        public long RecipientCode
        {
            get { return _recipientCode; }
            set { _recipientCode = value; }
        }

        /// <summary>
        /// Checks the flags in the order To, CC, BCC, Reply To and keeps the last one that is set.
        /// A row with both IsTo and IsBCC true therefore reports the BCC label, and a row with no
        /// flag set returns null.
        /// </summary>
        public string DescriptiveRecipientType
        {
            get 
            {
                string DescriptiveRecipientType = null;

                // The English labels apply unless IsReportLanguageEN was cleared; the else branch
                // gives alternative wording for the same four roles, in the same precedence.
                if (_isReportLanguageEN)
                {
                    if (IsTo) { DescriptiveRecipientType = "To"; }
                    if (IsCC) { DescriptiveRecipientType = "CC"; }
                    if (IsBCC) { DescriptiveRecipientType = "BCC"; }
                    if (IsReplayTo) { DescriptiveRecipientType = "Replay To"; }
                }
                else
                {
                    if (IsTo) { DescriptiveRecipientType = "Para"; }
                    if (IsCC) { DescriptiveRecipientType = "CC"; }
                    if (IsBCC) { DescriptiveRecipientType = "CCO"; }
                    if (IsReplayTo) { DescriptiveRecipientType = "Responder Para"; }
                }

                return DescriptiveRecipientType;
            }
        }

        /// <summary>
        /// Set from the bDstTo column by the reader overload; the other three flags come from their
        /// matching columns the same way.
        /// </summary>
        private bool _isTo = false;
        public bool IsTo
        {
            get { return _isTo; }
            set { _isTo = value; }
        }

        private bool _isCC = false;
        public bool IsCC
        {
            get { return _isCC; }
            set { _isCC = value; }
        }

        private bool _isBCC = false;
        public bool IsBCC
        {
            get { return _isBCC; }
            set { _isBCC = value; }
        }

        private bool _isReplayTo = false;
        public bool IsReplayTo
        {
            get { return _isReplayTo; }
            set { _isReplayTo = value; }
        }

        /// <summary>
        /// The reader overload fills this with a Recipients built from the same row, whose Code
        /// equals RecipientCode. It stays null on objects created elsewhere unless set.
        /// </summary>
        private Recipients _recipient = null;
        public Recipients Recipient
        {
            get { return _recipient; }
            set { _recipient = value; }
        }

        /// <summary>
        /// Defaults to true, and the reader overload never sets it, so objects it returns give
        /// English labels until code in this assembly changes the switch.
        /// </summary>
        private bool _isReportLanguageEN = true;
        internal bool IsReportLanguageEN
        {
            get { return _isReportLanguageEN; }
            set { _isReportLanguageEN = value; }
        }

        #endregion

        #region SQL Query Methods

        /// <summary>
        /// Query to insert into database a new registry.
        /// </summary>
        /// <returns>
        /// Insert query.
        /// </returns>
        internal override string GetInsert()
        {
            // Always throws, so GetOperation(OperationType.Insert) raises this exception instead
            // of returning SQL.
            throw new Exception("This entity does not support INSERT.");
        }

        /// <summary>
        /// Query to update registry in the database.
        /// </summary>
        /// <returns>
        /// Update query.
        /// </returns>
        internal override string GetUpdate()
        {
            // Always throws, so GetOperation with Update propagates this exception.
            throw new Exception("This entity does not support UDPATE.");
        }

        /// <summary>
        /// Query to set a registry as deleted in the database.
        /// </summary>
        /// <returns>
        /// Delete (uupdate) query.
        /// </returns>
        internal override string GetDelete()
        {
            // Always throws, so GetOperation with Delete propagates this exception.
            throw new Exception("This entity does not support DELETE.");
        }

        /// <summary>
        /// Get the SQL correspondent to the OperationType enum.
        /// </summary>
        /// <param name="Type">OperationType Enum.</param>
        /// <returns>Correspondent SQL.</returns>
        internal override string GetOperation(OperationType Type)
        {
            // Stays null for any OperationType value other than Insert, Update or Delete, and is
            // then returned unchanged.
            string Operation = null;
            switch (Type)
            {
                case OperationType.Insert:
                    Operation = this.GetInsert();
                    break;
                case OperationType.Update:
                    Operation = this.GetUpdate();
                    break;
                case OperationType.Delete:
                    Operation = this.GetDelete();
                    break;
            }

            return Operation;
        }

        /// <summary>
        /// Returns a SELECT string, which will return its records sorted according
        /// to the most effective primary key order.
        /// </summary>
        /// <returns>SELECT string.</returns>
        internal string GetSelect(long? MessageCode, DateTime? MessageDateCode, long? RecipientCode, string RecipientEmail, 
            string RecipientName, bool? To, bool? CC, bool? BCC, bool? ReplyTo)
        {
            string Query = null;
            // For the four flag filters, 3 means "no filter", distinct from 1 and 0, which stand
            // for true and false. The generated SQL treats 3 the same way.
            short QueryTo = 3;
            short QueryCC = 3;
            short QueryBCC = 3;
            short QueryReplyTo = 3;

            try
            {
                // Missing arguments are replaced by the sentinels the SQL CASE expressions
                // recognise: 0, the base date, or an empty string. A null argument and an explicit
                // 0 or empty string therefore both disable that filter.
                if (!MessageCode.HasValue) { MessageCode = 0; }
                if (!MessageDateCode.HasValue) { MessageDateCode = Convert.ToDateTime("1900-01-01"); }
                if (!RecipientCode.HasValue) { RecipientCode = 0; }
                if (RecipientEmail == null) { RecipientEmail = ""; }
                if (RecipientName == null) { RecipientName = ""; }
                
                // A supplied flag becomes 1 or 0. For example, To = true gives QueryTo = 1, which
                // keeps only rows whose bDstTo equals 1, while To = null leaves 3 and lets every
                // row pass.
                if(To.HasValue) 
                {
                    QueryTo = To.Value == true ? (short)1 : (short)0;
                }
                if (CC.HasValue)
                {
                    QueryCC = CC.Value == true ? (short)1 : (short)0;
                }
                if (BCC.HasValue)
                {
                    QueryBCC = BCC.Value == true ? (short)1 : (short)0;
                }
                if (ReplyTo.HasValue)
                {
                    QueryReplyTo = ReplyTo.Value == true ? (short)1 : (short)0;
                }
                                
                #region Generating Query

                // Each WHERE clause compares a column with itself when its variable holds the
                // sentinel, and otherwise with the given value, so the active filters combine with
                // AND. For example, MessageCode 42 with ReplyTo false and everything else null
                // yields SET @QueryMsgCode = 42 and SET @QueryReplyTo = 0, returning rows of
                // message 42 not marked reply-to. The date is written as yyyy-MM-dd text, and
                // single quotes in email and name are doubled so they stay inside the SQL string
                // literals.
                Query = String.Format("/*region Filter Variables Declaration*/\r\n" + 
                    "DECLARE @QueryMsgCode AS NUMERIC(29,0);\r\n" +
                    "DECLARE @QueryMsgDateCode AS DATE;\r\n" +
                    "DECLARE @QueryRcpCode AS NUMERIC(29,0);\r\n" +
                    "DECLARE @QueryEmail AS VARCHAR(255);\r\n" +
                    "DECLARE @QueryName AS VARCHAR(255);\r\n" +
                    "DECLARE @QueryTo AS TINYINT;\r\n" +
                    "DECLARE @QueryCC AS TINYINT;\r\n" +
                    "DECLARE @QueryBCC AS TINYINT;\r\n" +
                    "DECLARE @QueryReplyTo AS TINYINT;\r\n" +
                    "/*endregion*/\r\n\r\n" +
                    "/*region Defining Filter Variables*/\r\n" +
                    "SET @QueryMsgCode = {0};\r\n" +
                    "SET @QueryMsgDateCode = '{1:yyyy-MM-dd}';\r\n" +
                    "SET @QueryRcpCode = {2};\r\n" +
                    "SET @QueryEmail = '{3}';\r\n" +
                    "SET @QueryName = '{4}';\r\n" +
                    "SET @QueryTo = {5};\r\n" +
                    "SET @QueryCC = {6};\r\n" +
                    "SET @QueryBCC = {7};\r\n" +
                    "SET @QueryReplyTo = {8};\r\n" +
                    "/*endregion*/\r\n\r\n" +
                    "/*region Select*/\r\n" +
                    "SELECT \r\n" +
                    "\t[MD].nMsgCode, \r\n" +
                    "\t[MD].dMsgCode,\r\n" +
                    "\t[MD].nRcpCode,\r\n" +
                    "\t[MD].sEmail,\r\n" +
                    "\t[MD].sName,\r\n" +
                    "\t[MD].bDstTo,\r\n" +
                    "\t[MD].bDstCC,\r\n" +
                    "\t[MD].bDstBCC,\r\n" +
                    "\t[MD].bDstReplyTo\r\n" +
                    "FROM\r\n" +
                    "\tBusiness.vwqMessageDestinations [MD]\r\n" +
                    "WHERE\r\n" +

                    "\t/*region Filtering nMsgCode*/\r\n" +
                    "\t[MD].nMsgCode = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryMsgCode, 0) = 0 THEN\r\n" +
                    "\t\t\t[MD].nMsgCode\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryMsgCode\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering dMsgCode*/\r\n" +
                    "\tAND [MD].dMsgCode = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryMsgDateCode, '1900-01-01') = '1900-01-01' THEN\r\n" +
                    "\t\t\t[MD].dMsgCode\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryMsgDateCode\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering nRcpCode*/\r\n" +
                    "\tAND [MD].nRcpCode = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryRcpCode, 0) = 0 THEN\r\n" +
                    "\t\t\t[MD].nRcpCode\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryRcpCode\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering sEmail*/\r\n" +
                    "\tAND [MD].sEmail = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryEmail, '') = '' THEN\r\n" +
                    "\t\t\t[MD].sEmail\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryEmail\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering sName*/\r\n" +
                    "\tAND [MD].sName = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryName, '') = '' THEN\r\n" +
                    "\t\t\t[MD].sName\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryName\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering bDstTo*/\r\n" +
                    "\tAND [MD].bDstTo = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryTo, 3) = 3 THEN\r\n" +
                    "\t\t\t[MD].bDstTo\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryTo\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering bDstCC*/\r\n" +
                    "\tAND [MD].bDstCC = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryCC, 3) = 3 THEN\r\n" +
                    "\t\t\t[MD].bDstCC\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryCC\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering bDstBCC*/\r\n" +
                    "\tAND [MD].bDstBCC = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryBCC, 3) = 3 THEN\r\n" +
                    "\t\t\t[MD].bDstBCC\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryBCC\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "\t/*region Filtering bDstReplyTo*/\r\n" +
                    "\tAND [MD].bDstReplyTo = CASE\r\n" +
                    "\t\tWHEN ISNULL(@QueryReplyTo, 3) = 3 THEN\r\n" +
                    "\t\t\t[MD].bDstReplyTo\r\n" +
                    "\t\tELSE\r\n" +
                    "\t\t\t@QueryReplyTo\r\n" +
                    "\tEND\r\n" +
                    "\t/*endregion*/\r\n" +

                    "ORDER BY\r\n" +
                    "\t[MD].nMsgCode ASC, \r\n" +
                    "\t[MD].dMsgCode ASC,\r\n" +
                    "\t[MD].sEmail ASC,\r\n" +
                    "\t[MD].sName ASC;\r\n" +
                    "/*endregion*/",
                    MessageCode,
                    MessageDateCode,
                    RecipientCode,
                    RecipientEmail.Replace("'", "''"),
                    RecipientName.Replace("'", "''"),
                    QueryTo,
                    QueryCC,
                    QueryBCC,
                    QueryReplyTo);
                
                #endregion
            }
            catch (Exception Exp)
            {
                // Any exception raised while building the string propagates to the caller, so no
                // partial or null query is handed back through the return.
                Query = null;    
                throw Exp;
            }

            return Query;
        }

        /// <summary>
        /// Returns a List containing the queried records.
        /// </summary>
        /// <returns>
        /// An List containing all read/queried records.
        /// </returns>
        internal List<MessageDestinations> GetSelect(ref SqlDataReader Reader)
        {
            List<MessageDestinations> List = null;
            
            // These fallback ordinals follow the column order of the SELECT above. They are
            // replaced by name lookups once rows exist, so reordering columns in the query does
            // not shift fields.
            int MessageCodeIndex = 0,
                MessageDateCodeIndex = 1,
                RecipientCodeIndex = 2,
                EmailIndex = 3,
                NameIndex = 4,
                ToIndex = 5,
                CCIndex = 6,
                BCCIndex = 7,
                ReplyToIndex = 8;

            try
            {
                // Created before the row check, so an empty reader yields an empty list rather
                // than null.
                List = new List<MessageDestinations>();

                // GetOrdinal runs only inside this branch; with no rows, no column names are
                // looked up and the view's shape is never checked.
                if (Reader.HasRows)
                {
                    MessageCodeIndex = Reader.GetOrdinal("nMsgCode");
                    MessageDateCodeIndex = Reader.GetOrdinal("dMsgCode");
                    RecipientCodeIndex = Reader.GetOrdinal("nRcpCode");
                    EmailIndex = Reader.GetOrdinal("sEmail");
                    NameIndex = Reader.GetOrdinal("sName");
                    ToIndex = Reader.GetOrdinal("bDstTo");
                    CCIndex = Reader.GetOrdinal("bDstCC");
                    BCCIndex = Reader.GetOrdinal("bDstBCC");
                    ReplyToIndex = Reader.GetOrdinal("bDstReplyTo");

                    // Reads from the reader's current position to its end, so rows already
                    // consumed by the caller are skipped. The method never closes the reader,
                    // leaving that to the caller.
                    while (Reader.Read())
                    {
                        // Numeric columns are converted through their text form, so a value
                        // outside the long range raises OverflowException and a database NULL
                        // makes the conversion throw. Flags pass through Convert.ToBoolean on
                        // text, which accepts only "True" or "False" in any letter case. The
                        // nested Recipient reuses the recipient code column for its Code, and its
                        // email and name come from the same row.
                        MessageDestinations MsgDest = new MessageDestinations()
                        {
                            MessageCode = Convert.ToInt64(Reader.GetValue(MessageCodeIndex).ToString()),
                            MessageDateCode = Reader.GetDateTime(MessageDateCodeIndex),
                            RecipientCode = Convert.ToInt64(Reader.GetValue(RecipientCodeIndex).ToString()),
                            Recipient = new Recipients()
                            {
                                Code = Convert.ToInt64(Reader.GetValue(RecipientCodeIndex).ToString()),
                                EMail = Reader.GetValue(EmailIndex).ToString(),
                                Name = Reader.GetValue(NameIndex).ToString()
                            },
                            IsTo = Convert.ToBoolean(Reader.GetValue(ToIndex).ToString()),
                            IsCC = Convert.ToBoolean(Reader.GetValue(CCIndex).ToString()),
                            IsBCC = Convert.ToBoolean(Reader.GetValue(BCCIndex).ToString()),
                            IsReplayTo = Convert.ToBoolean(Reader.GetValue(ReplyToIndex).ToString())
                        };

                        // Rows are appended in reader order, so the list keeps the ORDER BY of
                        // GetSelect when fed that query's output.
                        List.Add(MsgDest);
                    }
                }
            }
            catch (Exception Exp)
            {
                // A failure on any row discards the partially filled list and rethrows, so callers
                // never receive half-read results.
                List = null;    
                throw Exp;
            }

            // Non-null on every path that reaches this return: either the filled list or an empty
            // one when the reader had no rows.
            return List;
        }
        #endregion
    }
}
