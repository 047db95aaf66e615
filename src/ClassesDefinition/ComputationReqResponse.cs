/*
 * Result of a computation request, given as a numeric code and a text.
 */
using System;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// This structure represents response to compulation request
    /// </summary>
    public class ComputationReqResponse
    {
        private int m_ResultCode;
        public int ResultCode
        {
            get { return m_ResultCode; }
            set { m_ResultCode = value; }
        }

        private String m_ResultDesc;
        public String ResultDesc
        {
            get { return m_ResultDesc; }
            set { m_ResultDesc = value; }
        }

        /// <summary>
        /// A new response starts as success, taking its code and text from the OK entry of
        /// ErrorDefenition.Instance.
        /// </summary>
        public ComputationReqResponse() : this(ErrorDefenition.Instance.OK.ID, ErrorDefenition.Instance.OK.Description)
        { }

        public ComputationReqResponse(int code, String desc)
        {
            m_ResultCode = code;
            m_ResultDesc = desc;
        }
    }
}
