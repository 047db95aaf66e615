using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using ComponentAce.Compression.Libs.zlib;
using System.Windows.Forms;

namespace Selriro.Common.Archiver
{
    // This class defines basic interface for all Pack and Extract objects
    // Install base defenitions for ZLib compression
    // System.DataCompression provides Net compression

    public abstract class ZArchiveBase
    {
        /// <summary>
        /// -1 means the library default; SetCompressID replaces it with 1 to 9 for ZLib IDs, and
        /// only ZOutputStream packing uses it.
        /// </summary>
        private int m_Level = -1;
        private PackType m_PackType = PackType.ptNone;
        private ZPackConst m_CompressID = ZPackConst.None;

        // Temporary transport storage
        private List<byte[]> m_RecordAccomulatorList;

        // Checknumber
        private uint m_PackageCheckNumber;

        // Initialize object with empty storage object
        public ZArchiveBase()
        {
            m_RecordAccomulatorList = new List<byte[]>();
            m_PackageCheckNumber = 0;
        }
        protected PackType ArchivePackType
        {
            set
            {
                // Only due construction of object
                // Rewrite if you need close/reopen modes
                m_PackType = value;
            }
        }
        /// <summary>
        /// Must run before the first package is read, since m_Level feeds the compressor created in
        /// intReadCompressed.
        /// </summary>
        protected void SetCompressID(ZPackConst id)
        {
            m_CompressID = id;

            // If greater then none and minor then no support set ZLib LeveL
            // else let it be default
            if( ( id >= ZPackConst.ZLib) && ( id <= ZPackConst.ZLib9 ) )
            {
                // The level is the ID's offset from ZLib; an offset of 0 (plain ZLib) or above 9
                // becomes 9, e.g. ZLib+3 gives level 3 and ZLib gives 9.
                int nuEnum = (int)id - (int)ZPackConst.ZLib;

                if( ( nuEnum <= 0 ) || ( nuEnum > 9 ) )
                    nuEnum = 9;

                if( nuEnum > 0)
                    m_Level = nuEnum;
            }
        }
        public static bool IsZLib( ZPackConst id )
        {
            return ( ( id >= ZPackConst.ZLib ) && ( id <= ZPackConst.ZLib9 ) );
        }
        // Check modification
        public ZPackConst CompressID
        {
            get
            {
                // Plain ZLib is reported as ZLib plus the chosen level, e.g. ZLib+9 by default, so
                // the ID carries the level used; other IDs pass through.
                if( ( m_CompressID == ZPackConst.ZLib ) && ( m_Level > 0 ) )    // We override Level, Send modification
                    return (ZPackConst)( (int)ZPackConst.ZLib + m_Level );   //directly to compression that level

                return m_CompressID;
            }
        }

        #region Stream Utilitoires

        /// <summary>
        /// Copies the contents of input to output. Doesn't close either stream.
        /// </summary>
        private static void CopyStream(Stream input, Stream output)
        {
            // Reads in 1024-byte chunks until Read returns 0; neither stream is rewound or closed.
            byte[] buffer = new byte[1024];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }
        private static void CopyListToStream(List<byte[]> input, Stream output)
        {
            int i, count = input.Count;
            for (i = 0; i < count; i++)
            {
                byte[] b = input[i];
                output.Write(b, 0, b.Length);
            }
        }
        #endregion

        // Externals and derivered classes used this
        // functionality fo assembling
        protected byte[] intExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength)
        {
            // Only the length is clamped, not the offset; MemoryStream throws ArgumentException
            // when dataOffset plus dataLenLength passes the buffer end.
            if (dataLenLength > dataBuffer.Length)
                dataLenLength = dataBuffer.Length;

            // Mem Stream where data stored
            MemoryStream memSate = new MemoryStream(dataBuffer, dataOffset, dataLenLength);

            // Assembling result here
            MemoryStream OutStreamData = new MemoryStream();

            // Compression Stream release
            Stream CompressedStream = null;

            // Common stream or Read or Write
            Stream OperationStream = null;

            Stream OutStream = null;

            // Choose compression type
            switch (m_PackType)
            {
                // A ZOutputStream built without a level inflates what is written to it, so here
                // the raw input is read and pushed through it into OutStreamData, the reverse of
                // the other two cases.
                case PackType.ptZOutputStream:
                    CompressedStream = new ZOutputStream(OutStreamData);
                    OperationStream = memSate;
                    OutStream = CompressedStream;

                    break;

                case PackType.ptDeflateStream:
                    CompressedStream = new DeflateStream(memSate, CompressionMode.Decompress);

                    OperationStream = CompressedStream;
                    OutStream = OutStreamData;
                    break;

                case PackType.ptGZipStream:
                    CompressedStream = new GZipStream(memSate, CompressionMode.Decompress);

                    OperationStream = CompressedStream;
                    OutStream = OutStreamData;
                    break;
            }

            // Retunf null value due errors
            byte[] retBytes = null;

            // Still not effective switch
            if (null != CompressedStream)
            {
                // Reached only for the three known pack types, so ptNone returns null; memSate is
                // closed even if decompression throws.
                try
                {
                    CopyStream(OperationStream, OutStream);
                }
                finally
                {
                    memSate.Close();
                }

                // Say it all!!!!!
                retBytes = new byte[OutStreamData.Length];
                // Writing left the position at the end; rewind so Read copies the whole result.
                OutStreamData.Position = 0;

                OutStreamData.Read(retBytes, 0, retBytes.Length);
                CompressedStream.Close();
                OutStreamData.Close();
            }

            // Readret array
            return retBytes;
        }

        protected byte[] intExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength, bool NoCompress)
        {
            // When NoCompress is false the whole original array is returned, ignoring dataOffset
            // and dataLenLength; when true a copy of exactly that range is made.
            if (!NoCompress)
            {
                // Return original buffer if compress is not defnied
                return dataBuffer;
            }

            // Array.Copy throws ArgumentException if dataOffset plus dataLenLength passes the end
            // of dataBuffer.
            byte[] retArray = new byte[dataLenLength];

            // Copy reange of memory defined in dataBuffer and return
            Array.Copy(dataBuffer, dataOffset, retArray, 0, dataLenLength);

            //
            // Return substed values
            //
            return retArray;
        }
        protected void intAddToCompress(byte[] dataBuffer, int dataLenLength)
        {
            // A null buffer is ignored and adds no record.
            if (null != dataBuffer)
            {
                if (dataLenLength > dataBuffer.Length)
                    dataLenLength = dataBuffer.Length;

                // Cop source
                byte[] workBuf = dataBuffer;

                // Buffers longer than dataLenLength are trimmed into a copy; an exact-length
                // buffer is stored by reference, so the caller must not change it before the
                // package is read.
                if (dataBuffer.Length > dataLenLength)
                {
                    // Overcommon case
                    workBuf = new byte[dataLenLength];

                    // Copy Result buffer exact size data
                    Array.Copy(dataBuffer, 0, workBuf, 0, dataLenLength);
                }

                try
                {
                    // Save on Reserved place
                    m_RecordAccomulatorList.Add(workBuf);
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        // Local Function Returning created value
        protected byte[] intReadCompressed(ZOutPackOption option)
        {
            byte[] outArr = null;

            // With nothing added, null is returned and no header number is used.
            if (m_RecordAccomulatorList.Count > 0)
            {
                // Assemble compression in memory
                MemoryStream OutStreamData = new MemoryStream();
                Stream OutStream = null;    // Compression stream

                switch (m_PackType)
                {
                    case PackType.ptZOutputStream:
                        // Given a level, the ZOutputStream deflates; an m_Level of -1 selects the
                        // zlib default.
                        OutStream = new ZOutputStream(OutStreamData, m_Level);
                        break;

                    case PackType.ptDeflateStream:
                        // leaveOpen is true so closing the compressor writes its final block
                        // without closing OutStreamData, which is read afterwards.
                        OutStream = new DeflateStream(OutStreamData, CompressionMode.Compress, true);
                        break;

                    case PackType.ptGZipStream:
                        OutStream = new GZipStream(OutStreamData, CompressionMode.Compress, true);
                        break;
                }

                if (null != OutStream)
                {
                    try
                    {
                        CopyListToStream(m_RecordAccomulatorList, OutStream);

                        // finish() writes the end of the zlib stream while OutStreamData stays
                        // readable; this stream is closed only in finally, after the copy.
                        if (m_PackType == PackType.ptZOutputStream)
                        {
                            // Extra Advanced CloseOut
                            ((ZOutputStream)OutStream).finish();     // by file end
                        }
                        else
                        {
                            OutStream.Flush();
                            OutStream.Close();
                        }

                        // Define Length
                        int arrLength = (int)OutStreamData.Length;
                        // depth is where the compressed data starts in outArr: 0, or RHeader.size
                        // when a header is prepended.
                        int depth = 0;

                        // Put rule about extra byte data
                        if (option == ZOutPackOption.opoEndMark)
                            arrLength += Synch.EndPackageMark.Length;

                        // opoHeader puts the header before the data, e.g. 100 compressed bytes
                        // make an array of RHeader.size + 100 with data from index RHeader.size;
                        // opoEndMark puts the mark after the data.
                        if (option == ZOutPackOption.opoHeader)
                        {
                            // Correct Length in SizeOf Record
                            depth = RHeader.size;

                            arrLength += depth;
                        }

                        outArr = new byte[arrLength];
                        OutStreamData.Position = 0;
                        // test is the compressed length without header or mark, so it serves both
                        // as the mark offset (depth is 0 then) and as the payload size in the
                        // header.
                        int test = (int)OutStreamData.Read(outArr, depth, (int)OutStreamData.Length);

                        if (option == ZOutPackOption.opoEndMark)
                        {
                            Array.Copy(Synch.EndPackageMark, 0, outArr, test, Synch.EndPackageMark.Length);
                        }

                        if (option == ZOutPackOption.opoHeader)
                        {
                            RHeader hdr = new RHeader(test);    // Reanme is variable!

                            int typeArc = -1;

                            // (byte)-1 is 255, which stays in Type if the pack type matches none
                            // of the cases.
                            hdr.Type = (byte)typeArc;

                            // Create some type information into Type File header entry
                            switch (m_PackType)
                            {
                                case PackType.ptZOutputStream:
                                    hdr.Type = (byte)ZArchType.ztZLibLL;
                                    break;

                                case PackType.ptDeflateStream:
                                    hdr.Type = (byte)ZArchType.ztDeflateStream;
                                    break;

                                case PackType.ptGZipStream:
                                    hdr.Type = (byte)ZArchType.ztGzipStream;
                                    break;
                            }

                            // Increment Package Number and store value
                            hdr.PackageCheckNumber = m_PackageCheckNumber++;

                            // The header is written last, over the RHeader.size bytes reserved at
                            // the front.
                            Array.Copy(hdr.Bytes, 0, outArr, 0, hdr.Size);
                        }

                    }
                    finally
                    {

                        // The list is emptied even when compression throws, so the next call never
                        // resends these records.
                        m_RecordAccomulatorList.Clear();

                        // Release comress
                        OutStream.Close();

                        // Release MemoryStream
                        OutStreamData.Close();
                    }
                }
            }

            // REturn value by call
            return outArr;
        }
        // Local Function Returning created value
        protected byte[] intReadCompressed(ZOutPackOption option, bool NoCompress)
        {
            // Same layout as the compressed variant, but the records are joined uncompressed.
            byte[] outArr = null;

            if (m_RecordAccomulatorList.Count > 0)
            {
                // Assemble compression in memory
                MemoryStream OutStreamData = new MemoryStream();

                CopyListToStream(m_RecordAccomulatorList, OutStreamData);

                try
                {
                    // Define Length
                    int arrLength = (int)OutStreamData.Length;
                    int depth = 0;

                    // Put rule about extra byte data
                    if (option == ZOutPackOption.opoEndMark)
                        arrLength += Synch.EndPackageMark.Length;

                    if (option == ZOutPackOption.opoHeader)
                    {
                        // Correct Length in SizeOf Record
                        depth = RHeader.size;

                        arrLength += depth;
                    }

                    outArr = new byte[arrLength];
                    OutStreamData.Position = 0;
                    int test = (int)OutStreamData.Read(outArr, depth, (int)OutStreamData.Length);

                    if (option == ZOutPackOption.opoEndMark)
                    {
                        Array.Copy(Synch.EndPackageMark, 0, outArr, test, Synch.EndPackageMark.Length);
                    }

                    if (option == ZOutPackOption.opoHeader)
                    {
                        RHeader hdr = new RHeader(test);    // Reanme is variable!

                        int typeArc = -1;

                        // No compressor is involved, so Type is always 255 here.
                        hdr.Type = (byte)typeArc;


                        // Increment Package Number and store value
                        hdr.PackageCheckNumber = m_PackageCheckNumber++;

                        Array.Copy(hdr.Bytes, 0, outArr, 0, hdr.Size);
                    }

                }
                finally
                {

                    // Emptied even on failure, so each record goes into at most one package.
                    m_RecordAccomulatorList.Clear();
                }
            }

            // REturn value by call
            return outArr;
        }
    }
}
