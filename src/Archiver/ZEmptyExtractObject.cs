/*
 * Extracts without decompression: passing true to the base copies dataLenLength bytes starting at
 * dataOffset into a new array, so the bytes come back unchanged.
 */
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    public class ZEmptyExtractObject : ZArchiveBase, IExtractObject
    {
        public ZEmptyExtractObject()
        {
            // Create Methodtype
            ArchivePackType = PackType.ptNone;
        }

        public byte[] ExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength)
        {
            return intExtractProcess(dataBuffer, dataOffset, dataLenLength, true);
        }
    }
}
