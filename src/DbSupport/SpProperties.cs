/*
 * Describes a stored procedure call target (connection string, procedure name, timeouts and an
 * enabled flag) as configuration data that can be XML-serialized. Both constructors leave it
 * enabled. IsDataValid then enforces the required fields and fills in a default connection
 * timeout, so it must run before the timeout can be relied on to be positive.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

using Selriro.Common.Interfaces.Config;

namespace Selriro.Common.DbSupport
{
    [Serializable]
    [DebuggerDisplay("{m_SpName} from {m_ConnectionString}")]
    public class SpProperties : ISelriroConfigData
    {

        private bool Enabled = false;
        
        public bool Enable
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>
        /// Hidden from the debugger view so that only the public properties show; the
        /// DebuggerDisplay above reads the fields directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_ConnectionString;
		public string ConnectionString
		{
			get { return m_ConnectionString; }
			set { m_ConnectionString = value; }
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_SpName;
        public string SpName
        {
            get { return m_SpName; }
            set { m_SpName = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_ConnectionTimeout;
        /// <summary>
        /// Serialized as XML attributes rather than elements, unlike the other public properties.
        /// </summary>
        [XmlAttribute]
        public int ConnectionTimeout
        {
            get { return m_ConnectionTimeout; }
            set { m_ConnectionTimeout = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_CommandTimeout;
        [XmlAttribute]
        public int CommandTimeout
        {
            get { return m_CommandTimeout; }
            set { m_CommandTimeout = value; }
        }

        public SpProperties()
            :
            this(null, null, 0)
        {
        }

        public SpProperties(string connectionString, string spName, int connectionTimeout)
        {
            m_ConnectionString = connectionString;
			m_SpName = spName;
            m_ConnectionTimeout = connectionTimeout;
            this.Enable = true;
        }

        #region ISelriroConfigData Members

        public void IsDataValid()
        {
            if (ConnectionString == null || ConnectionString.Length == 0)
            {
                throw new ArgumentException("ConnectionString cannot be null");
            }
			// The checks run in order, so a missing SpName still throws after a non-positive
			// timeout has already been replaced with 20000; CommandTimeout is not checked.
			if (m_ConnectionTimeout <= 0)
			{
				m_ConnectionTimeout = 20000; 
			}
			if (SpName == null || SpName.Length == 0)
			{
				throw new ArgumentException("SpName cannot be null");
			}
        }

        /// <summary>
        /// Any field name throws NotSupportedException.
        /// </summary>
        public object GetConfigValue(string field)
        {
            throw new NotSupportedException();
        }

        #endregion
        public override string ToString()
        {
            return "SPName=" + this.SpName + (this.Enable ? " Enable" : " Disable") + "\nConnectionString=[" + this.ConnectionString + "]\n";
        }
    }
}
