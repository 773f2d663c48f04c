/*
 * Converts text to and from quoted-printable form, where a byte outside printable ASCII is written
 * as an equals sign and two hex digits. The overloads taking no encoding or an encoding name pick
 * one, UTF-8 by default or by name via Encoding.GetEncoding, and pass it to the overload taking an
 * Encoding object, which does the work. Both directions must use the same encoding, since text
 * becomes bytes in it before escaping and escaped bytes are read back through it.
 */
using System;
using System.Text.RegularExpressions;

namespace MireRex.Library.Encoding
{
    /// <summary>
    /// Provides you several ways to do quoted printable encoding/decoding
    /// </summary>
    public class QuotedPrintableConverter
    {
        public string Decode(string Value)
        {
            try
            {
                Value = Decode(Value, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }
            return Value;
        }

        /// <summary>
        /// Decode a string by a specified encoding name
        /// </summary>
        /// <param name="Value">strings that will be decoded</param>
        /// <param name="EncodingName">
        /// use strings like: "iso-8859-1", "utf-8", "us-ascii", "unicode", "unicodeFFFE", "utf-16".
        /// Ref: http://msdn.microsoft.com/en-us/library/system.text.encoding(VS.71).aspx
        /// </param>
        /// <returns>result strings</returns>
        public string Decode(string Value, string EncodingName)
        {
            try
            {
                // An unrecognised EncodingName makes GetEncoding throw before any decoding starts.
                Value = Decode(Value, System.Text.Encoding.GetEncoding(EncodingName));
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }
            return Value;
        }

        /// <summary>
        /// Decode a string by specified Encoding object
        /// </summary>
        /// <param name="Value">strings that will be decoded</param>
        /// <param name="EncodingObject">C# encoding object</param>
        /// <returns>result strings</returns>
        public string Decode(string Value, System.Text.Encoding EncodingObject)
        {
            Regex r = null;
            try
            {                
                // A run of consecutive escapes such as "=C3=A9" matches as one unit, so a
                // character spread over several bytes is decoded from all of them together; only
                // uppercase hex letters match, and G to Z match too.
                r = new Regex(@"(=[0-9A-Z]{2}){1,}", RegexOptions.Multiline);
                // Each escape is decoded once, where it stands; a soft line break joins its lines.
                Value = r.Replace(Value.Replace("=\r\n", ""), m =>
                {
                    try
                    {
                        // Each escape is three characters, so the run length over three is its
                        // byte count: "=C3=A9" gives 2 bytes, 0xC3 and 0xA9, which UTF-8 turns
                        // into "é".
                        byte[] bts = new byte[m.Groups[0].Value.Length / 3];
                        for (int i = 0; i < m.Groups[0].Value.Length / 3; i++)
                        {
                            // A run holding a letter that is not hex, such as "=ZZ", makes
                            // byte.Parse throw, and the whole run is then left in the text
                            // unchanged.
                            bts[i] = byte.Parse(m.Groups[0].Value.Substring(i * 3 + 1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        }
                        char[] cs = EncodingObject.GetChars(bts);
                        return new string(cs);
                    }
                    catch { return m.Groups[0].Value; }
                });
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }
            return Value;
        }

        public string Encode(string Value)
        {
            try
            {
                Value = Encode(Value, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }
            return Value;
        }

        /// <summary>
        /// Encode a string by a specified encoding name
        /// </summary>
        /// <param name="Value">strings that will be encoded</param>
        /// <param name="EncodingName">
        /// use strings like: "iso-8859-1", "utf-8", "us-ascii", "unicode", "unicodeFFFE", "utf-16".
        /// Ref: http://msdn.microsoft.com/en-us/library/system.text.encoding(VS.71).aspx
        /// </param>
        /// <returns>result strings</returns>
        public string Encode(string Value, string EncodingName)
        {
            try
            {
                Value = Encode(Value, System.Text.Encoding.GetEncoding(EncodingName));
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }
            return Value;
        }

        /// <summary>
        /// Encode a string by specified Encoding object
        /// </summary>
        /// <param name="Value">strings that will be encoded</param>
        /// <param name="EncodingObject">C# encoding object</param>
        /// <returns>result strings</returns>
        public string Encode(string Value, System.Text.Encoding EncodingObject)
        {
            System.Text.StringBuilder sb = null;
            byte[] btes = null;
            char c = ' ';
            int lineStart = 0;
            try
            {
                sb = new System.Text.StringBuilder();
                // The input becomes bytes first, so one non-ASCII character can yield several
                // escapes: "é" in UTF-8 gives "=C3=A9".
                btes = EncodingObject.GetBytes(Value);
                foreach (byte b in btes)
                {
                    // A soft line break keeps each encoded line within 76 characters.
                    if (sb.Length - lineStart > 72)
                    {
                        // The length check runs before each byte, and a byte adds at most three
                        // characters, so a line reaches at most 75 before the break; the break's
                        // "=" then makes 76 at most. lineStart marks where the new line begins.
                        sb.Append("=\r\n");
                        lineStart = sb.Length;
                    }
                    // Tab and printable ASCII from 32 to 126 stay literal except 61, the "=" sign,
                    // which is escaped so it is not read as an escape; CR and LF fall outside, so
                    // input line breaks become "=0D=0A".
                    if (b == 0x09 || (b >= 32 && b <= 60) || (b >= 62 && b <= 126))
                    {
                        sb.Append(System.Convert.ToChar(b));
                    }
                    else
                    {
                        sb.Append('=');
                        sb.Append(b.ToString("X2"));
                    }
                }
                // A trailing space or tab can be stripped by readers that trim line ends, so the
                // last one is escaped: "a " ends as "a=20". Empty input skips this and returns an
                // empty string.
                if (sb.Length > 0)
                {
                    c = sb[sb.Length - 1];
                    if (char.IsWhiteSpace(c))
                    {
                        sb.Remove(sb.Length - 1, 1);
                        sb.Append('=');
                        sb.Append(((int)c).ToString("X2"));
                    }
                }
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }

            return sb.ToString();
        }
    }
}
