/*
 * Encrypts text into AES ciphertext, as bytes or a hex string, and decrypts it back, deriving
 * everything from a passphrase. Each public call first runs prepareEncryptionKey to turn the
 * passphrase into the 16-byte _code, then one of the generate methods to build _key from it. As a
 * result, the same passphrase always gives the same key and IV. Encrypt passes the data through a
 * temporary file in the system temp folder, while Decrypt works fully in memory. Every call
 * overwrites _code and _key, so one instance should not serve concurrent calls.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace MireRex.Library.Security
{
    #region "The class TextEncrypter"
    public class TextEncrypter
    {
        /// <summary>
        /// Sixteen bytes cut from the passphrase hash, used both as the PBKDF2 input and as the AES
        /// IV.
        /// </summary>
        private byte[] _code = null;
        private ICryptoTransform _key = null;
        /// <summary>
        /// Fixed salt shared by encryption and decryption, so both derive the same key from the
        /// same _code.
        /// </summary>
        private static readonly byte[] _salt = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07 };

        public TextEncrypter()
        { }

        /// <summary>Encrypt a string</summary>
        /// <param name="value">The string to encrypt</param>
        /// <param name="encryptionKey">The encryption key</param>        
        /// <returns>The encrypted string</returns>
        public byte[] Encrypt(string value, string encryptionKey)
        {
            byte[] processedData = null;
            byte[] processingData = null;
            CryptoStream cryptoStream = null;
            Stream stream = null;
            string tmpFileName = null;

            try
            {
                //Key preparation for ICryptoTransform encryption.
                prepareEncryptionKey(encryptionKey);

                //Get a file to write the encrypted data.
                tmpFileName = (new MireRex.Library.IO.File().GetTemporaryFileName("mmency"));
                
                //Generates the encryption key.
                genareteEncryptionKey();
                if (_key == null) throw new Exception("Unable to generate the encrytion key.");

                //Verify that the string to encrypt is valid.
                if (value.Length == 0) throw new Exception("Invalid string value.");

                //Convert the string to array of bytes.
                processingData = System.Text.Encoding.UTF8.GetBytes(value);

                //Write the encrypted data to the selected file.
                stream = new FileStream(Path.Combine(Path.GetTempPath(), tmpFileName), FileMode.Create, FileAccess.Write);
                // The CryptoStream encrypts the bytes as they are written and passes the
                // ciphertext on to the file stream.
                cryptoStream = new CryptoStream(stream, _key, CryptoStreamMode.Write);
                cryptoStream.Write(processingData, 0, processingData.Length);
                // Disposing the CryptoStream writes the final PKCS7-padded block, so this must
                // happen before the file is read back, or the last block would be missing. Output
                // length is a multiple of 16: a 5-byte UTF-8 input becomes 16 bytes, and a 16-byte
                // input becomes 32.
                cryptoStream.Dispose();
                cryptoStream.Close();
                stream.Dispose();
                stream.Close();

                //Read all bytes in the encryption file.
                processedData = System.IO.File.ReadAllBytes(Path.Combine(Path.GetTempPath(), tmpFileName));

                //Delete the encryption file.
                System.IO.File.Delete(Path.Combine(Path.GetTempPath(), tmpFileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return processedData;
        }

        /// <summary>Encrypt a string</summary>
        /// <param name="value">The string to encrypt</param>
        /// <param name="encryptionKey">The encryption key</param>        
        /// <returns>The encrypted string</returns>
        public string EncryptToString(string value, string encryptionKey)
        {
            // Returns the ciphertext as 0x-prefixed uppercase hex, which DecryptFromString accepts
            // back.
            return (new MireRex.Library.SQL.Utility().ConvertByteArrayToVarbinary(Encrypt(value, encryptionKey)));
        }

        /// <summary>Decrypt a string</summary>
        /// <param name="value">The string to decrypt</param>
        /// <param name="encryptionKey">The encryption key</param>        
        /// <returns>The decrypted string.</returns>
        public string Decrypt(byte[] value, string encryptionKey)
        {
            string returnValue = null;
            CryptoStream cryptoStream = null;
            Stream stream = null;
            StreamReader streanReader = null;

            try
            {
                //Key preparation for ICryptoTransform encryption.
                prepareEncryptionKey(encryptionKey);

                //Generates the encryption key.
                genareteDecryptionKey();
                if (_key == null) throw new Exception("Unable to generate the encrytion key.");

                //Verify that the string to encrypt is valid.
                if (value.Length == 0) throw new Exception("Invalid string value.");

                //Read the encrypted stream.
                stream = new MemoryStream(value);
                // Reading through a decryptor CryptoStream reverses the AES transform and removes
                // the PKCS7 padding. A wrong passphrase or damaged input normally raises
                // CryptographicException when the final block is read.
                cryptoStream = new CryptoStream(stream, _key, CryptoStreamMode.Read);
                // StreamReader defaults to UTF-8, which matches the encoding Encrypt used for the
                // plaintext.
                streanReader = new StreamReader(cryptoStream);

                //Return the decrypted string.
                returnValue = streanReader.ReadToEnd();

                cryptoStream.Dispose();
                cryptoStream.Close();
                stream.Dispose();
                stream.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return returnValue;
        }

        /// <summary>Decrypt a string</summary>
        /// <param name="value">The string to decrypt</param>
        /// <param name="encryptionKey">The encryption key</param>        
        /// <returns>The decrypted string.</returns>
        public string DecryptFromString(string value, string encryptionKey)
        {
            // Accepts the hex form produced by EncryptToString, with or without the 0x prefix.
            return Decrypt((new MireRex.Library.SQL.Utility().ConvertVarbinaryStringToByteArray(value)), encryptionKey);
        }

        /// <summary>Prepare the encryption data.</summary>
        /// <param name="encryptionKey">The string used to generate the encryption key.</param>
        private void prepareEncryptionKey(string encryptionKey)
        {
            SHA384 sha384 = null;
            byte[] hashedCode = null;

            try
            {
                sha384 = new SHA384Managed();
                // Hashes the UTF-16 bytes of the passphrase. SHA-384 gives 48 bytes, and bytes 8
                // through 23 are kept as _code. A null passphrase throws here.
                hashedCode = sha384.ComputeHash(System.Text.Encoding.Unicode.GetBytes(encryptionKey));
                _code = new byte[16];
                Array.Copy(hashedCode, 8, _code, 0, 16);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>Generate a key for the encryption process.</summary>
        private void genareteEncryptionKey()
        {
            AesCryptoServiceProvider aes = null;

            try
            {
                aes = new AesCryptoServiceProvider();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                // PBKDF2 with 65536 iterations stretches _code into a 16-byte key, so AES runs
                // with a 128-bit key. Because the IV is _code itself, a given passphrase always
                // encrypts a given text to the same bytes.
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(_code, _salt, 65536);
                aes.Key = pdb.GetBytes(16);
                aes.IV = _code;

                _key = aes.CreateEncryptor();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>Generate a key for the decryption process.</summary>
        private void genareteDecryptionKey()
        {
            AesCryptoServiceProvider aes = null;

            try
            {
                aes = new AesCryptoServiceProvider();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                // This must match genareteEncryptionKey in mode, padding, salt, iteration count
                // and key length, or existing ciphertext will no longer decrypt.
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(_code, TextEncrypter._salt, 65536);
                aes.Key = pdb.GetBytes(16);
                aes.IV = _code;

                _key = aes.CreateDecryptor();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    #endregion
}
