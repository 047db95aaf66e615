using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using ComponentAce.Compression.Libs.zlib;

namespace Selriro.Common.Archiver
{
    /// <summary>
    /// WE just copied some part from ZThread Class
    /// Extended it with server parameters
    /// and embedded Extract() call
    /// </summary>
    public class ZLibExtractObject : ZLibBase, IExtractObject
    {
        //
        // Mot working Member function Init | InitBlock Restrictly!!
        // this features makes local Var m_bufsize
        // was referred as null in all calls
        //
        protected override void InitBlock(int nuLevel)
        {
            // Pass val 0 into Init obj
            // Compression level will be resetted while z Loaded
            base.InitBlock(0);

            // All code accomulated
            z.inflateInit();
        }

        public ZLibExtractObject() { }

        public byte[] ExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength)
        {
            // An empty input yields null, not an empty array.
            if( dataLenLength == 0)
                return null;


            MemoryStream OutStreamData = new MemoryStream();

            int err;
            // Copies from dataOffset to the buffer end; avail_in then limits inflation to
            // dataLenLength bytes, so offset plus length must fit in the buffer.
            byte[] work = new byte[dataBuffer.Length - dataOffset];
            Array.Copy(dataBuffer, dataOffset, work, 0, work.Length);
            z.next_in = work;
            z.next_in_index = 0;
            z.avail_in = dataLenLength;

            // Looping while avail_out is 0 drains output that did not fit into one bufsize chunk.
            do
            {
                z.next_out = buf;
                z.next_out_index = 0;
                z.avail_out = bufsize;

                err = z.inflate(flush_Renamed_Field);

                if (bufsize - z.avail_out > 0)
                {
                    OutStreamData.Write(buf, 0, bufsize - z.avail_out);
                }

                // Any non-zero code ends the loop, Z_STREAM_END included.
                if (err != 0)
                {
                    break;
                }
            } while (z.avail_in > 0 || z.avail_out == 0);

            // A finished stream starts again, so the next package can be read
            if (err == zlibConst.Z_STREAM_END)
                InitBlock(0);

            byte[] retBuffer = ReadTempStorage(OutStreamData, ZOutPackOption.opoNone);
            OutStreamData.Close();

            return retBuffer;
        }
    }
}
