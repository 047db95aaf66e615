/*
 * Decompresses a GZip byte range into a new array: the constructor selects GZip stream mode on the
 * base, whose extraction reads the range through a decompressing stream.
 */
using System;
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    public class GZipNetExtractObject : ZArchiveBase, IExtractObject
    {

        // ALL FUNCTIONS TO BASE CLASSES
        public GZipNetExtractObject()
        {
            // Create right pack Type method
            ArchivePackType = PackType.ptGZipStream;
        }

        public byte[] ExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength)
        {
            return intExtractProcess(dataBuffer, dataOffset, dataLenLength);
        }
    }
}
