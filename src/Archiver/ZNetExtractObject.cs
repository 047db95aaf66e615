/*
 * Inflates a raw Deflate byte range into a new array: the constructor selects Deflate stream mode
 * on the base, whose extraction reads the range through a decompressing DeflateStream.
 */
using System;
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    public class ZNetExtractObject : ZArchiveBase, IExtractObject
    {

        // ALL FUNCTIONS TO BASE CLASSES
        public ZNetExtractObject()
        {
            // Create right pack Type method
            ArchivePackType = PackType.ptDeflateStream;
        }

        public byte[] ExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength)
        {
            return intExtractProcess(dataBuffer, dataOffset, dataLenLength);
        }
    }
}
