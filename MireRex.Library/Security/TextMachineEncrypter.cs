/*
 * Encrypts text with AES-128 in CBC mode under a key derived from a passphrase, and turns it back.
 * Each public call first runs prepareEncryptionKey, which hashes the passphrase into the shared
 * _salt and _code fields, then one of the generate methods builds the transform in _key from them;
 * Encrypt and Decrypt rely on that order, and these fields are overwritten on every call, so calls
 * running at once on one instance disturb each other. The same passphrase always gives the same
 * key and IV, so decryption needs nothing but the passphrase. The string variants wrap the byte
 * ones with SQL.Utility conversions.
 */
using System;
using System.Security.Cryptography;

namespace MireRex.Library.Security
{
    public class TextMachineEncrypter
    {
        private byte[] _code = null;
        private ICryptoTransform _key = null;
        private byte[] _salt = null;

        public TextMachineEncrypter()
        {

        }

        #region Encrypt Methods

        public byte[] Encrypt(string value, string encryptionKey)
        {
            byte[] result = null;
            byte[] valueInByte = null;
            System.Security.Cryptography.CryptoStream encryptStream = null;
            System.IO.Stream memoryStream = null;
            string fileName = null;

            try
            {
                // A null encryptionKey throws here, inside the hashing step, before any temporary
                // file is created.
                prepareEncryptionKey(encryptionKey); 
                fileName = new IO.File().GetTemporaryFileName("mmency");
                genareteEncryptionKey();
                
                if (_key == null)
                    throw new Exception("Unable to generate the encrytion key.");

                // Empty text is refused rather than encrypted; a null value throws at the Length
                // check.
                if (value.Length == 0)
                    throw new Exception("Invalid string value.");

                valueInByte = System.Text.UTF8Encoding.UTF8.GetBytes(value);

                // The ciphertext is written to a file in the temp folder named by the IO.File
                // helper, then read back whole and deleted.
                memoryStream = new System.IO.FileStream(System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName),System.IO.FileMode.Create,System.IO.FileAccess.Write);
                
                encryptStream = new System.Security.Cryptography.CryptoStream(memoryStream, _key, System.Security.Cryptography.CryptoStreamMode.Write);
                encryptStream.Write(valueInByte, 0, valueInByte.Length);

                // Disposing the crypto stream first writes the final padded block; reading the
                // file before this would miss it. With PKCS7 padding the output is always a
                // multiple of 16 bytes: 5 UTF-8 bytes give 16, and 16 give 32.
                encryptStream.Dispose();
                encryptStream.Close();                
                memoryStream.Dispose();
                memoryStream.Close();

                result = System.IO.File.ReadAllBytes(System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName));

                System.IO.File.Delete(System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public string EncryptToString(string value, string encryptionKey)
        {            
            // The bytes are rendered by SQL.Utility; DecryptFromString reverses this, so the two
            // must be used as a pair.
            return new SQL.Utility().ConvertByteArrayToVarbinary(Encrypt(value, encryptionKey));
        }

        #endregion Encrypt Methods

        #region Decrypt Methods

        public string Decrypt(byte[] value,string encryptionKey)
        {            
            string result = null;
            System.Security.Cryptography.CryptoStream decryptStream = null;
            System.IO.Stream memoryStream = null;
            System.IO.StreamReader decryptReader = null;            
                               
            try
            {
                prepareEncryptionKey(encryptionKey);
                genareteDecryptionKey();
                
                
                if(_key==null)
                    throw new Exception("Unable to generate the encrytion key.");
                                
                if (value.Length == 0)
                    throw new Exception("Invalid string value.");
                                                
                memoryStream = new System.IO.MemoryStream(value);
                

                decryptStream = new System.Security.Cryptography.CryptoStream(memoryStream, _key, System.Security.Cryptography.CryptoStreamMode.Read);
                decryptReader = new System.IO.StreamReader(decryptStream);
                // StreamReader decodes the plaintext, which Encrypt stored as UTF-8; a wrong
                // passphrase usually fails here with a padding CryptographicException.
                result = decryptReader.ReadToEnd();
                    
                decryptStream.Dispose();
                decryptStream.Close();
                memoryStream.Dispose();
                memoryStream.Close();    
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public string DecryptFromString(string value, string encryptionKey)
        {
            return Decrypt(new SQL.Utility().ConvertVarbinaryStringToByteArray(value), encryptionKey);
        }
        #endregion Decrypt Methods

        #region PrivateMethods

        private void prepareEncryptionKey(string encryptionKey)
        {           
            SHA384 sha384 = null;
            byte[] key384 = null; 
            try
            {               
                
                sha384 = new SHA384Managed();
                // The passphrase's UTF-16 bytes give a 48-byte SHA-384 hash: bytes 0 to 7 become
                // _salt and bytes 8 to 23 become _code.
                key384 = sha384.ComputeHash(System.Text.UnicodeEncoding.Unicode.GetBytes(encryptionKey));
                _salt = new byte[8];
                _code = new byte[16];
                Array.Copy(key384,0,_salt,0,8);
                Array.Copy(key384, 8, _code, 0, 16);                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void genareteEncryptionKey()
        {            
            System.Security.Cryptography.AesCryptoServiceProvider Aes = null;
            try
            {
                Aes = new System.Security.Cryptography.AesCryptoServiceProvider();
                
                Aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                Aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                // PBKDF2 with _code as password, _salt and 65536 iterations yields the 16-byte AES
                // key, while _code also serves as the 16-byte IV, so both come from the passphrase
                // alone.
                System.Security.Cryptography.Rfc2898DeriveBytes rfcCrypto = new Rfc2898DeriveBytes(_code, _salt, 65536);
                Aes.Key = rfcCrypto.GetBytes(16);
                Aes.IV = _code;                 
                _key = Aes.CreateEncryptor();                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void genareteDecryptionKey()
        {
            System.Security.Cryptography.AesCryptoServiceProvider Aes = null;
            try
            {
                Aes = new System.Security.Cryptography.AesCryptoServiceProvider();                

                Aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                Aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                // Mirrors genareteEncryptionKey step for step; any change to mode, padding,
                // iterations or key size there must be matched here, or earlier ciphertext no
                // longer decrypts.
                System.Security.Cryptography.Rfc2898DeriveBytes rfcCrypto = new Rfc2898DeriveBytes(_code, _salt, 65536);
                Aes.Key = rfcCrypto.GetBytes(16);
                Aes.IV = _code;                
                
                _key = Aes.CreateDecryptor();                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion PrivateMethods
    }

}
