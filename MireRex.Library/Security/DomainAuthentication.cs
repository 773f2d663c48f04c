using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;


namespace MireRex.Library.Security
{
    /// <summary>
    /// These queries run against the domain named by its FQDN, using the current user's
    /// credentials.
    /// </summary>
    public class DomainAuthentication
    {

        /// <summary>
        /// This function check all users on the domain.
        /// </summary>
        /// <param name="DomainFQDN">Domain FQDN you're willing to get the users.</param>
        /// <returns>A list of users from the domain.</returns>
        public List<string> GetUsersAccounts(string DomainFQDN)
        {
            List<string> Users = null;
            PrincipalContext ContextDomain = null;
            UserPrincipal SearchPrincipal = null;
            PrincipalSearcher Searcher = null;
            List<Principal> PrincipalList = null;

            try
            {
                ContextDomain = new PrincipalContext(ContextType.Domain, DomainFQDN);
                SearchPrincipal = new UserPrincipal(ContextDomain);
                Searcher = new PrincipalSearcher(SearchPrincipal);

                // ToList loads the whole result set before any name is read, so the result covers
                // every user the query returns.
                PrincipalList = Searcher.FindAll().ToList();

                Users = new List<string>();

                foreach (Principal item in PrincipalList)
                {
                    // Only the SAM account name is kept, in the order the search returned it.
                    Users.Add(item.SamAccountName);
                }
            }
            catch (Exception ex)
            {
                Users = null;

                throw ex;
            }

            return Users;
        }

        /// <summary>
        /// This function check all users on the domain.
        /// </summary>
        /// <param name="DomainFQDN">Domain FQDN you're willing to get the users.</param>
        /// <returns>A list of users from the domain.</returns>
        public List<DomainUser> GetUsers(string DomainFQDN)
        {
            List<DomainUser> Users = null;
            PrincipalContext ContextDomain = null;
            UserPrincipal SearchPrincipal = null;
            PrincipalSearcher Searcher = null;
            List<Principal> PrincipalList = null;

            try
            {
                ContextDomain = new PrincipalContext(ContextType.Domain, DomainFQDN);
                SearchPrincipal = new UserPrincipal(ContextDomain);
                Searcher = new PrincipalSearcher(SearchPrincipal);

                PrincipalList = Searcher.FindAll().ToList();

                Users = new List<DomainUser>();

                foreach (Principal item in PrincipalList)
                {
                    // Each user records the FQDN that was passed in, not a domain read from the
                    // directory.
                    Users.Add(new DomainUser(item.SamAccountName, item.Name, DomainFQDN));
                }
            }
            catch (Exception ex)
            {
                Users = null;

                throw ex;
            }

            return Users;
        }

        /// <summary>
        /// Verify the existence of an user in the domain.
        /// </summary>
        /// <param name="UserID">User ID to verify.</param>
        /// <param name="DomainFQDN">Domain FQDN which you are willing to verify the user.</param>
        /// <returns>Returns a YES or NO value of user existence.</returns>
        public bool VerifyUserExistence(string UserID, string DomainFQDN)
        {
            bool userExists = false;
            PrincipalContext ContextDomain = null;
            UserPrincipal SearchedUser = null;

            try
            {
                ContextDomain = new PrincipalContext(ContextType.Domain, DomainFQDN);
                // The lookup matches on the SAM account name only, so a UPN or display name will
                // not be found.
                SearchedUser = UserPrincipal.FindByIdentity(ContextDomain, IdentityType.SamAccountName, UserID);

                // A missing user returns false. A failure to reach the domain throws instead.
                if (SearchedUser != null)
                {
                    userExists = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return userExists;
        }
    }
}
