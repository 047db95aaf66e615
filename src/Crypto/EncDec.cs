/*
 * Encrypts and decrypts strings with Rijndael in CBC mode and PKCS7 padding, producing and
 * accepting Base64 text. Both methods build the same key from a password and a cipher index looked
 * up through CipherKey, so decrypt only recovers text that was encrypted with the same password
 * and index.
 */
using System;
using System.Security.Cryptography;
using System.Text;


namespace Selriro.Common.Crypto
{
    public class EncDec
    {
        public const int GeneralEncType = 2;
        private const int GeneralKeyEncType = 2;
        private static CipherMode sCipherMode = CipherMode.CBC;
        private static PaddingMode sPaddingMode = PaddingMode.PKCS7;

        public static string encrypt(string text, string password, int cipherindex)
        {
                try
                {
                    // Size sets both key and block size in bits, while Len is the key array length
                    // in bytes; because the same array also becomes the IV, Len must equal Size/8
                    // or the IV assignment throws.
                    CipherKey cipherKey = CipherKey.getCipherKey(cipherindex);
                    RijndaelManaged rmCrypto = new RijndaelManaged();
                    rmCrypto.Mode = sCipherMode;
                    rmCrypto.Padding = sPaddingMode;
                    rmCrypto.KeySize = cipherKey.Size;
                    rmCrypto.BlockSize = cipherKey.Size;
                    byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(password);
                    // The password's UTF-8 bytes are copied into a zero-filled array: with a
                    // 32-byte key, a 5-byte password fills bytes 0–4 and leaves 27 zeros, while a
                    // 40-byte password is cut to its first 32 bytes.
                    byte[] key = new byte[cipherKey.Len];
                    int sourceIndex = passwordBytes.Length;
                    if (sourceIndex > key.Length)
                        sourceIndex = key.Length;
                    Array.Copy(passwordBytes, key, sourceIndex);
                    rmCrypto.Key = key;
                    rmCrypto.IV = key;
                    ICryptoTransform ect = rmCrypto.CreateEncryptor();
                    // ASCIIEncoding.UTF8 is the inherited Encoding.UTF8, so the text is encoded as
                    // UTF-8, not ASCII.
                    byte[] plainByte = ASCIIEncoding.UTF8.GetBytes(text);
                    byte[] cryptoByte = ect.TransformFinalBlock(plainByte, 0, plainByte.Length);
                    return Convert.ToBase64String(cryptoByte);
                }
                catch (Exception)
                {
                    throw;
                }
        }

        public static string decrypt(string text, string password, int cipherindex)
        {
                try
                {
                    CipherKey cipherKey = CipherKey.getCipherKey(cipherindex);
                    RijndaelManaged rmCrypto = new RijndaelManaged();
                    rmCrypto.Mode = sCipherMode;
                    rmCrypto.Padding = sPaddingMode;
                    rmCrypto.KeySize = cipherKey.Size;
                    rmCrypto.BlockSize = cipherKey.Size;
                    // Malformed Base64 throws here, before any key is built.
                    byte[] cipherTextBytes = Convert.FromBase64String(text);
                    byte[] passwordBytes = ASCIIEncoding.UTF8.GetBytes(password);
                    byte[] key = new byte[cipherKey.Len];
                    int sourceIndex = passwordBytes.Length;
                    if (sourceIndex > key.Length)
                        sourceIndex = key.Length;
                    Array.Copy(passwordBytes, key, sourceIndex);
                    rmCrypto.Key = key;
                    rmCrypto.IV = key;

                    ICryptoTransform dct = rmCrypto.CreateDecryptor();
                    byte[] plainByte = dct.TransformFinalBlock(cipherTextBytes, 0, cipherTextBytes.Length);
                    string ret = ASCIIEncoding.UTF8.GetString(plainByte);
                    return ret;
                }
                catch (Exception)
                {
                    throw;
                }
        }
	}
}
