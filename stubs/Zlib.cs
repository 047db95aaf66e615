// Stand-in for the zlib.net library (ComponentAce.Compression.Libs.zlib), which no registry serves here.
// Only the members Selriro.Common calls; the work is handed on to BouncyCastle's zlib port.
using System.IO;
using Bc = Org.BouncyCastle.Utilities.Zlib;

namespace ComponentAce.Compression.Libs.zlib
{
    public sealed class zlibConst
    {
        public const int Z_NO_FLUSH = Bc.JZlib.Z_NO_FLUSH;
        public const int Z_FINISH = Bc.JZlib.Z_FINISH;
        public const int Z_OK = Bc.JZlib.Z_OK;
        public const int Z_STREAM_END = Bc.JZlib.Z_STREAM_END;
        public const int Z_BUF_ERROR = Bc.JZlib.Z_BUF_ERROR;
    }

    /// <summary>
    /// The zlib stream state: input and output windows, and inflate or deflate over them.
    /// </summary>
    public sealed class ZStream
    {
        private readonly Bc.ZStream m_Stream = new Bc.ZStream();

        public byte[] next_in { get { return m_Stream.next_in; } set { m_Stream.next_in = value; } }
        public int next_in_index { get { return m_Stream.next_in_index; } set { m_Stream.next_in_index = value; } }
        public int avail_in { get { return m_Stream.avail_in; } set { m_Stream.avail_in = value; } }
        public byte[] next_out { get { return m_Stream.next_out; } set { m_Stream.next_out = value; } }
        public int next_out_index { get { return m_Stream.next_out_index; } set { m_Stream.next_out_index = value; } }
        public int avail_out { get { return m_Stream.avail_out; } set { m_Stream.avail_out = value; } }

        public int inflateInit() { return m_Stream.inflateInit(); }
        public int deflateInit(int level) { return m_Stream.deflateInit(level); }
        public int inflate(int flush) { return m_Stream.inflate(flush); }
        public int deflate(int flush) { return m_Stream.deflate(flush); }
    }

    /// <summary>
    /// Writes what it is given into the wrapped stream: inflated with (Stream), deflated in zlib
    /// format at the given level with (Stream, int). The end of an inflated stream is a success.
    /// </summary>
    public class ZOutputStream : Bc.ZOutputStream
    {
        public ZOutputStream(Stream output) : base(output) { }

        public ZOutputStream(Stream output, int level) : base(output, level) { }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (compress)
            {
                base.Write(buffer, offset, count);
                return;
            }
            z.next_in = buffer;
            z.next_in_index = offset;
            z.avail_in = count;
            int err;
            do
            {
                z.next_out = buf;
                z.next_out_index = 0;
                z.avail_out = buf.Length;
                err = z.inflate(flushLevel);
                if (err == zlibConst.Z_BUF_ERROR && z.avail_in == 0)
                    break;
                if (err != zlibConst.Z_OK && err != zlibConst.Z_STREAM_END)
                    throw new IOException("inflating: " + z.msg);
                output.Write(buf, 0, buf.Length - z.avail_out);
            } while (err == zlibConst.Z_OK && (z.avail_in > 0 || z.avail_out == 0));
        }

        public void finish()
        {
            Finish();
        }
    }
}
