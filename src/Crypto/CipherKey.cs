using System;

namespace Selriro.Common.Crypto
{
    /// <summary>
    /// Key and block size of a cipher index: Size in bits, Len in key bytes.
    /// </summary>
    public class CipherKey
    {
        private static readonly int[] sSizes = new int[] { 128, 192, 256 };

        public int Size { get; private set; }

        public int Len
        {
            get { return Size / 8; }
        }

        private CipherKey(int size)
        {
            Size = size;
        }

        public static CipherKey getCipherKey(int cipherindex)
        {
            if (cipherindex < 0 || cipherindex >= sSizes.Length)
                throw new ArgumentOutOfRangeException("cipherindex", cipherindex, "Unknown cipher index");

            return new CipherKey(sSizes[cipherindex]);
        }
    }
}
