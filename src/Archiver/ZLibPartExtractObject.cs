using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    // This owne supports Server side streaming access
    // Streaming take data and extracts on the fly
    // Second one writes data on the fly
    public class ZLibPartExtractObject : ZArchiveBase, IExtractObject
    {
        public ZLibPartExtractObject()
        {
            // This pack type makes the base inflate by writing the input through a ZOutputStream
            // built without a level.
            ArchivePackType = PackType.ptZOutputStream;
        }

        public byte[] ExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength)
        {
            return intExtractProcess( dataBuffer, dataOffset, dataLenLength);
        }
    }
}
