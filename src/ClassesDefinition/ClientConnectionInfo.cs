/*
 * Holds a client connection's endpoint, timeout, buffer size and retry count, plus the user's
 * login parameters once they are created. The constructor stores the raw values. BufferSize and
 * ConnectionRetryNum replace out-of-range input with defaults. The CreateUserParametersInfo
 * overloads build the UserParameters object only when none exists yet, and the richest overload
 * then adds extended client fields to it. UserIdentify is false until that object exists.
 */
using Selriro.Common.InputInterfaces;

namespace Selriro.Common.ClassesDefinition
{
    public class ClientConnectionInfo : IConnectionInfo
    {
        private const int ConnectionRetryDefault = 3;

        private const int MinimumBufferSize = 15;
        private const int DefaultBufferSize = 4096;

        private int m_BufferSize;
        private string m_Address;
        private int m_Port;
        private int m_ConnectionRetryNum;
        private int m_ConnectTimeout;

        private UserParameters m_UserParameters;

        public int BufferSize
        {
            get { return GetBufferSize(m_BufferSize); }
        }

        public string Address
        {
            get { return m_Address; }
        }

        public int Port
        {
            get { return m_Port; }
        }

        public int ConnectionRetryNum
        {
            get { return m_ConnectionRetryNum; }
            // Only zero maps to the default of 3; a negative value is kept as given.
            set { m_ConnectionRetryNum = value == 0 ? ConnectionRetryDefault : value; }
        }

        public int ConnectTimeout
        {
            get { return m_ConnectTimeout; }
        }

        public UserParameters UserParameters
        {
            get { return m_UserParameters;}
        }

        /// <summary>
        /// The stored size stays raw and is corrected on each read. Example: 10 becomes 4096, 15
        /// stays 15, and 0 or a negative value becomes 4096.
        /// </summary>
        private int GetBufferSize(int Size)
        {
            if (Size < MinimumBufferSize)
                Size = DefaultBufferSize;

            return Size;
        }

        public ClientConnectionInfo(string address, int port, int ConnectTimeout, int BufferSize)
        {
            m_Address = address;
            m_Port = port;
            m_BufferSize = BufferSize;
            m_UserParameters = null;
            m_ConnectTimeout = ConnectTimeout;
            // Goes through the property setter, so the retry count starts at
            // ConnectionRetryDefault (3).
            ConnectionRetryNum = 0;
        }

        public void CreateUserParametersInfo(string UserID, string CompressionID, int StartPosition, bool isDeltaRecord = false)
        {
            CreateUserParametersInfo(UserID, CompressionID, StartPosition, false, isDeltaRecord);
        }

        public void CreateUserParametersInfo(string UserID, string CompressionID, int StartPosition, bool FeedFullRecords, bool isDeltaRecord = false)
        {
            // Later calls are ignored, so the parameters passed first are kept.
            if (null == m_UserParameters)
                m_UserParameters = new UserParameters(UserID, CompressionID, StartPosition, FeedFullRecords, isDeltaRecord);
        }

        public void CreateUserParametersInfo(string UserName, string Password, string CompressionID, int StartPosition, bool isDeltaRecord = false)
        {
            CreateUserParametersInfo(UserName, Password, CompressionID, StartPosition, false, isDeltaRecord);
        }

        public void CreateUserParametersInfo(string UserName, string Password, string CompressionID, int StartPosition, bool FeedFullRecords, bool isDeltaRecord = false)
        {
            if (null == m_UserParameters)
                m_UserParameters = new UserParameters(UserName, Password, CompressionID, StartPosition, FeedFullRecords, isDeltaRecord);	
        }

        public void CreateUserParametersInfo(string UserName, string Password, string CompressionID, int StartPosition, string FromClientFeedAddress, string FromClientEnviromentName, string FromClientVersionType, bool AutorizationNewEdition, bool isDeltaRecord = false)
        {
            // Uses the five-argument path with FeedFullRecords false. If parameters already exist,
            // the extended fields below are added to that existing object. The three strings must
            // be non-null because their Length is read, and an empty string skips its field.
            CreateUserParametersInfo(UserName, Password, CompressionID, StartPosition, isDeltaRecord);
            if (FromClientFeedAddress.Length > 0)
            {
                m_UserParameters.AddExtendedUserParameter(UserParameters.ConnectionControlConst.FromClientFeedAddressConst, FromClientFeedAddress);
            }
            if (FromClientEnviromentName.Length > 0)
            {
                m_UserParameters.AddExtendedUserParameter(UserParameters.ConnectionControlConst.FromClientEnviromentNameConst, FromClientEnviromentName);
            }
            if (FromClientVersionType.Length > 0)
            {
                m_UserParameters.AddExtendedUserParameter(UserParameters.ConnectionControlConst.FromClientVersionTypeConst, FromClientVersionType);
            }
            if (AutorizationNewEdition)
            {
                // This runs only when the flag is true, so the value added is always "1".
                m_UserParameters.AddExtendedUserParameter(UserParameters.ConnectionControlConst.ForClientAutorizationNewEditionConst, AutorizationNewEdition ? "1" : "0");
            }

        }

        /// <summary>
        /// Without user parameters this reports false rather than throwing.
        /// </summary>
        public bool UserIdentify
        {
            get
            {
                bool ReturnValue = false;

                if (null != m_UserParameters)
                    ReturnValue = m_UserParameters.UserIdentify;

                return ReturnValue;
            }
        }
    }
}
