/*
 * Decrypts bytes with Rijndael in CBC mode, using a key derived from Pass and Salt through
 * Rfc2898DeriveBytes and the IV field, and returns the result as a UTF-8 string. Salt, IV and Pass
 * must be set before Decrypt is called. Any failure is logged, and the method then returns an
 * empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GameDataEditor
{
    [Serializable]
    public class GDECrypto
    {
        /// <summary>
        /// Key size in bits; shifting right by 3 gives 256 / 8 = 32 key bytes.
        /// </summary>
        public const int KEY_LENGTH = 256;
        /// <summary>
        /// Salt, IV and Pass are public serializable fields, so their values come from whatever
        /// populates this object.
        /// </summary>
        public byte[] Salt;
        public byte[] IV;
        public string Pass;

        public GDECrypto()
        {
        }

        /// <summary>
        /// Decrypt the given bytes using the AES algorithm.
        /// </summary>
        public string Decrypt(byte[] cipherTextBytes)
        {
            string decryptedMessage = string.Empty;
            try
            {
                var keyBytes = new Rfc2898DeriveBytes(Pass, Salt).GetBytes(KEY_LENGTH >> 3);
                // Sized to the ciphertext length, which is at least the length of the
                // padding-stripped plaintext.
                var plainTextBytes = new byte[cipherTextBytes.Length];

                using (RijndaelManaged rijndaelCipher = new RijndaelManaged())
                {
                    // Only the mode is changed; padding stays at the RijndaelManaged default.
                    rijndaelCipher.Mode = CipherMode.CBC;

                    using (ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor(keyBytes, IV))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Only decryptedByteCount bytes are decoded, so unused trailing
                                // bytes of the buffer are not included in the string.
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                decryptedMessage = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // decryptedMessage is assigned only after a successful read, so on any exception
                // the caller receives an empty string.
                Debug.LogException(e);
            }
            return decryptedMessage;
        }
    }
}
