/*
 * Wraps MailAddress so that the exact string given to the constructor can be read back next to the
 * parsed address.
 */
using System;
using System.Net.Mail;

namespace MireRex.Library.Mail
{
    /// <summary>
    /// The base MailAddress constructor parses the address before the body runs, so null, empty or
    /// badly formed input makes construction throw.
    /// </summary>
    public class SimpleRecipient : MailAddress
    {
        #region "Private fields"
        string _passedEmailAddress = null;
        #endregion

        #region "*** Constructor ***"
        /// <summary>Recepent initialization</summary>
        /// <param name="EMailAddress">Contains the recipient's email address</param>
        public SimpleRecipient(string EMailAddress)
            : base(EMailAddress)
        {
            try
            {
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentNullException)
            {
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentException)
            {
                _passedEmailAddress = EMailAddress;
            }
            catch (FormatException)
            {
                _passedEmailAddress = EMailAddress;
            }
            catch (Exception) {}
        }
        #endregion

        #region "*** Properties ***"
        /// <summary>Gets the raw email address passed on the class constructor.</summary>
        public string PassedEmailAddress
        {
            get
            {
                string Val = null;

                // Falls back to the parsed Address only after the raw value has been cleared
                // through the setter. Otherwise the raw string is returned as given, and it may
                // still hold display-name text that Address leaves out.
                if (_passedEmailAddress == null)
                {
                    if (Address != null) Val = Address;
                }
                else
                {
                    Val = _passedEmailAddress;
                }

                return Val;
            }
            set
            {
                _passedEmailAddress = value;
            }
        }
        #endregion
    }
}
