/*
 * Collects chunks through AddToCompress. ReadCompressed then GZip-compresses them all as one
 * stream, adds the header or end mark the option asks for, and clears the chunks. It returns null
 * when no chunks were added.
 */
using System;
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    public class GZipNetPackObject : ZArchiveBase, IPackObject
    {
        // ALL FUNCTIONS TO BASE CLASSES
        public GZipNetPackObject()
        {
            SetCompressID(ZPackConst.NetGZip);

            // Create right pack Type method
            ArchivePackType = PackType.ptGZipStream;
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
