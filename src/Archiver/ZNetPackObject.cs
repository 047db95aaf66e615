/*
 * Collects chunks through AddToCompress. ReadCompressed then deflates them all as one
 * DeflateStream, adds the header or end mark the option asks for, and clears the chunks. It
 * returns null when no chunks were added.
 */
using System;
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    public class ZNetPackObject : ZArchiveBase, IPackObject
    {
        // ALL FUNCTIONS TO BASE CLASSES
        public ZNetPackObject()
        {
            SetCompressID(ZPackConst.NetDeflate);

            // Create right pack Type method
            ArchivePackType = PackType.ptDeflateStream;
        }

        public void AddToCompress(byte[] dataBuffer, int dataLenLength)
        {
            intAddToCompress( dataBuffer, dataLenLength);
        }
        public byte[] ReadCompressed(ZOutPackOption option)
        {
            return intReadCompressed(option);
        }
    }
}
