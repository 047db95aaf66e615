/*
 * An exception that carries an ErrorDefenition.ErrorData value, set by the constructor and
 * replaceable later through Error; no message or inner exception is passed to the base Exception.
 */
using System;

using Selriro.Common.ClassesDefinition;

namespace Selriro.Common.ClassesDefinition
{
    public class RequestServerException : Exception
    {
        private ErrorDefenition.ErrorData m_Error;

        public RequestServerException(ErrorDefenition.ErrorData error)
        {
            m_Error = error;
        }

        public ErrorDefenition.ErrorData Error
        {
            get { return m_Error; }
            set { m_Error = value; }
        }
    }
}
