/*
 * Turns SQL Server connection strings, written with many spellings of each key, into typed
 * properties, and writes them back out in one fixed key order. Parse hands the same text to one
 * private parser per setting. Each parser rewrites known key spellings with literal Replace calls,
 * then cuts the value between the key and the next ';'. The ToString overloads all end in
 * ToString(DatabaseReplacer, IsPasswordEncrypted), which appends the server, database, failover
 * partner, login, timeout, pooling and persist-security fragments. GetConnection and
 * TestConnectionParameters build SqlConnection objects from that text, and password encryption is
 * keyed on the current Server and Database values.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;

using System.Data;
using System.Data.SqlClient;

using MireRex.Library.Security;

namespace MireRex.Library.SQL
{
    /// <summary>
    /// Holds one connection's settings as plain get/set properties with no checks in the setters.
    /// Checks happen only where values are used, as in SQLUserEncryptedPassword and the Get...CN
    /// helpers, which skip null or empty values. An instance can be filled by Parse or by setting
    /// properties directly, then rendered with ToString or used through GetConnection and
    /// TestConnectionParameters, and it can be parsed and rendered repeatedly.
    /// </summary>
    public class ConnectionString
    {
        #region Properties
        /// <summary>
        /// Host part of the server value, without instance or port; ParseServer strips both and
        /// trims what is left. When null or empty, GetServerCN writes no 'server=' key, and
        /// SQLUserEncryptedPassword throws, because the host is half of its encryption key
        /// argument.
        /// </summary>
        private string _server = null;
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        /// <summary>
        /// Written as 'Failover Partner=' only when non-empty. ParseFailoverPartner assigns it only
        /// when the input has a non-empty value, so parsing a string without the key leaves an
        /// earlier partner in place.
        /// </summary>
        private string _failoverPartner = null;
        public string FailoverPartner
        {
            get { return _failoverPartner; }
            set { _failoverPartner = value; }
        }

        /// <summary>
        /// 1433 is the default SQL Server TCP port. GetServerCN writes any positive port, so the
        /// built string carries ",1433" even when the parsed input gave no port, unless the input
        /// named an instance: ParseServer then sets 0, and the instance is found by its name.
        /// </summary>
        private int _port = 1433;
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// Named instance, taken from the text after a backslash in the server value;
        /// 'db1\SQLEXPRESS' gives 'SQLEXPRESS'. GetServerCN puts it back after the host as
        /// '\SQLEXPRESS', before any port.
        /// </summary>
        private string _instance = null;
        public string Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        /// <summary>
        /// Catalog name read from 'database=' or 'Initial Catalog=' and written back as
        /// 'database='. It is also the second half of the encryption key argument, and the name
        /// TestConnectionParameters looks up in master.sys.databases.
        /// </summary>
        private string _database = null;
        public string Database
        {
            get { return _database; }
            set { _database = value; }
        }

        /// <summary>
        /// Starts at ADO.NET's own 15 seconds, so an unreachable server fails instead of being
        /// waited for. Zero is written out as "Connection Timeout=0", which in ADO.NET means the
        /// connection waits without a time limit.
        /// </summary>
        private int _connectionTimeout = 15;
        public int ConnectionTimeout
        {
            get { return _connectionTimeout; }
            set { _connectionTimeout = value; }
        }

        /// <summary>
        /// Off unless the parsed text turns it on; GetPoolingCN writes a Pooling key only when this
        /// is true. ParseMaxPoolSize reads this value, so ParsePooling has to run first.
        /// </summary>
        private bool _pooling = false;
        public bool Pooling
        {
            get { return _pooling; }
            set { _pooling = value; }
        }

        /// <summary>
        /// Zero means no 'Max Pool Size' key is written. ParseMaxPoolSize keeps it at 0 whenever
        /// Pooling is false, and sets 500 when pooling is on but the input gives 0 or no size.
        /// </summary>
        private int _maxPoolSize = 0;
        public int MaxPoolSize
        {
            get { return _maxPoolSize; }
            set { _maxPoolSize = value; }
        }

        /// <summary>
        /// Written as 'Persist Security Info=True;' only when true; false is expressed by leaving
        /// the key out.
        /// </summary>
        private bool _persistSecurityInfo = false;
        public bool PersistSecurityInfo
        {
            get { return _persistSecurityInfo; }
            set { _persistSecurityInfo = value; }
        }

        /// <summary>
        /// When true, GetSecurityCN writes 'Trusted_Connection=True;' and leaves out UID and PWD
        /// even if SQLUser and a password are set. ParseTrustedConnection sets it on every Parse,
        /// so parsing a string without either Windows-login key turns it off.
        /// </summary>
        private bool _trustedConnection = false;
        public bool TrustedConnection
        {
            get { return _trustedConnection; }
            set { _trustedConnection = value; }
        }

        /// <summary>
        /// SQL login name from 'UID=' or 'User ID='. It is written back as 'UID=', and only when
        /// TrustedConnection is false. An empty value in the input leaves the previous user in
        /// place.
        /// </summary>
        private string _sqlUser = null;
        public string SQLUser
        {
            get { return _sqlUser; }
            set { _sqlUser = value; }
        }

        /// <summary>
        /// Always holds the plain password; the encrypted form is never stored and is computed by
        /// SQLUserEncryptedPassword on each read. GetSecurityCN writes a PWD key only when this is
        /// non-empty, in either output mode.
        /// </summary>
        private string _sqlUserPassword = null;
        public string SQLUserPassword
        {
            get { return _sqlUserPassword; }
            set { _sqlUserPassword = value; }
        }

        /// <summary>
        /// Converts between the plain password and its encrypted text, passing Server + Database as
        /// TextEncrypter's second argument; Server 'db1' and Database 'Sales' give 'db1Sales'.
        /// Reading encrypts SQLUserPassword, and writing decrypts the value into SQLUserPassword.
        /// Both directions need Server and Database set to non-blank text, so assign those two
        /// before this property in either direction.
        /// </summary>
        public string SQLUserEncryptedPassword
        {
            get
            {
                TextEncrypter TE = null;
                // Both checks below always run and either one can clear this flag; a value made
                // only of spaces counts as missing because of the Trim.
                bool CanContinue = true;
                string SQLUserEncryptedPassword = null;

                try
                {
                    if (this.Server == null) CanContinue = false;
                    else if (this.Server.Trim().Length == 0) CanContinue = false;
                    if (this.Database == null) CanContinue = false;
                    else if (this.Database.Trim().Length == 0) CanContinue = false;

                    if (CanContinue)
                    {
                        TE = new TextEncrypter();
                        // Reached from GetSecurityCN when it renders an encrypted PWD, which
                        // happens only after it has checked that SQLUserPassword is non-empty.
                        SQLUserEncryptedPassword = TE.EncryptToString(this.SQLUserPassword, (this.Server + this.Database));
                    }
                    else throw new Exception("The Server and Databse property aren't filled, it is requires do encrypt the User Password.");
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                return SQLUserEncryptedPassword;
            }
            // Used by ParsePassword when Parse is told the password is encrypted. Parse runs
            // ParseServer and ParseDatabase before ParsePassword, so Server and Database are
            // already filled when this decrypts. Assigning it on a fresh object with no Server or
            // Database throws.
            set
            {
                TextEncrypter TE = null;
                bool CanContinue = true;

                try
                {
                    if (this.Server == null) CanContinue = false;
                    else if (this.Server.Trim().Length == 0) CanContinue = false;
                    if (this.Database == null) CanContinue = false;
                    else if (this.Database.Trim().Length == 0) CanContinue = false;

                    if (CanContinue)
                    {
                        TE = new TextEncrypter();
                        // The decrypted result replaces the plain password; nothing else records
                        // that the input was encrypted.
                        this.SQLUserPassword = TE.DecryptFromString(value, (this.Server + this.Database));
                    }
                    else throw new Exception("The Server and Databse property aren't filled, it is requires do decrypt the User Password.");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        #endregion

        #region Methods Publics
        /// <summary>
        /// Fills properties from a connection string; pass IsPasswordEncrypted true when its PWD or
        /// Password value is the encrypted text produced by SQLUserEncryptedPassword.
        /// ConnectionTimeout and TrustedConnection are reassigned on every call. Keys missing from
        /// the input leave Server, Database, user, password and failover partner as they were. A
        /// malformed number, such as a non-numeric port or timeout, throws FormatException.
        /// </summary>
        public void Parse(string ConnectionString, bool IsPasswordEncrypted)
        {
            try
            {
                // Every parser cuts a value at IndexOf(";"), so the last pair needs a terminator:
                // 'server=db1;database=Sales' becomes '...database=Sales;' and ParseDatabase gets
                // 'Sales'. Without it, IndexOf returns -1 and Substring(0, -1) throws. A null
                // argument throws here before any property changes.
                if (!ConnectionString.EndsWith(";")) ConnectionString += ";";

                // Each parser receives this same text and works on its own copy, so the spelling
                // rewrites one makes are not seen by the next. Values are cut at the first ';'
                // after their key, so a value containing ';' is split there.
                this.ParseServer(ConnectionString);

                this.ParseDatabase(ConnectionString);

                this.ParseConnectTimeout(ConnectionString);
                
                // ParseMaxPoolSize reads the Pooling value set here, so these two calls must stay
                // in this order.
                this.ParsePooling(ConnectionString);
                
                this.ParseMaxPoolSize(ConnectionString);
                
                this.ParsePersistSecurityInfo(ConnectionString);

                this.ParseTrustedConnection(ConnectionString);

                this.ParseFailoverPartner(ConnectionString);

                this.ParseUserID(ConnectionString);

                // Runs last because decrypting an encrypted password needs the Server and Database
                // set by the calls above.
                this.ParsePassword(ConnectionString, IsPasswordEncrypted);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns a new, unopened SqlConnection for the current settings, with the password in
        /// plain form; the caller opens and disposes it. The string is built at this moment, so
        /// later property changes do not affect the returned connection.
        /// </summary>
        public SqlConnection GetConnection()
        {
            SqlConnection SQLConnection = null;

            try
            {
                // SqlConnection parses the string when it is constructed, so a malformed value
                // produced from the properties throws here rather than at Open.
                SQLConnection = new SqlConnection(this.ToString(false));
            }
            catch (Exception ex)
            {
                SQLConnection = null;
                throw ex;
            }

            return SQLConnection;
        }

        /// <summary>
        /// Probes the settings in steps and records which ones succeed in a
        /// ConnectionStringAvailability: host name resolution, opening a connection to master,
        /// querying master.sys.databases, and finding Database there. A failed step stops the later
        /// ones, and the method still returns normally with the later flags left unset. It throws,
        /// after restoring ConnectionTimeout, only on failures outside the inner try blocks, such
        /// as SqlConnection rejecting the built string.
        /// </summary>
        public ConnectionStringAvailability TestConnectionParameters()
        {
            ConnectionStringAvailability ConnectionStringAvailability = null;
            SqlConnection SQLConnection = null;
            SqlCommand SQLCommand = null;
            SqlDataReader SQLResult = null;
            bool IsOK = true;

            // Keeps the caller's timeout so it can be put back after the temporary value of 100.
            int InitialConnectionTimeout = 0;

            try
            {
                ConnectionStringAvailability = new ConnectionStringAvailability();

                // A DNS lookup of Server only; if it fails the method returns at once with no flag
                // set and no connection attempted.
                IsOK = this.isServerAvailable();

                if (IsOK)
                {
                    ConnectionStringAvailability.IsServerAvailable = IsOK;

                    InitialConnectionTimeout = this.ConnectionTimeout;

                    // Raised to 100 seconds before the string is built, because the timeout is
                    // copied into the text at that moment. Restoring the property afterwards does
                    // not change the connection already built.
                    this.ConnectionTimeout = 100;

                    // Overrides Database with master and always renders the plain password, for
                    // example 'server=db1,1433;database=master;UID=app;PWD=...;Connection
                    // Timeout=100;'. The login can therefore be tested even when the configured
                    // database does not exist.
                    SQLConnection = new SqlConnection(this.ToString("master"));

                    try
                    {
                        SQLConnection.Open();

                        // Set right after Open, so it stays true even if the query below then
                        // fails.
                        ConnectionStringAvailability.CanOpenConnection = true;

                        SQLCommand = new SqlCommand("SELECT COUNT(*) AS [QTY] FROM master.sys.databases;", SQLConnection);

                        SQLResult = SQLCommand.ExecuteReader();

                        SQLResult.Read();

                        // A zero count stops the database lookup below but still lets
                        // CanOpenConnectionMaster be set.
                        if (Convert.ToInt32(SQLResult.GetValue(0).ToString()) == 0) IsOK = false;

                        SQLConnection.Close();

                        // Means the count query ran; it is reached only when nothing above threw.
                        ConnectionStringAvailability.CanOpenConnectionMaster = true;
                    }
                    catch (Exception)
                    {
                        // Any failure from Open, the command or the read lands here; the
                        // connection is closed and the database check below is skipped.
                        IsOK = false;
                        SQLConnection.Close();
                    }

                    if (IsOK)
                    {
                        try
                        {
                            // Reopens the same SqlConnection object, which SqlConnection allows
                            // after Close; its connection string still points at master.
                            SQLConnection.Open();

                            SQLCommand = new SqlCommand("SELECT COUNT(*) AS [QTY] FROM master.sys.databases WHERE name = @name;", SQLConnection);
                            // The name is sent as a parameter rather than written into the SQL
                            // text. A null Database is sent as DBNull, and 'name = NULL' matches
                            // no row under SQL Server's default ANSI_NULLS setting, so
                            // DatabaseExists is not set.
                            SQLCommand.Parameters.AddWithValue("@name", (object)this.Database ?? DBNull.Value);

                            SQLResult = SQLCommand.ExecuteReader();

                            SQLResult.Read();

                            // Only a positive count sets the flag; a count of zero leaves
                            // DatabaseExists as the new object had it.
                            if (Convert.ToInt32(SQLResult.GetValue(0).ToString()) > 0) ConnectionStringAvailability.DatabaseExists = true;

                            SQLConnection.Close();
                        }
                        catch (Exception)
                        {
                            IsOK = false;
                            SQLConnection.Close();
                        }
                    }
                    // Restores the caller's timeout on every path through this block, including
                    // the ones where a step failed.
                    this.ConnectionTimeout = InitialConnectionTimeout;
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions thrown outside the inner try blocks, so the temporary value of
                // 100 does not stay in the property for later ToString calls.
                this.ConnectionTimeout = InitialConnectionTimeout;

                // The caller gets only the exception, not a partly filled result.
                ConnectionStringAvailability = null;
                throw ex;
            }

            return ConnectionStringAvailability;
        }
        #endregion

        #region Methods Overrides
        /// <summary>
        /// Renders the settings with the plain password and the Database property, in the fixed
        /// order set by ToString(string, bool).
        /// </summary>
        public override string ToString()
        {
            string ConnectionString = null;

            try
            {
                ConnectionString = this.ToString(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ConnectionString;
        }

        /// <summary>
        /// Passing null as the database replacer keeps the Database property. True renders PWD
        /// through SQLUserEncryptedPassword, which then requires Server and Database to be set;
        /// that encrypted form is what Parse expects when called with IsPasswordEncrypted true.
        /// </summary>
        public string ToString(bool IsPasswordEncrypted)
        {
            string ConnectionString = null;

            try
            {
                ConnectionString = this.ToString(null, IsPasswordEncrypted);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ConnectionString;
        }
        #endregion

        #region Methods Privates for Parse
        /// <summary>
        /// Finds the server value under 'server', 'Network Address', ';Address', ';Addr' or 'Data
        /// Source', then splits it into host, instance and port. The Replace calls fold the listed
        /// spellings, and spaces before '=', into the exact keys the later IndexOf calls search
        /// for. The first branch that matches shrinks cn to the value, so later branches see only
        /// that value. In effect 'server=' wins over ';Address=', then ';Addr=', then 'Data
        /// Source='.
        /// </summary>
        private void ParseServer(string ConnectionString)
        {
            string cn = null;
            string strInstance = null;
            string strPort = null;

            try
            {
                cn = ConnectionString.Replace("server =", "server=");

                cn = cn.Replace("server =", "server=");
                cn = cn.Replace("SERVER =", "server=");
                cn = cn.Replace("Server =", "server=");
                cn = cn.Replace("SERVER=", "server=");
                cn = cn.Replace("Server=", "server=");

                cn = cn.Replace("Data Source =", "Data Source=");
                cn = cn.Replace("Data source=", "Data Source=");
                cn = cn.Replace("Data source =", "Data Source=");
                cn = cn.Replace("data Source=", "Data Source=");
                cn = cn.Replace("data Source =", "Data Source=");
                cn = cn.Replace("data source=", "Data Source=");
                cn = cn.Replace("data source =", "Data Source=");
                cn = cn.Replace("DATA SOURCE=", "Data Source=");
                cn = cn.Replace("DATA SOURCE =", "Data Source=");
                cn = cn.Replace("DATASOURCE=", "Data Source=");
                cn = cn.Replace("DATASOURCE =", "Data Source=");
                cn = cn.Replace("DataSource=", "Data Source=");
                cn = cn.Replace("DataSource =", "Data Source=");
                cn = cn.Replace("datasource=", "Data Source=");
                cn = cn.Replace("datasource =", "Data Source=");
                cn = cn.Replace("dataSource=", "Data Source=");
                cn = cn.Replace("dataSource =", "Data Source=");
                cn = cn.Replace("Datasource=", "Data Source=");
                cn = cn.Replace("Datasource =", "Data Source=");
                cn = cn.Replace("DATA_SOURCE=", "Data Source=");
                cn = cn.Replace("DATA_SOURCE =", "Data Source=");
                cn = cn.Replace("Data_Source=", "Data Source=");
                cn = cn.Replace("Data_Source =", "Data Source=");
                cn = cn.Replace("data_source=", "Data Source=");
                cn = cn.Replace("data_source =", "Data Source=");
                cn = cn.Replace("data_Source=", "Data Source=");
                cn = cn.Replace("data_Source =", "Data Source=");
                cn = cn.Replace("Data_source=", "Data Source=");
                cn = cn.Replace("Data_source =", "Data Source=");

                cn = cn.Replace("Address =", "Address=");
                cn = cn.Replace("address=", "Address=");
                cn = cn.Replace("address =", "Address=");
                cn = cn.Replace("ADDRESS=", "Address=");
                cn = cn.Replace("ADDRESS =", "Address=");

                // Removes the space after a separator so that the ';Address=' search below still
                // finds the key in 'a=b; Address=c'.
                cn = cn.Replace("; Address=", ";Address=");

                cn = cn.Replace("Addr =", "Addr=");
                cn = cn.Replace("addr=", "Addr=");
                cn = cn.Replace("addr =", "Addr=");
                cn = cn.Replace("ADDR=", "Addr=");
                cn = cn.Replace("ADDR =", "Addr=");

                // Same separator tidy-up for the ';Addr=' search.
                cn = cn.Replace("; Addr=", ";Addr=");

                // Network Address spellings become 'server=', so they are read by the first branch
                // below.
                cn = cn.Replace("Network Address=", "server=");
                cn = cn.Replace("Network Address =", "server=");
                cn = cn.Replace("Network address=", "server=");
                cn = cn.Replace("Network address =", "server=");
                cn = cn.Replace("network Address=", "server=");
                cn = cn.Replace("network Address =", "server=");
                cn = cn.Replace("network address=", "server=");
                cn = cn.Replace("network address =", "server=");
                cn = cn.Replace("NETWORK ADDRESS=", "server=");
                cn = cn.Replace("NETWORK ADDRESS =", "server=");
                cn = cn.Replace("NETWORKADDRESS=", "server=");
                cn = cn.Replace("NETWORKADDRESS =", "server=");
                cn = cn.Replace("NetworkAddress=", "server=");
                cn = cn.Replace("NetworkAddress =", "server=");
                cn = cn.Replace("networkaddress=", "server=");
                cn = cn.Replace("networkaddress =", "server=");
                cn = cn.Replace("networkAddress=", "server=");
                cn = cn.Replace("networkAddress =", "server=");
                cn = cn.Replace("Networkaddress=", "server=");
                cn = cn.Replace("Networkaddress =", "server=");
                cn = cn.Replace("NETWORK_ADDRESS=", "server=");
                cn = cn.Replace("NETWORK_ADDRESS =", "server=");
                cn = cn.Replace("Network_Address=", "server=");
                cn = cn.Replace("Network_Address =", "server=");
                cn = cn.Replace("network_address=", "server=");
                cn = cn.Replace("network_address =", "server=");
                cn = cn.Replace("network_Address=", "server=");
                cn = cn.Replace("network_Address =", "server=");
                cn = cn.Replace("Network_address=", "server=");
                cn = cn.Replace("Network_address =", "server=");

                if (cn.ToLower().Contains("server="))
                {
                    // 7 is the length of 'server=', so the substring starts at the value; the next
                    // line ends it at the following ';'.
                    cn = cn.Substring((cn.IndexOf("server=") + 7));
                    cn = cn.Substring(0, cn.IndexOf(";"));

                    // A backslash splits host from instance. 'db1\SQLEXPRESS,1500' gives instance
                    // 'SQLEXPRESS,1500' and host 'db1'; the comma check on the instance then gives
                    // port '1500' and instance 'SQLEXPRESS'.
                    if (cn.Contains(@"\"))
                    {
                        strInstance = cn.Substring(cn.IndexOf(@"\") + 1);
                        cn = cn.Substring(0, cn.IndexOf(@"\"));

                        if (strInstance.Contains(","))
                        {
                            strPort = strInstance.Substring(strInstance.IndexOf(",") + 1);
                            strInstance = strInstance.Substring(0, strInstance.IndexOf(","));
                        }
                    }

                    // Splits a port written directly after the host, as in 'db1,1500', which gives
                    // host 'db1' and port '1500'.
                    if (cn.Contains(","))
                    {
                        strPort = cn.Substring(cn.IndexOf(",") + 1);
                        cn = cn.Substring(0, cn.IndexOf(","));
                    }

                    // Only the host is trimmed here; the instance and port get their own Trim
                    // checks below.
                    this.Server = cn.Trim();

                    if (strInstance != null)
                        if (strInstance.Trim().Length > 0) this.Instance = strInstance.Trim();
                    // A non-numeric port throws FormatException out of Parse. Instance and Port
                    // change only when the value contains them; otherwise Port keeps its value
                    // unless the named-instance rule at the end applies.
                    if (strPort != null)
                        if (strPort.Trim().Length > 0) this.Port = Convert.ToInt32(strPort);
                }

                if (cn.ToLower().Contains(";address="))
                {
                    // 9 is the length of ';Address=', including the separator that the search
                    // requires.
                    cn = cn.Substring((cn.IndexOf(";Address=") + 9));
                    cn = cn.Substring(0, cn.IndexOf(";"));

                    // Same host, instance and port split as the first branch.
                    if (cn.Contains(@"\"))
                    {
                        strInstance = cn.Substring(cn.IndexOf(@"\") + 1);
                        cn = cn.Substring(0, cn.IndexOf(@"\"));

                        if (strInstance.Contains(","))
                        {
                            strPort = strInstance.Substring(strInstance.IndexOf(",") + 1);
                            strInstance = strInstance.Substring(0, strInstance.IndexOf(","));
                        }
                    }

                    if (cn.Contains(","))
                    {
                        strPort = cn.Substring(cn.IndexOf(",") + 1);
                        cn = cn.Substring(0, cn.IndexOf(","));
                    }

                    this.Server = cn.Trim();

                    if (strInstance != null)
                        if (strInstance.Trim().Length > 0) this.Instance = strInstance.Trim();
                    if (strPort != null)
                        if (strPort.Trim().Length > 0) this.Port = Convert.ToInt32(strPort);
                }

                if (cn.ToLower().Contains(";addr="))
                {
                    // 6 is the length of ';Addr='.
                    cn = cn.Substring((cn.IndexOf(";Addr=") + 6));
                    cn = cn.Substring(0, cn.IndexOf(";"));

                    if (cn.Contains(@"\"))
                    {
                        strInstance = cn.Substring(cn.IndexOf(@"\") + 1);
                        cn = cn.Substring(0, cn.IndexOf(@"\"));

                        if (strInstance.Contains(","))
                        {
                            strPort = strInstance.Substring(strInstance.IndexOf(",") + 1);
                            strInstance = strInstance.Substring(0, strInstance.IndexOf(","));
                        }
                    }

                    if (cn.Contains(","))
                    {
                        strPort = cn.Substring(cn.IndexOf(",") + 1);
                        cn = cn.Substring(0, cn.IndexOf(","));
                    }

                    this.Server = cn.Trim();

                    if (strInstance != null)
                        if (strInstance.Trim().Length > 0) this.Instance = strInstance.Trim();
                    if (strPort != null)
                        if (strPort.Trim().Length > 0) this.Port = Convert.ToInt32(strPort);
                }

                if (cn.ToLower().Contains("data source="))
                {
                    // 12 is the length of 'Data Source='. 'Data Source=db1\SQLEXPRESS;' gives
                    // Server 'db1' and Instance 'SQLEXPRESS' with no port.
                    cn = cn.Substring((cn.IndexOf("Data Source=") + 12));
                    cn = cn.Substring(0, cn.IndexOf(";"));

                    if (cn.Contains(@"\"))
                    {
                        strInstance = cn.Substring(cn.IndexOf(@"\") + 1);
                        cn = cn.Substring(0, cn.IndexOf(@"\"));

                        if (strInstance.Contains(","))
                        {
                            strPort = strInstance.Substring(strInstance.IndexOf(",") + 1);
                            strInstance = strInstance.Substring(0, strInstance.IndexOf(","));
                        }
                    }

                    if (cn.Contains(","))
                    {
                        strPort = cn.Substring(cn.IndexOf(",") + 1);
                        cn = cn.Substring(0, cn.IndexOf(","));
                    }

                    this.Server = cn.Trim();

                    if (strInstance != null)
                        if (strInstance.Trim().Length > 0) this.Instance = strInstance.Trim();
                    if (strPort != null)
                        if (strPort.Trim().Length > 0) this.Port = Convert.ToInt32(strPort);
                }

                // A named instance without a port is reached through its name, not the default port.
                if (strInstance != null && strInstance.Trim().Length > 0 && strPort == null) this.Port = 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the catalog from 'database=' or 'Initial Catalog=' after folding the listed
        /// spellings into those two keys. If 'database=' is found, cn shrinks to its value, so
        /// 'Initial Catalog=' is read only when no 'database=' key exists. The value is stored as
        /// written up to the next ';', and a missing key leaves Database unchanged.
        /// </summary>
        private void ParseDatabase(string ConnectionString)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("database =", "database=");
                cn = cn.Replace("DATABASE=", "database=");
                cn = cn.Replace("DATABASE =", "database=");
                cn = cn.Replace("Database=", "database=");
                cn = cn.Replace("Database =", "database=");
                cn = cn.Replace("DataBase=", "database=");
                cn = cn.Replace("DataBase =", "database=");

                cn = cn.Replace("Initial Catalog =", "Initial Catalog=");
                cn = cn.Replace("Initial catalog=", "Initial Catalog=");
                cn = cn.Replace("Initial catalog =", "Initial Catalog=");
                cn = cn.Replace("initial Catalog=", "Initial Catalog=");
                cn = cn.Replace("initial Catalog =", "Initial Catalog=");
                cn = cn.Replace("initial catalog=", "Initial Catalog=");
                cn = cn.Replace("initial catalog =", "Initial Catalog=");
                cn = cn.Replace("INITIAL CATALOG=", "Initial Catalog=");
                cn = cn.Replace("INITIAL CATALOG =", "Initial Catalog=");
                cn = cn.Replace("INITIALCATALOG=", "Initial Catalog=");
                cn = cn.Replace("INITIALCATALOG =", "Initial Catalog=");
                cn = cn.Replace("InitialCatalog=", "Initial Catalog=");
                cn = cn.Replace("InitialCatalog =", "Initial Catalog=");
                cn = cn.Replace("initialcatalog=", "Initial Catalog=");
                cn = cn.Replace("initialcatalog =", "Initial Catalog=");
                cn = cn.Replace("initialCatalog=", "Initial Catalog=");
                cn = cn.Replace("initialCatalog =", "Initial Catalog=");
                cn = cn.Replace("Initialcatalog=", "Initial Catalog=");
                cn = cn.Replace("Initialcatalog =", "Initial Catalog=");
                cn = cn.Replace("INITIAL_CATALOG=", "Initial Catalog=");
                cn = cn.Replace("INITIAL_CATALOG =", "Initial Catalog=");
                cn = cn.Replace("Initial_Catalog=", "Initial Catalog=");
                cn = cn.Replace("Initial_Catalog =", "Initial Catalog=");
                cn = cn.Replace("initial_catalog=", "Initial Catalog=");
                cn = cn.Replace("initial_catalog =", "Initial Catalog=");
                cn = cn.Replace("initial_Catalog=", "Initial Catalog=");
                cn = cn.Replace("initial_Catalog =", "Initial Catalog=");
                cn = cn.Replace("Initial_catalog=", "Initial Catalog=");
                cn = cn.Replace("Initial_catalog =", "Initial Catalog=");

                if (cn.ToLower().Contains("database="))
                {
                    // 9 is the length of 'database='; 'database=Sales;' gives 'Sales'.
                    cn = cn.Substring(cn.IndexOf("database=") + 9);
                    cn = cn.Substring(0, cn.IndexOf(";"));

                    this.Database = cn;
                }

                if (cn.ToLower().Contains("initial catalog="))
                {
                    // 16 is the length of 'Initial Catalog='.
                    cn = cn.Substring(cn.IndexOf("Initial Catalog=") + 16);
                    cn = cn.Substring(0, cn.IndexOf(";"));

                    this.Database = cn;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the timeout in seconds from 'Connect Timeout', 'Connection Timeout' or a bare
        /// 'Timeout' key; both long forms are folded into 'Connect Timeout='. ct starts at 0 and is
        /// always stored, so a string with no timeout key sets ConnectionTimeout to 0, which
        /// GetConnectionTimeoutCN writes as 'Connection Timeout=0'.
        /// </summary>
        private void ParseConnectTimeout(string ConnectionString)
        {
            string cn = null;
            int ct = 0;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("Connect Timeout =", "Connect Timeout=");
                cn = cn.Replace("Connect timeout=", "Connect Timeout=");
                cn = cn.Replace("Connect timeout =", "Connect Timeout=");
                cn = cn.Replace("connect Timeout=", "Connect Timeout=");
                cn = cn.Replace("connect Timeout =", "Connect Timeout=");
                cn = cn.Replace("connect timeout=", "Connect Timeout=");
                cn = cn.Replace("connect timeout =", "Connect Timeout=");
                cn = cn.Replace("CONNECT TIMEOUT=", "Connect Timeout=");
                cn = cn.Replace("CONNECT TIMEOUT =", "Connect Timeout=");
                cn = cn.Replace("CONNECTTIMEOUT=", "Connect Timeout=");
                cn = cn.Replace("CONNECTTIMEOUT =", "Connect Timeout=");
                cn = cn.Replace("ConnectTimeout=", "Connect Timeout=");
                cn = cn.Replace("ConnectTimeout =", "Connect Timeout=");
                cn = cn.Replace("connecttimeout=", "Connect Timeout=");
                cn = cn.Replace("connecttimeout =", "Connect Timeout=");
                cn = cn.Replace("connectTimeout=", "Connect Timeout=");
                cn = cn.Replace("connectTimeout =", "Connect Timeout=");
                cn = cn.Replace("Connecttimeout=", "Connect Timeout=");
                cn = cn.Replace("Connecttimeout =", "Connect Timeout=");
                cn = cn.Replace("CONNECT_TIMEOUT=", "Connect Timeout=");
                cn = cn.Replace("CONNECT_TIMEOUT =", "Connect Timeout=");
                cn = cn.Replace("Connect_Timeout=", "Connect Timeout=");
                cn = cn.Replace("Connect_Timeout =", "Connect Timeout=");
                cn = cn.Replace("connect_timeout=", "Connect Timeout=");
                cn = cn.Replace("connect_timeout =", "Connect Timeout=");
                cn = cn.Replace("connect_Timeout=", "Connect Timeout=");
                cn = cn.Replace("connect_Timeout =", "Connect Timeout=");
                cn = cn.Replace("Connect_timeout=", "Connect Timeout=");
                cn = cn.Replace("Connect_timeout =", "Connect Timeout=");

                // 'Connection Timeout' spellings map to the same 'Connect Timeout=' key, so the
                // first branch reads both forms. The output always uses 'Connection Timeout='.
                cn = cn.Replace("Connection Timeout =", "Connect Timeout=");
                cn = cn.Replace("Connection timeout=", "Connect Timeout=");
                cn = cn.Replace("Connection timeout =", "Connect Timeout=");
                cn = cn.Replace("connection Timeout=", "Connect Timeout=");
                cn = cn.Replace("connection Timeout =", "Connect Timeout=");
                cn = cn.Replace("connection timeout=", "Connect Timeout=");
                cn = cn.Replace("connection timeout =", "Connect Timeout=");
                cn = cn.Replace("CONNECTION TIMEOUT=", "Connect Timeout=");
                cn = cn.Replace("CONNECTION TIMEOUT =", "Connect Timeout=");
                cn = cn.Replace("CONNECTIONTIMEOUT=", "Connect Timeout=");
                cn = cn.Replace("CONNECTIONTIMEOUT =", "Connect Timeout=");
                cn = cn.Replace("ConnectionTimeout=", "Connect Timeout=");
                cn = cn.Replace("ConnectionTimeout =", "Connect Timeout=");
                cn = cn.Replace("connectiontimeout=", "Connect Timeout=");
                cn = cn.Replace("connectiontimeout =", "Connect Timeout=");
                cn = cn.Replace("connectionTimeout=", "Connect Timeout=");
                cn = cn.Replace("connectionTimeout =", "Connect Timeout=");
                cn = cn.Replace("Connectiontimeout=", "Connect Timeout=");
                cn = cn.Replace("Connectiontimeout =", "Connect Timeout=");
                cn = cn.Replace("CONNECTION_TIMEOUT=", "Connect Timeout=");
                cn = cn.Replace("CONNECTION_TIMEOUT =", "Connect Timeout=");
                cn = cn.Replace("Connection_Timeout=", "Connect Timeout=");
                cn = cn.Replace("Connection_Timeout =", "Connect Timeout=");
                cn = cn.Replace("connection_timeout=", "Connect Timeout=");
                cn = cn.Replace("connection_timeout =", "Connect Timeout=");
                cn = cn.Replace("connection_Timeout=", "Connect Timeout=");
                cn = cn.Replace("connection_Timeout =", "Connect Timeout=");
                cn = cn.Replace("Connection_timeout=", "Connect Timeout=");
                cn = cn.Replace("Connection_timeout =", "Connect Timeout=");

                // Folds the bare key's spellings. 'Connect Timeout=' already has 'Timeout=' in
                // this case, so it is left untouched.
                cn = cn.Replace("Timeout =", "Timeout=");
                cn = cn.Replace("timeout=", "Timeout=");
                cn = cn.Replace("timeout =", "Timeout=");
                cn = cn.Replace("TIMEOUT=", "Timeout=");
                cn = cn.Replace("TIMEOUT =", "Timeout=");

                if (cn.ToLower().Contains("connect timeout="))
                {
                    // 16 is the length of 'Connect Timeout='; 'Connect Timeout=30;' gives 30. An
                    // empty value leaves ct at 0.
                    cn = cn.Substring(cn.IndexOf("Connect Timeout=") + 16);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0) ct = Convert.ToInt32(cn);
                }

                // After a match above, cn holds only the number, so this branch reads a bare
                // 'Timeout=' key only when no long form was present.
                if (cn.ToLower().Contains("timeout="))
                {
                    // 8 is the length of 'Timeout='.
                    cn = cn.Substring(cn.IndexOf("Timeout=") + 8);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0) ct = Convert.ToInt32(cn);
                }

                this.ConnectionTimeout = ct;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets Pooling from a 'Pooling=' key: true when the value contains '1' or 'true' in any
        /// case, and false for other text or when the key is absent. A key with an empty value, as
        /// in 'Pooling=;', leaves the property unchanged.
        /// </summary>
        private void ParsePooling(string ConnectionString)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("Pooling =", "Pooling=");
                cn = cn.Replace("pooling=", "Pooling=");
                cn = cn.Replace("pooling =", "Pooling=");
                cn = cn.Replace("POOLING=", "Pooling=");
                cn = cn.Replace("POOLING =", "Pooling=");

                if (cn.ToLower().Contains("pooling="))
                {
                    // 8 is the length of 'Pooling='; 'Pooling=True;' gives 'True'.
                    cn = cn.Substring(cn.IndexOf("Pooling=") + 8);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (cn.Contains("1") || cn.ToLower().Contains("true"))
                        {
                            this.Pooling = true;
                        }
                        else
                        {
                            this.Pooling = false;
                        }
                    }
                }
                else
                {
                    this.Pooling = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets MaxPoolSize from 'Max Pool Size=' only while Pooling is true. With pooling on, a
        /// size of 0 or a missing key becomes 500; with pooling off the size is 0 whatever the
        /// input says. Examples: 'Pooling=true;Max Pool Size=50' gives 50, 'Pooling=true' gives
        /// 500, and 'Max Pool Size=50' alone gives 0.
        /// </summary>
        private void ParseMaxPoolSize(string ConnectionString)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("Max Pool Size =", "Max Pool Size=");
                cn = cn.Replace("MaxPoolSize=", "Max Pool Size=");
                cn = cn.Replace("MaxPoolSize =", "Max Pool Size=");
                cn = cn.Replace("max pool size=", "Max Pool Size=");
                cn = cn.Replace("max pool size =", "Max Pool Size=");
                cn = cn.Replace("maxpoolsize=", "Max Pool Size=");
                cn = cn.Replace("maxpoolsize =", "Max Pool Size=");
                cn = cn.Replace("max Pool Size=", "Max Pool Size=");
                cn = cn.Replace("max Pool Size =", "Max Pool Size=");
                cn = cn.Replace("Max pool Size=", "Max Pool Size=");
                cn = cn.Replace("Max pool Size =", "Max Pool Size=");
                cn = cn.Replace("Max Pool size=", "Max Pool Size=");
                cn = cn.Replace("Max Pool size =", "Max Pool Size=");
                cn = cn.Replace("MAX POOL SIZE=", "Max Pool Size=");
                cn = cn.Replace("MAX POOL SIZE =", "Max Pool Size=");
                cn = cn.Replace("MAXPOOLSIZE=", "Max Pool Size=");
                cn = cn.Replace("MAXPOOLSIZE =", "Max Pool Size=");
                cn = cn.Replace("max Pool size=", "Max Pool Size=");
                cn = cn.Replace("max Pool size =", "Max Pool Size=");
                cn = cn.Replace("Max pool size=", "Max Pool Size=");
                cn = cn.Replace("Max pool size =", "Max Pool Size=");
                cn = cn.Replace("max pool Size=", "Max Pool Size=");
                cn = cn.Replace("max pool Size =", "Max Pool Size=");
                cn = cn.Replace("MaxPool Size=", "Max Pool Size=");
                cn = cn.Replace("MaxPool Size =", "Max Pool Size=");
                cn = cn.Replace("MAXPOOL Size=", "Max Pool Size=");
                cn = cn.Replace("MAXPOOL Size =", "Max Pool Size=");
                cn = cn.Replace("MaxPool SIZE=", "Max Pool Size=");
                cn = cn.Replace("MaxPool SIZE =", "Max Pool Size=");
                cn = cn.Replace("MAXPOOL SIZE=", "Max Pool Size=");
                cn = cn.Replace("MAXPOOL SIZE =", "Max Pool Size=");
                cn = cn.Replace("Max PoolSize=", "Max Pool Size=");
                cn = cn.Replace("Max PoolSize =", "Max Pool Size=");
                cn = cn.Replace("MAX PoolSize=", "Max Pool Size=");
                cn = cn.Replace("MAX PoolSize =", "Max Pool Size=");
                cn = cn.Replace("Max POOLSIZE=", "Max Pool Size=");
                cn = cn.Replace("Max POOLSIZE =", "Max Pool Size=");
                cn = cn.Replace("Max Pool SIZE=", "Max Pool Size=");
                cn = cn.Replace("Max Pool SIZE =", "Max Pool Size=");
                cn = cn.Replace("Max POOL Size=", "Max Pool Size=");
                cn = cn.Replace("Max POOL Size =", "Max Pool Size=");
                cn = cn.Replace("MAX Pool Size=", "Max Pool Size=");
                cn = cn.Replace("MAX Pool Size =", "Max Pool Size=");

                if (cn.ToLower().Contains("max pool size="))
                {
                    // 14 is the length of 'Max Pool Size='. An empty value leaves MaxPoolSize
                    // unchanged.
                    cn = cn.Substring(cn.IndexOf("Max Pool Size=") + 14);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (this.Pooling)
                        {
                            // Parsed only on this path, so a non-numeric size throws
                            // FormatException only when pooling is on.
                            this.MaxPoolSize = Convert.ToInt32(cn);
                            if (this.MaxPoolSize == 0) this.MaxPoolSize = 500;
                        }
                        else
                        {
                            this.MaxPoolSize = 0;
                        }
                    }
                }
                else
                {
                    if (this.Pooling)
                    {
                        this.MaxPoolSize = 500;
                    }
                    else
                    {
                        this.MaxPoolSize = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets PersistSecurityInfo after folding the listed spellings into 'Persist Security
        /// Info='. It becomes true when the value contains '1', 'true' or 'yes' in any case, and
        /// false for other text or when the key is absent.
        /// </summary>
        private void ParsePersistSecurityInfo(string ConnectionString)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("Persist Security Info =", "Persist Security Info=");
                cn = cn.Replace("PersistSecurityInfo=", "Persist Security Info=");
                cn = cn.Replace("PersistSecurityInfo =", "Persist Security Info=");
                cn = cn.Replace("persist security info=", "Persist Security Info=");
                cn = cn.Replace("persist security info =", "Persist Security Info=");
                cn = cn.Replace("persistsecurityinfo=", "Persist Security Info=");
                cn = cn.Replace("persistsecurityinfo =", "Persist Security Info=");
                cn = cn.Replace("persist Security Info=", "Persist Security Info=");
                cn = cn.Replace("persist Security Info =", "Persist Security Info=");
                cn = cn.Replace("Persist security Info=", "Persist Security Info=");
                cn = cn.Replace("Persist security Info =", "Persist Security Info=");
                cn = cn.Replace("Persist Security info=", "Persist Security Info=");
                cn = cn.Replace("Persist Security info =", "Persist Security Info=");
                cn = cn.Replace("PERSIST SECURITY INFO=", "Persist Security Info=");
                cn = cn.Replace("PERSIST SECURITY INFO =", "Persist Security Info=");
                cn = cn.Replace("PERSISTSECURITYINFO=", "Persist Security Info=");
                cn = cn.Replace("PERSISTSECURITYINFO =", "Persist Security Info=");
                cn = cn.Replace("persist Security info=", "Persist Security Info=");
                cn = cn.Replace("persist Security info =", "Persist Security Info=");
                cn = cn.Replace("Persist security info=", "Persist Security Info=");
                cn = cn.Replace("Persist security info =", "Persist Security Info=");
                cn = cn.Replace("persist security Info=", "Persist Security Info=");
                cn = cn.Replace("persist security Info =", "Persist Security Info=");
                cn = cn.Replace("PersistSecurity Info=", "Persist Security Info=");
                cn = cn.Replace("PersistSecurity Info =", "Persist Security Info=");
                cn = cn.Replace("PERSISTSECURITY Info=", "Persist Security Info=");
                cn = cn.Replace("PERSISTSECURITY Info =", "Persist Security Info=");
                cn = cn.Replace("PersistSecurity INFO=", "Persist Security Info=");
                cn = cn.Replace("PersistSecurity INFO =", "Persist Security Info=");
                cn = cn.Replace("PERSISTSECURITY INFO=", "Persist Security Info=");
                cn = cn.Replace("PERSISTSECURITY INFO =", "Persist Security Info=");
                cn = cn.Replace("Persist SecurityInfo=", "Persist Security Info=");
                cn = cn.Replace("Persist SecurityInfo =", "Persist Security Info=");
                cn = cn.Replace("PERSIST SecurityInfo=", "Persist Security Info=");
                cn = cn.Replace("PERSIST SecurityInfo =", "Persist Security Info=");
                cn = cn.Replace("Persist SECURITYINFO=", "Persist Security Info=");
                cn = cn.Replace("Persist SECURITYINFO =", "Persist Security Info=");
                cn = cn.Replace("Persist Security INFO=", "Persist Security Info=");
                cn = cn.Replace("Persist Security INFO =", "Persist Security Info=");
                cn = cn.Replace("Persist SECURITY Info=", "Persist Security Info=");
                cn = cn.Replace("Persist SECURITY Info =", "Persist Security Info=");
                cn = cn.Replace("PERSIST Security Info=", "Persist Security Info=");
                cn = cn.Replace("PERSIST Security Info =", "Persist Security Info=");

                if (cn.ToLower().Contains("persist security info="))
                {
                    cn = cn.Substring(cn.IndexOf("Persist Security Info=") + 8);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (cn.Contains("1") || cn.ToLower().Contains("true") || cn.ToLower().Contains("yes"))
                        {
                            this.PersistSecurityInfo = true;
                        }
                        else
                        {
                            this.PersistSecurityInfo = false;
                        }
                    }
                }
                else
                {
                    this.PersistSecurityInfo = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Decides Windows authentication from 'Trusted_Connection=' or 'Integrated Security='. tc
        /// starts false and is always stored, so a string without either key turns
        /// TrustedConnection off. Values containing '1', 'true' or 'yes' count for both keys, and
        /// 'sspi' only for Integrated Security; 'Integrated Security=SSPI' gives true.
        /// </summary>
        private void ParseTrustedConnection(string ConnectionString)
        {
            string cn = null;
            bool tc = false;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("Trusted_Connection =", "Trusted_Connection=");
                cn = cn.Replace("Trusted_connection=", "Trusted_Connection=");
                cn = cn.Replace("Trusted_connection =", "Trusted_Connection=");
                cn = cn.Replace("trusted_Connection=", "Trusted_Connection=");
                cn = cn.Replace("trusted_Connection =", "Trusted_Connection=");
                cn = cn.Replace("trusted_connection=", "Trusted_Connection=");
                cn = cn.Replace("trusted_connection =", "Trusted_Connection=");
                cn = cn.Replace("TRUSTED_CONNECTION=", "Trusted_Connection=");
                cn = cn.Replace("TRUSTED_CONNECTION =", "Trusted_Connection=");
                cn = cn.Replace("TRUSTEDCONNECTION=", "Trusted_Connection=");
                cn = cn.Replace("TRUSTEDCONNECTION =", "Trusted_Connection=");
                cn = cn.Replace("TrustedConnection=", "Trusted_Connection=");
                cn = cn.Replace("TrustedConnection =", "Trusted_Connection=");
                cn = cn.Replace("trustedconnection=", "Trusted_Connection=");
                cn = cn.Replace("trustedconnection =", "Trusted_Connection=");
                cn = cn.Replace("trustedConnection=", "Trusted_Connection=");
                cn = cn.Replace("trustedConnection =", "Trusted_Connection=");
                cn = cn.Replace("Trustedconnection=", "Trusted_Connection=");
                cn = cn.Replace("Trustedconnection =", "Trusted_Connection=");
                // Spaced spellings such as 'Trusted Connection' are folded into the underscore
                // form that the search uses.
                cn = cn.Replace("TRUSTED CONNECTION=", "Trusted_Connection=");
                cn = cn.Replace("TRUSTED CONNECTION =", "Trusted_Connection=");
                cn = cn.Replace("Trusted Connection=", "Trusted_Connection=");
                cn = cn.Replace("Trusted Connection =", "Trusted_Connection=");
                cn = cn.Replace("trusted connection=", "Trusted_Connection=");
                cn = cn.Replace("trusted connection =", "Trusted_Connection=");
                cn = cn.Replace("trusted Connection=", "Trusted_Connection=");
                cn = cn.Replace("trusted Connection =", "Trusted_Connection=");
                cn = cn.Replace("Trusted connection=", "Trusted_Connection=");
                cn = cn.Replace("Trusted connection =", "Trusted_Connection=");

                cn = cn.Replace("Integrated Security =", "Integrated Security=");
                cn = cn.Replace("Integrated security=", "Integrated Security=");
                cn = cn.Replace("Integrated security =", "Integrated Security=");
                cn = cn.Replace("integrated Security=", "Integrated Security=");
                cn = cn.Replace("integrated Security =", "Integrated Security=");
                cn = cn.Replace("integrated security=", "Integrated Security=");
                cn = cn.Replace("integrated security =", "Integrated Security=");
                cn = cn.Replace("INTEGRATED SECURITY=", "Integrated Security=");
                cn = cn.Replace("INTEGRATED SECURITY =", "Integrated Security=");
                cn = cn.Replace("INTEGRATEDSECURITY=", "Integrated Security=");
                cn = cn.Replace("INTEGRATEDSECURITY =", "Integrated Security=");
                cn = cn.Replace("IntegratedSecurity=", "Integrated Security=");
                cn = cn.Replace("IntegratedSecurity =", "Integrated Security=");
                cn = cn.Replace("integratedsecurity=", "Integrated Security=");
                cn = cn.Replace("integratedsecurity =", "Integrated Security=");
                cn = cn.Replace("integratedSecurity=", "Integrated Security=");
                cn = cn.Replace("integratedSecurity =", "Integrated Security=");
                cn = cn.Replace("Integratedsecurity=", "Integrated Security=");
                cn = cn.Replace("Integratedsecurity =", "Integrated Security=");

                if (cn.ToLower().Contains("trusted_connection="))
                {
                    // 19 is the length of 'Trusted_Connection='.
                    cn = cn.Substring(cn.IndexOf("Trusted_Connection=") + 19);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (cn.Contains("1") || cn.ToLower().Contains("true") || cn.ToLower().Contains("yes"))
                        {
                            tc = true;
                        }
                    }
                }

                // After a Trusted_Connection match, cn holds only its value, so Integrated
                // Security is read only when that key is absent.
                if (cn.ToLower().Contains("integrated security="))
                {
                    // 20 is the length of 'Integrated Security='.
                    cn = cn.Substring(cn.IndexOf("Integrated Security=") + 20);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (cn.Contains("1") || cn.ToLower().Contains("true") || cn.ToLower().Contains("yes") || cn.ToLower().Contains("sspi"))
                        {
                            tc = true;
                        }
                    }
                }

                this.TrustedConnection = tc;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the failover partner after folding the listed spellings into 'Failover Partner='.
        /// Only a non-empty value is stored, as written up to the next ';'.
        /// </summary>
        private void ParseFailoverPartner(string ConnectionString)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("Failover Partner =", "Failover Partner=");
                cn = cn.Replace("Failover partner=", "Failover Partner=");
                cn = cn.Replace("Failover partner =", "Failover Partner=");
                cn = cn.Replace("failover Partner=", "Failover Partner=");
                cn = cn.Replace("failover Partner =", "Failover Partner=");
                cn = cn.Replace("failover partner=", "Failover Partner=");
                cn = cn.Replace("failover partner =", "Failover Partner=");
                cn = cn.Replace("FAILOVER PARTNER=", "Failover Partner=");
                cn = cn.Replace("FAILOVER PARTNER =", "Failover Partner=");
                cn = cn.Replace("FAILOVERPARTNER=", "Failover Partner=");
                cn = cn.Replace("FAILOVERPARTNER =", "Failover Partner=");
                cn = cn.Replace("FailoverPartner=", "Failover Partner=");
                cn = cn.Replace("FailoverPartner =", "Failover Partner=");
                cn = cn.Replace("failoverpartner=", "Failover Partner=");
                cn = cn.Replace("failoverpartner =", "Failover Partner=");
                cn = cn.Replace("failoverPartner=", "Failover Partner=");
                cn = cn.Replace("failoverPartner =", "Failover Partner=");
                cn = cn.Replace("Failoverpartner=", "Failover Partner=");
                cn = cn.Replace("Failoverpartner =", "Failover Partner=");
                cn = cn.Replace("FAILOVER_PARTNER=", "Failover Partner=");
                cn = cn.Replace("FAILOVER_PARTNER =", "Failover Partner=");
                cn = cn.Replace("Failover_Partner=", "Failover Partner=");
                cn = cn.Replace("Failover_Partner =", "Failover Partner=");
                cn = cn.Replace("failover_partner=", "Failover Partner=");
                cn = cn.Replace("failover_partner =", "Failover Partner=");
                cn = cn.Replace("failover_Partner=", "Failover Partner=");
                cn = cn.Replace("failover_Partner =", "Failover Partner=");
                cn = cn.Replace("Failover_partner=", "Failover Partner=");
                cn = cn.Replace("Failover_partner =", "Failover Partner=");

                if (cn.ToLower().Contains("failover partner="))
                {
                    // 17 is the length of 'Failover Partner='.
                    cn = cn.Substring(cn.IndexOf("Failover Partner=") + 17);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        this.FailoverPartner = cn;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the login from 'UID=' or 'User ID=' after folding the listed spellings. A 'UID='
        /// match shrinks cn to the value, so 'User ID=' is read only when no UID key exists. An
        /// empty value or a missing key leaves SQLUser unchanged.
        /// </summary>
        private void ParseUserID(string ConnectionString)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("uid=", "UID=");
                cn = cn.Replace("uid =", "UID=");
                cn = cn.Replace("UID =", "UID=");
                cn = cn.Replace("Uid =", "UID=");
                cn = cn.Replace("uID=", "UID=");
                cn = cn.Replace("uId=", "UID=");
                cn = cn.Replace("UiD=", "UID=");
                cn = cn.Replace("uiD=", "UID=");

                cn = cn.Replace("User ID =", "User ID=");
                cn = cn.Replace("User id=", "User ID=");
                cn = cn.Replace("User id =", "User ID=");
                cn = cn.Replace("user ID=", "User ID=");
                cn = cn.Replace("user ID =", "User ID=");
                cn = cn.Replace("user Id=", "User ID=");
                cn = cn.Replace("user Id =", "User ID=");
                cn = cn.Replace("user id=", "User ID=");
                cn = cn.Replace("user id =", "User ID=");
                cn = cn.Replace("USER ID=", "User ID=");
                cn = cn.Replace("USER ID =", "User ID=");
                cn = cn.Replace("USERID=", "User ID=");
                cn = cn.Replace("USERID =", "User ID=");
                cn = cn.Replace("UserID=", "User ID=");
                cn = cn.Replace("UserID =", "User ID=");
                cn = cn.Replace("userid=", "User ID=");
                cn = cn.Replace("userid =", "User ID=");
                cn = cn.Replace("userID=", "User ID=");
                cn = cn.Replace("userID =", "User ID=");
                cn = cn.Replace("userId=", "User ID=");
                cn = cn.Replace("userId =", "User ID=");
                cn = cn.Replace("Userid=", "User ID=");
                cn = cn.Replace("Userid =", "User ID=");
                cn = cn.Replace("USER_ID=", "User ID=");
                cn = cn.Replace("USER_ID =", "User ID=");
                cn = cn.Replace("User_ID=", "User ID=");
                cn = cn.Replace("User_ID =", "User ID=");
                cn = cn.Replace("User_Id=", "User ID=");
                cn = cn.Replace("User_Id =", "User ID=");
                cn = cn.Replace("user_id=", "User ID=");
                cn = cn.Replace("user_id =", "User ID=");
                cn = cn.Replace("user_ID=", "User ID=");
                cn = cn.Replace("user_ID =", "User ID=");
                cn = cn.Replace("User_id=", "User ID=");
                cn = cn.Replace("User_id =", "User ID=");

                if (cn.ToLower().Contains("uid="))
                {
                    // 4 is the length of 'UID='; 'UID=app;' gives 'app'.
                    cn = cn.Substring(cn.IndexOf("UID=") + 4);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        this.SQLUser = cn;
                    }
                }

                if (cn.ToLower().Contains("user id="))
                {
                    // 8 is the length of 'User ID='.
                    cn = cn.Substring(cn.IndexOf("User ID=") + 8);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        this.SQLUser = cn;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the password from 'PWD=' or 'Password='; as with the user, a PWD match means
        /// 'Password=' is not read. When encrypted is true, the text goes through the
        /// SQLUserEncryptedPassword setter, which decrypts it and throws if Server or Database is
        /// blank; otherwise it is stored as the plain password.
        /// </summary>
        private void ParsePassword(string ConnectionString, bool encrypted)
        {
            string cn = null;

            try
            {
                cn = ConnectionString;

                cn = cn.Replace("PWD =", "PWD=");
                cn = cn.Replace("pwd=", "PWD=");
                cn = cn.Replace("pwd =", "PWD=");
                cn = cn.Replace("Pwd=", "PWD=");
                cn = cn.Replace("Pwd =", "PWD=");
                cn = cn.Replace("PWd=", "PWD=");
                cn = cn.Replace("PWd =", "PWD=");
                cn = cn.Replace("pWD=", "PWD=");
                cn = cn.Replace("pWD =", "PWD=");
                cn = cn.Replace("pwD=", "PWD=");
                cn = cn.Replace("pwD =", "PWD=");

                cn = cn.Replace("Password =", "Password=");
                cn = cn.Replace("password=", "Password=");
                cn = cn.Replace("password =", "Password=");
                cn = cn.Replace("PASSWORD=", "Password=");
                cn = cn.Replace("PASSWORD =", "Password=");

                if (cn.ToLower().Contains("pwd="))
                {
                    // 4 is the length of 'PWD='.
                    cn = cn.Substring(cn.IndexOf("PWD=") + 4);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (encrypted)
                        {
                            this.SQLUserEncryptedPassword = cn;
                        }
                        else
                        {
                            this.SQLUserPassword = cn;
                        }
                    }
                }

                if (cn.ToLower().Contains("password="))
                {
                    // 9 is the length of 'Password='.
                    cn = cn.Substring(cn.IndexOf("Password=") + 9);
                    cn = cn.Substring(0, cn.IndexOf(";"));
                    if (cn.Length > 0)
                    {
                        if (encrypted)
                        {
                            this.SQLUserEncryptedPassword = cn;
                        }
                        else
                        {
                            this.SQLUserPassword = cn;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Methods Privates
        /// <summary>
        /// Used by TestConnectionParameters with 'master': a non-empty name replaces Database in
        /// the output, and the password is always written in plain form.
        /// </summary>
        private String ToString(string DatabaseReplacer)
        {
            string s = null;

            try
            {
                s = this.ToString(DatabaseReplacer, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return s;
        }

        /// <summary>
        /// Builds the string in a fixed order: server, database, failover partner, login, timeout,
        /// pooling, persist security info. Each Get...CN helper appends only its own 'key=value;'
        /// pairs to the shared builder. With Server 'db1', Database 'Sales', SQLUser 'app', a
        /// password, the default port and a timeout of 15, the result is
        /// 'server=db1,1433;database=Sales;UID=app;PWD=...;Connection Timeout=15;'.
        /// </summary>
        private string ToString(string DatabaseReplacer, bool IsPasswordEncrypted)
        {
            System.Text.StringBuilder ConnectionString = null;

            try
            {
                ConnectionString = new System.Text.StringBuilder();

                this.GetServerCN(ref ConnectionString);
                this.GetDatabaseCN(ref ConnectionString, DatabaseReplacer);
                this.GetFailoverPartnerCN(ref ConnectionString);

                // Any non-null replacer, even an empty one, forces the plain password; only a null
                // replacer honours IsPasswordEncrypted. An empty replacer still renders Database,
                // but with the plain password.
                if (DatabaseReplacer == null)
                {
                    this.GetSecurityCN(ref ConnectionString, IsPasswordEncrypted);
                }
                else
                {
                    this.GetSecurityCN(ref ConnectionString, false);
                }

                this.GetConnectionTimeoutCN(ref ConnectionString);
                this.GetPoolingCN(ref ConnectionString);
                this.GetPersistSecurityInfoCN(ref ConnectionString);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ConnectionString.ToString();
        }

        /// <summary>
        /// Appends 'server=host', then '\instance' and ',port' when set, and one ';' if anything
        /// was written. Host 'db1' with Instance 'SQLEXPRESS' and Port 0 gives
        /// 'server=db1\SQLEXPRESS;'; with Port 1500 it gives 'server=db1\SQLEXPRESS,1500;'.
        /// </summary>
        private void GetServerCN(ref System.Text.StringBuilder ConnectionString)
        {
            try
            {
                if (this.Server != null)
                    if (this.Server.Length > 0)
                        ConnectionString.AppendFormat("server={0}", this.Server);

                if (this.Instance != null)
                    if (this.Instance.Length > 0)
                        ConnectionString.AppendFormat(@"\{0}", this.Instance);

                if (this.Port > 0)
                    ConnectionString.AppendFormat(",{0}", this.Port);

                // The builder is empty when this helper runs first, so this tests whether anything
                // above was appended; with no server, no instance and no positive port, no ';' is
                // added.
                if (ConnectionString.Length > 0)
                    ConnectionString.Append(";");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A non-empty DatabaseReplacer is written in place of Database; a null or empty one falls
        /// back to Database, which is written only when non-empty.
        /// </summary>
        private void GetDatabaseCN(ref System.Text.StringBuilder ConnectionString, string DatabaseReplacer)
        {
            bool ShowDatabase = true;

            try
            {
                if (DatabaseReplacer != null)
                {
                    if (DatabaseReplacer.Length > 0)
                    {
                        ShowDatabase = false;
                    }
                }

                if (ShowDatabase)
                {
                    if (this.Database != null)
                        if (this.Database.Length > 0)
                            ConnectionString.AppendFormat("database={0};", this.Database);
                }
                else
                {
                    ConnectionString.AppendFormat("database={0};", DatabaseReplacer);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void GetFailoverPartnerCN(ref System.Text.StringBuilder ConnectionString)
        {
            try
            {
                if (this.FailoverPartner != null)
                    if (this.FailoverPartner.Length > 0)
                        ConnectionString.AppendFormat("Failover Partner={0};", this.FailoverPartner);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A trusted connection takes precedence: 'Trusted_Connection=True;' is written and the SQL
        /// login is dropped. Otherwise UID needs a non-empty SQLUser, and PWD also needs a
        /// non-empty plain password, so a password with no user is not written.
        /// </summary>
        private void GetSecurityCN(ref System.Text.StringBuilder ConnectionString, bool IsPasswordEncrypted)
        {
            try
            {
                if (this.TrustedConnection)
                {
                    ConnectionString.AppendFormat("Trusted_Connection={0};", this.TrustedConnection.ToString());
                }
                else
                {
                    if (this.SQLUser != null)
                    {
                        if (this.SQLUser.Length > 0)
                        {
                            ConnectionString.AppendFormat("UID={0};", this.SQLUser);

                            if (this.SQLUserPassword != null)
                            {
                                if (this.SQLUserPassword.Length > 0)
                                {
                                    if (IsPasswordEncrypted)
                                    {
                                        // Encrypts again on every render through the property
                                        // getter, which throws if Server or Database is blank.
                                        ConnectionString.AppendFormat("PWD={0};", this.SQLUserEncryptedPassword);
                                    }
                                    else
                                    {
                                        ConnectionString.AppendFormat("PWD={0};", this.SQLUserPassword);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Always writes a timeout key; zero and negative values both come out as 'Connection
        /// Timeout=0;', so -5 gives 0.
        /// </summary>
        private void GetConnectionTimeoutCN(ref System.Text.StringBuilder ConnectionString)
        {
            try
            {
                if (this.ConnectionTimeout > 0)
                    ConnectionString.AppendFormat(@"Connection Timeout={0};", this.ConnectionTimeout);
                else
                    ConnectionString.AppendFormat(@"Connection Timeout={0};", 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes nothing when Pooling is false. When true it writes 'Pooling=True;' and adds 'Max
        /// Pool Size=' only for a positive size, so a size of 0 leaves that key out.
        /// </summary>
        private void GetPoolingCN(ref System.Text.StringBuilder ConnectionString)
        {
            try
            {
                if (this.Pooling)
                {
                    ConnectionString.AppendFormat(@"Pooling={0};", Pooling.ToString());

                    if (this.MaxPoolSize > 0)
                        ConnectionString.AppendFormat(@"Max Pool Size={0};", MaxPoolSize.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void GetPersistSecurityInfoCN(ref System.Text.StringBuilder ConnectionString)
        {
            try
            {
                if (this.PersistSecurityInfo)
                    ConnectionString.AppendFormat(@"Persist Security Info={0};", PersistSecurityInfo.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Checks only that Server resolves through DNS; it opens no connection and tells nothing
        /// about whether SQL Server is listening. Any exception, including the one for a null
        /// Server, maps to false. Instance and port play no part.
        /// </summary>
        private bool isServerAvailable()
        {
            bool onLine = true;

            try
            {
                System.Net.Dns.GetHostEntry(this.Server);
            }
            catch (Exception)
            {
                onLine = false;
            }

            return onLine;
        }

        #endregion
    }
}
