/*
 * Holds four yes/no results, each behind a property that any caller can read but only code in this
 * assembly can set. The class runs no checks of its own, so each value is whatever its setter last
 * stored.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace MireRex.Library.SQL
{
    public class ConnectionStringAvailability
    {
        #region "  VARIABLES  "

        /// <summary>
        /// All four flags start as false, so a flag that is never set reads as false.
        /// </summary>
        bool _isServerAvailable = false;
        bool _canOpenConnection = false;
        bool _canopenConnectionMaster = false;
        bool _databaseExists = false;

        #endregion

        #region "  PROPERTIES  "

        public bool IsServerAvailable
        {
            get
            {
                return _isServerAvailable;
            }
            // The internal setter keeps callers in other assemblies from changing a result.
            internal set
            {
                _isServerAvailable = value;
            }
        }

        public bool CanOpenConnection
        {
            get
            {
                return _canOpenConnection;
            }
            internal set
            {
                _canOpenConnection = value;
            }
        }

        public bool CanOpenConnectionMaster
        {
            get
            {
                return _canopenConnectionMaster;
            }
            internal set
            {
                _canopenConnectionMaster = value;
            }
        }

        public bool DatabaseExists
        {
            get
            {
                return _databaseExists;
            }
            internal set
            {
                _databaseExists = value;
            }
        }

        #endregion
    }
}
