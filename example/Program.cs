/*
 * Turns the command-line words, or a fixed quote line when there are none, into UTF-8 bytes and
 * runs them through every ZPackConst method: each is packed, unpacked and compared with the
 * starting text, and the packed size is printed. Methods that PackData turns down are reported as
 * not supported and skipped. The same text is then encrypted and decrypted with one password and
 * cipher index.
 */
using System;
using System.Text;
using Selriro.Common.Archiver;
using Selriro.Common.ClassesDefinition;
using Selriro.Common.Crypto;

// Packs a text with each method and unpacks it, then encrypts and decrypts it.
class Program
{
    static void Main(string[] args)
    {
        string text = args.Length > 0 ? string.Join(" ", args) : "Quotes for paper 1101: 52.30, 52.35, 52.40";
        byte[] data = Encoding.UTF8.GetBytes(text);

        foreach (ZPackConst method in Enum.GetValues(typeof(ZPackConst)))
        {
            byte[] packed = StaticUtils.PackData(data, method);
            // PackData gives null for a method it cannot pack, so the loop prints that and goes on
            // to the next method instead of unpacking.
            if (null == packed)
            {
                Console.WriteLine("{0,-10} not supported", method);
                continue;
            }
            byte[] back = StaticUtils.ExtractData(packed);
            // ExtractData can give null for data it cannot read, so null is checked before
            // decoding; the result counts as whole only when the decoded string equals the
            // original text exactly.
            bool whole = null != back && Encoding.UTF8.GetString(back) == text;
            Console.WriteLine("{0,-10} {1,5} bytes, text back whole: {2}", method, packed.Length, whole);
        }

        // Decrypting needs the same password and cipher index that encrypted the text; a different
        // index means a different key size.
        string encrypted = EncDec.encrypt(text, "password", EncDec.GeneralEncType);
        Console.WriteLine("encrypted: " + encrypted);
        Console.WriteLine("decrypted: " + EncDec.decrypt(encrypted, "password", EncDec.GeneralEncType));
    }
}
