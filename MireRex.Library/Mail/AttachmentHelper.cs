/*
 * Converts lists of attachments between the library's Attachment type and
 * System.Net.Mail.Attachment, in both directions. Both methods build a new list and return null
 * instead of throwing when anything fails, including a null input list.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace MireRex.Library.Mail
{
    class AttachmentHelper
    {
        /// <summary>Converts a list of attachment "MireRex.Library.Mail.Attachment" to "System.Net.Mail.Attachment".</summary>
        /// <param name="Attachment">The list of attachment to convert.</param>
        /// <returns>A list of value(s) of type "System.Net.Mail.Attachment".</returns>
        internal List<System.Net.Mail.Attachment> ToMailMicrosoftAttachment(List<Attachment> Attachment)
        {
            List<System.Net.Mail.Attachment> returnValue = null;

            try
            {
                returnValue = new List<System.Net.Mail.Attachment>();

                foreach (Attachment item in Attachment)
                {
                    // Each item is added unchanged, so the library's Attachment type must be
                    // assignable to System.Net.Mail.Attachment. No new objects are created here.
                    returnValue.Add(item);
                }
            }
            catch (Exception)
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>Converts a list of attachment "System.Net.Mail.Attachment" to "MireRex.Library.Mail.Attachment".</summary>
        /// <param name="Attachment">The list of attachment to convert.</param>
        /// <returns>A list of value(s) of type "MireRex.Library.Mail.Attachment".</returns>
        public List<Attachment> ToMailAttachment(List<System.Net.Mail.Attachment> Attachment)
        {
            List<MireRex.Library.Mail.Attachment> returnValue = null;

            try
            {
                returnValue = new List<MireRex.Library.Mail.Attachment>();

                foreach (System.Net.Mail.Attachment item in Attachment)
                {
                    // Builds a new library Attachment from each source's ContentStream and Name
                    // only. The other settings of the source attachment are not passed on.
                    returnValue.Add(new MireRex.Library.Mail.Attachment(item.ContentStream, item.Name));
                }
            }
            catch (Exception)
            {
                // Any failure throws away the partial list, so callers get null rather than the
                // items converted so far.
                returnValue = null;
            }

            return returnValue;
        }
    }
}
