/*
 * Holds an operation's outcome as an error code, description and argument array, which other
 * assemblies can read but only this assembly can set.
 */
using System;
using System.Runtime;

namespace MireRex.SMTPRedirect.DataAccessLayer.Entities
{
    [Serializable()]
    public class OperationReturn
    {
        /// <summary>
        /// Starts at 0, and description and args start null, until internal code assigns them.
        /// </summary>
        private long _errorCode = 0;
        public long ErrorCode
        {
            get { return _errorCode; }
            internal set { _errorCode = value; }
        }

        private string _errorDescription = null;
        public string ErrorDescription
        {
            get { return _errorDescription; }
            internal set { _errorDescription = value; }
        }

        private object[] _args = null;
        public object[] Args
        {
            get { return _args; }
            internal set { _args = value; }
        }
    }
}
