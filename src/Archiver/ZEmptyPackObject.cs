/*
 * Packs without compression: ReadCompressed joins the collected chunks unchanged, adds the header
 * or end mark the option asks for, and clears them. A header written here carries no stream type.
 */
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    public class ZEmptyPackObject : ZArchiveBase, IPackObject
    {
        // ALL FUNCTIONS TO BASE CLASSES
        public ZEmptyPackObject()
        {
            SetCompressID(ZPackConst.None);

            // No compress
            ArchivePackType = PackType.ptNone;
        }

        public void AddToCompress(byte[] dataBuffer, int dataLenLength)
        {
            intAddToCompress(dataBuffer, dataLenLength);
        }
        public byte[] ReadCompressed(ZOutPackOption option)
        {
            return intReadCompressed(option, true);
        }
    }
}
