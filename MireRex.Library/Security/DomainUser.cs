using System;

namespace MireRex.Library.Security
{
    /// <summary>
    /// This class is used to identify what was found in the domain.
    /// </summary>
    public class DomainUser
    {
        #region "  Variables  "

        /// <summary>
        /// All three fields stay null until the internal constructor or the internal setters fill
        /// them.
        /// </summary>
        private string _userDomainID = null;
        private string _userDomainName = null;
        private string _domainFQDN = null;

        #endregion

        #region "  Constructor  "

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public DomainUser()
        {
        } //Base Constructor

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <param name="UserName">The user name.</param>
        /// <param name="Domain">The FQDN that ID belongs to.</param>
        internal DomainUser(string UserID, string UserName, string Domain)
        {
            // The values are stored as given, with no check for null or empty text.
            try
            {
                _userDomainID = UserID;
                _userDomainName = UserName;
                _domainFQDN = Domain;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        } //Constructor

        #endregion

        #region "  Properties  "
        /// <summary>
        /// Gets the user ID.
        /// </summary>
        public string UserDomainID
        {
            get
            {
                return _userDomainID;
            }
            internal set
            {
                _userDomainID = value;
            }
        }
        /// <summary>
        /// Gets the user complete ID.
        /// </summary>
        public string UserDomainFullID
        {
            get
            {
                return string.Format("{0}@{1}", _userDomainID, _domainFQDN);
            }
            // This setter writes the plain ID field, not a combined value, so any later read
            // appends the domain again.
            internal set
            {
                _userDomainID = value;
            }
        }
        /// <summary>
        /// Gets the user name.
        /// </summary>
        public string UserDomainName
        {
            get
            {
                return _userDomainName;
            }
            internal set
            {
                _userDomainName = value;
            }
        }
        /// <summary>
        /// Gets the FQDN that the ID and name belongs to.
        /// </summary>
        public string DomainFQDN
        {
            get
            {
                return _domainFQDN;
            }
            internal set
            {
                _domainFQDN = value;
            }
        }
        /// <summary>
        /// Get a combination of the ID and name in the following format: ID + ' - ' + Name.
        /// </summary>
        public string CombinedUserDomainIDandName
        {
            // The result is "ID - Name", for example "jdoe - John Doe". Null parts become empty
            // text, so the " - " separator always appears.
            get
            {
                return string.Format("{0} - {1}", _userDomainID, _userDomainName);
            }
        }
        /// <summary>
        /// Get a combination of the ID and name in the following format: ID (Full) + ' - ' + Name.
        /// </summary>
        public string CombinedUserDomainFullIDandName
        {
            get
            {
                return string.Format("{0} - {1}", UserDomainFullID, _userDomainName);
            }
        }

        #endregion
    }
}
