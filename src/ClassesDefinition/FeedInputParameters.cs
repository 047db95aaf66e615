#region

using System;

#endregion

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// Holds connection settings for a feed: address, port, user, password, position, compress
    /// value and buffer size.
    /// </summary>
    public struct FeedInputParameters
    {
        private const int MinimumBufferSize = 255;
        private const int DefaultBufferSize = 4096;

        public int m_BufferSize;
        public String m_Address;
        public int m_Port;
        public String m_User;
        public String m_Password;
        public int m_Position;
        public int m_Compress;

        public FeedInputParameters(String address, int port, String user, String pwd, int position, int compress, int BufferSize)
        {
            m_Address = address;
            m_Port = port;
            m_User = user;
            m_Password = pwd;
            m_Position = position;
            m_Compress = compress;
            m_BufferSize = BufferSize;
            // A buffer size below 255 is replaced by 4096, not raised to 255. For example, 100
            // becomes 4096, while 255 and 300 are kept.
            if (m_BufferSize < MinimumBufferSize)
                m_BufferSize = DefaultBufferSize;
        }
    }
}
