using System;

namespace Selriro.Common.Archiver
{
    /// <summary>
    /// Method written into a package header; the values are those of ZPackConst.
    /// </summary>
    public enum ZArchType
    {
        ztGzipStream = ZPackConst.NetGZip,
        ztDeflateStream = ZPackConst.NetDeflate,
        ztZLibLL = ZPackConst.ZLib
    }

    public static class Synch
    {
        // Appended after the packed data with opoEndMark
        public static readonly byte[] EndPackageMark = new byte[] { 0x00, 0x00, 0xFF, 0xFF };
    }

    /// <summary>
    /// Package header: Type (1 byte), PackageCheckNumber (4), BlockSize (4), little-endian.
    /// BlockSize is the length of the packed bytes after the header.
    /// </summary>
    public class RHeader
    {
        public const int size = 9;

        public byte Type { get; set; }
        public uint PackageCheckNumber { get; set; }
        public int BlockSize { get; set; }

        public int Size
        {
            get { return size; }
        }

        public RHeader(int blockSize)
        {
            BlockSize = blockSize;
        }

        public RHeader(byte[] data)
        {
            if (data.Length < size)
                throw new ArgumentException("[RHeader]. Data shorter than header. Length=" + data.Length);

            Type = data[0];
            PackageCheckNumber = BitConverter.ToUInt32(data, 1);
            BlockSize = BitConverter.ToInt32(data, 5);
        }

        public byte[] Bytes
        {
            get
            {
                byte[] ret = new byte[size];
                ret[0] = Type;
                Array.Copy(BitConverter.GetBytes(PackageCheckNumber), 0, ret, 1, 4);
                Array.Copy(BitConverter.GetBytes(BlockSize), 0, ret, 5, 4);
                return ret;
            }
        }
    }
}
