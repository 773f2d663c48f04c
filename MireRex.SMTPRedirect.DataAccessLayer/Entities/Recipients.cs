/*
 * Maps recipient rows, each a code, an e-mail and a display name, between the database and
 * objects. The string overload of GetSelect builds a T-SQL batch in which blank filters match
 * every row. The reader overload turns the rows of such a result into Recipients objects; it looks
 * up columns by the names nCode, sEmail and sName, which are the names that query selects. Insert,
 * update and delete are not supported: their builders throw, and GetOperation only dispatches to
 * them.
 */
namespace MireRex.SMTPRedirect.DataAccessLayer.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.SqlClient;
    using SD = System.Data;
    using SDC = System.Data.SqlClient;

    public class Recipients : IEntity
    {
        #region "Properties"
        private Int64 _code = 0;
        public Int64 Code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }
        private String _email = null;
        public String EMail
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }
        /// <summary>
        /// Returns everything after the first '@' in EMail, so a value holding two '@' characters
        /// keeps the second one in the result. A value with no '@' yields the fixed marker text
        /// instead of throwing.
        /// </summary>
        public String EMailDomain
        {
            get
            {
                String sResult = null;
                if (this._email.Contains("@"))
                {
                    sResult = this._email.Substring(this._email.IndexOf(@"@") + 1);
                }
                else
                {
                    sResult = "[Not a Valid E-Mail]";
                }
                return sResult;
            }
        }
        private String _name = null;
        public String Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
        #endregion

        /// <summary>
        /// All three builders throw, so every GetOperation call on this entity ends in an exception
        /// rather than returning SQL.
        /// </summary>
        internal override String GetInsert()
        {
            throw new Exception("This entity does not support INSERT.");
        }

        internal override String GetUpdate()
        {
            throw new Exception("This entity does not support UDPATE.");
        }

        internal override String GetDelete()
        {
            throw new Exception("This entity does not support DELETE.");
        }

        /// <summary>
        /// Dispatches to the matching builder. An OperationType value outside the three named cases
        /// leaves the result null.
        /// </summary>
        internal override String GetOperation(OperationType Type)
        {
            String sResult = null;
            switch (Type)
            {
                case OperationType.Insert:
                    {
                        sResult = this.GetInsert();
                        break;
                    }
                case OperationType.Update:
                    {
                        sResult = this.GetUpdate();
                        break;
                    }
                case OperationType.Delete:
                    {
                        sResult = this.GetDelete();
                        break;
                    }
            }
            return sResult;
        }

        /// <summary>
        /// Builds the select text by putting the filters into a composite format string. Null
        /// arguments are first turned into 0 or an empty string, which the CASE expressions treat
        /// as no filter on that column, so GetSelect(null, null, null) lists every recipient,
        /// ordered by e-mail and then by name.
        /// </summary>
        internal String GetSelect(Int64? Code, String EMail, String Name)
        {
            String sResult = null;
            try
            {
                if (!Code.HasValue)
                {
                    Code = (Int64?)0;
                }
                if (EMail == null)
                {
                    EMail = "";
                }
                if (Name == null)
                {
                    Name = "";
                }
                sResult = @"/*region Filter Variables Declaration*/
DECLARE @QueryCode AS NUMERIC(29,0);
DECLARE @QueryEmail AS VARCHAR(255);
DECLARE @QueryName AS VARCHAR(255);
/*endregion*/

/*region Defining Filter Variables*/
SET @QueryCode = {0};
SET @QueryEmail = '{1}';
SET @QueryName = '{2}';
/*endregion*/

/*region Select*/
SELECT 
	[R].nCode, 
	[R].sEmail,
	[R].sName
FROM
	Business.vwqRecipients [R]
WHERE
	/*region Filtering Code*/
	[R].nCode = CASE
		WHEN ISNULL(@QueryCode, 0) = 0 THEN
			[R].nCode
		ELSE
			@QueryCode
	END
	/*endregion*/
	/*region Filtering E-Mail*/
	AND [R].sEmail = CASE
		WHEN ISNULL(@QueryEmail, '') = '' THEN
			[R].sEmail
		ELSE
			@QueryEmail
	END
	/*endregion*/
	/*region Filtering Display Name*/
	AND [R].sName = CASE
		WHEN ISNULL(@QueryName, '') = '' THEN
			[R].sName
		ELSE
			@QueryName
	END
	/*endregion*/
ORDER BY
	[R].sEmail ASC,
	[R].sName ASC;
/*endregion*/";
                // Single quotes are doubled because the e-mail and the name are placed inside
                // quoted SQL literals; for example, it's becomes it''s. Any literal brace added to
                // the template must be written twice, or String.Format throws a FormatException.
                sResult = String.Format(sResult,
                                        Code,
                                        EMail.Replace("'", "''"),
                                        Name.Replace("'", "''")
                    );
            }
            catch (Exception oEx)
            {
                // The exception is thrown on to the caller, so a failure never comes back as
                // partial or null text.
                sResult = null;
                throw oEx;
            }
            return sResult;
        }

        /// <summary>
        /// Reads every remaining row of the reader into new Recipients objects. The reader is
        /// advanced to its end but not closed here, so the caller still owns it and must dispose
        /// it.
        /// </summary>
        internal List<Recipients> GetSelect(ref SqlDataReader Reader)
        {
            List<Recipients> oResult = null;
            Int32 iCodeOrdinal = 0, iEmailOrdinal = 1, iNameOrdinal = 2;
            try
            {
                oResult = new List<Recipients>();
                // With no rows the method returns an empty list, not null, and the default
                // ordinals 0, 1 and 2 are never used. Otherwise ordinals are looked up by column
                // name once, before the loop, so column order in the query does not matter.
                if (Reader.HasRows)
                {
                    //Obtaining ordinals
                    iCodeOrdinal = Reader.GetOrdinal("nCode");
                    iEmailOrdinal = Reader.GetOrdinal("sEmail");
                    iNameOrdinal = Reader.GetOrdinal("sName");
                    while (Reader.Read())
                    {
                        // Each value goes through ToString, so Code is parsed back from its text
                        // form, and the e-mail and name are stored as text whatever the column
                        // type.
                        oResult.Add(new Recipients {
                            Code = Convert.ToInt64(Reader.GetValue(iCodeOrdinal).ToString()),
                            EMail = Reader.GetValue(iEmailOrdinal).ToString(),
                            Name = Reader.GetValue(iNameOrdinal).ToString()
                        });
                    }
                }
            }
            catch (Exception oEx)
            {
                oResult = null;
                throw oEx;
            }
            return oResult;
        }
    }
}
