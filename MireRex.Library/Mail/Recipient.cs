/*
 * Extends MailAddress with a recipient kind (To, CC or BCC) and keeps the strings the caller
 * passed next to the values the base class parsed from them. Every constructor calls the base
 * first, so an address the framework cannot parse throws before any field here is set. The Passed
 * properties prefer the stored strings and fall back to the parsed ones. IsValid, Domain and
 * GetUpdatedMailAddress all read those Passed properties, so changing a Passed value after
 * construction changes what they report and build.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Mail;

namespace MireRex.Library.Mail
{
    public class Recipient: MailAddress
    {
        /// <summary>
        /// Only tags the recipient; nothing in this class acts on the kind itself.
        /// </summary>
        public enum RecipientType
        {
            BCC,
            CC,
            TO
        }

        /// <summary>
        /// Hold the arguments exactly as given, kept apart from the base class's parsed DisplayName
        /// and Address; null means nothing was stored.
        /// </summary>
        private string _passedDisplayName = null;
        private string _passedEmailAddress = null;
        /// <summary>
        /// Constructors without a Type argument leave this default, so such recipients count as TO.
        /// </summary>
        private RecipientType _type = RecipientType.TO;

        /// <summary>
        /// The base constructor parses the address before this body runs, so an invalid address
        /// throws to the caller; the catch blocks here never see those exceptions.
        /// </summary>
        public Recipient(string EMailAddress)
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the single-address constructor, but also records the recipient kind.
        /// </summary>
        public Recipient(string EMailAddress, RecipientType Type)
            : base(EMailAddress)
        {
            try
            {
                _passedEmailAddress = EMailAddress;
                this.Type = Type;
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
            catch (Exception)
            {
            }
        }

        public Recipient(string DisplayName, string EMailAddress)
            : base(EMailAddress, DisplayName)
        {
            try
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentNullException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (FormatException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (Exception)
            {
            }
        }

        public Recipient(string DisplayName, string EMailAddress, RecipientType Type)
            : base(EMailAddress, DisplayName)
        {
            try
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
                this.Type = Type;
            }
            catch (ArgumentNullException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (FormatException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The encoding goes only to the base class, which uses it for the display name; it is not
        /// stored here.
        /// </summary>
        public Recipient(string DisplayName, string EMailAddress, System.Text.Encoding DisplayNameMSEncoding)
            : base(EMailAddress, DisplayName, DisplayNameMSEncoding)
        {
            try
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentNullException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (FormatException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (Exception)
            {
            }
        }

        public Recipient(string DisplayName, string EMailAddress, System.Text.Encoding DisplayNameMSEncoding, RecipientType Type)
            : base(EMailAddress, DisplayName, DisplayNameMSEncoding)
        {
            try
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
                this.Type = Type;
            }
            catch (ArgumentNullException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (ArgumentException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (FormatException)
            {
                _passedDisplayName = DisplayName;
                _passedEmailAddress = EMailAddress;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the display name as passed in, falling back to the one parsed by the base class
        /// only when none was stored.
        /// </summary>
        public string PassedDisplayName
        {
            set { _passedDisplayName = value; }
            get
            {
                string _desdisplayName = null;
                if (_passedDisplayName == null)
                {
                    if (DisplayName != null)
                        _desdisplayName = DisplayName;
                }
                else
                    _desdisplayName = _passedDisplayName;
                return _desdisplayName;
            }
        }

        /// <summary>
        /// Constructors always store their address argument, so the fallback to the parsed Address
        /// is reached only after the setter assigns null.
        /// </summary>
        public string PassedEmailAddress
        {
            set { _passedEmailAddress = value; }
            get 
            {
                string _desEmailAddress = null;
                if (_passedEmailAddress == null)
                {
                    if (Address != null)
                        _desEmailAddress = Address;
                }
                else
                    _desEmailAddress = _passedEmailAddress;
                return _desEmailAddress;
            }
        }

        public RecipientType Type { set { _type = value; } get { return _type; } }

        /// <summary>
        /// Uses the simple character rules in IsValidEMail on the passed address, not the base
        /// class's parsing, so a value set through the setter after construction can make this
        /// false.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (IsValidEMail(PassedEmailAddress));
            }
        }

        /// <summary>
        /// Falls back to the parsed Host only when PassedEmailAddress throws, which the catch below
        /// handles.
        /// </summary>
        public string Domain
        {
            get
            {
                string _domain = null;
                try
                {
                    if (PassedEmailAddress.Contains("@"))
                        _domain = PassedEmailAddress.Substring(PassedEmailAddress.IndexOf("@") + 1);
                    else
                        _domain = PassedEmailAddress;
                }
                catch (Exception)
                {
                    // Reached when PassedEmailAddress is null; the parsed host is used instead.
                    _domain = Host;
                }
                return _domain;
            }
        }

        /// <summary>
        /// Rebuilds an address from the Passed values, so later setter changes take effect here; a
        /// null PassedDisplayName is accepted by MailAddress.
        /// </summary>
        public System.Net.Mail.MailAddress GetUpdatedMailAddress()
        {
            System.Net.Mail.MailAddress mailAddress = null;
            try
            {
                // If the passed address no longer parses, the catch returns this object, so the
                // caller still gets the base-parsed address.
                mailAddress = new System.Net.Mail.MailAddress(PassedEmailAddress, PassedDisplayName);
            }
            catch (Exception)
            {
                mailAddress = this;
            }
            return mailAddress;
        }

        /// <summary>
        /// Accepts an address only if it has an "@" that is not the first character, and a "." at
        /// least two characters after that "@".
        /// </summary>
        private bool IsValidEMail(string EMail)
        {
            bool isValid = true;
            try
            {
                if (!EMail.Contains("@") || !EMail.Contains("."))
                    isValid = false;
                if (EMail.IndexOf("@") == 0 && isValid)
                    isValid = false;
                // Uses the last "." against the first "@", so a dot only before the "@" fails, as
                // in "a.b@cd".
                if(EMail.LastIndexOf(".") < (EMail.IndexOf("@") + 2) && isValid)
                    isValid = false;
            }
            catch (Exception)
            {
                // A null EMail throws on Contains and lands here, so a missing address is reported
                // as invalid rather than raising an exception.
                isValid = false;
            }
            return isValid;
        }
    }
}
