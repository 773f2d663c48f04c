/*
 * Converts between lists of Recipient and MailAddress, optionally filtering or replacing by
 * recipient type. Errors are swallowed: the first two methods return null, and the third returns
 * whatever state the list reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace MireRex.Library.Mail
{
    internal class RecipientHelper
    {
        /// <summary>
        /// Each Recipient is added directly as a MailAddress; if anything throws, for example when
        /// Recipients is null, the result is null rather than a partial list.
        /// </summary>
        internal List<MailAddress> ToMailAddressList(List<Recipient> Recipients)
        {
            List<MailAddress> emails = null;
            try
            {
                emails = new List<MailAddress>();
                foreach (Recipient recipient in Recipients)
                {
                    emails.Add(recipient);
                }
            }
            catch (Exception)
            {
                emails = null;
            }
            return emails;
        }

        /// <summary>
        /// Keeps only entries whose Type matches, e.g. with two To and one Cc recipients, asking
        /// for Cc gives a one-item list.
        /// </summary>
        internal List<MailAddress> ToMailAddressList(List<Recipient> Recipients, Recipient.RecipientType Type)
        {
            List<MailAddress> emails = null;
            try
            {
                emails = new List<MailAddress>();
                foreach (Recipient recipient in Recipients)
                {
                    if (Type == recipient.Type)
                        emails.Add(recipient);
                }
            }
            catch (Exception)
            {
                emails = null;
            }
            return emails;
        }

        /// <summary>
        /// Changes ExistingRecipients in place and returns that same list: every entry of Type is
        /// removed first, then each address is appended with Type set, so a second call with the
        /// same type replaces rather than duplicates.
        /// </summary>
        public List<Recipient> ToRecipientList(List<Recipient> ExistingRecipients, List<MailAddress> Recipients, Recipient.RecipientType Type)
        {
            Recipient recipient = null;
            try
            {
                if (ExistingRecipients.Count > 0)
                {
                    if (ExistingRecipients.Exists(delegate(Recipient item)
                    {
                        return item.Type == Type;
                    }))
                    {
                        //Cleanning up the existing recipients list that has
                        //the same recipient type as the one passed as parameter
                        //Cleaning up from bottom to top in order to prevent index 
                        //array issues with experimented recipient deleting process
                        for (int index = ExistingRecipients.Count - 1; index >= 0; index--)
                        {
                            if (ExistingRecipients[index].Type == Type)
                                ExistingRecipients.RemoveAt(index);
                        }
                    }
                }
                //Adding the new recipients to the existing
                foreach (MailAddress recipient_ in Recipients)
                {
                    // A display name that is null, empty or only whitespace falls back to the
                    // address-only constructor.
                    if (recipient_.DisplayName != null)
                    {
                        if (recipient_.DisplayName.Trim().Length > 0)
                            recipient = new Recipient(recipient_.DisplayName, recipient_.Address);
                        else
                            recipient = new Recipient(recipient_.Address);
                    }
                    else
                        recipient = new Recipient(recipient_.Address);
                    recipient.Type = Type;
                    ExistingRecipients.Add(recipient);
                }
            }
            catch (Exception)
            {
            }
            // Because exceptions are swallowed, a failure mid-way returns the list partly updated,
            // e.g. old entries already removed but not every new one added.
            return ExistingRecipients;
        }
    }
}
