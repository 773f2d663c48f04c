/*
 * Builds a report of message totals grouped by sender email and calendar day, either as a SQL
 * Server batch or in memory from messages that are already loaded. On the database path, the
 * filter overload of GetSelect turns nullable filters into T-SQL values. It asks the three private
 * builders for the list clauses and formats them all into one batch. A reader over that batch's
 * result is then turned into rows by GetSelect(ref SqlDataReader). On the in-memory path, GetData
 * loads Messages with their attachments and ParseXML folds them into the same shape. Both entry
 * points set the language flag on the instance, and it is copied into every row they create so
 * FormatedSentDate is consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace MireRex.SMTPRedirect.DataAccessLayer.Entities.ReportEntities
{
    /// <summary>
    /// Each instance is used two ways: as one result row (SentDate, SenderEmail, Size, Quantity)
    /// and as the builder whose methods produce such rows. Rows inherit the builder's language
    /// flag.
    /// </summary>
    public class AnalyticalReport:IEntity
    {
        #region Properties
        /// <summary>
        /// 1900-01-01 is the same value GetSelect uses for a missing start date. A row whose
        /// SentDate was never set formats as 01/01/1900 in either language.
        /// </summary>
        private DateTime _sentDate = Convert.ToDateTime("1900-01-01");
        public DateTime SentDate
        {
            get { return _sentDate; }
            set { _sentDate = value; }
        }
        /// <summary>
        /// The EN flag gives month-first dates (e.g. 03/14/2024); otherwise day-first (14/03/2024).
        /// </summary>
        public string FormatedSentDate
        {
            get
            {
                string ReturnData = null;

                if (this._isReportLanguageEN)
                {
                    // In a custom format, "/" is replaced by the current culture's date separator,
                    // so a culture that uses "." produces 03.14.2024 rather than 03/14/2024.
                    ReturnData = String.Format("{0:MM/dd/yyyy}", this.SentDate);
                }
                else
                {
                    ReturnData = String.Format("{0:dd/MM/yyyy}", this.SentDate);
                }

                return ReturnData;
            }
        }

        /// <summary>
        /// Stays null unless set. Rows read from the database get the column's ToString(), so a
        /// NULL sender becomes "" rather than null.
        /// </summary>
        private string _senderEmail = null;
        public string SenderEmail
        {
            get { return _senderEmail; }
            set { _senderEmail = value; }
        }

        /// <summary>
        /// Defaults to true (month-first). GetSelect and GetData overwrite it from their arguments
        /// before any rows are created, and every row they build receives a copy of it.
        /// </summary>
        private bool _isReportLanguageEN = true;
        /// <summary>
        /// Total of attachment sizes for the group. On the database path it is SUM(nSize) over the
        /// joined attachment rows; in ParseXML it is the running sum of each Attachment.Size.
        /// </summary>
        private long _size = 0;      
        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// On the database path this is COUNT(*) over message rows inner-joined to attachment rows,
        /// so only messages with at least one attachment row appear. In ParseXML it is incremented
        /// once per message, whatever the number of attachments.
        /// </summary>
        private long _quantity = 0;
        public long Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        internal bool IsReportLanguageEN
        {
            get { return _isReportLanguageEN; }
            set { _isReportLanguageEN = value; }
        }

        private bool _isSourceXML = false;
        /// <summary>
        /// GetSelect stores its argument of the same name here. GetData does not use this property;
        /// it passes its own argument straight to Messages.GetData.
        /// </summary>
        internal bool IsSourceXML
        {
            get
            {
                return _isSourceXML;
            }
            set
            {
                _isSourceXML = value;
            }
        }
        #endregion

        #region Query
        /// <summary>
        /// Each of the three write builders throws a plain Exception. Because GetOperation calls
        /// them directly, any Insert, Update or Delete request through it also throws.
        /// </summary>
        internal override string GetInsert()
        {
            throw new Exception("This entity does not support INSERT.");
        }

        internal override string GetUpdate()
        {
            throw new Exception("This entity does not support UDPATE.");
        }

        internal override string GetDelete()
        {
            throw new Exception("This entity does not support DELETE.");
        }

        /// <summary>
        /// Every operation throws because this entity is read-only; an unknown type returns null.
        /// </summary>
        internal override string GetOperation(OperationType Type)
        {
            string ReturnQuery = null;

            switch (Type)
            {
                case OperationType.Insert:
                    {
                        ReturnQuery = this.GetInsert();
                        break;
                    }

                case OperationType.Update:
                    {
                        ReturnQuery = this.GetUpdate();
                        break;
                    }

                case OperationType.Delete:
                    {
                        ReturnQuery = this.GetDelete();
                        break;
                    }
            }

            return ReturnQuery;
        }

        /// <summary>
        /// Builds one T-SQL batch that filters messages, joins their attachments and returns one
        /// row per sender and day with message count and total attachment size. Ordered by day
        /// ascending, then size and count descending, then sender.
        /// </summary>
        internal string GetSelect(bool? IsHTMLBody,
            long? SubjectCode,
            string Subject,
            long? BodyCode,
            bool? HandShakeStatus,
            bool? AuthenticationStatus,
            bool? RecipientsAllowedStatus,
            bool? ConsistencyStatus,
            DateTime? StartSentDate,
            DateTime? EndSentDate,
            bool? ReadNotification,
            bool? DeliveryNotification,
            List<string> OriginatingUsers = null,
            List<string> DestinationEMailDomains = null,
            List<short> Priorities = null,
            bool IsSourceXML = false,
            bool IsReportLanguageEN = true)
        {
            // Stays null until String.Format succeeds. Because the catch rethrows, callers either
            // get the full batch or an exception, never a partial string.
            string ReturnQuery = null;

            #region Filtering & Pagging Variables Declaration
            // 3 means "no filter": the SQL CASE compares the column with itself when the variable
            // is 3, while 1 and 0 select true or false rows.
            short QueryHTMLBody = 3;
            short QueryHandShakeStatus = 3;
            short QueryAuthenticationStatus = 3;
            short QueryRecipientsAllowedStatus = 3;
            short QueryConsistencyStatus = 3;
            short QueryReadNotification = 3;
            short QueryDeliveryNotification = 3;
            #endregion

            // An empty string for any of these means no extra clause. The format slot then expands
            // to nothing and the WHERE ends after the date condition.
            string QueryOriginatingUsers = null;
            string QueryDestinationEMailDomains = null;
            string QueryPriorities = null;

            try
            {
                #region Setting Variables

                #region this
                // The language flag must be set here, before rows are read. GetSelect(ref
                // SqlDataReader) copies this instance's flag, so it should be called on the same
                // instance after this overload.
                this.IsSourceXML = IsSourceXML;
                this.IsReportLanguageEN = IsReportLanguageEN;
                #endregion

                #region bHTMLBody
                // Tri-state mapping used for every boolean filter below: null gives 3, true gives
                // 1, false gives 0. For example, IsHTMLBody = false writes "SET @QueryHTMLBody =
                // 0", which keeps only rows whose bHTMLBody is 0.
                if (!IsHTMLBody.HasValue)
                {
                    QueryHTMLBody = 3;
                }
                else
                {
                    if (IsHTMLBody.Value == true)
                    {
                        QueryHTMLBody = 1;
                    }
                    else
                    {
                        QueryHTMLBody = 0;
                    }
                }
                #endregion

                #region nSbjCode
                // A subject or body code of 0 and an empty subject act as "match anything" in the
                // SQL, so a real code 0 or a real empty subject cannot be filtered on.
                if (!SubjectCode.HasValue)
                {
                    // The default is also needed for the text itself. A null long? formats as an
                    // empty string, which would leave "SET @QuerySbjCode = ;" and make the batch
                    // invalid.
                    SubjectCode = 0;
                }
                #endregion

                #region sSbjDescription
                if (Subject == null)
                {
                    // Also required because Subject.Replace is called on this value when the query
                    // is formatted, and that call would throw on null.
                    Subject = "";
                }
                #endregion

                #region nBdyCode
                if (!BodyCode.HasValue)
                {
                    // As with SubjectCode, leaving BodyCode null would make slot 3 format as empty
                    // and produce invalid T-SQL.
                    BodyCode = 0;
                }
                #endregion

                #region bHandShakeStatus
                // Same null/true/false to 3/1/0 mapping as the HTML body filter; the next five
                // blocks repeat it for their own flags.
                if (!HandShakeStatus.HasValue)
                {
                    QueryHandShakeStatus = 3;
                }
                else
                {
                    if (HandShakeStatus.Value == true)
                    {
                        QueryHandShakeStatus = 1;
                    }
                    else
                    {
                        QueryHandShakeStatus = 0;
                    }
                }
                #endregion

                #region bAuthenticationStatus
                if (!AuthenticationStatus.HasValue)
                {
                    QueryAuthenticationStatus = 3;
                }
                else
                {
                    if (AuthenticationStatus.Value == true)
                    {
                        QueryAuthenticationStatus = 1;
                    }
                    else
                    {
                        QueryAuthenticationStatus = 0;
                    }
                }
                #endregion

                #region bRecipientsAllowedStatus
                if (!RecipientsAllowedStatus.HasValue)
                {
                    QueryRecipientsAllowedStatus = 3;
                }
                else
                {
                    if (RecipientsAllowedStatus.Value == true)
                    {
                        QueryRecipientsAllowedStatus = 1;
                    }
                    else
                    {
                        QueryRecipientsAllowedStatus = 0;
                    }
                }
                #endregion

                #region bConsistencyStatus
                if (!ConsistencyStatus.HasValue)
                {
                    QueryConsistencyStatus = 3;
                }
                else
                {
                    if (ConsistencyStatus.Value == true)
                    {
                        QueryConsistencyStatus = 1;
                    }
                    else
                    {
                        QueryConsistencyStatus = 0;
                    }
                }
                #endregion

                #region dSentDate
                // Missing bounds widen to the full range; the BETWEEN in the SQL is inclusive at
                // both ends, so the end bound keeps whole-second precision up to 23:59:59.
                if (!StartSentDate.HasValue)
                {
                    // The bound is written later with the pattern yyyy-MM-dd HH:mm:ss, so any
                    // fraction of a second in a caller's value is dropped before SQL Server sees
                    // it.
                    StartSentDate = Convert.ToDateTime("1900-01-01");
                }

                if (!EndSentDate.HasValue)
                {
                    // Because BETWEEN compares full datetimes, a caller's end value at midnight
                    // keeps only messages sent exactly at that instant on the last day. The rest
                    // of that day is excluded.
                    EndSentDate = Convert.ToDateTime("9999-12-31 23:59:59");
                }
                #endregion

                #region Read Notification
                if (!ReadNotification.HasValue)
                {
                    QueryReadNotification = 3;
                }
                else
                {
                    if (ReadNotification.Value == true)
                    {
                        QueryReadNotification = 1;
                    }
                    else
                    {
                        QueryReadNotification = 0;
                    }
                }
                #endregion

                #region Delivery Notification
                if (!DeliveryNotification.HasValue)
                {
                    QueryDeliveryNotification = 3;
                }
                else
                {
                    if (DeliveryNotification.Value == true)
                    {
                        QueryDeliveryNotification = 1;
                    }
                    else
                    {
                        QueryDeliveryNotification = 0;
                    }
                }
                #endregion

                #region Privacy Rules

                #region OriginatingUsers
                // A null list gives no filter; an empty list also gives no filter because each
                // builder returns "" when Count is 0.
                if (OriginatingUsers == null)
                {
                    QueryOriginatingUsers = "";
                }
                else
                {
                    // Lists are passed by ref, but the builders only read them and never reassign
                    // the caller's list.
                    QueryOriginatingUsers = this.GetOriginatingUsersFilter(ref OriginatingUsers);
                }
                #endregion

                #region DestinationEMailDomains
                if (DestinationEMailDomains == null)
                {
                    QueryDestinationEMailDomains = "";
                }
                else
                {
                    QueryDestinationEMailDomains = this.GetDestinationFilter(ref DestinationEMailDomains);
                }
                #endregion

                #region Priorities
                if (Priorities == null)
                {
                    QueryPriorities = "";
                }
                else
                {
                    QueryPriorities = this.GetPriorityFilter(ref Priorities);
                }
                #endregion

                #endregion
                #endregion

                // The format string uses {0}..{14}, so any literal brace added to this SQL must be
                // written as {{ or }} or String.Format will throw. Slots 12-14 are appended
                // straight after the date condition and must each begin with AND or be empty.
                ReturnQuery = @"/*region Filter Variables Declaration*/
DECLARE @QueryHTMLBody AS TINYINT;
DECLARE @QuerySbjCode AS NUMERIC(29,0);
DECLARE @QuerySbjDescription AS VARCHAR(8000);
DECLARE @QueryBdyCode AS NUMERIC(29,0);
DECLARE @QueryHandShakeStatus AS TINYINT;
DECLARE @QueryAuthenticationStatus AS TINYINT;
DECLARE @QueryRecipientsAllowedStatus AS TINYINT;
DECLARE @QueryConsistencyStatus AS TINYINT;
DECLARE @QueryStartSentDate AS DATETIME;
DECLARE @QueryEndSentDate AS DATETIME;
DECLARE @QueryReadNotification AS TINYINT;
DECLARE @QueryDeliveryNotification AS TINYINT;
/*endregion*/

/*region Defining Filter Variables*/
SET @QueryHTMLBody = {0};
SET @QuerySbjCode = {1};
SET @QuerySbjDescription = '{2}';
SET @QueryBdyCode = {3};
SET @QueryHandShakeStatus = {4};
SET @QueryAuthenticationStatus = {5};
SET @QueryRecipientsAllowedStatus = {6};
SET @QueryConsistencyStatus = {7};
SET @QueryStartSentDate = CONVERT(DATETIME, '{8:yyyy-MM-dd HH:mm:ss}', 120);
SET @QueryEndSentDate = CONVERT(DATETIME, '{9:yyyy-MM-dd HH:mm:ss}', 120);
SET @QueryReadNotification = {10};
SET @QueryDeliveryNotification = {11};
/*endregion*/

/*region Select*/
WITH FilteredMessages AS (
	SELECT 
		[M].nMsgCode, 
		[M].dMsgCode,
		[M].nSenderCode,
		[M].sSenderEmail,
		CAST([M].dSentDate AS DATE) AS [dSentDate]
	FROM
		Business.vwqMessages [M]
	WHERE
		/*region Filtering bHTMLBody*/
		[M].bHTMLBody = CASE
			WHEN ISNULL(@QueryHTMLBody, 3) = 3 THEN
				[M].bHTMLBody
			ELSE
				@QueryHTMLBody
		END
		/*endregion*/
		/*region Filtering nSbjCode*/
		AND [M].nSbjCode = CASE
			WHEN ISNULL(@QuerySbjCode, 0) = 0 THEN
				[M].nSbjCode
			ELSE
				@QuerySbjCode
		END
		/*endregion*/
		/*region Filtering sSbjDescription*/
		AND [M].sSbjDescription = CASE
			WHEN ISNULL(@QuerySbjDescription, '') = '' THEN
				[M].sSbjDescription
			ELSE
				@QuerySbjDescription
		END
		/*endregion*/
		/*region Filtering nBdyCode*/
		AND [M].nBdyCode = CASE
			WHEN ISNULL(@QueryBdyCode, 0) = 0 THEN
				[M].nBdyCode
			ELSE
				@QueryBdyCode
		END
		/*endregion*/
		/*region Filtering bHandShakeStatus*/
		AND [M].bHandShakeStatus = CASE
			WHEN ISNULL(@QueryHandShakeStatus, 3) = 3 THEN
				[M].bHandShakeStatus
			ELSE
				@QueryHandShakeStatus
		END
		/*endregion*/
		/*region Filtering bAuthenticationStatus*/
		AND [M].bAuthenticationStatus = CASE
			WHEN ISNULL(@QueryAuthenticationStatus, 3) = 3 THEN
				[M].bAuthenticationStatus
			ELSE
				@QueryAuthenticationStatus
		END
		/*endregion*/
		/*region Filtering bRecipientsAllowedStatus*/
		AND [M].bRecipientsAllowedStatus = CASE
			WHEN ISNULL(@QueryRecipientsAllowedStatus, 3) = 3 THEN
				[M].bRecipientsAllowedStatus
			ELSE
				@QueryRecipientsAllowedStatus
		END
		/*endregion*/
		/*region Filtering bConsistencyStatus*/
		AND [M].bConsistencyStatus = CASE
			WHEN ISNULL(@QueryConsistencyStatus, 3) = 3 THEN
				[M].bConsistencyStatus
			ELSE
				@QueryConsistencyStatus
		END
		/*endregion*/
		/*region Filtering bReadNotification*/
		AND [M].bReadNotification = CASE
			WHEN ISNULL(@QueryReadNotification, 3) = 3 THEN
				[M].bReadNotification
			ELSE
				@QueryReadNotification
		END
		/*endregion*/
		/*region Filtering bDeliveryNotification*/
		AND [M].bDeliveryNotification = CASE
			WHEN ISNULL(@QueryDeliveryNotification, 3) = 3 THEN
				[M].bDeliveryNotification
			ELSE
				@QueryDeliveryNotification
		END
		/*endregion*/
		/*region Filtering dSentDate*/
		AND [M].dSentDate BETWEEN ISNULL(@QueryStartSentDate, [M].dSentDate) AND ISNULL(@QueryEndSentDate, [M].dSentDate)
		/*endregion*/{12}{13}{14}
),
MainData AS (
	SELECT
		[FM].sSenderEmail,
		[FM].dSentDate,
		COUNT(*) AS [nQuantity],
		SUM([MA].nSize) AS [nSize]
	FROM
		FilteredMessages [FM]
	INNER JOIN
		Business.vwqMessageAttachments [MA]
	ON
		[FM].nMsgCode = [MA].nMsgCode
		AND [FM].dMsgCode = [MA].dMsgCode
	GROUP BY
		[FM].sSenderEmail,
		[FM].dSentDate
)

SELECT 
	[MD].dSentDate,
	[MD].nSize,
	[MD].nQuantity,
	[MD].sSenderEmail
FROM
	MainData [MD]
ORDER BY
	[MD].dSentDate ASC,
	[MD].nSize DESC,
	[MD].nQuantity DESC,
	[MD].sSenderEmail ASC;
/*endregion*/";

                // Index 2 is the only quoted text slot; single quotes are doubled so the subject
                // stays inside its T-SQL string literal. Slots 12 to 14 are pasted raw, so the
                // filter builders must escape their own values.
                ReturnQuery = String.Format(ReturnQuery,
                    QueryHTMLBody, //0
                    SubjectCode, //1
                    Subject.Replace("'", "''"), //2
                    BodyCode, //3
                    QueryHandShakeStatus, //4
                    QueryAuthenticationStatus, //5
                    QueryRecipientsAllowedStatus, //6
                    QueryConsistencyStatus, //7
                    StartSentDate, //8
                    EndSentDate, //9
                    QueryReadNotification, //10
                    QueryDeliveryNotification, //11
                    QueryOriginatingUsers, //12
                    QueryDestinationEMailDomains, //13
                    QueryPriorities); //14
            }
            catch (Exception Error)
            {
                // The rethrow propagates any failure, for example a FormatException raised by
                // String.Format, to the caller.
                ReturnQuery = null;
                throw Error;
            }

            return ReturnQuery;
        }

        /// <summary>
        /// Reads rows from the batch built by the other GetSelect overload. Column positions are
        /// resolved by name, so a column order change in the SQL does not break it. Returns an
        /// empty list, never null, when there are no rows.
        /// </summary>
        internal List<AnalyticalReport> GetSelect(ref SqlDataReader Reader)
        {
            // Each call returns a new list. The rows in it are new objects, not this instance.
            List<AnalyticalReport> ReturnData = null;

            // Initial ordinals 0 to 3 match the column order of the final SELECT. They are
            // replaced by name lookups only when rows exist, and GetOrdinal throws
            // IndexOutOfRangeException if a column name is missing.
            int OrdinalDSentDate = 0;
            int OrdinalNSize = 1;
            int OrdinalNQuantity = 2;
            int OrdinalSenderEmail = 3;

            try
            {
                ReturnData = new List<AnalyticalReport>();

                // With no rows, the reader is not advanced and the empty list is returned.
                if (Reader.HasRows)
                {
                    OrdinalDSentDate = Reader.GetOrdinal("dSentDate");
                    OrdinalNSize = Reader.GetOrdinal("nSize");
                    OrdinalNQuantity = Reader.GetOrdinal("nQuantity");
                    OrdinalSenderEmail = Reader.GetOrdinal("sSenderEmail");

                    // Each value goes through ToString() and then Convert. A NULL column becomes
                    // "", so a NULL nSize or nQuantity makes Convert.ToInt64 throw
                    // FormatException. dSentDate is a DATE in the SQL, so SentDate comes back at
                    // midnight after a culture-dependent string round trip.
                    while (Reader.Read())
                    {
                        // Every row copies the language flag of this instance so FormatedSentDate
                        // formats the same way as the caller asked.
                        ReturnData.Add(new AnalyticalReport()
                        {
                            SentDate = Convert.ToDateTime(Reader.GetValue(OrdinalDSentDate).ToString()),
                            Size = Convert.ToInt64(Reader.GetValue(OrdinalNSize).ToString()),
                            Quantity = Convert.ToInt64(Reader.GetValue(OrdinalNQuantity).ToString()),
                            SenderEmail = Reader.GetValue(OrdinalSenderEmail).ToString(),
                            IsReportLanguageEN = this._isReportLanguageEN
                        });
                    }
                }
            }
            catch (Exception Error)
            {
                // The rethrow means callers never receive a partially filled list.
                ReturnData = null;
                throw Error;
            }

            return ReturnData;
        }
        #endregion

        #region Data Consumption Methods
        /// <summary>
        /// Builds the same per-sender, per-day totals in memory from messages already loaded, for
        /// instance from XML, instead of querying the database. Returns an empty list when no
        /// messages match.
        /// </summary>
        internal List<AnalyticalReport> GetData(bool? IsHTMLBody,
            string Subject,
            bool? HandShakeStatus,
            bool? AuthenticationStatus,
            bool? RecipientsAllowedStatus,
            bool? ConsistencyStatus,
            DateTime? StartSentDate,
            DateTime? EndSentDate,
            bool? ReadNotification = null,
            bool? DeliveryNotification = null,
            List<string> OriginatingUsers = null,
            List<string> DestinationEMailDomains = null,
            List<short> Priorities = null,
            bool IsSourceXML = false,
            bool IsReportLanguageEN= true,
            string XMLPath = null)
        {
            List<AnalyticalReport> ReturnData = null;            
            List<Messages> MessagesData = null;

            try
            {
                // Created before the load so an empty result is still a non-null list.
                ReturnData = new List<AnalyticalReport>();
                // Set before ParseXML runs, because each new group copies this flag into its
                // IsReportLanguageEN.
                this.IsReportLanguageEN = IsReportLanguageEN;

                // Attachments are requested because ParseXML sums their Size; ParseXML reads
                // nothing else from them. No subject or body code filter is passed, so this path
                // cannot filter on those codes as GetSelect can.
                MessagesData = new Messages().GetData(IsHTMLBody: IsHTMLBody, Subject: Subject, HandShakeStatus: HandShakeStatus, AuthenticationStatus: AuthenticationStatus,
                    RecipientsAllowedStatus: RecipientsAllowedStatus, ConsistencyStatus: ConsistencyStatus, StartSentDate: StartSentDate,
                    EndSentDate: EndSentDate, IncludeAttachments: true, IncludeAttachmentsFile: false, ReadNotification: ReadNotification,
                    DeliveryNotification: DeliveryNotification, OriginatingUsers: OriginatingUsers, DestinationEMailDomains: DestinationEMailDomains,
                    Priorities:Priorities, IsSourceXML: IsSourceXML, IsReportLanguageEN: IsReportLanguageEN, XMLPath: XMLPath);

                // With no messages, ParseXML is skipped and the empty list is returned.
                if (MessagesData.Count > 0)
                {
                    this.ParseXML(ref MessagesData, ref ReturnData);
                }
            }
            catch (Exception Error)
            {
                throw Error;
            }

            return ReturnData;
        }

        /// <summary>
        /// Emits an AND EXISTS clause that keeps a message only when at least one of its To, CC or
        /// BCC recipients has an address ending in one of the domains. It uses the outer alias [M],
        /// so it is valid only when pasted into the FilteredMessages WHERE through slot 13. An
        /// empty list yields "".
        /// </summary>
        private string GetDestinationFilter(ref List<string> DestinationsEMailDomains)
        {
            StringBuilder ReturnData = null;
            bool IsFirst = true;

            try
            {
                ReturnData = new StringBuilder();

                if (DestinationsEMailDomains.Count > 0)
                {
                    ReturnData.Append(@"
/*region Fieltering Destination E-Mail Domains*/
	AND EXISTS(
		SELECT TOP 1 1
		FROM
			Business.vwqMessageDestinations [MD]
		INNER JOIN
			Business.vwqRecipients [MD_R]
		ON 
			[MD].nRcpCode = [MD_R].nCode
		WHERE
			[MD].nMsgCode = [M].nMsgCode
			AND [MD].dMsgCode = [M].dMsgCode
			AND (
				bDstTo = 1
				OR bDstCC = 1
				OR bDstBCC = 1
			)
			AND (
");

                    // Each domain is matched as a suffix, e.g. "example.com" becomes LIKE
                    // '%example.com', so it also matches "mail.example.com". Only the first line
                    // omits "OR ", which keeps the OR chain well formed inside the parentheses.
                    foreach (string DestinationEMailDomain in DestinationsEMailDomains)
                    {
                        if (IsFirst)
                        {
                            // A null domain becomes LIKE '%', which matches any recipient.
                            // Characters that are LIKE wildcards, such as _ or %, keep that
                            // meaning inside a domain.
                            ReturnData.AppendFormat(@"				{1}[MD_R].sEmail LIKE '%{0}'
", (DestinationEMailDomain ?? "").Replace("'", "''"), "");
                            IsFirst = false;
                        }
                        else
                        {
                            ReturnData.AppendFormat(@"				{1}[MD_R].sEmail LIKE '%{0}'
", (DestinationEMailDomain ?? "").Replace("'", "''"), "OR ");
                        }
                    }

                    // These parentheses close, in order, the OR group of domain patterns and the
                    // EXISTS subquery opened above.
                    ReturnData.Append(@"
			)
	)
	/*endregion*/
");
                }
            }
            catch (Exception Error)
            {
                ReturnData = null;
                throw Error;
            }

            return ReturnData.ToString();
        }

        /// <summary>
        /// Emits AND ( ... ) with one prefix pattern per user, joined by OR. The outer parentheses
        /// keep the OR chain from escaping the AND conditions already in the WHERE. It refers to
        /// [M], so it belongs in slot 12 of the FilteredMessages query. An empty list yields "".
        /// </summary>
        private string GetOriginatingUsersFilter(ref List<string> OriginatingUsers)
        {
            StringBuilder ReturnData = null;
            bool IsFirst = true;

            try
            {
                ReturnData = new StringBuilder();

                if (OriginatingUsers.Count > 0)
                {
                    ReturnData.Append(@"
	/*region Filtering Originating Users*/
	AND (
");

                    // Each sender is matched as a prefix, e.g. "ann" becomes LIKE 'ann%'. A null
                    // entry becomes '%' and matches every sender.
                    foreach (string Originator in OriginatingUsers)
                    {
                        if (IsFirst)
                        {
                            ReturnData.AppendFormat(@"		{1}[M].sSenderEmail LIKE '{0}%'
", (Originator ?? "").Replace("'", "''"), "");
                            IsFirst = false;
                        }
                        else
                        {
                            ReturnData.AppendFormat(@"		{1}[M].sSenderEmail LIKE '{0}%'
", (Originator ?? "").Replace("'", "''"), "OR ");
                        }
                    }

                    ReturnData.Append(@"	)
	/*endregion*/
");
                }
            }
            catch (Exception Error)
            {
                ReturnData = null;
                throw Error;
            }

            return ReturnData.ToString();
        }

        /// <summary>
        /// Emits AND [M].nPriority IN (...) for slot 14. An empty list yields "", because an empty
        /// IN () would not be valid T-SQL. Duplicate values are written as given, and the IN list
        /// makes them harmless.
        /// </summary>
        private string GetPriorityFilter(ref List<short> Priorities)
        {
            StringBuilder ReturnData = null;
            bool IsFirst = true;

            try
            {
                ReturnData = new StringBuilder();

                if (Priorities.Count > 0)
                {
                    ReturnData.Append(@"
	/*region Filtering Priorities*/
	AND [M].nPriority IN (
		");
                    // Priorities are short values written as numbers, so no quoting is needed.
                    // Three entries 1, 3, 5 produce "IN (1,3,5)".
                    foreach (short Priority in Priorities)
                    {
                        if (!IsFirst)
                        {
                            ReturnData.Append(',');
                        }

                        // The value is appended as its decimal text, with no quotes.
                        ReturnData.Append(Priority);

                        // The flag flips after the first value, so later values are each preceded
                        // by a comma.
                        if (IsFirst)
                        {
                            IsFirst = false;
                        }
                    }

                    ReturnData.Append(@"
	)");
                }
            }
            catch (Exception Error)
            {
                ReturnData = null;
                throw Error;
            }

            return ReturnData.ToString();
        }       

        /// <summary>
        /// Groups by sender and calendar day with a linear Find, so the cost grows with messages
        /// times groups. For example, two messages from one sender on one day with attachments of
        /// 100 and 250 give Quantity 2 and Size 350.
        /// </summary>
        private void ParseXML(ref List<Messages> MessagesData, ref List<AnalyticalReport> ReturnData)
        {
            try
            {
                AnalyticalReport TempReport;

                // Groups appear in the order their first message is met. Unlike the SQL path, the
                // rows are not sorted by day, size, count or sender.
                foreach (Messages message in MessagesData)
                {
                    // SentDateOnlyDateParty is compared for exact equality, so it must carry no
                    // time part or the same day would split into separate groups.
                    TempReport = ReturnData.Find(item => item.SenderEmail == message.SenderEmail
                        && item.SentDate == message.SentDateOnlyDateParty);

                    if (TempReport != null)
                    {
                        //Setting Quantity value.
                        TempReport.Quantity += 1;

                        //Setting Size value.                       
                        foreach (MessageAttachments Attachment in message.Attachments)
                        {
                            TempReport.Size += Attachment.Size;
                        }
                    }
                    else
                    {
                        //Setting SenderEmail, SentDateOnlyDateParty, Quantity and initial Size values.
                        ReturnData.Add(new AnalyticalReport() {
                            SenderEmail = message.SenderEmail,
                            SentDate = message.SentDateOnlyDateParty,
                            Quantity = 1,
                            Size = 0,
                            IsReportLanguageEN = this._isReportLanguageEN
                        });

                        //Setting Size value.
                        foreach (MessageAttachments Attachment in message.Attachments)
                        {
                            // The new entry was just appended, so the last index is the group this
                            // message belongs to.
                            ReturnData[ReturnData.Count - 1].Size += Attachment.Size;
                        }
                    }
                }
            }
            catch (Exception Error)
            {
                // Because ReturnData is passed by ref, this also clears the caller's variable
                // before the exception propagates.
                ReturnData = null;
                throw Error;
            }
        }
        #endregion
    }
}
