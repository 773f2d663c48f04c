using System;
using System.IO;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace MireRex.Library.IO
{
    /// <summary>
    /// This class has function to deal with Files in the Directories.
    /// </summary>
    public class File
    {
        #region "  METHODS  "

        /// <summary>
        /// Gets a temporary File Name and using the extension "tmp".
        /// </summary>
        /// <returns>A string with the name of the temporary generated file.</returns>
        public string GetTemporaryFileName()
        {
            return GetTemporaryFileName("tmp");
        } //GetTemporary File Name

        /// <summary>
        /// Gets a temporary File Name using the extension provided by "defaultExtension" parameter.
        /// </summary>
        /// <param name="defaultExtension">Extension of the file.</param>
        /// <returns>A string with the name of the temporary generated file.</returns>
        public string GetTemporaryFileName(string defaultExtension)
        {
            string returnValue = null;

            try
            {
                // The GUID has its dashes removed, giving 32 hex digits, and every dot is stripped
                // from the extension. For example, ".txt" becomes "txt" and "tar.gz" becomes
                // "targz".
                returnValue = string.Format("{0}.{1}", System.Guid.NewGuid().ToString().Replace("-", ""), defaultExtension.Replace(".", ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Only a name is returned. No file is created and no folder is added.
            return returnValue;
        } //GetTemporary File Name

        #endregion
    }
}
