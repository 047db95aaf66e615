using System;
using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    // This owne supports Server side streaming access
    // Streaming take data and extracts on the fly
    // Second one writes data on the fly
    public class ZLibPartPackObject : ZArchiveBase, IPackObject
    {
        public ZLibPartPackObject(ZPackConst ZLibID)
        {
            // Clients can directly specifizy compression
            if( ZArchiveBase.IsZLib( ZLibID ) )
            {
                SetCompressID(ZLibID);
                ArchivePackType = PackType.ptZOutputStream;
            }
            else
            {
                throw new Exception("[ZLib]. Unsupported Pack format. Pack Code=" + ZLibID);
            }
        }

        public void AddToCompress(byte[] dataBuffer, int dataLenLength)
        {
            intAddToCompress(dataBuffer, dataLenLength);
        }
        public byte[] ReadCompressed(ZOutPackOption option)
        {
            return intReadCompressed( option );
        }
    }
}
