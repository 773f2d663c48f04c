/*
 * Converts between byte arrays and their hexadecimal varbinary text form. TextEncrypter uses it to
 * turn ciphertext into strings and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region "MireRex"
using MireRex.Library.IO;
#endregion

namespace MireRex.Library.SQL
{
    public class Utility
    {
        /// <summary>Converts a variable of type 'Array of Byte' to a varbinary string</summary>
        /// <param name="valor">The Value to convert</param>
        /// <remarks>A varbinary string value is depended by the connection database</remarks>
        /// <returns>The converted String</returns>
        public string ConvertByteArrayToVarbinary(byte[] valor)
        {
            // BitConverter gives dash-separated uppercase pairs, so { 0x0A, 0xFF } becomes 0A-FF
            // and then 0x0AFF. An empty array gives just 0x, and a null array throws.
            return "0x" + BitConverter.ToString(valor).Replace("-", "");
        }

        /// <summary>Converts a varbinary string to a variable  of type 'Array of Byte'.</summary>
        /// <param name="valor">The varbinary string value to convert</param>
        /// <returns>The converted Array of Byte</returns>
        public byte[] ConvertVarbinaryStringToByteArray(string valor)
        {
            List<byte> byteArray = new List<byte>();
            string valueForParsing = null;
            string theArray = valor;

            // The 0x prefix is optional and checked without regard to case. Input shorter than two
            // characters makes Substring throw.
            if (valor.Substring(0, 2).ToUpper() == "0X")
            {
                theArray = valor.Substring(2);
            }
            // Length / 2 rounds down, so a trailing odd digit is ignored. For 0AFF, the pairs 0A
            // and FF give 10 and 255. A pair that is not hex throws FormatException.
            for (int i = 0; i < theArray.Length / 2; i++)
            {
                valueForParsing = theArray.Substring(i * 2, 2);
                byteArray.Add(Convert.ToByte(Convert.ToInt32(valueForParsing, 16)));
            }

            return byteArray.ToArray();
        }
    }
}
