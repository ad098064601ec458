/*
 * Turns a string into Base64 ciphertext and back with a passphrase. Encrypt and Decrypt each
 * derive the same 32-byte key from the passphrase with no salt, run Rijndael in CBC mode with the
 * shared initVectorBytes, and differ only in stream direction and text conversion. A value from
 * Encrypt decrypts only with the same passphrase.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BridaTec
{

    public static class StringCipher
    {
        // This constant is used to determine the keysize of the encryption algorithm in bits.
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int keysize = 256;

        public static string Encrypt(string parPlainText, string parPassPhrase)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(parPlainText);

            using (var password = new PasswordDeriveBytes(parPassPhrase, null))
            {
                // keysize / 8 is 256 / 8 = 32 bytes, and both methods must ask for the same count
                // to get the same key.
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // Writes the final padded block, without which the last block
                                // never reaches memoryStream. For example, "hello" is 5 bytes,
                                // padded to one 16-byte block, which becomes 24 Base64 characters;
                                // empty text still yields one 16-byte block.
                                cryptoStream.FlushFinalBlock();

                                return Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
        }

        public static string Decrypt(string parCipherText, string parPassPhrase)
        {
            // FromBase64String throws a FormatException on text that is not valid Base64, before
            // any key is derived.
            byte[] cipherTextBytes = Convert.FromBase64String(parCipherText);
            using (var password = new PasswordDeriveBytes(parPassPhrase, null))
            {
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
                    {
                        using (var memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Padding makes ciphertext at least as long as its plaintext, so
                                // this buffer always has room; decryptedByteCount limits what gets
                                // decoded.
                                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These 16 ASCII bytes match the 128-bit block size, and both methods use them, so Decrypt
        /// can only reverse output made with this same vector.
        /// </summary>
        private static readonly byte[] initVectorBytes = Encoding.ASCII.GetBytes("djjdljljd8r939cW");
    }
}
