/*
 * Converts text to and from a form in which characters are written as "=" followed by two
 * uppercase hex digits, using long fixed chains of String.Replace calls, and hands out the code
 * page 28591 Encoding. DecodeHexadecimal deletes escapes in the =00 to =1F and =7F to =9F ranges,
 * maps the other listed escapes to their ISO 8859-1 characters, and turns =3D back into "=" only
 * at the very end. EncodeHexadecimal runs the other way: "=" becomes =3D first, and then each
 * listed character becomes its escape. Every Replace works on the result of the one before it, so
 * the order of the lines is part of the logic. The class keeps no state between calls.
 */
using System;
using System.Text;

namespace MireRex.Library.Encoding
{
    /// <summary>
    /// Use this class to encode and decode ISO 8859-1 format in your own funcionality.
    /// </summary>
    public class ISO88591
    {
        #region "  METHODS  "

        /// <summary>
        /// Use this function to decode any ISO 8859-1 information.
        /// </summary>
        /// <param name="Value">The byte value you're looking to decode.</param>
        /// <returns>Returns the decoded hexadecimal in UTF-8 format.</returns>
        public string DecodeHexadecimal(string Value)
        {
            // Value must not be null, because calling Replace on a null reference throws and the
            // catch below passes that exception on to the caller. An empty string goes through
            // every step and comes back empty.
            try
            {
                //Invalid values which shouldn't have been used by any programmer.
                Value = Value.Replace("=00", "");
                // Like the =00 line above it, each escape from here down to =1F is deleted with
                // nothing put in its place. Escaped line breaks therefore vanish from the result,
                // so "Hello=0D=0Aworld" decodes to "Helloworld".
                Value = Value.Replace("=01", "");
                Value = Value.Replace("=02", "");
                Value = Value.Replace("=03", "");
                Value = Value.Replace("=04", "");
                Value = Value.Replace("=05", "");
                Value = Value.Replace("=06", "");
                Value = Value.Replace("=07", "");
                Value = Value.Replace("=08", "");
                Value = Value.Replace("=09", "");
                Value = Value.Replace("=0A", "");
                Value = Value.Replace("=0B", "");
                Value = Value.Replace("=0C", "");
                Value = Value.Replace("=0D", "");
                Value = Value.Replace("=0E", "");
                Value = Value.Replace("=0F", "");
                Value = Value.Replace("=10", "");
                Value = Value.Replace("=11", "");
                Value = Value.Replace("=12", "");
                Value = Value.Replace("=13", "");
                Value = Value.Replace("=14", "");
                Value = Value.Replace("=15", "");
                Value = Value.Replace("=16", "");
                Value = Value.Replace("=17", "");
                Value = Value.Replace("=18", "");
                Value = Value.Replace("=19", "");
                Value = Value.Replace("=1A", "");
                Value = Value.Replace("=1B", "");
                Value = Value.Replace("=1C", "");
                Value = Value.Replace("=1D", "");
                Value = Value.Replace("=1E", "");
                Value = Value.Replace("=1F", "");
                // From =20 on, each escape becomes the character whose code it names. A space is
                // written as =20, so "a=20b" decodes to "a b".
                Value = Value.Replace("=20", " ");
                Value = Value.Replace("=21", "!");
                Value = Value.Replace("=22", "\"");
                Value = Value.Replace("=23", "#");
                Value = Value.Replace("=24", "$");
                Value = Value.Replace("=25", "%");
                Value = Value.Replace("=26", "&");
                Value = Value.Replace("=27", "'");
                Value = Value.Replace("=28", "(");
                Value = Value.Replace("=29", ")");
                Value = Value.Replace("=2A", "*");
                Value = Value.Replace("=2B", "+");
                Value = Value.Replace("=2C", ",");
                Value = Value.Replace("=2D", "-");
                Value = Value.Replace("=2E", ".");
                Value = Value.Replace("=2F", "/");
                // Digit escapes decode to their digit, so "=30=39" becomes "09".
                Value = Value.Replace("=30", "0");
                Value = Value.Replace("=39", "9");
                // String.Replace is ordinal and case sensitive, so only uppercase hex digits match
                // here, and "=3a" is left as written.
                Value = Value.Replace("=3A", ":");
                Value = Value.Replace("=3B", ";");
                Value = Value.Replace("=3C", "<");
                Value = Value.Replace("=3E", ">");
                Value = Value.Replace("=3F", "?");
                Value = Value.Replace("=40", "@");
                // Replace scans once from left to right and never rescans the text it has just
                // inserted, so each line decodes every match of its own escape in a single pass.
                Value = Value.Replace("=41", "A");
                Value = Value.Replace("=5A", "Z");
                Value = Value.Replace("=5B", "[");
                Value = Value.Replace("=5C", "\\");
                Value = Value.Replace("=5D", "]");
                Value = Value.Replace("=5E", "^");
                Value = Value.Replace("=5F", "_");
                Value = Value.Replace("=60", "`");
                Value = Value.Replace("=61", "a");
                Value = Value.Replace("=7A", "z");
                Value = Value.Replace("=7B", "{");
                Value = Value.Replace("=7C", "|");
                Value = Value.Replace("=7D", "}");
                Value = Value.Replace("=7E", "~");
                // =7F through =9F are deleted in the same way as =00 to =1F. Only =A0 and above
                // map to characters, in the block that follows.
                Value = Value.Replace("=7F", "");
                Value = Value.Replace("=80", "");
                Value = Value.Replace("=81", "");
                Value = Value.Replace("=82", "");
                Value = Value.Replace("=83", "");
                Value = Value.Replace("=84", "");
                Value = Value.Replace("=85", "");
                Value = Value.Replace("=86", "");
                Value = Value.Replace("=87", "");
                Value = Value.Replace("=88", "");
                Value = Value.Replace("=89", "");
                Value = Value.Replace("=8A", "");
                Value = Value.Replace("=8B", "");
                Value = Value.Replace("=8C", "");
                Value = Value.Replace("=8D", "");
                Value = Value.Replace("=8E", "");
                Value = Value.Replace("=8F", "");
                Value = Value.Replace("=90", "");
                Value = Value.Replace("=91", "");
                Value = Value.Replace("=92", "");
                Value = Value.Replace("=93", "");
                Value = Value.Replace("=94", "");
                Value = Value.Replace("=95", "");
                Value = Value.Replace("=96", "");
                Value = Value.Replace("=97", "");
                Value = Value.Replace("=98", "");
                Value = Value.Replace("=99", "");
                Value = Value.Replace("=9A", "");
                Value = Value.Replace("=9B", "");
                Value = Value.Replace("=9C", "");
                Value = Value.Replace("=9D", "");
                Value = Value.Replace("=9E", "");
                // =9F is the last escape to be deleted. From here down, every listed escape yields
                // exactly one character.
                Value = Value.Replace("=9F", "");

                //Valid values
                Value = Value.Replace("=A0", "\u00A0");
                // Each escape from =A1 to =FF maps to the character with the same code, so
                // "Caf=E9" decodes to "Café".
                Value = Value.Replace("=A1", "¡");
                Value = Value.Replace("=A2", "¢");
                Value = Value.Replace("=A3", "£");
                Value = Value.Replace("=A4", "¤");
                Value = Value.Replace("=A5", "¥");
                Value = Value.Replace("=A6", "¦");
                Value = Value.Replace("=A7", "§");
                Value = Value.Replace("=A8", "¨");
                Value = Value.Replace("=A9", "©");
                Value = Value.Replace("=AA", "ª");
                Value = Value.Replace("=AB", "«");
                Value = Value.Replace("=AC", "¬");
                Value = Value.Replace("=AD", "\u00AD");
                Value = Value.Replace("=AE", "®");
                Value = Value.Replace("=AF", "¯");
                Value = Value.Replace("=B0", "°");
                Value = Value.Replace("=B1", "±");
                Value = Value.Replace("=B2", "²");
                Value = Value.Replace("=B3", "³");
                Value = Value.Replace("=B4", "´");
                Value = Value.Replace("=B5", "µ");
                Value = Value.Replace("=B6", "¶");
                Value = Value.Replace("=B7", "·");
                Value = Value.Replace("=B8", "¸");
                Value = Value.Replace("=B9", "¹");
                Value = Value.Replace("=BA", "º");
                Value = Value.Replace("=BB", "»");
                Value = Value.Replace("=BC", "¼");
                Value = Value.Replace("=BD", "½");
                Value = Value.Replace("=BE", "¾");
                Value = Value.Replace("=BF", "¿");
                Value = Value.Replace("=C0", "À");
                Value = Value.Replace("=C1", "Á");
                Value = Value.Replace("=C2", "Â");
                Value = Value.Replace("=C3", "Ã");
                Value = Value.Replace("=C4", "Ä");
                Value = Value.Replace("=C5", "Å");
                Value = Value.Replace("=C6", "Æ");
                Value = Value.Replace("=C7", "Ç");
                Value = Value.Replace("=C8", "È");
                Value = Value.Replace("=C9", "É");
                Value = Value.Replace("=CA", "Ê");
                Value = Value.Replace("=CB", "Ë");
                Value = Value.Replace("=CC", "Ì");
                Value = Value.Replace("=CD", "Í");
                Value = Value.Replace("=CE", "Î");
                Value = Value.Replace("=CF", "Ï");
                Value = Value.Replace("=D0", "Ð");
                Value = Value.Replace("=D1", "Ñ");
                Value = Value.Replace("=D2", "Ò");
                Value = Value.Replace("=D3", "Ó");
                Value = Value.Replace("=D4", "Ô");
                Value = Value.Replace("=D5", "Õ");
                Value = Value.Replace("=D6", "Ö");
                Value = Value.Replace("=D7", "×");
                Value = Value.Replace("=D8", "Ø");
                Value = Value.Replace("=D9", "Ù");
                Value = Value.Replace("=DA", "Ú");
                Value = Value.Replace("=DB", "Û");
                Value = Value.Replace("=DC", "Ü");
                Value = Value.Replace("=DD", "Ý");
                Value = Value.Replace("=DE", "Þ");
                Value = Value.Replace("=DF", "ß");
                Value = Value.Replace("=E0", "à");
                Value = Value.Replace("=E1", "á");
                Value = Value.Replace("=E2", "â");
                Value = Value.Replace("=E3", "ã");
                Value = Value.Replace("=E4", "ä");
                Value = Value.Replace("=E5", "å");
                Value = Value.Replace("=E6", "æ");
                Value = Value.Replace("=E7", "ç");
                Value = Value.Replace("=E8", "è");
                Value = Value.Replace("=E9", "é");
                Value = Value.Replace("=EA", "ê");
                Value = Value.Replace("=EB", "ë");
                Value = Value.Replace("=EC", "ì");
                Value = Value.Replace("=ED", "í");
                Value = Value.Replace("=EE", "î");
                Value = Value.Replace("=EF", "ï");
                Value = Value.Replace("=F0", "ð");
                Value = Value.Replace("=F1", "ñ");
                Value = Value.Replace("=F2", "ò");
                Value = Value.Replace("=F3", "ó");
                Value = Value.Replace("=F4", "ô");
                Value = Value.Replace("=F5", "õ");
                Value = Value.Replace("=F6", "ö");
                Value = Value.Replace("=F7", "÷");
                Value = Value.Replace("=F8", "ø");
                Value = Value.Replace("=F9", "ù");
                Value = Value.Replace("=FA", "ú");
                Value = Value.Replace("=FB", "û");
                Value = Value.Replace("=FC", "ü");
                Value = Value.Replace("=FD", "ý");
                Value = Value.Replace("=FE", "þ");
                // With this line, every escape from =A0 to =FF has been replaced. The final step
                // below is the only one that can produce an "=".
                Value = Value.Replace("=FF", "ÿ");
                // =3D is turned into "=" last, so that the "=" it gives starts no escape that a
                // line above would decode again: "=3D41" stays "=41".
                Value = Value.Replace("=3D", "=");
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }

            // Each decoded escape shrinks three characters to one or to none, so the result is
            // never longer than the input.
            return Value;
        } //DecodeHexadecimal

        /// <summary>
        /// Use this function to encoded your our information in ISO 8859-1 format.
        /// </summary>
        /// <param name="Value">The byte value you're looking to encode.</param>
        /// <returns>Returns the value encoded in hexadecimal format.</returns>
        public string EncodeHexadecimal(string Value)
        {
            // Like DecodeHexadecimal, this needs a non-null Value. The order of the steps below
            // decides which inserted escapes later steps leave alone, so moving a line can change
            // the output.
            try
            {
                //Valid values
                Value = Value.Replace("=", "=3D");
                // "=" was escaped to =3D on the line above, before any other escape exists. If
                // that step were moved lower, the "=" of every escape added before it would itself
                // become =3D, and "A" would end up as "=3D41".
                Value = Value.Replace("A", "=41");
                // Characters that have no line of their own pass through unchanged. For example,
                // "Ab" encodes to "=41b", and decoding that gives "Ab" again.
                Value = Value.Replace("!", "=21");
                Value = Value.Replace("\"", "=22");
                Value = Value.Replace("#", "=23");
                Value = Value.Replace("$", "=24");
                Value = Value.Replace("%", "=25");
                Value = Value.Replace("&", "=26");
                Value = Value.Replace("'", "=27");
                Value = Value.Replace("(", "=28");
                // The =2A added here contains an A, which stays as it is because "A" was already
                // encoded. Had "A" come later, "*" would end up as "=2=41". The same holds for
                // =3A, =5A, =7A and the escapes from =A1 on.
                Value = Value.Replace("*", "=2A");
                Value = Value.Replace("+", "=2B");
                Value = Value.Replace(",", "=2C");
                Value = Value.Replace("-", "=2D");
                Value = Value.Replace(".", "=2E");
                Value = Value.Replace("/", "=2F");
                // No escape added before these two lines holds a 0 or a 9. The ")" escape =29 does,
                // so it is added after them.
                Value = Value.Replace("0", "=30");
                // =39 is added after the "0" step, so its digits are not touched again, and the
                // digit 3 is never encoded at all.
                Value = Value.Replace("9", "=39");
                // For example, "9)" becomes "=39)" and then "=39=29". Had this line run before the
                // "9" line, the 9 inside =29 would have turned that escape into "=2=39".
                Value = Value.Replace(")", "=29");
                Value = Value.Replace(":", "=3A");
                Value = Value.Replace(";", "=3B");
                Value = Value.Replace("<", "=3C");
                Value = Value.Replace(">", "=3E");
                Value = Value.Replace("?", "=3F");
                Value = Value.Replace("@", "=40");
                Value = Value.Replace("Z", "=5A");
                Value = Value.Replace("[", "=5B");
                Value = Value.Replace("\\", "=5C");
                Value = Value.Replace("]", "=5D");
                Value = Value.Replace("^", "=5E");
                Value = Value.Replace("_", "=5F");
                Value = Value.Replace("`", "=60");
                // The =61 added here contains only the digits 6 and 1, and neither of them is ever
                // encoded, so it stays intact.
                Value = Value.Replace("a", "=61");
                // =7A keeps its A for the reason given at the "*" line. "z" itself cannot occur
                // inside any escape, so this line could sit anywhere in the order.
                Value = Value.Replace("z", "=7A");
                Value = Value.Replace("{", "=7B");
                Value = Value.Replace("|", "=7C");
                Value = Value.Replace("}", "=7D");
                Value = Value.Replace("~", "=7E");
                // From here on, each character from ¡ to ÿ takes the escape that DecodeHexadecimal
                // maps back to it, so "é" becomes "=E9". None of these characters appears inside
                // any escape, so their order among themselves does not matter.
                Value = Value.Replace("¡", "=A1");
                Value = Value.Replace("¢", "=A2");
                Value = Value.Replace("£", "=A3");
                Value = Value.Replace("¤", "=A4");
                Value = Value.Replace("¥", "=A5");
                Value = Value.Replace("¦", "=A6");
                Value = Value.Replace("§", "=A7");
                Value = Value.Replace("¨", "=A8");
                Value = Value.Replace("©", "=A9");
                Value = Value.Replace("ª", "=AA");
                Value = Value.Replace("«", "=AB");
                Value = Value.Replace("¬", "=AC");
                Value = Value.Replace("\u00AD", "=AD");
                Value = Value.Replace("®", "=AE");
                Value = Value.Replace("¯", "=AF");
                Value = Value.Replace("°", "=B0");
                Value = Value.Replace("±", "=B1");
                Value = Value.Replace("²", "=B2");
                Value = Value.Replace("³", "=B3");
                Value = Value.Replace("´", "=B4");
                Value = Value.Replace("µ", "=B5");
                Value = Value.Replace("¶", "=B6");
                Value = Value.Replace("·", "=B7");
                Value = Value.Replace("¸", "=B8");
                Value = Value.Replace("¹", "=B9");
                Value = Value.Replace("º", "=BA");
                Value = Value.Replace("»", "=BB");
                Value = Value.Replace("¼", "=BC");
                Value = Value.Replace("½", "=BD");
                Value = Value.Replace("¾", "=BE");
                Value = Value.Replace("¿", "=BF");
                Value = Value.Replace("À", "=C0");
                Value = Value.Replace("Á", "=C1");
                Value = Value.Replace("Â", "=C2");
                Value = Value.Replace("Ã", "=C3");
                Value = Value.Replace("Ä", "=C4");
                Value = Value.Replace("Å", "=C5");
                Value = Value.Replace("Æ", "=C6");
                Value = Value.Replace("Ç", "=C7");
                Value = Value.Replace("È", "=C8");
                Value = Value.Replace("É", "=C9");
                Value = Value.Replace("Ê", "=CA");
                Value = Value.Replace("Ë", "=CB");
                Value = Value.Replace("Ì", "=CC");
                Value = Value.Replace("Í", "=CD");
                Value = Value.Replace("Î", "=CE");
                Value = Value.Replace("Ï", "=CF");
                Value = Value.Replace("Ð", "=D0");
                Value = Value.Replace("Ñ", "=D1");
                Value = Value.Replace("Ò", "=D2");
                Value = Value.Replace("Ó", "=D3");
                Value = Value.Replace("Ô", "=D4");
                Value = Value.Replace("Õ", "=D5");
                Value = Value.Replace("Ö", "=D6");
                Value = Value.Replace("×", "=D7");
                Value = Value.Replace("Ø", "=D8");
                Value = Value.Replace("Ù", "=D9");
                Value = Value.Replace("Ú", "=DA");
                Value = Value.Replace("Û", "=DB");
                Value = Value.Replace("Ü", "=DC");
                Value = Value.Replace("Ý", "=DD");
                Value = Value.Replace("Þ", "=DE");
                Value = Value.Replace("ß", "=DF");
                Value = Value.Replace("à", "=E0");
                Value = Value.Replace("á", "=E1");
                Value = Value.Replace("â", "=E2");
                Value = Value.Replace("ã", "=E3");
                Value = Value.Replace("ä", "=E4");
                Value = Value.Replace("å", "=E5");
                Value = Value.Replace("æ", "=E6");
                Value = Value.Replace("ç", "=E7");
                Value = Value.Replace("è", "=E8");
                Value = Value.Replace("é", "=E9");
                Value = Value.Replace("ê", "=EA");
                Value = Value.Replace("ë", "=EB");
                Value = Value.Replace("ì", "=EC");
                Value = Value.Replace("í", "=ED");
                Value = Value.Replace("î", "=EE");
                Value = Value.Replace("ï", "=EF");
                Value = Value.Replace("ð", "=F0");
                Value = Value.Replace("ñ", "=F1");
                Value = Value.Replace("ò", "=F2");
                Value = Value.Replace("ó", "=F3");
                Value = Value.Replace("ô", "=F4");
                Value = Value.Replace("õ", "=F5");
                Value = Value.Replace("ö", "=F6");
                Value = Value.Replace("÷", "=F7");
                Value = Value.Replace("ø", "=F8");
                Value = Value.Replace("ù", "=F9");
                Value = Value.Replace("ú", "=FA");
                Value = Value.Replace("û", "=FB");
                Value = Value.Replace("ü", "=FC");
                Value = Value.Replace("ý", "=FD");
                Value = Value.Replace("þ", "=FE");
                // After this line the result holds no character from ¡ to ÿ. A round trip such as
                // "=é" to "=3D=E9" and back to "=é" relies on DecodeHexadecimal undoing =3D last.
                Value = Value.Replace("ÿ", "=FF");
            }
            catch (Exception ex)
            {
                Value = null;
                throw ex;
            }

            // Each encoded character grows to three characters and no inserted escape is encoded
            // again. The result is therefore the input length plus two for every character that
            // matched a line.
            return Value;
        } //EncodeHexadecimal

        /// <summary>
        /// Use this function to get the encoding ISO 8859-1 in your objects.
        /// </summary>
        /// <returns>Returns the encoding we are using.</returns>
        public static System.Text.Encoding GetEncoding()
        {
            // This returns code page 28591 (ISO 8859-1) from the framework's encoding table. A new
            // instance is requested on every call.
            return System.Text.Encoding.GetEncoding(28591);
        } //GetEncoding

        #endregion
    }
}
