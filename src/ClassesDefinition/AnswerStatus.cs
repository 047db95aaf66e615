using System;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// Answer of packet from server.
    /// </summary>
    public class AnswerStatus
    {
        /// <summary>
        /// Code of answer (0 - OK)
        /// </summary>
        private int m_Code;

        /// <summary>
        /// Code of answer
        /// </summary>
        public int Code
        {
            get { return this.m_Code; }
        }
        
        /// <summary>
        /// Text descripthion
        /// </summary>
        private String m_Description;

        /// <summary>
        /// Text of answer of server
        /// </summary>
        public String Description
        {
            get { return this.m_Description; }
        }

        /// <summary>
        /// Elapsed time between a request and a response
        /// </summary>
        private long m_ElapsedTime;

        /// <summary>
        /// Elapsed time between a request and a response
        /// </summary>
        public long ElapsedTime
        {
            get { return this.m_ElapsedTime; }
            set { this.m_ElapsedTime = value; }
        }

        /// <summary>
        /// Reserved string
        /// </summary>
        private String m_Reserved;

        /// <summary>
        /// Reserved string
        /// </summary>
        public String Reserved
        {
            get { return this.m_Reserved; }
            set { this.m_Reserved = value; }
        }

        /// <summary>
        /// Size of the data utilized
        /// </summary>
        private long m_ReceivedSize;

        /// <summary>
        /// Size of the data utilized
        /// </summary>
        public long ReceivedSize
        {
            get { return this.m_ReceivedSize; }
            set { this.m_ReceivedSize = value; }
        }

        /// <summary>
        /// Shared initialization for the public constructors, giving an empty Reserved string and
        /// zero counters.
        /// </summary>
        private AnswerStatus()
        { 
            m_ElapsedTime = 0;
            m_Reserved = "";
            m_ReceivedSize = 0;
        }

        /// <summary>
        /// Chains to the private constructor first so the defaults are set before code and text.
        /// </summary>
        public AnswerStatus(int Code, String Description) : this()
        { 
            m_Code = Code;
            m_Description = Description;
        }

        /// <summary>
        /// ReceivedSize is stored as long but accepted here as int, so this overload limits it to
        /// int range.
        /// </summary>
        public AnswerStatus(int Code, String Description, int ReceivedSize) : this()
        { 
            m_Code = Code;
            m_Description = Description;
            m_ReceivedSize = ReceivedSize;
        }
    }
}
