// Stand-in for System.DirectoryServices.AccountManagement (Active Directory), which Mono lacks.
// It holds only the members MireRex.Library.Security.DomainAuthentication calls, and answers from
// the plain-text file "directory.users" in the programs' base folder, one user a line:
//     domain|login|display name
// A domain with no line in that file is treated as a directory that cannot be reached.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Machine, Domain, ApplicationDirectory }

    public enum IdentityType { SamAccountName, Name, UserPrincipalName, DistinguishedName, Sid, Guid }

    public class PrincipalContext
    {
        internal readonly List<UserPrincipal> Users = new List<UserPrincipal>();

        public PrincipalContext(ContextType contextType, string name)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "directory.users");
            if (File.Exists(file))
            {
                foreach (string[] fields in File.ReadAllLines(file).Select(line => line.Split('|')))
                {
                    if (fields.Length == 3 && string.Equals(fields[0].Trim(), name, StringComparison.OrdinalIgnoreCase))
                        Users.Add(new UserPrincipal(this) { SamAccountName = fields[1].Trim(), Name = fields[2].Trim() });
                }
            }
            if (Users.Count == 0)
                throw new Exception("The server could not be contacted: " + name);
        }
    }

    public abstract class Principal
    {
        internal PrincipalContext Context;

        public string SamAccountName { get; set; }

        public string Name { get; set; }
    }

    public class UserPrincipal : Principal
    {
        public UserPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return context.Users.FirstOrDefault(user => string.Equals(user.SamAccountName, identityValue, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class PrincipalSearcher
    {
        private readonly Principal _queryFilter;

        public PrincipalSearcher(Principal queryFilter)
        {
            _queryFilter = queryFilter;
        }

        public IEnumerable<Principal> FindAll()
        {
            return _queryFilter.Context.Users.Cast<Principal>();
        }
    }
}
