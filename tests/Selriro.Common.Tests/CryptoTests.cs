/*
 * Checks that EncDec.encrypt and EncDec.decrypt round-trip a text that mixes ASCII and Hebrew for
 * every cipher index. It also checks that indexes give different output, that passwords are cut to
 * the key length, and that bad input is handled.
 */
using System;
using Selriro.Common.Crypto;
using Xunit;

namespace Selriro.Common.Tests
{
    public class CryptoTests
    {
        private const string Text = "Login: trader7 / שלום / 52.30";

        // J4
        [Fact]
        public void EncryptThenDecryptGivesTheTextBackForEachCipherIndex()
        {
            // The valid indexes run from 0 up to GeneralEncType.
            for (int cipherindex = 0; cipherindex <= EncDec.GeneralEncType; cipherindex++)
            {
                string encrypted = EncDec.encrypt(Text, "secret", cipherindex);
                Assert.NotEqual(Text, encrypted);
                Assert.Equal(Text, EncDec.decrypt(encrypted, "secret", cipherindex));
            }
        }

        [Fact]
        public void CipherIndexesDifferAndAPasswordIsCutToTheKeyLength()
        {
            Assert.NotEqual(EncDec.encrypt(Text, "secret", 0), EncDec.encrypt(Text, "secret", 1));
            // Index 0 uses a 128-bit, 16-byte key, so anything after 16 password characters is
            // ignored and the added "tail" changes nothing.
            string longPassword = new string('p', 16);
            Assert.Equal(EncDec.encrypt(Text, longPassword, 0), EncDec.encrypt(Text, longPassword + "tail", 0));
        }

        [Fact]
        public void AWrongPasswordDoesNotGiveTheTextBack()
        {
            string encrypted = EncDec.encrypt(Text, "secret", EncDec.GeneralEncType);
            string back = null;
            // A wrong key can fail on padding and throw, or decrypt to other text; either way is
            // accepted, as long as the original text does not come back.
            try
            {
                back = EncDec.decrypt(encrypted, "Secret", EncDec.GeneralEncType);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
            }
            Assert.NotEqual(Text, back);
        }

        [Fact]
        public void AnUnknownCipherIndexThrows()
        {
            // CipherKey knows three sizes, so 3 and -1 are both out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => EncDec.encrypt(Text, "secret", 3));
            Assert.Throws<ArgumentOutOfRangeException>(() => EncDec.decrypt("AAAA", "secret", -1));
        }
    }
}
