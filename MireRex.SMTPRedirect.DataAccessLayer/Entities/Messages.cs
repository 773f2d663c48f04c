/*
 * Mail messages are represented here and stored or searched two ways: as generated T-SQL batches
 * against the Business schema, and as archived XML files on disk. To store a message, GetOperation
 * calls GetInsert, which joins the temp-table scripts from GetDestinations and GetAttachments with
 * an EXEC of Business.prdLogMail. To search, GetSelect builds a filtered query whose rows the
 * reader overload of GetSelect turns into new Messages, while GetData lists hour folders, applies
 * the Filter* checks and builds results with ParseXML. The query methods set IsSourceXML and
 * IsReportLanguageEN on the calling instance, and those flags decide how Code, MessageID and the
 * label and formatted members read.
 */
#region Library Imports
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MireRex;
using MireRex.Library.SQL;
#endregion

namespace MireRex.SMTPRedirect.DataAccessLayer.Entities {
	/// <summary>
	/// One type plays three roles: a message to insert, the query helper whose flags are copied
	/// into results, and each result row. Flags set on a helper instance therefore matter only for
	/// what it builds afterwards.
	/// </summary>
	public class Messages : IEntity {
		#region Class Global Variables
		#region MessageCode
		/// <summary>
		/// Zero is the "unset" state. Database rows and ParseXML both fill it, and while it stays 0
		/// the Code getter derives a value from SentDate instead.
		/// </summary>
		private Int64 _code = 0;
		#endregion

		#region MessageDateCode
		/// <summary>
		/// The 1900-01-01 default is the same sentinel the DateCode getter treats as unset and the
		/// SELECT treats as "no date filter", so the three places must keep the same value.
		/// </summary>
		private DateTime _dateCode = Convert.ToDateTime("1900-01-01");
		#endregion

		#region SenderCode
		/// <summary>
		/// Filled only from database rows. ParseXML never sets it, so messages built from XML keep
		/// 0.
		/// </summary>
		private Int64 _senderCode = 0;
		#endregion

		#region SenderEmail
		private String _senderEmail = null;
		#endregion

		#region SenderName
		private String _senderName = null;
		#endregion

		#region IsHTMLBody
		private Boolean _isHTMLBody = false;
		#endregion

		#region SubjectCode
		/// <summary>
		/// Like the sender and body codes, this is filled only by the database reader. XML results
		/// leave it 0.
		/// </summary>
		private Int64 _subjectCode = 0;
		#endregion

		#region Subject
		private String _subject = null;
		#endregion

		#region BodyCode
		/// <summary>
		/// Set only from the nBdyCode column. It is not passed to prdLogMail by GetInsert.
		/// </summary>
		private Int64 _bodyCode = 0;
		#endregion

		#region BodyMessage
		private String _bodyMessage = null;
		#endregion

		#region HandShakeStatus
		private Boolean _handShakeStatus = false;
		#endregion

		#region AuthenticationStatus
		private Boolean _authenticationStatus = false;
		#endregion

		#region RecipientsAllowedStatus
		private Boolean _recipientsAllowedStatus = false;
		#endregion

		#region ConsistencyStatus
		private Boolean _consistencyStatus = false;
		#endregion

		#region SentDate
		/// <summary>
		/// With this default, the derived Code is 0, because hour, minute, second and millisecond
		/// are all 0 and "0"+"0"+"0"+"0" parses as 0.
		/// </summary>
		private DateTime _sentDate = Convert.ToDateTime("1900-01-01");
		#endregion

		#region Attachments
		/// <summary>
		/// Holds the attachments written into #MailAttachments by GetInsert and filled by ParseXML
		/// when attachments are requested.
		/// </summary>
		private List<MessageAttachments> _attachments = null;
		#endregion

		#region Destinations
		/// <summary>
		/// Holds To, CC, BCC and reply-to entries together. The four Is* flags of each entry tell
		/// them apart.
		/// </summary>
		private List<MessageDestinations> _destinations = null;
		#endregion

		#region Priority
		private Int16 _priority = 0;
		#endregion

		#region ReadNotification
		private Boolean _readNotification = false;
		#endregion

		#region DeliveryNotification
		private Boolean _deliveryNotification = false;
		#endregion

		#region IsSourceXML
		/// <summary>
		/// Chooses which branch MessageID takes. ParseXML copies it into each result, but the
		/// database reader does not, so database rows always read false.
		/// </summary>
		private Boolean _isSourceXML = false;
		#endregion

		#region IsReportLanguageEN
		/// <summary>
		/// Defaults to English. The Descriptive* and Formated* members pick their labels and date
		/// order from this flag.
		/// </summary>
		private Boolean _isReportLanguageEN = true;
		#endregion
		#endregion
		#region Class Constructor
		/// <summary>
		/// The lists start empty rather than null so that GetInsert's loops work with no recipients
		/// or attachments.
		/// </summary>
		public Messages() {
			try {
				// The setters can still replace either list with null later. GetInsert's foreach
				// loops need both lists to be non-null when it runs.
				_attachments = new List<MessageAttachments>();
				_destinations = new List<MessageDestinations>();
			}
			catch(Exception exp) {
				throw exp;
			}
		}
		#endregion

		#region Properties
		#region Code
		public Int64 Code {
			get {
				Int64 _return = 0;

				try {
					// A negative stored code is treated like 0 and also falls through to the value
					// derived from SentDate.
					if(_code > 0) {
						_return = _code;
					}
					else{
						// With no stored code, one is built from SentDate by joining the unpadded
						// hour, minute, second and millisecond. For example, 9:05:07.042 gives
						// "9"+"5"+"7"+"42" = 95742. Different times can therefore give the same
						// value.
						_return = Convert.ToInt64(this.SentDate.Hour.ToString()
													+ this.SentDate.Minute.ToString()
													+ this.SentDate.Second.ToString()
													+ this.SentDate.Millisecond.ToString());
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
			set {
				_code = value;
			}
		}
		#endregion
		#region DateCode
		/// <summary>
		/// The getter returns 1900-01-01 only when SentDate also holds 1900-01-01.
		/// </summary>
		public DateTime DateCode {
			get {
				DateTime _return = System.Convert.ToDateTime("1900-01-01");

				try {
					// 1900-01-01 or earlier counts as "unset" and falls back to SentDate.
					if(_dateCode > System.Convert.ToDateTime("1900-01-01")) {
						_return = _dateCode;
					}
					else {
						_return = this.SentDate;
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
			set {
				_dateCode = value;
			}
		}
		#endregion
		#region FormatedDateCode
		/// <summary>
		/// English output puts the month first and other output puts the day first. Both use
		/// 24-hour time and read DateCode, so an unset date code shows SentDate.
		/// </summary>
		public String FormatedDateCode {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = String.Format("{0:MM/dd/yyyy HH:mm:ss}", this.DateCode);
					}
					else {
						_return = String.Format("{0:dd/MM/yyyy HH:mm:ss}", this.DateCode);
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region MessageID
		/// <summary>
		/// For XML sources this is yyyyMMdd of SentDate followed by a six-digit code. For example,
		/// code 42 appends "000042". For database rows it uses the stored _dateCode field directly,
		/// not the DateCode fallback.
		/// </summary>
		public String MessageID {
			get {
				String _return = null;

				try {
					if(this.IsSourceXML) {
						_return = String.Format("{0:yyyyMMdd}", this.SentDate);
						// A message built by ParseXML always has a positive code, namely its
						// position in the GetData result. The third accepted file gets the
						// SentDate day followed by "000003".
						if(_code > 0) {
							_return = _return + String.Format("{0:000000}", _code); 
						}
						else {
							// The derived number is padded to at least six digits but is never
							// cut. For 10:30:15.500 it is "10"+"30"+"15"+"500" = 103015500, so the
							// ID ends in all nine digits and is longer than usual.
							_return = _return + String.Format("{0:000000}", Convert.ToInt64(this.SentDate.Hour.ToString()
																							+ this.SentDate.Minute.ToString()
																							+ this.SentDate.Second.ToString()
																							+ this.SentDate.Millisecond.ToString()));
						}
					}
					else {
						// This branch reads the raw field, so a row read from the database takes
						// its day from dMsgCode. An instance whose _dateCode was never set gives
						// 19000101 here.
						_return = String.Format("{0:yyyyMMdd}", this._dateCode);
						_return = _return + String.Format("{0:000000}", _code);
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region SenderCode
		public Int64 SenderCode {
			get {
				return _senderCode;
			}
			set {
				_senderCode = value;
			}
		}
		#endregion
		#region SenderEmail
		public String SenderEmail {
			get {
				return _senderEmail;
			}
			set {
				_senderEmail = value;
			}
		}
		#endregion
		#region SenderName
		public String SenderName {
			get {
				return _senderName;
			}
			set {
				_senderName = value;
			}
		}
		#endregion
		#region IsHTMLBody
		public Boolean IsHTMLBody {
			get {
				return _isHTMLBody;
			}
			set {
				_isHTMLBody = value;
			}
		}
		#endregion
		#region DescriptiveIsHTMLBody
		/// <summary>
		/// The non-English labels throughout the class are Portuguese. Only the text changes with
		/// the flag, never the underlying value.
		/// </summary>
		public String DescriptiveIsHTMLBody {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.IsHTMLBody ? "Yes" : "No";
					}
					else {
						_return = this.IsHTMLBody ? "Sim" : "Não";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region SubjectCode
		public Int64 SubjectCode {
			get {
				return _subjectCode;
			}
			set {
				_subjectCode = value;
			}
		}
		#endregion
		#region Subject
		public String Subject {
			get {
				return _subject;
			}
			set {
				_subject = value;
			}
		}
		#endregion
		#region BodyCode
		public Int64 BodyCode {
			get {
				return _bodyCode;
			}
			set {
				_bodyCode = value;
			}
		}
		#endregion
		#region BodyMessage
		public String BodyMessage {
			get {
				return _bodyMessage;
			}
			set {
				_bodyMessage = value;
			}
		}
		#endregion
		#region HandShakeStatus
		public Boolean HandShakeStatus {
			get {
				return _handShakeStatus;
			}
			set {
				_handShakeStatus = value;
			}
		}
		#endregion
		#region DescriptiveHandShakeStatus
		/// <summary>
		/// The three status labels below follow the same Success/Fail and Sucesso/Falha pattern,
		/// each reading its own Boolean.
		/// </summary>
		public String DescriptiveHandShakeStatus {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.HandShakeStatus ? "Success" : "Fail";
					}
					else {
						_return = this.HandShakeStatus ? "Sucesso" : "Falha";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region AuthenticationStatus
		public Boolean AuthenticationStatus {
			get {
				return _authenticationStatus;
			}
			set {
				_authenticationStatus = value;
			}
		}
		#endregion
		#region DescriptiveAuthenticationStatus
		public String DescriptiveAuthenticationStatus {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.AuthenticationStatus ? "Success" : "Fail";
					}
					else {
						_return = this.AuthenticationStatus ? "Sucesso" : "Falha";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region RecipientsAllowedStatus
		public Boolean RecipientsAllowedStatus {
			get {
				return _recipientsAllowedStatus;
			}
			set {
				_recipientsAllowedStatus = value;
			}
		}
		#endregion
		#region DescriptiveRecipientsAllowedStatus
		public String DescriptiveRecipientsAllowedStatus {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.RecipientsAllowedStatus ? "Success" : "Fail";
					}
					else {
						_return = this.RecipientsAllowedStatus ? "Sucesso" : "Falha";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region ConsistencyStatus
		public Boolean ConsistencyStatus {
			get {
				return _consistencyStatus;
			}
			set {
				_consistencyStatus = value;
			}
		}
		#endregion
		#region DescriptiveConsistencyStatus
		public String DescriptiveConsistencyStatus {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.ConsistencyStatus ? "Success" : "Fail";
					}
					else {
						_return = this.ConsistencyStatus ? "Sucesso" : "Falha";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region SentDate
		public DateTime SentDate {
			get {
				return _sentDate;
			}
			set {
				_sentDate = value;
			}
		}
		#endregion
		#region SentDateOnlyDateParty
		/// <summary>
		/// Only the time of day is removed. Reading a never-set message gives 1900-01-01 at
		/// midnight.
		/// </summary>
		public DateTime SentDateOnlyDateParty {
			get {
				// Round-trips through yyyy-MM-dd text to drop the time part.
				DateTime _return = System.Convert.ToDateTime(String.Format("{0:yyyy-MM-dd}", _sentDate));
				
				return _return;
			}
		}
		#endregion
		#region FormatedSentDate
		/// <summary>
		/// Unlike FormatedDateCode there is no fallback here. An unset sent date prints as the
		/// 1900-01-01 default with 00:00:00.
		/// </summary>
		public String FormatedSentDate {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = String.Format("{0:MM/dd/yyyy HH:mm:ss}", this.SentDate);
					}
					else {
						_return = String.Format("{0:dd/MM/yyyy HH:mm:ss}", this.SentDate);
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region Attachments
		/// <summary>
		/// No copy is made, so a caller changing the returned list changes what GetInsert will
		/// write.
		/// </summary>
		public List<MessageAttachments> Attachments {
			get {
				return _attachments;
			}
			set {
				_attachments = value;
			}
		}
		#endregion
		#region Destinations
		/// <summary>
		/// The setter accepts null. ParseXML's null checks before each Add cover that case, but
		/// GetDestinations does not.
		/// </summary>
		public List<MessageDestinations> Destinations {
			get {
				return _destinations;
			}
			set {
				_destinations = value;
			}
		}
		#endregion
		#region Priority
		/// <summary>
		/// Values outside 0, 1 and 2 can still be stored. Their DescriptivePriority is null, and
		/// they are sent to the procedure unchanged.
		/// </summary>
		public Int16 Priority {
			get {
				return _priority;
			}
			set {
				_priority = value;
			}
		}
		#endregion
		#region DescriptivePriority
		/// <summary>
		/// Priority is 0 normal, 1 high, 2 low. Any other value returns null.
		/// </summary>
		public String DescriptivePriority {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						switch(this.Priority) {
							case 0: 
								_return = "Normal";
								break;
							case 1: 
								_return = "High";
								break;
							case 2: 
								_return = "Low";
								break;
						}
					}
					else {
						// "Normal" is spelled the same in both languages, so only high and low
						// differ.
						switch(this.Priority) {
							case 0: 
								_return = "Normal";
								break;
							case 1: 
								_return = "Alta";
								break;
							case 2: 
								_return = "Baixa";
								break;
						}
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region ReadNotification
		public Boolean ReadNotification {
			get {
				return _readNotification;
			}
			set {
				_readNotification = value;
			}
		}
		#endregion
		#region DescriptiveReadNotification
		/// <summary>
		/// Both notification labels use Requested or Non-Required in English and Requerido or Não
		/// Requerido otherwise.
		/// </summary>
		public String DescriptiveReadNotification {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.ReadNotification ? "Requested" : "Non-Required";
					}
					else {
						_return = this.ReadNotification ? "Requerido" : "Não Requerido";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region DeliveryNotification
		public Boolean DeliveryNotification {
			get {
				return _deliveryNotification;
			}
			set {
				_deliveryNotification = value;
			}
		}
		#endregion
		#region DescriptiveDeliveryNotification
		public String DescriptiveDeliveryNotification {
			get {
				String _return = null;

				try {
					if(_isReportLanguageEN) {
						_return = this.DeliveryNotification ? "Requested" : "Non-Required";
					}
					else {
						_return = this.DeliveryNotification ? "Requerido" : "Não Requerido";
					}
				}
				catch(Exception exp) {
					throw exp;
				}

				return _return;
			}
		}
		#endregion
		#region IsSourceXML
		/// <summary>
		/// Internal, so only this assembly sets it. GetSelect and GetData write it from their own
		/// parameter before building anything.
		/// </summary>
		internal Boolean IsSourceXML {
			get {
				return _isSourceXML;
			}
			set {
				_isSourceXML = value;
			}
		}
		#endregion
		#region IsReportLanguageEN
		/// <summary>
		/// Carried into database results by the reader overload of GetSelect, and into XML results
		/// by ParseXML, so every result labels in the language of the query that produced it.
		/// </summary>
		internal Boolean IsReportLanguageEN {
			get {
				return _isReportLanguageEN;
			}
			set {
				_isReportLanguageEN = value;
			}
		}
		#endregion
		#endregion
		#region Class Project Methods
		/// <summary>
		/// Builds one batch: the temp tables #MailDestinations and #MailAttachments are created and
		/// filled first, then Business.prdLogMail is executed. The tables must exist in the same
		/// session before the EXEC runs.
		/// </summary>
		internal override String GetInsert() {
			// The result is a single batch string. Its execution, and the session that keeps the
			// temp tables alive, are left to the caller.
			StringBuilder _return = null;

			try {
				_return = new StringBuilder();
				// The order matters. Both temp-table scripts must come before the EXEC, because
				// the batch creates and fills the tables in text order.
				_return.Append(this.GetDestinations());
				_return.Append(this.GetAttachments());

				// Text goes inside quotes after EscapeSQL, and numbers and flags are written bare,
				// with each Boolean sent as 1 or 0. Code, DateCode, SentDate and the sender,
				// subject and body codes are not passed to the procedure.
				_return.AppendFormat(@"
/*region Procedure Call*/
EXEC Business.prdLogMail
	@sMsgRcpSenderName = '{0}',
	@sMsgRcpSenderMail = '{1}',
	@nMsgPriority = {2},
	@bMsgHTMLBody = {3},
	@sMsgMsgSubject = '{4}',
	@sMsgMsgBdyMessage = '{5}',
	@bMsgHandShakeStatus = {6},
	@bMsgAuthenticationStatus = {7},
	@bMsgRecipientsAllowedStatus = {8},
	@bMsgReadNotification = {9},
	@bMsgDeliveryNotification = {10},
	@bMsgConsistencyStatus = {11};
/*endregion*/
",
				this.EscapeSQL(this._senderName),
				this.EscapeSQL(this._senderEmail),
				this._priority,
				this._isHTMLBody ? 1 : 0,
				this.EscapeSQL(this._subject),
				this.EscapeSQL(this._bodyMessage),
				this._handShakeStatus ? 1 : 0,
				this._authenticationStatus ? 1 : 0,
				this._recipientsAllowedStatus ? 1 : 0,
				this._readNotification ? 1 : 0,
				this._deliveryNotification ? 1 : 0,
				this._consistencyStatus ? 1 : 0);

			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return.ToString();
		}

		internal override String GetUpdate() {
			// Always throws, so GetOperation with OperationType.Update never returns a string.
			throw new Exception("This entity does not support UDPATE.");
		}

		internal override String GetDelete() {
			throw new Exception("This entity does not support DELETE.");
		}

		/// <summary>
		/// An unrecognised OperationType returns null. Update and Delete always throw for this
		/// entity.
		/// </summary>
		internal override String GetOperation(OperationType Type) {
			String _return = null;

			// Insert is the only case that produces SQL. The other two known cases end in the
			// exception from their helper.
			switch(Type) {
				case OperationType.Insert:
					_return = this.GetInsert();
					break;
				case OperationType.Update:
					_return = this.GetUpdate();
					break;
				case OperationType.Delete:
					_return = this.GetDelete();
					break;
			}

			return _return;
		}
		
		/// <summary>
		/// Builds a SELECT over Business.vwqMessages. Each filter has a "match anything" sentinel:
		/// 0 for codes, "" for text, 1900-01-01 for DateCode, and 3 for the tri-state flags. The
		/// SQL CASE turns each sentinel into a self-comparison.
		/// </summary>
		internal String GetSelect(Nullable<Int64> Code, 
									Nullable<DateTime> DateCode, 
									Nullable<Int64> SenderCode, 
									String SenderEmail, 
									String SenderName, 
									Nullable<Boolean> IsHTMLBody, 
									Nullable<Int64> SubjectCode, 
									String Subject, 
									Nullable<Int64> BodyCode, 
									Nullable<Boolean> HandShakeStatus, 
									Nullable<Boolean> AuthenticationStatus, 
									Nullable<Boolean> RecipientsAllowedStatus, 
									Nullable<Boolean> ConsistencyStatus, 
									Nullable<DateTime> StartSentDate, 
									Nullable<DateTime> EndSentDate, 
									Nullable<Boolean> ReadNotification,
									Nullable<Boolean> DeliveryNotification,
									List<String> OriginatingUsers = null,
									List<String> DestinationEMailDomains = null,
									List<Int16> Priorities = null,
									Boolean IsSourceXML = false,
									Boolean IsReportLanguageEN = true) {

			String _return = null;
			// 3 means "no filter" for each flag. 1 and 0 are the BIT values compared in SQL.
			Int16 tmpQueryMsgHTMLBody = 3;
			// Each of these Int16 values is written into a TINYINT variable and compared against a
			// BIT column. Those columns hold only 0 or 1, so 3 can never equal a stored value and
			// works as "no filter".
			Int16 tmpQueryMsgHandShakeStatus = 3;
			Int16 tmpQueryMsgAuthenticationStatus = 3;
			Int16 tmpQueryMsgRecipientsAllowedStatus = 3;
			Int16 tmpQueryMsgConsistencyStatus = 3;
			Int16 tmpQueryMsgReadNotification = 3;
			Int16 tmpQueryMsgDeliveryNotification = 3;
			// These hold either "" or a complete AND clause from the matching Get*Filter helper,
			// and they are placed after the date condition.
			String tmpSenderFilter = null;
			String tmpDestinationFilter = null;
			String tmpPriorityFilter = null;

			try {
				// This is stored so that rows read later by GetSelect(ref Reader) carry the same
				// language and source flags.
				this.IsSourceXML = IsSourceXML;
				// Set before any filter is built, so a GetSelect that fails partway still leaves
				// the instance with the new flags.
				this.IsReportLanguageEN = IsReportLanguageEN;

				#region Atributtes Normalization
				// After normalisation every argument is non-null, so String.Format always writes a
				// literal value and the SQL ISNULL defaults are never reached from this path.
				if(!Code.HasValue) {
					Code = 0;
				}
				if(!DateCode.HasValue) {
					// Only the date part of DateCode is used. It is formatted as yyyy-MM-dd into a
					// DATE variable, so any time of day passed in is ignored.
					DateCode = System.Convert.ToDateTime("1900-01-01");
				}
				if(!SenderCode.HasValue) {
					SenderCode = 0;
				}
				// An empty string means "any sender email". A non-empty value must equal
				// sSenderEmail exactly, because this filter uses = rather than LIKE.
				if(SenderEmail == null) {
					SenderEmail = "";
				}
				if(SenderName == null) {
					SenderName = "";
				}
				// Every tri-state flag maps the same way: true gives 1, false gives 0 and null
				// gives 3. Passing false therefore filters on 0 rather than being ignored.
				if(IsHTMLBody == null) {
					tmpQueryMsgHTMLBody = 3;
				}
				else {
					if((Boolean)IsHTMLBody) {
						tmpQueryMsgHTMLBody = 1;
					}
					else {
						tmpQueryMsgHTMLBody = 0;
					}
				}
				if(!SubjectCode.HasValue) {
					SubjectCode = 0;
				}
				if(Subject == null) {
					Subject = "";
				}
				if(!BodyCode.HasValue) {
					BodyCode = 0;
				}
				if(HandShakeStatus == null) {
					tmpQueryMsgHandShakeStatus = 3;
				}
				else {
					if((Boolean)HandShakeStatus) {
						tmpQueryMsgHandShakeStatus = 1;
					}
					else {
						tmpQueryMsgHandShakeStatus = 0;
					}
				}
				if(AuthenticationStatus == null) {
					tmpQueryMsgAuthenticationStatus = 3;
				}
				else {
					if((Boolean)AuthenticationStatus) {
						tmpQueryMsgAuthenticationStatus = 1;
					}
					else {
						tmpQueryMsgAuthenticationStatus = 0;
					}
				}
				if(RecipientsAllowedStatus == null) {
					tmpQueryMsgRecipientsAllowedStatus = 3;
				}
				else {
					if((Boolean)RecipientsAllowedStatus) {
						tmpQueryMsgRecipientsAllowedStatus = 1;
					}
					else {
						tmpQueryMsgRecipientsAllowedStatus = 0;
					}
				}
				if(ConsistencyStatus == null) {
					tmpQueryMsgConsistencyStatus = 3;
				}
				else {
					if((Boolean)ConsistencyStatus) {
						tmpQueryMsgConsistencyStatus = 1;
					}
					else {
						tmpQueryMsgConsistencyStatus = 0;
					}
				}
				// Both bounds are written to whole seconds, and BETWEEN includes both ends. An end
				// of 10:00:00.750 becomes 10:00:00, so a row sent at 10:00:00.500 falls outside
				// the range.
				if(!StartSentDate.HasValue) {
					StartSentDate = System.Convert.ToDateTime("1900-01-01");
				}
				if(!EndSentDate.HasValue) {
					// The widest DATETIME value. With the 1900 start, a missing bound covers every
					// stored row.
					EndSentDate = System.Convert.ToDateTime("9999-12-31 23:59:59");
				}
				if(ReadNotification == null) {
					tmpQueryMsgReadNotification = 3;
				}
				else {
					if((Boolean)ReadNotification) {
						tmpQueryMsgReadNotification = 1;
					}
					else {
						tmpQueryMsgReadNotification = 0;
					}
				}
				if(DeliveryNotification == null) {
					tmpQueryMsgDeliveryNotification = 3;
				}
				else {
					if((Boolean)DeliveryNotification) {
						tmpQueryMsgDeliveryNotification = 1;
					}
					else {
						tmpQueryMsgDeliveryNotification = 0;
					}
				}
				// Passing a list, even an empty one, goes through the helper. Only the helper
				// decides whether a clause is produced.
				if(OriginatingUsers == null) {
					tmpSenderFilter = "";
				}
				else {
					// A null list gives no clause. An empty list also gives no clause, because the
					// helper returns "" when Count is 0.
					tmpSenderFilter = this.GetOriginatingUsersFilter(ref OriginatingUsers);
				}
				// When no domains are given, messages are not tested against their recipients at
				// all, so messages with no destinations can also be returned.
				if(DestinationEMailDomains == null) {
					tmpDestinationFilter = "";
				}
				else {
					tmpDestinationFilter = this.GetDestinationFilter(ref DestinationEMailDomains);
				}
				// An empty Priorities list behaves like null and returns every priority, not none.
				if(Priorities == null) {
					tmpPriorityFilter = "";
				}
				else {
					tmpPriorityFilter = this.GetPriorityFilter(ref Priorities);
				}
				#endregion

				// Positions 17, 18 and 19 receive the optional sender, destination and priority
				// clauses. Each begins with AND, or is empty, so it appends directly after the
				// dSentDate condition.
				_return = String.Format(@"/*region Filter Variables Declaration*/
DECLARE @QueryMsgCode AS NUMERIC(29,0);
DECLARE @QueryMsgDateCode AS DATE;
DECLARE @QuerySenderCode AS NUMERIC(29,0);
DECLARE @QuerySenderEmail AS VARCHAR(255);
DECLARE @QuerySenderName AS VARCHAR(255);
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
SET @QueryMsgCode = {0};
SET @QueryMsgDateCode = '{1:yyyy-MM-dd}';
SET @QuerySenderCode = {2};
SET @QuerySenderEmail = '{3}';
SET @QuerySenderName = '{4}';
SET @QueryHTMLBody = {5};
SET @QuerySbjCode = {6};
SET @QuerySbjDescription = '{7}';
SET @QueryBdyCode = {8};
SET @QueryHandShakeStatus = {9};
SET @QueryAuthenticationStatus = {10};
SET @QueryRecipientsAllowedStatus = {11};
SET @QueryConsistencyStatus = {12};
SET @QueryStartSentDate = CONVERT(DATETIME, '{13:yyyy-MM-dd HH:mm:ss}', 120);
SET @QueryEndSentDate = CONVERT(DATETIME, '{14:yyyy-MM-dd HH:mm:ss}', 120);
SET @QueryReadNotification = {15};
SET @QueryDeliveryNotification = {16};
/*endregion*/

/*region Select*/
SELECT 
	[M].nMsgCode, 
	[M].dMsgCode,
	[M].nSenderCode,
	[M].sSenderEmail,
	[M].sSenderName,
	[M].bHTMLBody,
	[M].nSbjCode,
	[M].sSbjDescription,
	[M].nBdyCode,
	[M].sBdyMessage,
	[M].bHandShakeStatus,
	[M].bAuthenticationStatus,
	[M].bRecipientsAllowedStatus,
	[M].bConsistencyStatus,
	[M].dSentDate,
	[M].nPriority,
	[M].bReadNotification,
	[M].bDeliveryNotification
FROM
	Business.vwqMessages [M]
WHERE
	/*region Filtering nMsgCode*/
	[M].nMsgCode = CASE
		WHEN ISNULL(@QueryMsgCode, 0) = 0 THEN
			[M].nMsgCode
		ELSE
			@QueryMsgCode
	END
	/*endregion*/
	/*region Filtering dMsgCode*/
	AND [M].dMsgCode = CASE
		WHEN ISNULL(@QueryMsgDateCode, '1900-01-01') = '1900-01-01' THEN
			[M].dMsgCode
		ELSE
			@QueryMsgDateCode
	END
	/*endregion*/
	/*region Filtering nSenderCode*/
	AND [M].nSenderCode = CASE
		WHEN ISNULL(@QuerySenderCode, 0) = 0 THEN
			[M].nSenderCode
		ELSE
			@QuerySenderCode
	END
	/*endregion*/
	/*region Filtering sSenderEmail*/
	AND [M].sSenderEmail = CASE
		WHEN ISNULL(@QuerySenderEmail, '') = '' THEN
			[M].sSenderEmail
		ELSE
			@QuerySenderEmail
	END
	/*endregion*/
	/*region Filtering sSenderName*/
	AND [M].sSenderName = CASE
		WHEN ISNULL(@QuerySenderName, '') = '' THEN
			[M].sSenderName
		ELSE
			@QuerySenderName
	END
	/*endregion*/
	/*region Filtering bHTMLBody*/
	AND [M].bHTMLBody = CASE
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
	/*endregion*/{17}{18}{19}
ORDER BY
	[M].dSentDate ASC,
	[M].sSenderName ASC,
	[M].sSenderEmail ASC;
/*endregion*/",
				Code,
				DateCode,
				SenderCode,
				this.EscapeSQL(SenderEmail),
				this.EscapeSQL(SenderName),
				tmpQueryMsgHTMLBody,
				SubjectCode,
				this.EscapeSQL(Subject),
				BodyCode,
				tmpQueryMsgHandShakeStatus,
				tmpQueryMsgAuthenticationStatus,
				tmpQueryMsgRecipientsAllowedStatus,
				tmpQueryMsgConsistencyStatus,
				StartSentDate,
				EndSentDate,
				tmpQueryMsgReadNotification,
				tmpQueryMsgDeliveryNotification,
				tmpSenderFilter,
				tmpDestinationFilter,
				tmpPriorityFilter);
			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return;
		}

		/// <summary>
		/// Reads rows from the query above into Messages. Ordinals are looked up by name only when
		/// there are rows. The initial values match the SELECT column order.
		/// </summary>
		internal List<Messages> GetSelect(ref SqlDataReader Reader) {
			List<Messages> _return = null;
			// These defaults are used only if HasRows is false, and then no row is read, so in
			// practice the names looked up below decide every column.
			Int32 messageCodeOrdinal = 0;
			Int32 messageDateCodeOrdinal = 1;
			Int32 senderCodeOrdinal = 2;
			Int32 senderEmailOrdinal = 3;
			Int32 senderNameOrdinal = 4;
			Int32 htmlBodyOrdinal = 5;
			Int32 subjectCodeOrdinal = 6;
			Int32 subjectOrdinal = 7;
			Int32 bodyCodeOrdinal = 8;
			Int32 bodyOrdinal = 9;
			Int32 handShakeStatusOrdinal = 10;
			Int32 authenticationStatusOrdinal = 11;
			Int32 recipientsAllowedStatusOrdinal = 12;
			Int32 consistencyStatusOrdinal = 13;
			Int32 sentDateOrdinal = 14;
			Int32 priorityOrdinal = 15;
			Int32 readNotificationOrdinal = 16;
			Int32 deliveryNotificationOrdinal = 17;

			try {
				_return = new List<Messages>();

				// With no rows the method returns an empty list rather than null, and the reader
				// is not advanced.
				if(Reader.HasRows) {
					messageCodeOrdinal = Reader.GetOrdinal("nMsgCode");
					messageDateCodeOrdinal = Reader.GetOrdinal("dMsgCode");
					senderCodeOrdinal = Reader.GetOrdinal("nSenderCode");
					senderEmailOrdinal = Reader.GetOrdinal("sSenderEmail");
					senderNameOrdinal = Reader.GetOrdinal("sSenderName");
					htmlBodyOrdinal = Reader.GetOrdinal("bHTMLBody");
					subjectCodeOrdinal = Reader.GetOrdinal("nSbjCode");
					subjectOrdinal = Reader.GetOrdinal("sSbjDescription");
					bodyCodeOrdinal = Reader.GetOrdinal("nBdyCode");
					bodyOrdinal = Reader.GetOrdinal("sBdyMessage");
					handShakeStatusOrdinal = Reader.GetOrdinal("bHandShakeStatus");
					authenticationStatusOrdinal = Reader.GetOrdinal("bAuthenticationStatus");
					recipientsAllowedStatusOrdinal = Reader.GetOrdinal("bRecipientsAllowedStatus");
					consistencyStatusOrdinal = Reader.GetOrdinal("bConsistencyStatus");
					sentDateOrdinal = Reader.GetOrdinal("dSentDate");
					priorityOrdinal = Reader.GetOrdinal("nPriority");
					readNotificationOrdinal = Reader.GetOrdinal("bReadNotification");
					deliveryNotificationOrdinal = Reader.GetOrdinal("bDeliveryNotification");

					// Each value goes through ToString before conversion. A NULL numeric, bit or
					// date column becomes "", and the Convert call then throws. A NULL text column
					// simply becomes "".
					while(Reader.Read()) {
						// IsSourceXML is not copied here, so every database row takes the database
						// branch of MessageID and builds it from dMsgCode and nMsgCode.
						_return.Add(new Messages { 

							Code = Convert.ToInt64(Reader.GetValue(messageCodeOrdinal).ToString()),
							DateCode = Convert.ToDateTime(Reader.GetValue(messageDateCodeOrdinal).ToString()),
							SenderCode = Convert.ToInt64(Reader.GetValue(senderCodeOrdinal).ToString()),
							SenderEmail = Reader.GetValue(senderEmailOrdinal).ToString(),
							SenderName = Reader.GetValue(senderNameOrdinal).ToString(),
							IsHTMLBody = Convert.ToBoolean(Reader.GetValue(htmlBodyOrdinal).ToString()),
							SubjectCode = Convert.ToInt64(Reader.GetValue(subjectCodeOrdinal).ToString()),
							Subject = Reader.GetValue(subjectOrdinal).ToString(),
							BodyCode = Convert.ToInt64(Reader.GetValue(bodyCodeOrdinal).ToString()),
							BodyMessage = Reader.GetValue(bodyOrdinal).ToString(),
							HandShakeStatus = Convert.ToBoolean(Reader.GetValue(handShakeStatusOrdinal).ToString()),
							AuthenticationStatus = Convert.ToBoolean(Reader.GetValue(authenticationStatusOrdinal).ToString()),
							RecipientsAllowedStatus = Convert.ToBoolean(Reader.GetValue(recipientsAllowedStatusOrdinal).ToString()),
							ConsistencyStatus = Convert.ToBoolean(Reader.GetValue(consistencyStatusOrdinal).ToString()),
							SentDate = Convert.ToDateTime(Reader.GetValue(sentDateOrdinal).ToString()),
							Priority = Convert.ToInt16(Reader.GetValue(priorityOrdinal).ToString()),
							ReadNotification = Convert.ToBoolean(Reader.GetValue(readNotificationOrdinal).ToString()),
							DeliveryNotification = Convert.ToBoolean(Reader.GetValue(deliveryNotificationOrdinal).ToString()),
							IsReportLanguageEN = this._isReportLanguageEN

						});
					}
				}
			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return;
		}
		
		internal List<Messages> GetData(Nullable<Boolean> IsHTMLBody, 
											String Subject,
											Nullable<Boolean> HandShakeStatus,
											Nullable<Boolean> AuthenticationStatus,
											Nullable<Boolean> RecipientsAllowedStatus,
											Nullable<Boolean> ConsistencyStatus,
											Nullable<DateTime> StartSentDate,
											Nullable<DateTime> EndSentDate,
											Boolean IncludeAttachments = false,
											Boolean IncludeAttachmentsFile = false,
											Nullable<Boolean> ReadNotification = null,
											Nullable<Boolean> DeliveryNotification = null,
											List<String> OriginatingUsers = null,
											List<String> DestinationEMailDomains = null,
											List<Int16> Priorities = null,
											Boolean IsSourceXML = false,
											Boolean IsReportLanguageEN = true,
											String XMLPath = null) {

			// Reads archived XML files in the sent-date range and keeps those passing every given
			// filter. Each filter runs only while metaFilter is still true, so the first failing
			// filter skips the rest.
			List<Messages> _return = null;
			List<String> xmlFiles = null;
			XElement xmlFile = null;
			Boolean metaFilter = true;
			// The numbering starts at 1 and only rises, so every result gets a positive Code and
			// MessageID takes the code branch.
			Int64 currentMessageCode = 1;
			DateTime currentMessageDateCode = DateTime.Today;

			try {
				this.IsSourceXML = IsSourceXML;
				this.IsReportLanguageEN = IsReportLanguageEN;
				currentMessageDateCode = DateTime.Today;
				_return = new List<Messages>();
				// The sent-date range is applied only by choosing hour folders. With a start of
				// 10:30, files in the 10 folder written before 10:30 are still read, because no
				// filter below checks the file's Date.
				xmlFiles = this.GetXMLFilesList(StartSentDate, EndSentDate, XMLPath);
				if(xmlFiles.Count > 0) {
					foreach(String entry in xmlFiles) {
						metaFilter = true;
						// Each file is loaded in full, including any attachment data. A file that
						// fails to load or parse stops the whole call with no partial list
						// returned.
						xmlFile = XElement.Load(entry);
						
						#region By Sender EMail
						// SenderEmail and SenderName here are this instance's properties, not
						// parameters. Null means no sender filter.
						if(SenderEmail != null) {
							metaFilter = this.FilterSenderEMail(ref xmlFile, SenderEmail);
						}
						#endregion
						#region By Sender Name
						if(SenderName != null && metaFilter) {
							metaFilter = this.FilterSenderName(ref xmlFile, SenderName);
						}
						#endregion
						#region By Body Type
						if(IsHTMLBody != null && metaFilter) {
							metaFilter = this.FilterBodyType(ref xmlFile, IsHTMLBody);
						}
						#endregion
						#region By Subject
						if(Subject != null && metaFilter) {
							metaFilter = this.FilterSubject(ref xmlFile, Subject);
						}
						#endregion
						#region By Handshake Status
						if(HandShakeStatus != null && metaFilter) {
							metaFilter = this.FilterAuthenticationStatus(ref xmlFile, HandShakeStatus);
						}
						#endregion
						#region By Authentication Status
						if(AuthenticationStatus != null && metaFilter) {
							metaFilter = this.FilterAuthenticationStatus(ref xmlFile, AuthenticationStatus);
						}
						#endregion
						#region By Recipients Allowed Status
						if(RecipientsAllowedStatus != null && metaFilter) {
							metaFilter = this.FilterRecipientsAllowedStatus(ref xmlFile, RecipientsAllowedStatus);
						}
						#endregion
						#region By Consistency Status
						if(ConsistencyStatus != null && metaFilter) {
							metaFilter = this.FilterConsistencyStatus(ref xmlFile, ConsistencyStatus);
						}
						#endregion
						#region By Read Notification
						if(ReadNotification != null && metaFilter) {
							metaFilter = this.FilterReadNotification(ref xmlFile, ReadNotification);
						}
						#endregion
						#region By Delivery Notification
						if(DeliveryNotification != null && metaFilter) {
							metaFilter = this.FilterDeliveryNotification(ref xmlFile, DeliveryNotification);
						}
						#endregion
						#region By Originating Users
						if(OriginatingUsers != null && metaFilter) {
							// The lists are passed by ref, but the filter methods only read them,
							// so the caller's lists come back unchanged.
							metaFilter = this.FilterOriginatingUsers(ref xmlFile, ref OriginatingUsers);
						}
						#endregion
						#region By Destination
						if(DestinationEMailDomains != null && metaFilter) {
							metaFilter = this.FilterDestinationEMailDomains(ref xmlFile, ref DestinationEMailDomains);
						}
						#endregion
						#region By Priorities
						if(Priorities != null && metaFilter) {
							metaFilter = this.FilterPriorities(ref xmlFile, ref Priorities);
						}
						#endregion
						
						// Only accepted files consume a code, so returned messages are numbered 1,
						// 2, 3 and so on in file order. All of them share today's date as
						// DateCode.
						if(metaFilter) {
							// The counters are passed by ref, but ParseXML only reads them. The
							// increment on the next line is what advances the code.
							_return.Add(this.ParseXML(ref xmlFile, ref currentMessageCode, ref currentMessageDateCode, IncludeAttachments, IncludeAttachmentsFile));
							currentMessageCode = currentMessageCode + 1;
						}
					}
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		/// <summary>
		/// Doubles single quotes so values stay inside the '...' literals of the generated batch.
		/// Null returns null, and String.Format renders null as empty, so '' is sent.
		/// </summary>
		private String EscapeSQL(String Value) {
			String _return = null;

			if(Value != null) {
				// Doubling quotes keeps a value such as it's intact as 'it''s' inside the
				// generated literal. No other character is changed.
				_return = Value.Replace("'", "''");
			}

			return _return;
		}

		private String GetDestinations() {
			StringBuilder _return = null;

			try {
				_return = new StringBuilder();
				// The table is dropped first if it exists, so the batch can run repeatedly on the
				// same connection.
				_return.Append(@"/*reigon E-Mail Destinations Table*/
IF(NOT OBJECT_ID('tempdb..#MailDestinations') IS NULL)
	BEGIN
		DROP TABLE #MailDestinations;
	END
CREATE TABLE #MailDestinations(
	nRow_ID NUMERIC(29,0) IDENTITY(1, 1),
	nMailCode NUMERIC(29,0),
	sName VARCHAR(255),
	sMail VARCHAR(255),
	bMailTo BIT,
	bMailCC BIT,
	bMailBCC BIT,
	bMailReplyTo BIT
);
/*endreigon*/
");
				// The region markers are SQL block comments and do not affect execution, so the
				// misspelt markers above are harmless.
				_return.Append(@"/*region E-Mail Destinations Data*/");
				// Only name, address and the four flags are inserted. nRow_ID comes from the
				// identity and nMailCode stays NULL in the temp table.
				foreach(MessageDestinations entry in this._destinations) {
					// Statements are appended without line breaks, so the trailing semicolon is
					// what separates one INSERT from the next. Recipient must be non-null for each
					// entry, because its Name and EMail are read.
					_return.AppendFormat(@"INSERT INTO #MailDestinations(sName, sMail, bMailTo, bMailCC, bMailBCC, bMailReplyTo)
VALUES('{0}', '{1}', {2}, {3}, {4}, {5});",
									this.EscapeSQL(entry.Recipient.Name),
									this.EscapeSQL(entry.Recipient.EMail),
									entry.IsTo ? 1 : 0,
									entry.IsCC ? 1 : 0,
									entry.IsBCC ? 1 : 0,
									entry.IsReplayTo ? 1 : 0);
				}
				_return.Append(@"/*endregion*/");

			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return.ToString();
		}

		private String GetAttachments() {
			StringBuilder _return = null;
			Utility objSQLUtility = null;

			try {
				_return = new StringBuilder();
				_return.Append(@"
/*reigon E-Mail Attachments Table*/
IF(NOT OBJECT_ID('tempdb..#MailAttachments') IS NULL)
	BEGIN
		DROP TABLE #MailAttachments;
	END
CREATE TABLE #MailAttachments(
	nSequence NUMERIC(29,0),
	sName VARCHAR(255),
	yFile VARBINARY(MAX),
	nSize NUMERIC(38,0),
	bEmbed BIT
);
/*endreigon*/
");
				_return.Append(@"/*region E-Mail Attachments Data*/");
				// One Utility instance serves every attachment in this call.
				objSQLUtility = new Utility();
				// Attachment bytes are written inline as a VARBINARY literal via Utility, so batch
				// size grows with attachment size.
				foreach(MessageAttachments entry in this._attachments) {
					// Sequence and Size are written as bare numbers, so their text form must be
					// valid T-SQL numeric literals. The name is quoted after escaping.
					_return.AppendFormat(@"INSERT INTO #MailAttachments(nSequence, sName, yFile, nSize, bEmbed)
VALUES ({0}, '{1}', {2}, {3}, {4});",
					entry.Sequence,
					this.EscapeSQL(entry.Name),
					objSQLUtility.ConvertByteArrayToVarbinary(entry.Data),
					entry.Size,
					entry.Embed ? 1 : 0);
				}
				_return.Append(@"/*endregion*/");

			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return.ToString();
		}

		/// <summary>
		/// Each domain becomes a suffix LIKE '%domain' joined by OR. A row matches if at least one
		/// To, CC or BCC recipient of the same message ends with a listed domain. ReplyTo
		/// recipients are not considered.
		/// </summary>
		private String GetDestinationFilter(ref List<String> DestinationsEMailDomains) {
			StringBuilder _return = null;
			Boolean isFirst = true;

			try {
				_return = new StringBuilder();
				// With no domains the builder stays empty and "" is returned, which GetSelect
				// inserts as nothing.
				if(DestinationsEMailDomains.Count > 0) {
					_return.Append(String.Format(@"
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
"));
					foreach(String entry in DestinationsEMailDomains) {
						if(isFirst) {
							// The first entry is written with an empty prefix and each later one
							// with "OR ". Domains d1 and d2 give "[MD_R].sEmail LIKE '%d1'"
							// followed by "OR [MD_R].sEmail LIKE '%d2'" inside the parentheses.
							_return.AppendFormat(@"				{1}[MD_R].sEmail LIKE '%{0}'
", this.EscapeSQL(entry), "");
							isFirst = false;
						}
						else {
							_return.AppendFormat(@"				{1}[MD_R].sEmail LIKE '%{0}'
", this.EscapeSQL(entry), "OR ");
						}
					}
					
					_return.Append(
@"
			)
	)
	/*endregion*/
");
				}
			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return.ToString();
		}

		/// <summary>
		/// Each entry becomes a prefix LIKE 'entry%' on the sender email, joined by OR inside one
		/// AND ( ... ) group. An empty list returns "".
		/// </summary>
		private String GetOriginatingUsersFilter(ref List<String> OriginatingUsers) {
			StringBuilder _return = null; ;
			Boolean isFirst = true;

			try {
				_return = new StringBuilder();
				// The check sits on Count, not on null, so the caller must not pass a null list.
				// GetSelect checks for null before calling.
				if(OriginatingUsers.Count > 0) {
					_return.Append(@"
	/*region Filtering Originating Users*/
	AND (
");
					foreach(String entry in OriginatingUsers) {
						if(isFirst) {
							// Entries u1 and u2 give "[M].sSenderEmail LIKE 'u1%'" then "OR
							// [M].sSenderEmail LIKE 'u2%'" inside one AND group, so a sender
							// matching any one entry is kept.
							_return.AppendFormat(@"		{1}[M].sSenderEmail LIKE '{0}%'
", this.EscapeSQL(entry), "");
							isFirst = false;
						}
						else {
							_return.AppendFormat(@"		{1}[M].sSenderEmail LIKE '{0}%'
", this.EscapeSQL(entry), "OR ");
						}
					}
					_return.Append(@"	)
	/*endregion*/
");
				}
			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return.ToString();
		}

		/// <summary>
		/// Values are Int16, so they are written unquoted as an IN list, for example "0,2". An
		/// empty list returns "".
		/// </summary>
		private String GetPriorityFilter(ref List<Int16> Priorities) {
			StringBuilder _return = null;
			Boolean isFirst = true;

			try {
				_return = new StringBuilder();
				if(Priorities.Count > 0) {
					_return.Append(@"
	/*region Filtering Priorities*/
	AND [M].nPriority IN (
		");
					foreach(Int16 entry in Priorities) {
						// A comma goes before every entry except the first. Priorities 0 and 2
						// give "AND [M].nPriority IN (0,2)", and duplicates are written again
						// without harm.
						if(!isFirst) {
							_return.Append(@",");
						}
						_return.Append(entry);
						isFirst = false;
					}
					_return.Append(@"
	)");
				}
			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return.ToString();
		}

		/// <summary>
		/// Walks from StartSentDate to EndSentDate one hour at a time and gathers files from
		/// XMLPath\yyyy-MM-dd\HH\ whose names start with that day. StartSentDate must have a value,
		/// or .Value throws. A null EndSentDate makes the comparison false, so the list comes back
		/// empty.
		/// </summary>
		private List<String> GetXMLFilesList(Nullable<DateTime> StartSentDate, Nullable<DateTime> EndSentDate, String XMLPath) {
			List<String> _return = null;
			DateTime tmpDate;
			String tmpPath = null;
			String[] tmpFiles = null;

			try {
				// The walk starts at the start's whole hour, so that with a start of 10:30 and an
				// end of 11:10 both the 10 and the 11 folders are read.
				tmpDate = StartSentDate.Value.Date.AddHours(StartSentDate.Value.Hour);
				_return = new List<String>();
				while(tmpDate <= EndSentDate) {
					// Each hour maps to XMLPath\yyyy-MM-dd\HH\. A null XMLPath makes Path.Combine
					// throw ArgumentNullException on the first pass.
					tmpPath = Path.Combine(XMLPath, String.Format("{0:yyyy-MM-dd}\\{0:HH}\\", tmpDate));
					// A missing hour folder is skipped quietly, so gaps in the archive give fewer
					// files rather than an error.
					if(Directory.Exists(tmpPath)) {
						tmpFiles = Directory.GetFiles(tmpPath, String.Format("{0:yyyy-MM-dd}*.xml", tmpDate));
					}
					if(tmpFiles != null) {
						if(tmpFiles.Length > 0) {
							_return.AddRange(tmpFiles.AsEnumerable());
						}
					}
					// This is reset on every pass so that an hour with no folder does not add the
					// previous hour's files again.
					tmpFiles = null;
					tmpDate = tmpDate.AddHours(1);
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterSenderEMail(ref XElement XMLFile, String SenderEMail) {
			Boolean _return = true;
			XElement senderEMail = null;

			try {
				senderEMail = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("RealSender")
						.Element("Address");
				// String != is an exact, case-sensitive, ordinal comparison, so a difference in
				// letter case drops the file.
				if(senderEMail.Value != SenderEMail) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterSenderName(ref XElement XMLFile, String SenderName) {
			Boolean _return = true;
			XElement senderName = null;
			
			try {
				senderName = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("RealSender")
						.Element("DisplayName");
				// Like the email check, this needs an exact match of DisplayName. A missing
				// RealSender or DisplayName element throws NullReferenceException rather than
				// dropping the file.
				if(senderName.Value != SenderName) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterBodyType(ref XElement XMLFile, Nullable<Boolean> IsHTMLBody) {
			Boolean _return = true;
			XElement isHTMLBody = null;

			try {
				isHTMLBody = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("IsBodyHTML");
				// Convert.ToBoolean accepts only "true" or "false" in any case, with surrounding
				// spaces allowed. Any other text, such as "1", throws FormatException and ends the
				// whole GetData call.
				if(Convert.ToBoolean(isHTMLBody.Value) != IsHTMLBody) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterSubject(ref XElement XMLFile, String Subject) {
			Boolean _return = true;
			XElement subject = null;

			try {
				subject = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("Subject");
				// The subject must match in full. There is no substring or case-insensitive match
				// here, unlike the prefix match used for originating users.
				if(subject.Value != Subject) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterAuthenticationStatus(ref XElement XMLFile, Nullable<Boolean> AuthenticationStatus) {
			Boolean _return = true;
			XElement authenticationStatus = null;

			try {
				authenticationStatus = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("IsAuthenticated");
				// Reads IsAuthenticated with the same Boolean parsing rule as FilterBodyType.
				if(Convert.ToBoolean(authenticationStatus.Value) != AuthenticationStatus) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}


		private Boolean FilterRecipientsAllowedStatus(ref XElement XMLFile, Nullable<Boolean> RecipientsAllowedStatus) {
			Boolean _return = true;
			XElement recipientsAllowedStatus = null;

			try {
				recipientsAllowedStatus = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("IsRecipientsAllowed");
				// Reads IsRecipientsAllowed, and the file is kept only when the parsed value
				// equals the requested one.
				if(Convert.ToBoolean(recipientsAllowedStatus.Value) != RecipientsAllowedStatus) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterConsistencyStatus(ref XElement XMLFile, Nullable<Boolean> ConsistencyStatus) {
			Boolean _return = true;
			XElement consistencyStatus = null;

			try {
				consistencyStatus = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("IsConsistent");
				// Reads IsConsistent with the same exact-equality rule as the other status
				// filters.
				if(Convert.ToBoolean(consistencyStatus.Value) != ConsistencyStatus) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterReadNotification(ref XElement XMLFile, Nullable<Boolean> ReadNotification) {
			Boolean _return = true;
			XElement readNotification = null;

			try {
				readNotification = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("RequestReadNotification");
				// Reads RequestReadNotification. A null argument never reaches this method,
				// because GetData checks for null first.
				if(Convert.ToBoolean(readNotification.Value) != ReadNotification) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterDeliveryNotification(ref XElement XMLFile, Nullable<Boolean> DeliveryNotification) {
			Boolean _return = true;
			XElement deliveryNotification = null;

			try {
				deliveryNotification = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("RequestDeliveryNotificationStatus");
				// Reads RequestDeliveryNotificationStatus, the same element ParseXML uses for
				// DeliveryNotification.
				if(Convert.ToBoolean(deliveryNotification.Value) != DeliveryNotification) {
					_return = false;
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		/// <summary>
		/// Each entry matches the start of the sender address (a login matches its address), as
		/// the SQL path's prefix LIKE does. An empty list accepts every file.
		/// </summary>
		private Boolean FilterOriginatingUsers(ref XElement xmlFile, ref List<String> OriginatingUsers) {
			Boolean _return = true;
			XElement originatingUsers = null;

			try {
				// An empty list skips the element lookup, so a file without a RealSender element
				// still passes.
				if(OriginatingUsers.Count > 0) {
					originatingUsers = xmlFile
						.Element("Library")
						.Element("Mailer")
						.Element("RealSender")
						.Element("Address");
					// Find returns null only when no entry is a prefix of the address. An entry
					// "svc" keeps any sender whose address starts with svc, SVC or Svc.
					if(OriginatingUsers.Find(item => originatingUsers.Value.StartsWith(item, StringComparison.OrdinalIgnoreCase)) == null) {
						_return = false;
					}
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		private Boolean FilterDestinationEMailDomains(ref XElement xmlFile, ref List<String> DestinationEMailDomains) {
			Boolean _return = true;
			XElement recipients = null;
			IEnumerable<XElement> destinations = null;

			try {
				// An empty list returns true without reading Recipients. A non-empty list needs
				// the Recipients element, or a NullReferenceException is thrown.
				if(DestinationEMailDomains.Count > 0) {
					recipients = xmlFile
						.Element("Library")
						.Element("Mailer")
						.Element("Recipients");
					// Every Recipient child counts whatever its Type. Reply-to entries live under
					// ReplayToList and are not seen here.
					destinations = recipients.Elements();
					// As the SQL path: kept when any recipient's address ends with a listed domain.
					_return = false;
					foreach(var iterator in destinations) {
						// The !_return test stops checking further recipients once one has
						// matched. A non-Recipient child is never checked.
						if(iterator.Name == "Recipient" && !_return) {
							if(DestinationEMailDomains.Find(item => iterator.Element("Address").Value.ToLower().EndsWith(item)) != null) {
								_return = true;
							}
						}
					}
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		/// <summary>
		/// The priority text maps to 0, 1 or 2, the same as ParseXML. Unrecognised text counts as 0
		/// (normal).
		/// </summary>
		private Boolean FilterPriorities(ref XElement xmlFile, ref List<Int16> Priorities) {
			Boolean _return = true;
			XElement priority = null;
			Int16 priorityInt = 0;

			try {
				// An empty list accepts every file and does not read the Priority element.
				if(Priorities.Count > 0) {
					priority = xmlFile
						.Element("Library")
						.Element("Mailer")
						.Element("Priority");
					// The text is lowercased first, so "HIGH" and "High" both map to 1.
					switch(priority.Value.ToLower()) {
						case "high":
							priorityInt = 1;
							break;
						case "normal":
							priorityInt = 0;
							break;
						case "low":
							priorityInt = 2;
							break;
					}
					// The file passes when its mapped number is in the list. For priorities 1 and
					// 2, a "normal" file gives 0 and is dropped.
					_return = Priorities.Contains(priorityInt);
				}
			}
			catch(Exception exp) {
				throw exp;
			}

			return _return;
		}

		/// <summary>
		/// Builds one Messages from an archived XML file. Code and DateCode come from the caller's
		/// counters, not the file, so numbering is only unique within one GetData call. The lookups
		/// follow Library/Mailer by name, and a missing element ends in a NullReferenceException.
		/// </summary>
		private Messages ParseXML(ref XElement XMLFile, ref Int64 currentMessageCode, ref DateTime currentMessageDateCode, Boolean IncludeAttachments, Boolean IncludeAttachmentsFile = false) {
			Messages _return = null;
			XElement tmpElement = null;
			IEnumerable<XElement> tmpElements = null;
			IEnumerator<XElement> iterator = null;
			Int64 currentDestination = 1;
			Int64 currentAttachment = 1;
			String tmpEMail = null;
			String tmpDisplayName = null;
			String tmpType = null;
			Byte[] tmpData = null;
			String tmpDataName = null;
			Utility objSQLUtility = null;


			try {
				_return = new Messages();
				objSQLUtility = new Utility();
				// The code and date come from GetData's counters. The code is always positive, so
				// MessageID uses it, while DateCode is the day GetData ran rather than the day in
				// the file.
				_return.Code = currentMessageCode;
				_return.DateCode = currentMessageDateCode;
				_return.IsSourceXML = this.IsSourceXML;
				// This copies the helper's flags so labels and MessageID behave as requested. The
				// assignment further down writes the same language value again.
				_return.IsReportLanguageEN = this.IsReportLanguageEN;

				#region Message Information
				#region SenderEMail
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("RealSender")
					.Element("Address");
				// The sender and other text fields are taken as the raw element text, with no
				// trimming.
				_return.SenderEmail = tmpElement.Value;
				#endregion

				#region SenderName
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("RealSender")
					.Element("DisplayName");
				_return.SenderName = tmpElement.Value;
				#endregion

				#region IsHTMLBody
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("IsBodyHTML");
				_return.IsHTMLBody = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region Subject
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("Subject");
				_return.Subject = tmpElement.Value;
				#endregion

				#region BodyMessage
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("Body");
				_return.BodyMessage = tmpElement.Value;
				#endregion

				#region HandShakeStatus
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("IsAuthenticated");
				_return.HandShakeStatus = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region AuthenticationStatus
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("IsAuthenticated");
				_return.AuthenticationStatus = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region RecipientsAllowedStatus
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("IsRecipientsAllowed");
				_return.RecipientsAllowedStatus = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region ConsistencyStatus
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("IsConsistent");
				_return.ConsistencyStatus = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region SentDate
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("Date");
				// This uses Convert.ToDateTime, so the file's date text is parsed with the current
				// culture.
				_return.SentDate = Convert.ToDateTime(tmpElement.Value);
				#endregion

				#region ReadNotification
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("RequestReadNotification");
				_return.ReadNotification = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region DeliveryNotification
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("RequestDeliveryNotificationStatus");
				_return.DeliveryNotification = Convert.ToBoolean(tmpElement.Value);
				#endregion

				#region IsReportLanguageEN
				// This is the calling instance's IsReportLanguageEN, which GetData sets, so parsed
				// messages label in the requested language.
				_return.IsReportLanguageEN = IsReportLanguageEN;
				#endregion

				#region Priority
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("Priority");
				// Text is mapped to the same numbers the database uses: normal 0, high 1, low 2.
				// Unrecognised text leaves Priority at its default 0.
				switch(tmpElement.Value.ToLower()) {
					case "high":
						_return.Priority = 1;
						break;
					case "normal":
						_return.Priority = 0;
						break;
					case "low":
						_return.Priority = 2;
						break;
				}
				#endregion
				#endregion

				#region Destinations
				#region To Destinations
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("Recipients");
				// The Recipients element must be present even when empty, because Elements() is
				// called on it without a null check.
				tmpElements = tmpElement.Elements();
				iterator = tmpElements.GetEnumerator();
				while(iterator.MoveNext()) {
					// Children with other names are skipped, and they do not use up a destination
					// code.
					if(iterator.Current.Name == "Recipient") {
						tmpEMail = iterator.Current.Element("Address").Value;
						tmpDisplayName = iterator.Current.Element("DisplayName").Value;
						// Type is compared exactly and with case. "TO", "CC", "BCC" and "ReplayTo"
						// set one flag each, while text such as "to" leaves all four false.
						tmpType = iterator.Current.Element("Type").Value;
						if(_return.Destinations == null) {
							_return.Destinations = new List<MessageDestinations>();
						}
						_return.Destinations.Add(new MessageDestinations{
							MessageCode = currentMessageCode,
							MessageDateCode = currentMessageDateCode,
							RecipientCode = currentDestination,
							Recipient = new Recipients{
								Code = currentDestination,
								EMail = tmpEMail,
								Name = tmpDisplayName
							},
							IsTo = tmpType == "TO",
							IsCC = tmpType == "CC",
							IsBCC = tmpType == "BCC",
							IsReplayTo = tmpType == "ReplayTo"
						});
						currentDestination = currentDestination + 1;
					}
				}
				#endregion

				#region Replay Destinations
				tmpElement = XMLFile
					.Element("Library")
					.Element("Mailer")
					.Element("ReplayToList");
				// Unlike Attachments, ReplayToList has no null check, so files without it fail
				// here.
				tmpElements = tmpElement.Elements();
				iterator = tmpElements.GetEnumerator();
				while(iterator.MoveNext()) {
					// Only ReplayTo children are read. Their Type is not consulted, because
					// IsReplayTo is set to true outright.
					if(iterator.Current.Name == "ReplayTo") {
						tmpEMail = iterator.Current.Element("Address").Value;
						tmpDisplayName = iterator.Current.Element("DisplayName").Value;
						if(_return.Destinations == null) {
							_return.Destinations = new List<MessageDestinations>();
						}
						_return.Destinations.Add(new MessageDestinations{
							MessageCode = currentMessageCode,
							MessageDateCode = currentMessageDateCode,
							RecipientCode = currentDestination,
							Recipient = new Recipients{
								Code = currentDestination,
								EMail = tmpEMail,
								Name = tmpDisplayName
							},
							IsTo = false,
							IsCC = false,
							IsBCC = false,
							IsReplayTo = true
						});
						// ReplayTo entries continue the same currentDestination counter as the
						// Recipients list, so codes never repeat within one message.
						currentDestination = currentDestination + 1;
					}
				}
				#endregion
				#endregion

				#region Attachments
				// Without IncludeAttachments, neither attachments nor embedded items are read, and
				// Attachments stays an empty list.
				if(IncludeAttachments) {
					tmpElement = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("Attachments");
					// Attachments is optional: a missing element just means no attachments, unlike
					// the required recipient elements.
					if(tmpElement != null) {
						tmpElements = tmpElement.Elements();
						iterator = tmpElements.GetEnumerator();
						while(iterator.MoveNext()) {
							if(iterator.Current.Name == "Attachment") {
								tmpDataName = iterator.Current.Element("Name").Value;
								// tmpElement is reused for each Data child. The loop keeps going
								// through iterator, which already holds the Attachments children,
								// so replacing tmpElement does not disturb it.
								tmpElement = iterator.Current.Element("Data");
								// The data is always decoded, even when IncludeAttachmentsFile is
								// false, because Size is computed from the decoded length.
								tmpData = objSQLUtility.ConvertVarbinaryStringToByteArray(tmpElement.Value);
								if(_return.Attachments == null) {
									_return.Attachments = new List<MessageAttachments>();
								}
								// Size is whole mebibytes by integer division. 3,500,000 bytes
								// gives 3, and anything under 1,048,576 bytes gives 0. Data is
								// kept only when IncludeAttachmentsFile is true.
								_return.Attachments.Add(new MessageAttachments{
									MessageCode = currentMessageCode,
									MessageDateCode = currentMessageDateCode,
									Sequence = currentAttachment,
									Name = tmpDataName,
									Data = IncludeAttachmentsFile ? tmpData : null,
									Size = tmpData.Length / 1024 / 1024,
									Embed = false
								});
								// The sequence starts at 1 for each message, because
								// currentAttachment is a local of this call.
								currentAttachment = currentAttachment + 1;
							}
						}
					}
				}

				// Embedded items continue the same currentAttachment sequence as ordinary
				// attachments, so Sequence is unique across both. Embed tells them apart.
				if(IncludeAttachments) {
					tmpElement = XMLFile
						.Element("Library")
						.Element("Mailer")
						.Element("EmbedItems");
					if(tmpElement != null) {
						tmpElements = tmpElement.Elements();
						iterator = tmpElements.GetEnumerator();
						while(iterator.MoveNext()) {
							if(iterator.Current.Name == "EmbedItem") {
								tmpDataName = iterator.Current.Element("Name").Value;
								tmpElement = iterator.Current.Element("Data");
								tmpData = objSQLUtility.ConvertVarbinaryStringToByteArray(tmpElement.Value);
								if(_return.Attachments == null) {
									_return.Attachments = new List<MessageAttachments>();
								}
								// The entries have the same shape as ordinary attachments, so Size
								// and the IncludeAttachmentsFile rule apply in the same way.
								_return.Attachments.Add(new MessageAttachments{
									MessageCode = currentMessageCode,
									MessageDateCode = currentMessageDateCode,
									Sequence = currentAttachment,
									Name = tmpDataName,
									Data = IncludeAttachmentsFile ? tmpData : null,
									Size = tmpData.Length / 1024 / 1024,
									Embed = true
								});
								currentAttachment = currentAttachment + 1;
							}
						}
					}
				}
				#endregion
			}
			catch(Exception exp) {
				_return = null;
				throw exp;
			}

			return _return;
		}
		#endregion
	}
}
