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
    public class ZLibPackObject : ZLibBase, IPackObject
    {
        //
        // Mot working Member function Init | InitBlock Restrictly!!
        // this features makes local Var m_bufsize
        // was referred as null in all calls
        //
        public ZPackConst CompressID
        {
            // Just stub, real object should understand header
            // for module selection
            get
            {
                return ZPackConst.NoSupport;
            }
        }
        /// <summary>
        /// Kept so InitBlock() restarts the deflater at the constructor's level after each package.
        /// </summary>
        private int m_Level = 0;

        public ZLibPackObject(int level) : base(level)
        {
            m_Level = level;
        }

        /// <summary>
        /// The base is initialised with 0 and deflateInit then sets the real level, so the level
        /// passed here is the one used.
        /// </summary>
        protected override void InitBlock(int level)
        {
            // Pass val 0 into Init obj
            // Compression level will be resetted while z Loaded
            base.InitBlock(0);

            z.deflateInit(level);
        }
        protected void InitBlock()
        {
            // Common unused InitBlock. Store m_Level
            // as default and call
            InitBlock(m_Level);
        }
        public void AddToCompress(byte[] dataBuffer, int dataLenLength)
        {
            // NOTE!
            // We need this check because of problem with
            // freez o f ZLib!!! We didn't find source of
            // this problem, but this fix helps very good!
            if( dataLenLength == 0)
                return;


            // CHeck MemoryStream Creation
            if (null == m_TmpStorage)
                m_TmpStorage = new MemoryStream();


            int err;

            // The whole buffer is copied, but avail_in limits compression to the first
            // dataLenLength bytes.
            byte[] workBuffer = new byte[dataBuffer.Length];
            Array.Copy(dataBuffer, 0, workBuffer, 0, dataBuffer.Length);

            z.next_in = workBuffer;
            z.next_in_index = 0;
            z.avail_in = dataLenLength;

            do
            {
                z.next_out = buf;
                z.next_out_index = 0;
                z.avail_out = bufsize;

                // Output is appended to m_TmpStorage across calls, so several AddToCompress calls
                // form one stream.
                err = z.deflate(flush_Renamed_Field);

                if (bufsize - z.avail_out > 0)
                {
                    m_TmpStorage.Write(buf, 0, bufsize - z.avail_out);
                }

                // On any code other than Z_OK the call returns quietly and the remaining input is
                // not consumed.
                if (err != zlibConst.Z_OK)
                    return;  // Opt
            } while (z.avail_in > 0 || z.avail_out == 0);
        }

        // Local Function Returning created value
        public byte[] ReadCompressed( ZOutPackOption option)
        {
            byte[] outArr = null;

            // Null storage means nothing was added since the last read, so null is returned.
            if (null != m_TmpStorage)
            {
                MemoryStream OutStreamData = new MemoryStream();

                do
                {
                    z.next_out = buf;
                    z.next_out_index = 0;
                    z.avail_out = bufsize;

                    // Z_FINISH flushes pending input and ends the stream; a full buffer means more
                    // output may follow, so the loop repeats.
                    int err = z.deflate(zlibConst.Z_FINISH);
                    if (bufsize - z.avail_out > 0)
                    {
                        OutStreamData.Write(buf, 0, bufsize - z.avail_out);
                    }
                } while (z.avail_in > 0 || z.avail_out == 0);

                outArr = ReadTempStorage(OutStreamData, option);

                // Dropping the storage and reinitialising makes the next package an independent
                // stream.
                m_TmpStorage.Close();
                m_TmpStorage = null;

                // Reinit
                InitBlock();
            }

            // REturn value by call
            return outArr;
        }
    }
}
