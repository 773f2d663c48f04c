/*
 * Builds a report of messages per recipient e-mail domain and sent day, with a message count and a
 * summed attachment size for each pair. Two paths produce rows of the same shape. On the SQL path,
 * the string-returning GetSelect turns nullable filter arguments into sentinel values and optional
 * LIKE or IN segments inside one T-SQL batch. The reader overload of GetSelect then reads that
 * batch's result columns by name into new instances. On the XML path, GetData loads Messages with
 * attachment metadata and ParseXML aggregates them in memory. Both paths copy this instance's
 * language flag into every row, so the flag must be set on the same instance first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

namespace MireRex.SMTPRedirect.DataAccessLayer.Entities.ReportEntities
{
    /// <summary>
    /// Read-only report entity: the write builders throw, and instances are created only by the two
    /// row-producing paths or by a caller.
    /// </summary>
    public class ByDestinationReport : IEntity
    {
        /// <summary>
        /// Default sent date for an instance that has not yet been filled from a row.
        /// </summary>
        private DateTime _sentDate = Convert.ToDateTime("1900-01-01");
        private string _destinationDomain = null;
        /// <summary>
        /// Selects the layout used by FormatedSentDate: true puts the month first and false puts
        /// the day first. Both GetSelect(reader) and ParseXML copy it into each row they create.
        /// </summary>
        private bool _isReportLanguageEN = true;
        private long _size = 0;
        private long _quantity = 0;
        /// <summary>
        /// Set from its argument by the SQL GetSelect; nothing in this class reads it back to
        /// choose a data source.
        /// </summary>
        private bool _isSourceXML = false;

        /// <summary>
        /// Property that represents the date of the messages sent
        /// </summary>
        public DateTime SentDate
        {
            get
            {
                return _sentDate;
            }
            set
            {
                _sentDate = value;
            }
        }
        /// <summary>
        /// Property that represents the date of the messages sent formated by the language
        /// </summary>
        public string FormatedSentDate
        {
            get
            {
                string v_ReturnValue = null;

                // In a .NET custom date format, "/" is replaced by the current culture's date
                // separator, so the output separator follows the thread culture.
                if (_isReportLanguageEN)
                {
                    // Example: the third day of the fourth month renders as 04/03 followed by the
                    // four-digit year here, and as 03/04 in the day-first branch.
                    v_ReturnValue = string.Format("{0:MM/dd/yyyy}", SentDate);
                }
                else
                {
                    v_ReturnValue = string.Format("{0:dd/MM/yyyy}", SentDate);
                }

                return v_ReturnValue;
            }
        }
        /// <summary>
        /// Property meant to link the messages data to a destination e-mail domain
        /// </summary>
        public string DestinationDomain
        {
            get
            {
                return _destinationDomain;
            }
            set
            {
                _destinationDomain = value;
            }
        }
        /// <summary>
        /// Property that represents the size of all the messages sent
        /// </summary>
        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        /// <summary>
        /// Property that represents the count of all the messages sent
        /// </summary>
        public long Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                _quantity = value;
            }
        }
        /// <summary>
        /// Property to configure the language of the report (Default = True, for english)
        /// </summary>
        internal bool IsReportLanguageEN
        {
            get
            {
                return _isReportLanguageEN;
            }
            set
            {
                _isReportLanguageEN = value;
            }
        }
        /// <summary>
        /// Property that declares if the recover must be done in the table or in the XML source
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

        /// <summary>
        /// Each write builder throws, so GetOperation never returns SQL for Insert, Update or
        /// Delete.
        /// </summary>
        internal override string GetInsert()
        {
            throw new System.Exception("This entity does not support INSERT.");
        }
        internal override string GetUpdate()
        {
            throw new System.Exception("This entity does not support UDPATE.");
        }
        internal override string GetDelete()
        {
            throw new System.Exception("This entity does not support DELETE.");
        }
        /// <summary>
        /// Main method. Gets the dynamic SQL in respect to the desired operation.
        /// </summary>
        /// <param name="Type">Represents the declared desired operation.</param>
        internal override string GetOperation(OperationType Type)
        {
            string v_ReturnValue = null;

            // Any other OperationType value matches no case and the method returns null; the three
            // listed cases throw before the return is reached.
            switch(Type)
            {
                case OperationType.Insert:
                    v_ReturnValue = GetInsert();
                    break;
                case OperationType.Update:
                    v_ReturnValue = GetUpdate();
                    break;
                case OperationType.Delete:
                    v_ReturnValue = GetDelete();
                    break;
            }

            return v_ReturnValue;
        }
        /// <summary>
        /// Returns the master query provided a bunch of filtering parameters
        /// </summary>
        internal string GetSelect(
            /* Filtering Properties */
            bool? IsHTMLBody,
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
            bool IsReportLanguageEN = true
        )
        {
            string v_ReturnValue = null;
            // Tri-state encoding shared with the query: 3 means no filter, 1 means true and 0
            // means false. When a variable is 3, the SQL CASE compares the column to itself, so
            // that condition places no restriction on the rows.
            short v_QueryHTMLBody = 3;
            short v_QueryHandShakeStatus = 3;
            short v_QueryAuthenticationStatus = 3;
            short v_QueryRecipientsAllowedStatus = 3;
            short v_QueryConsistencyStatus = 3;
            short v_QueryReadNotification = 3;
            short v_QueryDeliveryNotification = 3;
            string v_OriginatingUsersSegment = null;
            string v_DestinationEMailDomainsSlement = null;
            string v_PriorityFilterSegment = null;

            try
            {
                // Stored on the instance so that a later GetSelect(reader) call on the same object
                // copies this language into the rows it builds.
                this.IsSourceXML = IsSourceXML;
                this.IsReportLanguageEN = IsReportLanguageEN;

                // Example: null gives 3 (any body type), true gives 1 and false gives 0. The same
                // mapping repeats for each nullable bool below.
                if (!IsHTMLBody.HasValue)
                {
                    v_QueryHTMLBody = 3;
                }
                else
                {
                    if (IsHTMLBody.Value == true)
                        v_QueryHTMLBody = 1;
                    else
                        v_QueryHTMLBody = 0;
                }

                // Zero means any subject code, because the query tests ISNULL(@QuerySbjCode, 0) =
                // 0. A real code of 0 therefore cannot be used as a filter.
                if (!SubjectCode.HasValue)
                    SubjectCode = 0;

                // An empty string means any subject. A non-empty value must equal sSbjDescription
                // exactly, since the query uses = rather than LIKE.
                if (Subject == null)
                    Subject = "";

                // A BodyCode of 0 likewise turns off the nBdyCode condition.
                if (!BodyCode.HasValue)
                    BodyCode = 0;

                if (!HandShakeStatus.HasValue)
                {
                    v_QueryHandShakeStatus = 3;
                }
                else
                {
                    if (HandShakeStatus.Value == true)
                        v_QueryHandShakeStatus = 1;
                    else
                        v_QueryHandShakeStatus = 0;
                }

                if (!AuthenticationStatus.HasValue)
                {
                    v_QueryAuthenticationStatus = 3;
                }
                else
                {
                    if (AuthenticationStatus.Value == true)
                        v_QueryAuthenticationStatus = 1;
                    else
                        v_QueryAuthenticationStatus = 0;
                }

                if (!RecipientsAllowedStatus.HasValue)
                {
                    v_QueryRecipientsAllowedStatus = 3;
                }
                else
                {
                    if (RecipientsAllowedStatus.Value == true)
                        v_QueryRecipientsAllowedStatus = 1;
                    else
                        v_QueryRecipientsAllowedStatus = 0;
                }

                if (!ConsistencyStatus.HasValue)
                {
                    v_QueryConsistencyStatus = 3;
                }
                else
                {
                    if (ConsistencyStatus.Value == true)
                        v_QueryConsistencyStatus = 1;
                    else
                        v_QueryConsistencyStatus = 0;
                }

                // Missing bounds widen to the widest range, so the inclusive BETWEEN accepts every
                // sent date. Both bounds are written as yyyy-MM-dd HH:mm:ss and read back with
                // CONVERT style 120, which expects that exact layout.
                if (!StartSentDate.HasValue)
                    StartSentDate = Convert.ToDateTime("1900-01-01");

                if (!EndSentDate.HasValue)
                    EndSentDate = Convert.ToDateTime("9999-12-31 23:59:59");

                if (!ReadNotification.HasValue)
                {
                    v_QueryReadNotification = 3;
                }
                else
                {
                    if (ReadNotification.Value == true)
                        v_QueryReadNotification = 1;
                    else
                        v_QueryReadNotification = 0;
                }

                if (!DeliveryNotification.HasValue)
                {
                    v_QueryDeliveryNotification = 3;
                }
                else
                {
                    if (DeliveryNotification.Value == true)
                        v_QueryDeliveryNotification = 1;
                    else
                        v_QueryDeliveryNotification = 0;
                }

                // A null list and an empty list both add no segment: null is handled here, and an
                // empty list by the Count check inside each builder.
                if (OriginatingUsers == null)
                    v_OriginatingUsersSegment = "";
                else
                    v_OriginatingUsersSegment = GetOriginatingUsersFilter(ref OriginatingUsers);

                if (DestinationEMailDomains == null)
                    v_DestinationEMailDomainsSlement = "";
                else
                    v_DestinationEMailDomainsSlement = GetDestinationFilter(ref DestinationEMailDomains);

                if (Priorities == null)
                    v_PriorityFilterSegment = "";
                else
                    v_PriorityFilterSegment = GetPriorityFilter(ref Priorities);
                
                // Placeholders {12}{13}{14} land straight after the date condition in the
                // FilteredMessages WHERE clause. Each non-empty segment starts with AND, so any
                // combination chains. The domain is everything after '@': for an 8-character
                // address with '@' at position 3, SUBSTRING starts at 4 and takes 8 - 3 = 5
                // characters. MainData inner-joins attachments, so COUNT(*) counts one row per
                // destination-attachment pair, and nSize sums their sizes. Rows are grouped by
                // domain and date-only sent date, then ordered by date, then by larger size and
                // quantity.
                v_ReturnValue = string.Format(
                    @"/*region Filter Variables Declaration*/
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
		SUBSTRING([C_R].sEmail, (CHARINDEX('@', [C_R].sEmail) + 1), (LEN([C_R].sEmail) - CHARINDEX('@', [C_R].sEmail))) AS [sDestinaiton],
		CAST([M].dSentDate AS DATE) AS [dSentDate]
	FROM
		Business.vwqMessages [M]
	INNER JOIN
		Business.vwqMessageDestinations [C_MD]
	ON
		[M].nMsgCode = [C_MD].nMsgCode
		AND [M].dMsgCode = [C_MD].dMsgCode
	INNER JOIN
		Business.vwqRecipients [C_R]
	ON
		[C_MD].nRcpCode = [C_R].nCode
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
		[FM].sDestinaiton,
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
		[FM].sDestinaiton,
		[FM].dSentDate
)

SELECT 
	[MD].dSentDate,
	[MD].nSize,
	[MD].nQuantity,
	[MD].sDestinaiton
FROM
	MainData [MD]
ORDER BY
	[MD].dSentDate ASC,
	[MD].nSize DESC,
	[MD].nQuantity DESC,
	[MD].sDestinaiton ASC;
/*endregion*/",
                /* {0} */ v_QueryHTMLBody,
                /* {1} */ SubjectCode,
                /* {2} */ EscapeLiteral(Subject),
                /* {3} */ BodyCode,
                /* {4} */ v_QueryHandShakeStatus,
                /* {5} */ v_QueryAuthenticationStatus,
                /* {6} */ v_QueryRecipientsAllowedStatus,
                /* {7} */ v_QueryConsistencyStatus,
                /* {8} */ StartSentDate,
                /* {9} */ EndSentDate,
                /* {10} */ v_QueryReadNotification,
                /* {11} */ v_QueryDeliveryNotification,
                /* {12} */ v_OriginatingUsersSegment,
                /* {13} */ v_DestinationEMailDomainsSlement,
                /* {14} */ v_PriorityFilterSegment
                );
            }
            catch (Exception ex)
            {
                v_ReturnValue = null;
                throw (ex);
            }

            return v_ReturnValue;
        }
        /// <summary>
        /// Parses the data from a <c>SqlDataReader</c> reader to a list of messages
        /// </summary>
        internal List<ByDestinationReport> GetSelect(ref SqlDataReader Reader)
        {
            // These defaults mirror the column order of the final SELECT. GetOrdinal replaces them
            // once rows exist, so the names must match the query's aliases exactly as spelled
            // there.
            List<ByDestinationReport> v_ReturnValue = null;

            int v_SentDateColumnIndex = 0;
            int v_SizeColumnIndex = 1;
            int v_QuantityColumnIndex = 2;
            int v_SenderEmailColumnIndex = 3;

            try
            {
                // An empty result set yields an empty list, not null.
                v_ReturnValue = new List<ByDestinationReport>();

                if (Reader.HasRows)
                {
                    v_SentDateColumnIndex = Reader.GetOrdinal("dSentDate");
                    v_SizeColumnIndex = Reader.GetOrdinal("nSize");
                    v_QuantityColumnIndex = Reader.GetOrdinal("nQuantity");
                    v_SenderEmailColumnIndex = Reader.GetOrdinal("sDestinaiton");

                    // Each value is turned into text and then converted back, so parsing follows
                    // the current culture. The reader is left open and positioned after the last
                    // row for the caller.
                    while (Reader.Read())
                    {
                        // New rows inherit this instance's language flag. It was set by an earlier
                        // GetSelect(filters) call on this object, or keeps the English default on
                        // a fresh instance.
                        v_ReturnValue.Add(new ByDestinationReport()
                        {
                            SentDate = Convert.ToDateTime(Reader.GetValue(v_SentDateColumnIndex).ToString()),
                            Size = Convert.ToInt64(Reader.GetValue(v_SizeColumnIndex).ToString()),
                            Quantity = Convert.ToInt64(Reader.GetValue(v_QuantityColumnIndex).ToString()),
                            DestinationDomain = Reader.GetValue(v_SenderEmailColumnIndex).ToString(),
                            IsReportLanguageEN = _isReportLanguageEN
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                v_ReturnValue = null;
                throw (ex);
            }
            
            return v_ReturnValue;
        }
        /// <summary>
        /// Recovers the data that fits the full set of data to filter by.
        /// </summary>
        /// <param name="IsHTMLBody">Parameter to distinguish between HTML Bodied messages and plain-text bodied messages.</param>
        /// <param name="Subject">Parameter to filter by subject (description).</param>
        /// <param name="HandShakeStatus">Parameter to filter by the handshake status.</param>
        /// <param name="AuthenticationStatus">Parameter to filter by the authentication status.</param>
        /// <param name="RecipientsAllowedStatus">Parameter to filter by the recipients status.</param>
        /// <param name="ConsistencyStatus">Parameter to filter by the consistency status.</param>
        /// <param name="StartSentDate">Parameter to filter by sent date greater than or equal to this date.</param>
        /// <param name="EndSentDate">Parameter to filter by sent date less than or equal to this date.</param>
        /// <param name="ReadNotification">Parameter to filter by read notification.</param>
        /// <param name="DeliveryNotification">Parameter to filter by delivery notification.</param>
        /// <param name="OriginatingUsers">List of originating users E-Mail like 'x%'</param>
        /// <param name="DestinationEMailDomains">List of destination users E-Mail domains like '%x'</param>
        /// <param name="Priorities">List of priorities codes</param>
        /// <param name="IsSourceXML">Parameter that declares if data recovery must be done in the XML Source or not.</param>
        /// <param name="IsReportLanguageEN">Property to configure the language of the report (Default = True, for english)</param>
        /// <param name="XMLPath">Property that declares the path where the XML source files can be located.</param>
        /// <returns>Returns a list of ByDestinationReport.</returns>
        internal List<ByDestinationReport> GetData(
            /* Filtering Properties */
            bool? IsHTMLBody,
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
            bool IsReportLanguageEN = true,
            string XMLPath = null)
        {
            // This path takes no SubjectCode or BodyCode, so those two filters are not applied
            // when data comes through GetData.
            List<ByDestinationReport> v_ReturnValue = null;
            List<Messages> v_MessagesData = null;
            
            try
            {
                // Returned empty rather than null when no messages match.
                v_ReturnValue = new List<ByDestinationReport>();
                // Set before ParseXML runs, because ParseXML copies the instance flag into each
                // aggregated row.
                this.IsReportLanguageEN = IsReportLanguageEN;
                // Attachments are loaded without their bytes, because ParseXML counts one row per
                // destination and sums attachment sizes per message.
                v_MessagesData = new Messages().GetData(
                IsHTMLBody: IsHTMLBody,
                    Subject: Subject,
                    HandShakeStatus: HandShakeStatus,
                    AuthenticationStatus: AuthenticationStatus,
                    RecipientsAllowedStatus: RecipientsAllowedStatus,
                    ConsistencyStatus: ConsistencyStatus,
                    StartSentDate: StartSentDate,
                    EndSentDate: EndSentDate,
                    IncludeAttachments: true,
                    IncludeAttachmentsFile: false,
                    ReadNotification: ReadNotification,
                    DeliveryNotification: DeliveryNotification,
                    OriginatingUsers: OriginatingUsers,
                    DestinationEMailDomains: DestinationEMailDomains,
                    Priorities: Priorities,
                    IsSourceXML: IsSourceXML,
                    IsReportLanguageEN: IsReportLanguageEN,
                    XMLPath: XMLPath);

                // Aggregation is skipped when nothing was loaded, leaving the empty list.
                if (v_MessagesData.Count > 0)
                {
                    ParseXML(ref v_MessagesData, ref v_ReturnValue);
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return v_ReturnValue;
        }

        /// <summary>
        /// Doubles the single quotes of a value pasted into a SQL string literal
        /// </summary>
        private static string EscapeLiteral(string Value)
        {
            // Example: a'b becomes a''b, which SQL Server reads back as a'b inside a quoted
            // literal. A null value stays null, but the SQL GetSelect has already replaced a null
            // Subject with an empty string.
            return Value == null ? null : Value.Replace("'", "''");
        }
        /// <summary>
        /// Builds the destination e-mail domains filter statement
        /// </summary>
        private string GetDestinationFilter(ref List<string> DestinationsEMailDomains)
        {
            StringBuilder v_ReturnValue = null;
            Boolean v_IsFirst = true;

            try
            {
                v_ReturnValue = new StringBuilder();

                // An empty list leaves the builder empty, so the placeholder contributes nothing
                // to the query.
                if (DestinationsEMailDomains.Count > 0)
                {
                    // The EXISTS keeps a message when at least one destination flagged To, CC or
                    // BCC has an address ending in a listed value. It keeps or drops whole
                    // messages, and it refers to [M] from FilteredMessages, so it only works
                    // inside that WHERE clause.
                    v_ReturnValue.Append(@"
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

                    // The first item gets no prefix and later ones get OR. For example, dom1 and
                    // dom2 give LIKE '%dom1' followed by OR ... LIKE '%dom2'. This is a suffix
                    // match, so a value without a leading @ or dot also matches longer domains
                    // ending in the same text.
                    foreach (string s_EMail in DestinationsEMailDomains)
                    {
                        if (v_IsFirst)
                        {
                            v_ReturnValue.AppendFormat("\t\t\t\t{1}[MD_R].sEmail LIKE '%{0}'\r\n", EscapeLiteral(s_EMail), "");
                            v_IsFirst = false;
                        }
                        else
                        {
                            v_ReturnValue.AppendFormat("\t\t\t\t{1}[MD_R].sEmail LIKE '%{0}'\r\n", EscapeLiteral(s_EMail), "OR ");
                        }
                    }

                    v_ReturnValue.Append(
@"
			)
	)
	/*endregion*/
");
                }
            }
            catch (Exception ex)
            {
                v_ReturnValue = null;
                throw (ex);
            }

            return v_ReturnValue.ToString();
        }
        /// <summary>
        /// Builds the originating users filtering statement
        /// </summary>
        private string GetOriginatingUsersFilter(ref List<string> OriginatingUsers)
        {
            StringBuilder v_ReturnValue = null;
            Boolean v_IsFirst = true;

            try
            {
                v_ReturnValue = new StringBuilder();

                // Same first-item pattern as the destination filter, but as a prefix match on the
                // sender. A value such as sales matches every sender address that begins with that
                // text.
                if (OriginatingUsers.Count > 0)
                {
                    v_ReturnValue.Append(@"
	/*region Filtering Originating Users*/
	AND (
");

                    foreach (string s_EMail in OriginatingUsers)
                    {
                        if (v_IsFirst)
                        {
                            v_ReturnValue.AppendFormat("\t\t{1}[M].sSenderEmail LIKE '{0}%'\r\n", EscapeLiteral(s_EMail), "");
                            v_IsFirst = false;
                        }
                        else
                        {
                            v_ReturnValue.AppendFormat("\t\t{1}[M].sSenderEmail LIKE '{0}%'\r\n", EscapeLiteral(s_EMail), "OR ");
                        }
                    }


                    v_ReturnValue.Append(
@"	)
	/*endregion*/
");
                }
            }
            catch (Exception ex)
            {
                v_ReturnValue = null;
                throw (ex);
            }

            return v_ReturnValue.ToString();
        }
        /// <summary>
        /// Builds the priority filtering statement
        /// </summary>
        private string GetPriorityFilter(ref List<short> Priorities)
        {
            StringBuilder v_ReturnValue = null;
            Boolean v_IsFirst = true;

            try
            {
                v_ReturnValue = new StringBuilder();

                // Priorities are shorts and are appended as bare digits separated by commas. For
                // example, 1 and 3 render as IN (1,3).
                if (Priorities.Count > 0)
                {
                    v_ReturnValue.Append(@"
	/*region Filtering Priorities*/
	AND [M].nPriority IN (
		");

                    foreach (short i_Priority in Priorities)
                    {
                        if (!v_IsFirst)
                        {
                            v_ReturnValue.Append(",");
                        }
                        v_ReturnValue.Append(i_Priority);
                        v_IsFirst = false;
                    }


                    v_ReturnValue.Append(
@"
	)");
                }
            }
            catch (Exception ex)
            {
                v_ReturnValue = null;
                throw (ex);
            }

            return v_ReturnValue.ToString();
        }
        /// <summary>
        /// Parses the XML data to match the expected behaviour of the procedure
        /// </summary>
        private void ParseXML(ref List<Messages> MessagesData, ref List<ByDestinationReport> ReturnData)
        {
            try
            {
                ByDestinationReport v_TemporalELement = null;

                // Aggregates in memory to mirror the SQL grouping by domain and date-only sent
                // date. Every destination of every loaded message contributes a row update.
                foreach (Messages message in MessagesData)
                {
                    foreach(MessageDestinations destination in message.Destinations)
                    {
                        // Linear search per destination, keyed by the recipient's domain and the
                        // message's date-only sent date, so cost grows with rows times
                        // destinations. Rows keep first-seen order rather than the SQL ORDER BY.
                        v_TemporalELement = ReturnData.Find(item => 
                            item.DestinationDomain == destination.Recipient.EMailDomain 
                            && item.SentDate == message.SentDateOnlyDateParty);

                        if(v_TemporalELement != null)
                        {
                            // Each destination adds 1 to Quantity and the message's whole
                            // attachment total to Size. For example, a message with two
                            // destinations on one domain and attachments of 10 and 20 gives
                            // Quantity 2 and Size 60 for that row.
                            v_TemporalELement.Quantity += 1;

                            foreach (MessageAttachments attachment in message.Attachments)
                            {
                                v_TemporalELement.Size += attachment.Size;
                            }
                        }
                        else
                        {
                            // A new row starts at Quantity 1 and Size 0. The loop below then adds
                            // the attachment sizes to the last element, which is the row just
                            // appended.
                            ReturnData.Add(new ByDestinationReport()
                            {
                                DestinationDomain = destination.Recipient.EMailDomain,
                                SentDate = message.SentDateOnlyDateParty,
                                Quantity = 1,
                                Size = 0,
                                IsReportLanguageEN = _isReportLanguageEN
                            });

                            foreach (MessageAttachments attachment in message.Attachments)
                            {
                                ReturnData[ReturnData.Count - 1].Size += attachment.Size;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the list is passed by ref, the caller's variable is set to null before
                // the exception propagates.
                ReturnData = null;
                throw (ex);
            }
        }
    }
}
