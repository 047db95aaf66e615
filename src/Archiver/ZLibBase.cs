using System;
using System.IO;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    /// <summary>
    /// Base of the streaming zlib pack and extract objects: the zlib stream, its work buffer and
    /// the storage of what is already packed.
    /// </summary>
    public abstract class ZLibBase
    {
        protected ZStream z;
        protected byte[] buf;
        protected int bufsize = 4096;
        protected int flush_Renamed_Field = zlibConst.Z_NO_FLUSH;
        protected MemoryStream m_TmpStorage;

        private uint m_PackageCheckNumber = 0;

        protected ZLibBase() : this(0) { }

        protected ZLibBase(int level)
        {
            InitBlock(level);
        }

        // Fresh stream and buffer; derived classes init the stream for their direction
        protected virtual void InitBlock(int level)
        {
            z = new ZStream();
            buf = new byte[bufsize];
        }

        // What m_TmpStorage holds followed by data, framed by option
        protected byte[] ReadTempStorage(MemoryStream data, ZOutPackOption option)
        {
            MemoryStream all = new MemoryStream();
            if (null != m_TmpStorage)
                m_TmpStorage.WriteTo(all);
            data.WriteTo(all);

            if (option == ZOutPackOption.opoEndMark)
                all.Write(Synch.EndPackageMark, 0, Synch.EndPackageMark.Length);

            byte[] packed = all.ToArray();
            if (option == ZOutPackOption.opoHeader)
            {
                RHeader hdr = new RHeader(packed.Length);
                hdr.Type = (byte)ZArchType.ztZLibLL;
                hdr.PackageCheckNumber = m_PackageCheckNumber++;

                byte[] outArr = new byte[hdr.Size + packed.Length];
                Array.Copy(hdr.Bytes, 0, outArr, 0, hdr.Size);
                Array.Copy(packed, 0, outArr, hdr.Size, packed.Length);
                return outArr;
            }
            return packed;
        }
    }
}
