/*
 * Builds a T-SQL query that reads message attachments from the Business.vwqMessageAttachments
 * view, and turns the resulting rows into MessageAttachments objects; insert, update and delete
 * are refused by throwing. The query-building GetSelect replaces each missing filter with a
 * sentinel that the SQL treats as "no filter", and records on the instance whether file bytes are
 * wanted. The reader-based GetSelect then maps the rows to new objects, reading that recorded flag
 * from the same instance, so both overloads should be called in that order on one object.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace MireRex.SMTPRedirect.DataAccessLayer.Entities
{
    public class MessageAttachments:IEntity
    {
        private long _messageCode = 0;
        /// <summary>
        /// This date is the same sentinel the query treats as "any date".
        /// </summary>
        private DateTime _messageDateCode = Convert.ToDateTime("1900-01-01");
        private long _sequence = 0;
        private string _name = null;
        private byte[] _data = null;
        private long _size = 0;
        private bool _embed = false;

        /// <summary>
        /// Set by the query-building GetSelect and read by the reader overload; it stays true if
        /// the builder was never called on this instance.
        /// </summary>
        private bool _includeAttachmentsFile = true;

        #region Property

        public long MessageCode
        {
            get { return _messageCode; }
            set { _messageCode = value; }
        }

        public DateTime MessageDateCode
        {
            get { return _messageDateCode; }
            set {_messageDateCode = value; }
        }

        public long Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public bool Embed
        {
            get { return _embed; }
            set { _embed = value; }
        }

        #endregion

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
        /// Dispatches to the matching builder; since all three throw, Insert, Update and Delete
        /// always end in an exception, and any other value returns null.
        /// </summary>
        internal override string GetOperation(IEntity.OperationType Type)
        {
            string strQuery = null;
            switch (Type)
            {
                case OperationType.Insert:
                    strQuery = this.GetInsert();
                    break;
                case OperationType.Update:
                    strQuery = this.GetUpdate();
                    break;
                case OperationType.Delete:
                    strQuery = this.GetDelete();
                    break;
            }
            return strQuery;
        }

        internal string GetSelect(Nullable<Int64> MessageCode, Nullable<DateTime> MessageDateCode, Nullable<Int64> Sequence, string Name, Nullable<Int64> Size, Nullable<Boolean> Embed, 
            Boolean IncludeAttachmentsFile = true)
        {
            string strQuery = null;
            // 3 means no Embed filter. For example, Embed null keeps 3, so the SQL CASE compares
            // bEmbed with itself and every row passes; Embed false sets 0 and keeps only rows
            // whose bEmbed is 0.
            Int16 nEmbed = 3;
            try
            {
                // Stored so the later reader call knows whether to keep the yFile bytes.
                _includeAttachmentsFile = IncludeAttachmentsFile;
                // Each null argument becomes the value the SQL CASE treats as "match everything".
                // So an explicit 0, 1900-01-01 or empty name also turns that filter off, rather
                // than matching rows holding that value.
                if (MessageCode.HasValue == false)
                {
                    MessageCode = 0;
                }
                // Only the date part reaches the query, formatted yyyy-MM-dd to fit the DATE
                // variable it is assigned to.
                if (MessageDateCode.HasValue == false)
                {
                    MessageDateCode = Convert.ToDateTime("1900-01-01");
                }
                if (Sequence.HasValue == false)
                {
                    Sequence = 0;
                }
                // Name is inserted as a quoted literal after each single quote is doubled, so
                // O'Brien becomes 'O''Brien' in the text.
                if (Name == null)
                {
                    Name = "";
                }
                if (Size.HasValue == false)
                {
                    Size = 0;
                }
                if (Embed.HasValue == true)
                {
                    if (Embed == true)
                    {
                        nEmbed = 1;
                    }
                    else
                    {
                        nEmbed = 0;
                    }
                }

                /*region Declaration*/
                strQuery = string.Format(
@"/*region Filter Variables Declaration*/
DECLARE @QueryMsgCode AS NUMERIC(29,0);
DECLARE @QueryMsgDateCode AS DATE;
DECLARE @QuerySequence AS NUMERIC(29,0);
DECLARE @QueryName AS VARCHAR(255);
DECLARE @QuerySize AS NUMERIC(38,0);
DECLARE @QueryEmbed AS TINYINT;
/*endregion*/

/*region Defining Filter Variables*/
SET @QueryMsgCode = {0};
SET @QueryMsgDateCode = '{1:yyyy-MM-dd}';
SET @QuerySequence = {2};
SET @QueryName = '{3}';
SET @QuerySize = {4};
SET @QueryEmbed = {5};
/*endregion*/

/*region Select*/
SELECT 
	[MA].nMsgCode, 
	[MA].dMsgCode,
	[MA].nSequence,
	[MA].sName,
	[MA].yFile,
	[MA].nSize,
	[MA].bEmbed
FROM
	Business.vwqMessageAttachments [MA]
WHERE
	/*region Filtering nMsgCode*/
	[MA].nMsgCode = CASE
		WHEN ISNULL(@QueryMsgCode, 0) = 0 THEN
			[MA].nMsgCode
		ELSE
			@QueryMsgCode
	END
	/*endregion*/
	/*region Filtering dMsgCode*/
	AND [MA].dMsgCode = CASE
		WHEN ISNULL(@QueryMsgDateCode, '1900-01-01') = '1900-01-01' THEN
			[MA].dMsgCode
		ELSE
			@QueryMsgDateCode
	END
	/*endregion*/
	/*region Filtering nSequence*/
	AND [MA].nSequence = CASE
		WHEN ISNULL(@QuerySequence, 0) = 0 THEN
			[MA].nSequence
		ELSE
			@QuerySequence
	END
	/*endregion*/
	/*region Filtering sName*/
	AND [MA].sName = CASE
		WHEN ISNULL(@QueryName, '') = '' THEN
			[MA].sName
		ELSE
			@QueryName
	END
	/*endregion*/
	/*region Filtering nSize*/
	AND [MA].nSize = CASE
		WHEN ISNULL(@QuerySize, 0) = 0 THEN
			[MA].nSize
		ELSE
			@QuerySize
	END
	/*endregion*/
	/*region Filtering bEmbed*/
	AND [MA].bEmbed = CASE
		WHEN ISNULL(@QueryEmbed, 3) = 3 THEN
			[MA].bEmbed
		ELSE
			@QueryEmbed
	END
	/*endregion*/
ORDER BY
	[MA].nMsgCode, 
	[MA].dMsgCode,
	[MA].nSequence,
	[MA].sName;
/*endregion*/",
                MessageCode, MessageDateCode, Sequence, Name.Replace("'", "''"), Size, nEmbed);
                /*endregion*/
            }
            catch (Exception err)
            {
                // The caller gets the exception, never a partly built query.
                strQuery = null;
                throw err;
            }
            return strQuery;
        }

        /// <summary>
        /// Maps every row of an open reader to a new MessageAttachments object, in the order of the
        /// query's ORDER BY. The file bytes are kept only if the earlier query-building call on
        /// this instance asked for them.
        /// </summary>
        internal List<MireRex.SMTPRedirect.DataAccessLayer.Entities.MessageAttachments> GetSelect(ref SqlDataReader Reader)
        {
            List<MireRex.SMTPRedirect.DataAccessLayer.Entities.MessageAttachments> lstMessageAttachments = null;
            // These defaults are overwritten by name lookups before any row is read, so the column
            // order in the result set does not matter.
            int nMessageCode = 0;
            int nMessageDateCode = 1;
            int nSequence = 2;
            int nName = 3;
            int nSize = 4;
            int nData = 5;
            int nEmbed = 6;
            try
            {
                lstMessageAttachments = new List<MireRex.SMTPRedirect.DataAccessLayer.Entities.MessageAttachments>();
                // With no rows, an empty list is returned, not null.
                if (Reader.HasRows == true)
                {
                    nMessageCode = Reader.GetOrdinal("nMsgCode");
                    nMessageDateCode = Reader.GetOrdinal("dMsgCode");
                    nSequence = Reader.GetOrdinal("nSequence");
                    nName = Reader.GetOrdinal("sName");
                    nData = Reader.GetOrdinal("yFile");
                    nSize = Reader.GetOrdinal("nSize");
                    nEmbed = Reader.GetOrdinal("bEmbed");

                    while (Reader.Read() == true)
                    {
                        // Each column value is turned into text and then converted, so the
                        // numbers, date and flag are parsed from their string form.
                        lstMessageAttachments.Add(new MessageAttachments()
                        {
                            MessageCode = Convert.ToInt64(Reader.GetValue(nMessageCode).ToString()),
                            MessageDateCode = Convert.ToDateTime(Reader.GetValue(nMessageDateCode).ToString()),
                            Sequence = Convert.ToInt64(Reader.GetValue(nSequence).ToString()),
                            Name = Reader.GetValue(nName).ToString(),
                            Data = (_includeAttachmentsFile == true ? (Byte[])Reader.GetValue(nData) : null),
                            Size = Convert.ToInt64(Reader.GetValue(nSize).ToString()),
                            Embed = Convert.ToBoolean(Reader.GetValue(nEmbed).ToString()),
                        });
                    }
                }
            }
            catch (Exception err)
            {
                // The exception is passed on, so the caller never receives a partial list.
                lstMessageAttachments = null;
                throw err;
            }
            return lstMessageAttachments;
        }

    }
}
