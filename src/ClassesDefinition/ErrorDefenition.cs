/*
 * Holds a fixed catalogue of numeric result codes with text descriptions and hands them out
 * through one shared instance. The private constructor fills a dictionary keyed by code once,
 * during type initialisation, and nothing writes to it afterwards. Each named property indexes
 * that dictionary with its private constant, while GetErrorObject looks up any code and falls back
 * to the general-error entry. Results are ErrorData structs, so callers get copies and cannot
 * change the stored entries. RequestServerErrorCode repeats some of the codes as public constants,
 * and nothing ties those values to the private ones, so a change to one must be made in the other
 * as well.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Selriro.Common.ClassesDefinition
{
    public class ErrorDefenition
    {
        #region constants

        /// <summary>
        /// OK_ID and SUCCESS_ID share 0, and only OK_ID is registered in the constructor.
        /// Registering SUCCESS_ID too would make Dictionary.Add throw ArgumentException for the
        /// repeated key, so both OK and SUCCESS return the entry described as "OK".
        /// </summary>
        private const int OK_ID = 0;
        private const int SUCCESS_ID = 0;

        /// <summary>
        /// Codes -1 to -10 form the negative block; -1 is also the fallback entry that
        /// GetErrorObject returns for unknown codes.
        /// </summary>
        private const int GeneralError_ID = -1;
        private const int DuplicateUser_ID = -2;
        private const int ClientConfigurationError_ID = -3;
        private const int ClientInBlackList_ID = -4;
        private const int UndefinedClientID_ID = -5;
        private const int InvalidParameter_ID = -6;
        private const int CreateUserError_ID = -7;
        private const int WCFConfigurationError_ID = -8;
        private const int UndefinedError_ID = -9;
        private const int MismatchDeltaConfiguration_ID = -10;
        /// <summary>
        /// Code 1 is listed among the negative codes but is the only positive code below 500, and
        /// its description calls it a warning rather than an error.
        /// </summary>
        private const int PartitionalData_ID = 1;

        /// <summary>
        /// From here the codes are grouped in numeric blocks (500s, 1100s, 1200s, 1300 and 1760,
        /// 3000s, 4000s, 5000). Every constant must differ from all the others, or the
        /// constructor's Add throws.
        /// </summary>
        private const int InternalServerError_ID = 500;
        private const int NotImplementedError_ID = 501;
        private const int OutOfRange_ID = 502;

        private const int GeneralRequestExeption_ID = 1100;
        private const int MemorySubRequestAllocateError_ID = 1101;
        private const int UndefinedSubService_ID = 1102;
        private const int EmptySubServiceName_ID = 1103;
        private const int SubRequestDataError_ID = 1104;
        private const int SubRequestNetworkError_ID = 1105;
        private const int TimeoutError_ID = 1106;

        private const int ResponseDataEmpty_ID = 1200;
        private const int FileRequestEmpty_ID = 1201;
        private const int EmptyAddressOfService_ID = 1202;
        private const int ServiceMethodNotFound_ID = 1203;
        private const int InvalidRequestQuery_ID = 1204;
        private const int UserNotFound_ID = 1205;
        private const int NoDataFound_ID = 1206;
        private const int NotAuthorised_ID = 1207;
        private const int RequestDataPack_ID = 1208;
        private const int RequestReceiveData_ID = 1209;
        private const int UnSupportedMethod_ID = 1210;
        private const int WebBaseRequestExeption_ID = 1211;
        private const int UserAlreadyConnected_ID = 1212;
        private const int PreloginError_ID = 1213;
        private const int UserConnectedError_ID = 1214;
        private const int UserDisconnectedError_ID = 1215;
        private const int UserPendingError_ID = 1216;
        private const int UserSettingStoreError_ID = 1217;
        private const int UnableDisconnectDuplicateUser_ID = 1218;
        private const int UnAuthorizedWrongAnswer_ID = 1219;
        private const int ServiceNotReady_ID = 1220;
        private const int DataSourceNotAvailable_ID = 1221;
        private const int OboleteClientVersion_ID = 1222;
        private const int NoAvailableFeed_ID = 1223;

        private const int RequestNotInCache_ID = 1300;
        private const int EntryAlreadyExists_ID = 1760;

        /// <summary>
        /// Going by their descriptions, several codes in the 3000 block record events such as a
        /// trade URL being opened or an action being executed, not failures.
        /// </summary>
        private const int TradeUrlOpened_ID = 3001;
        private const int OqptClicked_ID = 3002;
        private const int ClientError_ID = 3003;
        private const int NoRequestCommunicationError_ID = 3004;
        private const int RequestServiceError_ID = 3005;
        private const int BackOfficeDataActionExecuted_ID = 3006;

        private const int NoPorfolioNameProvided_ID = 4000;
        private const int NoPorfolioIdProvided_ID = 4001;
        private const int NoPorfolioPapersProvided_ID = 4002;
        private const int PorfolioNotExist_ID = 4003;

        private const int EmailSendingFailed_ID = 5000;

        #endregion

        /// <summary>
        /// Public copies of some of the codes as compile-time constants, usable as switch case
        /// labels or attribute arguments where the ErrorData properties cannot be used.
        /// ServerNotReady is named differently from ServiceNotReady_ID but has the same value,
        /// 1220.
        /// </summary>
        public struct RequestServerErrorCode
        {
            /// <summary>
            /// OK and SUCCESS are both 0, so they cannot both appear as case labels in the same
            /// switch without a duplicate-label compile error.
            /// </summary>
            public const int OK = 0;
            public const int SUCCESS = 0;
            public const int UserNotFound = 1205;
            public const int InternalServerError = 500;
            public const int InvalidRequestQuery = 1204;
            public const int NoDataFound = 1206;
            public const int NotAuthorised = 1207;
            public const int RequestNotInCache = 1300;
            public const int UserAlreadyConnected = 1212;
            public const int NoRequestCommunication = 3004;
            public const int RequestServiceError = 3005;
            public const int SubRequestDataError = 1104;
            public const int UnableDisconnectDuplicateUser = 1218;
            public const int UnAuthorizedWrongAnswer = 1219;
            public const int ServerNotReady = 1220;
            public const int DataSourceNotAvailable = 1221;
            public const int OboleteClientVersion = 1222;
            public const int NoPorfolioNameProvided = 4000;
            public const int NoPorfolioIdProvided = 4001;
            public const int NoPorfolioPapersProvided = 4002;
            public const int PorfolioNotExist = 4003;
            public const int EmailSendingFailed = 5000;
            public const int NoAvailableFeed = 1223;
        }

        /// <summary>
        /// The debugger shows an entry as, for example, "1205, User not found.". ErrorData is a
        /// mutable value type: the dictionary indexer and every property below return a copy, so
        /// setting ID or Description on a result changes only the caller's copy, never the
        /// catalogue.
        /// </summary>
        [DebuggerDisplay("{m_ID}, {m_Description}")]
        public struct ErrorData
        {
            private int m_ID;
            private string m_Description;

            public int ID { get { return m_ID; } set { m_ID = value; } }
            public string Description { get { return m_Description; } set { m_Description = value; } }

            /// <summary>
            /// Performs no checks; any id and any description, including null, are accepted as
            /// given.
            /// </summary>
            public ErrorData(int id, string desc)
            {
                m_ID = id;
                m_Description = desc;
            }

            /// <summary>
            /// For example, the entry for 1205 formats as "Code=1205; Desc=User not found."; a null
            /// description formats as an empty string after "Desc=".
            /// </summary>
            public override string ToString()
            {
                return string.Format("Code={0}; Desc={1}", m_ID, m_Description);
            }
        }

        /// <summary>
        /// Created during static initialisation through the private constructor. If that
        /// constructor threw, for instance on a duplicate key, every later access to the type would
        /// fail with TypeInitializationException.
        /// </summary>
        static readonly ErrorDefenition m_Instance = new ErrorDefenition();
        /// <summary>
        /// The null initialiser is overwritten in the constructor. Being readonly, the reference
        /// cannot be replaced later, and no member below adds or removes entries.
        /// </summary>
        readonly Dictionary<int, ErrorData> m_Definitions = null;
        public static ErrorDefenition Instance { get { return m_Instance; } }

        /// <summary>
        /// Every property follows this pattern. The dictionary indexer would throw
        /// KeyNotFoundException if its constant had not been added, and each constant used by a
        /// property is added in the constructor. This one returns code 1, "Partitional Data
        /// warning".
        /// </summary>
        public ErrorData PartitionalData
        {
            get
            {
                return m_Definitions[PartitionalData_ID];
            }
        }

        public ErrorData RequestNotInCache
        {
            get
            {
                return m_Definitions[RequestNotInCache_ID];
            }
        }

        public ErrorData ResponseDataEmpty
        {
            get
            {
                return m_Definitions[ResponseDataEmpty_ID];
            }
        }

        public ErrorData FileRequestEmpty
        {
            get
            {
                return m_Definitions[FileRequestEmpty_ID];
            }
        }

        public ErrorData EmptyAddressOfService
        {
            get
            {
                return m_Definitions[EmptyAddressOfService_ID];
            }
        }

        public ErrorData GeneralRequestExeption
        {
            get
            {
                return m_Definitions[GeneralRequestExeption_ID];
            }
        }

        public ErrorData MemorySubRequestAllocateError
        {
            get
            {
                return m_Definitions[MemorySubRequestAllocateError_ID];
            }
        }

        public ErrorData UndefinedSubService
        {
            get
            {
                return m_Definitions[UndefinedSubService_ID];
            }
        }

        public ErrorData EmptySubServiceName
        {
            get
            {
                return m_Definitions[EmptySubServiceName_ID];
            }
        }

        public ErrorData SubRequestDataError
        {
            get
            {
                return m_Definitions[SubRequestDataError_ID];
            }
        }

        public ErrorData SubRequestNetworkError
        {
            get
            {
                return m_Definitions[SubRequestNetworkError_ID];
            }
        }


        /// <summary>
        /// OK and SUCCESS look up the same key 0, so both return an entry whose ID is 0 and whose
        /// description is "OK".
        /// </summary>
        public ErrorData OK
        {
            get
            {
                return m_Definitions[OK_ID];
            }
        }

        public ErrorData SUCCESS
        {
            get
            {
                return m_Definitions[SUCCESS_ID];
            }
        }

        public ErrorData InternalServerError
        {
            get
            {
                return m_Definitions[InternalServerError_ID];
            }
        }

        /// <summary>
        /// The property name differs from its constant; it returns 1204, "Invalid query params.".
        /// </summary>
        public ErrorData InvalidRequestQueryError
        {
            get
            {
                return m_Definitions[InvalidRequestQuery_ID];
            }
        }

        /// <summary>
        /// This is the same entry GetErrorObject returns for any unregistered code, so an ID of -1
        /// does not tell a caller whether the requested code existed.
        /// </summary>
        public ErrorData GeneralError
        {
            get
            {
                return m_Definitions[GeneralError_ID];
            }
        }

        public ErrorData UndefinedError
        {
            get
            {
                return m_Definitions[UndefinedError_ID];
            }
        }

        public ErrorData UndefinedClientID
        {
            get
            {
                return m_Definitions[UndefinedClientID_ID];
            }
        }

        public ErrorData CreateUserError
        {
            get
            {
                return m_Definitions[CreateUserError_ID];
            }
        }

        /// <summary>
        /// Returns -2, "Duplicate User Error."; the property name adds "Error" to the constant's
        /// name.
        /// </summary>
        public ErrorData DuplicateUserError
        {
            get
            {
                return m_Definitions[DuplicateUser_ID];
            }
        }

        public ErrorData ClientConfigurationError
        {
            get
            {
                return m_Definitions[ClientConfigurationError_ID];
            }
        }

        public ErrorData ClientInBlackListError
        {
            get
            {
                return m_Definitions[ClientInBlackList_ID];
            }
        }

        public ErrorData UserNotFoundError
        {
            get
            {
                return m_Definitions[UserNotFound_ID];
            }
        }

        public ErrorData NoDataFoundError
        {
            get
            {
                return m_Definitions[NoDataFound_ID];
            }
        }

        public ErrorData ServiceMethodNotFoundError
        {
            get
            {
                return m_Definitions[ServiceMethodNotFound_ID];
            }
        }

        public ErrorData NotAuthorisedError
        {
            get
            {
                return m_Definitions[NotAuthorised_ID];
            }
        }

        public ErrorData UserAlreadyConnectedError
        {
            get
            {
                return m_Definitions[UserAlreadyConnected_ID];
            }
        }

        /// <summary>
        /// Returns 1213, "PreLogin error.", under the name PreloginErrorError.
        /// </summary>
        public ErrorData PreloginErrorError
        {
            get
            {
                return m_Definitions[PreloginError_ID];
            }
        }

        public ErrorData RequestDataPack
        {
            get
            {
                return m_Definitions[RequestDataPack_ID];
            }
        }

        public ErrorData RequestReceiveData
        {
            get
            {
                return m_Definitions[RequestReceiveData_ID];
            }
        }

        public ErrorData UnSupportedMethod
        {
            get
            {
                return m_Definitions[UnSupportedMethod_ID];
            }
        }

        public ErrorData InvalidParameter
        {
            get
            {
                return m_Definitions[InvalidParameter_ID];
            }
        }


        /// <summary>
        /// Returns 502 from the 500 block.
        /// </summary>
        public ErrorData OutOfRange
        {
            get
            {
                return m_Definitions[OutOfRange_ID];
            }
        }


        public ErrorData EntryAlreadyExists
        {
            get
            {
                return m_Definitions[EntryAlreadyExists_ID];
            }
        }

        public ErrorData WebBaseRequestExeption
        {
            get
            {
                return m_Definitions[WebBaseRequestExeption_ID];
            }
        }


        public ErrorData NotImplementedError
        {
            get
            {
                return m_Definitions[NotImplementedError_ID];
            }
        }


        /// <summary>
        /// The order of the Add calls does not affect lookups. Each entry is stored under the same
        /// number as its own ID, which keeps a property's result ID equal to the constant it
        /// indexes; any new code needs a constant, an Add here and, if wanted, a property.
        /// </summary>
        private ErrorDefenition()
        {
            m_Definitions = new Dictionary<int, ErrorData>();
            // Key 0 is added once here and serves both OK_ID and SUCCESS_ID.
            m_Definitions.Add(OK_ID, new ErrorData(OK_ID, "OK"));
            m_Definitions.Add(InternalServerError_ID, new ErrorData(InternalServerError_ID, "Internal Server Error."));
            m_Definitions.Add(InvalidRequestQuery_ID, new ErrorData(InvalidRequestQuery_ID, "Invalid query params."));
            m_Definitions.Add(GeneralError_ID, new ErrorData(GeneralError_ID, "General Error."));
            m_Definitions.Add(UndefinedError_ID, new ErrorData(UndefinedError_ID, "Undefined Error."));
            m_Definitions.Add(OutOfRange_ID, new ErrorData(OutOfRange_ID, "OutOfRange_ID."));
            m_Definitions.Add(UndefinedClientID_ID, new ErrorData(UndefinedClientID_ID, "Undefined User ID Error."));
            m_Definitions.Add(DuplicateUser_ID, new ErrorData(DuplicateUser_ID, "Duplicate User Error."));
            m_Definitions.Add(CreateUserError_ID, new ErrorData(CreateUserError_ID, "Create User Error."));
            m_Definitions.Add(ClientConfigurationError_ID, new ErrorData(ClientConfigurationError_ID, "Client Configuration Error."));
            m_Definitions.Add(ClientInBlackList_ID, new ErrorData(ClientInBlackList_ID, "Client in BlackList."));
            m_Definitions.Add(UserNotFound_ID, new ErrorData(UserNotFound_ID, "User not found."));
            m_Definitions.Add(NoDataFound_ID, new ErrorData(NoDataFound_ID, "No data found."));
            m_Definitions.Add(InvalidParameter_ID, new ErrorData(InvalidParameter_ID, "InvalidParameter or parameter value error."));
            m_Definitions.Add(MismatchDeltaConfiguration_ID, new ErrorData(MismatchDeltaConfiguration_ID, "Mismatch Delta Configuration"));
            m_Definitions.Add(GeneralRequestExeption_ID, new ErrorData(GeneralRequestExeption_ID, "General Request Exeption"));
            m_Definitions.Add(MemorySubRequestAllocateError_ID, new ErrorData(MemorySubRequestAllocateError_ID, "Memory SubRequest Allocation Error"));
            m_Definitions.Add(UndefinedSubService_ID, new ErrorData(UndefinedSubService_ID, "SubService not found"));
            m_Definitions.Add(EmptySubServiceName_ID, new ErrorData(EmptySubServiceName_ID, "SubService Name is Empty"));
            m_Definitions.Add(SubRequestDataError_ID, new ErrorData(SubRequestDataError_ID, "SubRequest Data Error"));
            m_Definitions.Add(SubRequestNetworkError_ID, new ErrorData(SubRequestNetworkError_ID, "SubRequest Network Error"));
            m_Definitions.Add(ResponseDataEmpty_ID, new ErrorData(ResponseDataEmpty_ID, "Response is Empty"));
            m_Definitions.Add(FileRequestEmpty_ID, new ErrorData(FileRequestEmpty_ID, "Request for File(s) is Empty"));
            m_Definitions.Add(EmptyAddressOfService_ID, new ErrorData(EmptyAddressOfService_ID, "Address of service is Empty "));
            m_Definitions.Add(ServiceMethodNotFound_ID, new ErrorData(ServiceMethodNotFound_ID, "Service Method Not Found."));
            m_Definitions.Add(NotAuthorised_ID, new ErrorData(NotAuthorised_ID, "Not Authorised."));
            m_Definitions.Add(PreloginError_ID, new ErrorData(PreloginError_ID, "PreLogin error."));
            m_Definitions.Add(RequestDataPack_ID, new ErrorData(RequestDataPack_ID, "Compressed Data error in Request."));
            m_Definitions.Add(RequestReceiveData_ID, new ErrorData(RequestReceiveData_ID, "Receive Data Error for Request."));
            m_Definitions.Add(UnSupportedMethod_ID, new ErrorData(UnSupportedMethod_ID, "Not Supported Method."));
            m_Definitions.Add(EntryAlreadyExists_ID, new ErrorData(EntryAlreadyExists_ID, "The entry already exists"));
            m_Definitions.Add(WebBaseRequestExeption_ID, new ErrorData(WebBaseRequestExeption_ID, "Web request (URI) error"));
            m_Definitions.Add(NotImplementedError_ID, new ErrorData(NotImplementedError_ID, "The method or operation is not implemented."));

            // 1300 and 1760 are single codes outside the other blocks.
            m_Definitions.Add(RequestNotInCache_ID, new ErrorData(RequestNotInCache_ID, "The request is no longer in the cache. Resend the complete request."));
            m_Definitions.Add(UserAlreadyConnected_ID, new ErrorData(UserAlreadyConnected_ID, "User already connected."));

            // The 3000-block entries are added here, mixed with 1214 to 1217, -8 and 1106.
            m_Definitions.Add(TradeUrlOpened_ID, new ErrorData(TradeUrlOpened_ID, "User opened a trade URL."));
            m_Definitions.Add(OqptClicked_ID, new ErrorData(OqptClicked_ID, "One quote per time clicked."));
            m_Definitions.Add(UserConnectedError_ID, new ErrorData(UserConnectedError_ID, "User connected to feed."));
            m_Definitions.Add(UserDisconnectedError_ID, new ErrorData(UserDisconnectedError_ID, "User disconnected from feed."));
            m_Definitions.Add(UserPendingError_ID, new ErrorData(UserPendingError_ID, "User pending."));
            m_Definitions.Add(WCFConfigurationError_ID, new ErrorData(WCFConfigurationError_ID, "WCF Place/File Configuration Error."));
            m_Definitions.Add(TimeoutError_ID, new ErrorData(TimeoutError_ID, "Timeout or DeadLock Error."));
            m_Definitions.Add(UserSettingStoreError_ID, new ErrorData(UserSettingStoreError_ID, "User Setting Process store error."));
            m_Definitions.Add(ClientError_ID, new ErrorData(ClientError_ID, "Client error."));
            m_Definitions.Add(NoRequestCommunicationError_ID, new ErrorData(NoRequestCommunicationError_ID, "No Communication error."));
            m_Definitions.Add(RequestServiceError_ID, new ErrorData(RequestServiceError_ID, "Request service error"));
            // Code 1 is added here among the others; the position in this list does not matter.
            m_Definitions.Add(PartitionalData_ID, new ErrorData(PartitionalData_ID, "Partitional Data warning"));
            m_Definitions.Add(BackOfficeDataActionExecuted_ID, new ErrorData(BackOfficeDataActionExecuted_ID, "Back office data action executed."));
            m_Definitions.Add(UnableDisconnectDuplicateUser_ID, new ErrorData(UnableDisconnectDuplicateUser_ID, "Unable disconnect duplicateUser."));
            m_Definitions.Add(UnAuthorizedWrongAnswer_ID, new ErrorData(UnAuthorizedWrongAnswer_ID, "Wrong Answer."));
            m_Definitions.Add(ServiceNotReady_ID, new ErrorData(ServiceNotReady_ID, "Service Not Ready"));
            m_Definitions.Add(DataSourceNotAvailable_ID, new ErrorData(DataSourceNotAvailable_ID, "Data Source Not Available"));
            m_Definitions.Add(OboleteClientVersion_ID, new ErrorData(OboleteClientVersion_ID, "Obolete client version"));
            m_Definitions.Add(NoAvailableFeed_ID, new ErrorData(NoAvailableFeed_ID, "No available feed."));
            
            // The four 4000-block codes each have a matching public constant in
            // RequestServerErrorCode.
            m_Definitions.Add(NoPorfolioNameProvided_ID, new ErrorData(NoPorfolioNameProvided_ID, "No Porfolio Name Provided"));
            m_Definitions.Add(NoPorfolioIdProvided_ID, new ErrorData(NoPorfolioIdProvided_ID, "No Porfolio Id Provided"));
            m_Definitions.Add(NoPorfolioPapersProvided_ID, new ErrorData(NoPorfolioPapersProvided_ID, "No Porfolio Papers Provided"));
            m_Definitions.Add(PorfolioNotExist_ID, new ErrorData(PorfolioNotExist_ID, "Porfolio Not Exist"));
            
            m_Definitions.Add(EmailSendingFailed_ID, new ErrorData(EmailSendingFailed_ID, "Email Sending Failed"));
            
        }

        /// <summary>
        /// Looks up any code. For example, GetErrorObject(1205) returns "User not found." with ID
        /// 1205, GetErrorObject(0) returns the OK entry, and GetErrorObject(42) returns the
        /// general-error entry.
        /// </summary>
        public ErrorData GetErrorObject(int ErrID)
        {
            // The fallback is read first and kept unless the code is registered. For an unknown
            // code such as 42, the returned ID is -1, not 42, so the requested number is not
            // carried in the result.
            ErrorData errorData = m_Definitions[GeneralError_ID];
            if (m_Definitions.ContainsKey(ErrID))
            {
                errorData = m_Definitions[ErrID];
            }

            return errorData;

        }

        /// <summary>
        /// Returns 3001. Its description records an event rather than a failure, yet it is served
        /// by the same catalogue.
        /// </summary>
        public ErrorData TradeUrlOpened
        {
           get
            {
                return m_Definitions[TradeUrlOpened_ID];
            }
        }

        public ErrorData OqptClicked {
            get
            {
                return m_Definitions[OqptClicked_ID];
            }
        }

        /// <summary>
        /// Returns 1214, "User connected to feed.", from the constant UserConnectedError_ID.
        /// </summary>
        public ErrorData UserConnected {
            get
            {
                return m_Definitions[UserConnectedError_ID];
            }
        }

        public ErrorData UserDisconnected {
            get
            {
                return m_Definitions[UserDisconnectedError_ID];
            }
        }

        public ErrorData UserPendingError {
            get
            {
                return m_Definitions[UserPendingError_ID];
            }
        }


        /// <summary>
        /// Returns -8, one of the negative codes registered later in the constructor than the other
        /// negative codes.
        /// </summary>
        public ErrorData WCFConfigurationError {
            get
            {
                return m_Definitions[WCFConfigurationError_ID];
            }
        }

        public ErrorData TimeoutError {
            get
            {
                return m_Definitions[TimeoutError_ID];
            }
        }

        public ErrorData UserSettingStoreError {
            get
            {
                return m_Definitions[UserSettingStoreError_ID];
            }
        }

        public ErrorData ClientError {
            get
            {
                return m_Definitions[ClientError_ID];
            }
        }


        /// <summary>
        /// Returns 1218, the same value as RequestServerErrorCode.UnableDisconnectDuplicateUser.
        /// </summary>
        public ErrorData UnableDisconnectDuplicateUser {
            get
            {
                return m_Definitions[UnableDisconnectDuplicateUser_ID];
            }
        }


        public ErrorData UnAuthorizedWrongAnswer {
            get
            {
                return m_Definitions[UnAuthorizedWrongAnswer_ID];
            }
        }

        public ErrorData NoRequestCommunicationError {
            get
            {
                return m_Definitions[NoRequestCommunicationError_ID];
            }
        }

        public ErrorData RequestServiceError {
            get
            {
                return m_Definitions[RequestServiceError_ID];
            }
        }

        public ErrorData BackOfficeDataActionExecuted
        {
            get
            {
                return m_Definitions[BackOfficeDataActionExecuted_ID];
            }
        }


        /// <summary>
        /// Returns 1220; the public constant with this value is named ServerNotReady.
        /// </summary>
        public ErrorData ServiceNotReady {
            get
            {
                return m_Definitions[ServiceNotReady_ID];
            }
        }

        public ErrorData DataSourceNotAvailable
        {
            get
            {
                return m_Definitions[DataSourceNotAvailable_ID];
            }
        }

        public ErrorData OboleteClientVersion
        {
            get
            {
                return m_Definitions[OboleteClientVersion_ID];
            }
        }

        public ErrorData NoAvailableFeed {
            get
            {
                return m_Definitions[NoAvailableFeed_ID];
            }
        }

        /// <summary>
        /// Returns 4000. This property and the next three cover 4000 to 4003, each mirrored in
        /// RequestServerErrorCode.
        /// </summary>
        public ErrorData NoPorfolioNameProvided
        {
            get
            {
                return m_Definitions[NoPorfolioNameProvided_ID];
            }
        }

        public ErrorData NoPorfolioIdProvided
        {
            get
            {
                return m_Definitions[NoPorfolioIdProvided_ID];
            }
        }

        public ErrorData NoPorfolioPapersProvided
        {
            get
            {
                return m_Definitions[NoPorfolioPapersProvided_ID];
            }
        }

        public ErrorData PorfolioNotExist
        {
            get
            {
                return m_Definitions[PorfolioNotExist_ID];
            }
        }

   

        /// <summary>
        /// Returns 5000, the highest code in the catalogue.
        /// </summary>
        public ErrorData EmailSendingFailed
        {
            get
            {
                return m_Definitions[EmailSendingFailed_ID];
            }
        }

        /// <summary>
        /// Returns -10, which has no public constant in RequestServerErrorCode; GetErrorObject(-10)
        /// returns the same entry.
        /// </summary>
        public ErrorData MismatchDeltaConfiguration
        {
            get
            {
                return m_Definitions[MismatchDeltaConfiguration_ID];
            }
        }
        
    }
}
