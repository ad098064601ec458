/*
 * Encrypts text with StringCipher under a pass phrase and decrypts it again. The checks are that
 * the plain text is hidden, that the Base64 result decodes to whole 16-byte blocks, and that a
 * different pass phrase gives other cipher text and makes Decrypt throw a CryptographicException.
 */
using System.Security.Cryptography;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class StringCipherTests
    {
        [Fact]
        public void DecryptGivesBackWhatEncryptHid()
        {
            var cipherText = StringCipher.Encrypt("Password for the E-Maxx: ünïcode", "pass phrase");

            Assert.DoesNotContain("Password", cipherText);
            Assert.Equal(0, System.Convert.FromBase64String(cipherText).Length % 16);
            Assert.Equal("Password for the E-Maxx: ünïcode", StringCipher.Decrypt(cipherText, "pass phrase"));
        }

        [Fact]
        public void WrongPassPhraseDoesNotDecrypt()
        {
            var cipherText = StringCipher.Encrypt("secret", "pass phrase");

            Assert.NotEqual(cipherText, StringCipher.Encrypt("secret", "other phrase"));
            Assert.Throws<CryptographicException>(() => StringCipher.Decrypt(cipherText, "other phrase"));
        }
    }
}
