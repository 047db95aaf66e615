/*
 * Builds and holds the option set that a client sends with a connection request, keyed by the text
 * EnumHelperT returns for each ConnectionControlConst member. The private constructor fills the
 * dictionary from credentials, compression, start position and record-mode flags; the public
 * constructors only choose which credential path it takes. Most properties read or write one key:
 * boolean options exist as a key with an empty value and disappear when cleared, while numbers are
 * stored as decimal text and parsed on read with a fallback. The nested CFilterDefinition is
 * filled from the info-type, info-operation and paper keys when ApplyFilter runs, and then answers
 * per-record skip questions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selriro.Common.InputInterfaces;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// Соответствует командам с биржевого сервера
    /// </summary>
    public class UserParameters
    {
        /// <summary>
        /// Length of the ZLib compression prefix key text, cached once so CompressionLayerZL can
        /// cut that prefix off the stored compression value and parse the level digits that follow
        /// it.
        /// </summary>
        private static int m_LengthZL;
        /// <summary>
        /// Key texts for the GC, LST and base-stream positions, resolved once in the static
        /// constructor and shared by all instances; the numeric AsInt properties and CBPosition use
        /// these instead of resolving the key on every call.
        /// </summary>
        private static string m_GCValueConst;
        private static string m_LSPositionConst;
        private static string m_CBPositionConst;
        /// <summary>
        /// Returns the dictionary key text for any option, so callers can use Parameters or the
        /// indexer with exactly the keys this class writes.
        /// </summary>
        public static string GetUserParametersConst(ConnectionControlConst id)
        {
            string val = EnumHelperT<ConnectionControlConst>.GetDescription(id);
            return val;
        }

        /// <summary>
        /// Runs once before the type is first used, so every instance member that reads the cached
        /// keys or the prefix length finds them already set.
        /// </summary>
        static UserParameters()
        {
            m_GCValueConst = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.GCValueConst);
            m_LSPositionConst = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LSPositionValueConst);
            m_CBPositionConst = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.CBPositionValueConst);
            m_LengthZL = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ZPackConstZLib).Length;
        }

        /// <summary>
        /// Every option as it will be sent: key text to value text. An empty value marks a flag
        /// that is simply present, and removing the key turns the flag off. Created in the
        /// constructor and never replaced, so one instance owns one dictionary for its whole
        /// lifetime.
        /// </summary>
        private Dictionary<string, string> m_Parm;
        /// <summary>
        /// Created empty by the constructor and filled only by ApplyFilter.
        /// </summary>
        private CFilterDefinition m_Filter;
        /// <summary>
        /// Plain flag kept outside Parameters, so it is never part of the option set.
        /// </summary>
        private bool m_DedicateFirstStartStatus;
        /// <summary>
        /// Set only by the constructor, when it stored a non-empty user ID or a non-empty name and
        /// password pair.
        /// </summary>
        private bool m_UserIdentify;

        /// <summary>
        /// Hands out the live dictionary, not a copy, so callers that add or remove keys through it
        /// change what every property here reads.
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get { return m_Parm; }
            private set { m_Parm = value; }
        }

        public CFilterDefinition Filter
        {
            get { return m_Filter; }
            private set { m_Filter = value; }

        }

        /// <summary>
        /// Turns the stored option strings into the filter's parsed state. It does nothing once the
        /// filter is defined, so options changed after a successful call no longer reach the
        /// filter. If ApplyDefinition leaves the filter undefined, a later call parses the keys
        /// again; the parsed sets are hash sets, so repeated numbers do not pile up.
        /// </summary>
        public void ApplyFilter()
        {
            if (!Filter.IsDefined)
            {
                // The delay-only and real-time-only flags are copied first because ApplyDefinition
                // tests them before any other setting.
                Filter.SetDelayOnlyEnabled(IsDelayOnly);
                Filter.SetRealTimeOnlyEnabled(IsRealTimeOnly);

                CFilterDefinition.InfoOperation iOper;
                string sVal;

                // Info types are parsed only when the info-types key exists; its value may still
                // be empty.
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoTypesValuesConst)))
                {
                    // Choosing the operation, traced: types "1,2" with no operation key give
                    // InfoJoin; the same types with operation text equal to InfoOnly.ToString()
                    // give InfoOnly; empty types give NONE. Operation text naming anything other
                    // than InfoOnly or InfoDisable is ignored.
                    iOper = CFilterDefinition.InfoOperation.NONE;
                    sVal = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoTypesValuesConst)];
                    if (sVal.Length > 0)
                    {
                        iOper = CFilterDefinition.InfoOperation.InfoJoin;
                        if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoOperationConst)))
                        {
                            if (Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoOperationConst)] == CFilterDefinition.InfoOperation.InfoOnly.ToString()) iOper = CFilterDefinition.InfoOperation.InfoOnly;
                        }
                    }
                    // InfoDisable overrides everything chosen above, even when the types string is
                    // empty, and matches only the exact enum name that SetFilterInfo writes.
                    if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoOperationConst)) && Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoOperationConst)] == CFilterDefinition.InfoOperation.InfoDisable.ToString()) iOper = CFilterDefinition.InfoOperation.InfoDisable;
                    // With NONE and an empty string, SetInfoTypes parses no types and leaves the
                    // filter's operation as it was.
                    Filter.SetInfoTypes(sVal, iOper);
                }

                // Empty defaults let SetPapers split both strings when only one of the two paper
                // keys exists.
                string sIncl = "";
                string sExcl = "";
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PaperIncludeValuesConst)))
                {
                    sIncl = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PaperIncludeValuesConst)];
                }
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PaperExcludeValuesConst)))
                {
                    sExcl = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PaperExcludeValuesConst)];
                }
                // When both lists are empty SetPapers is not called, the paper sets stay null and
                // no paper filtering applies.
                if (sIncl.Length > 0 || sExcl.Length > 0)
                {
                    Filter.SetPapers(sIncl, sExcl);
                }

                // ApplyDefinition decides whether the parsed state restricts anything and sets
                // IsDefined, which every skip check requires before it filters.
                Filter.ApplyDefinition();
            }
        }

        /// <summary>
        /// Stores the info-type options for a later ApplyFilter call. A null list counts as empty,
        /// and nothing is written for an empty list unless the operation is InfoDisable, so such a
        /// call cannot erase earlier settings. Both keys are written together, and the operation is
        /// stored as its enum name because ApplyFilter compares against that name.
        /// </summary>
        public void SetFilterInfo(string Types, CFilterDefinition.InfoOperation InfoOperation)
        {
            if (null == Types) Types = "";

            if (Types.Length > 0 || InfoOperation == CFilterDefinition.InfoOperation.InfoDisable)
            {
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoTypesValuesConst)] = Types;
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.InfoOperationConst)] = InfoOperation.ToString();
            }
        }

        /// <summary>
        /// Stores the include and exclude paper lists as given, comma-separated, for ApplyFilter to
        /// parse. Null becomes empty. When both are empty nothing is written; when only one is
        /// non-empty the other key is overwritten with an empty string, clearing any earlier list
        /// stored there.
        /// </summary>
        public void SetFilterPaper(string Include, string Exclude)
        {
            if (null == Include) Include = "";
            if (null == Exclude) Exclude = "";

            if (Include.Length > 0 || Exclude.Length > 0)
            {
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PaperIncludeValuesConst)] = Include;
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PaperExcludeValuesConst)] = Exclude;
            }
        }
            

        /// <summary>
        /// Key of the option behind IsStorePrevTransactionRecord; as an instance field initializer
        /// it is resolved for each new object before the constructor body runs.
        /// </summary>
        internal string cName = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.OptimizationStorePrevTransactionRecordDisable);
        /// <summary>
        /// Shared by all public constructors. A non-null userID selects the account-number path
        /// even when it is empty, so an empty userID together with a name and password stores no
        /// credentials and leaves UserIdentify false. compressionID is read through Length, so
        /// callers pass a string, possibly empty, never null.
        /// </summary>
        private UserParameters(string userName, string password, string userID, string compressionID, int startPosition, bool feedFullRecords, bool isDeltaRecord=false)
        {
            Parameters = new Dictionary<string, string>();
            Filter = new CFilterDefinition();

            // Представление с учетной записью
            if (null != userID)
            {
                if (userID.Length > 0)
                {
                    Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.UserIDConst)] = userID;
                    UserIdentify = true;
                }
            }
            else
            {
                // Name and password are stored only as a pair, both non-null and non-empty; one
                // without the other stores neither key.
                if (null != userName && null != password)
                {
                    if (userName.Length > 0 && password.Length > 0)
                    {
                        Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.UserNameConst)] = userName;
                        Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PasswordConst)] = password;
                        UserIdentify = true;
                    }
                }
            }

            // An empty compression choice means ZLib at level 9: the ZLib prefix key text with "9"
            // appended, which CompressionLayerZL later reads back as 9.
            if (compressionID.Length == 0)
            {
                compressionID = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ZPackConstZLib) + "9";
            }

            // Add instead of the indexer is fine here: the dictionary was created above and so far
            // holds only credential keys, so the compression key is new.
            Parameters.Add(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TypePackConst), compressionID);

            // Zero or negative start positions are not stored, so LSPosition then reads back as
            // "0" and LSPositionAsInt as 0.
            if (startPosition > 0)
            {
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LSPositionValueConst)] = startPosition.ToString();
            }
            // Full-record feeding is a presence flag; the public constructors that take no
            // FeedFullRecords argument pass true, so they always store it.
            if (feedFullRecords)
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.FeedFullRecordsConst)] = "";
            else
            {
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.FeedFullRecordsConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.FeedFullRecordsConst));
            }

            // Delta records use the same presence pattern; the IsDeltaRecord property can switch
            // it later.
            if (isDeltaRecord)
            {
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord)] = "";
            }
            else
            {
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord)))
                {
                    Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord));
                }
            }
        }

        /// <summary>
        /// Конструктор параметров с учетной записью, присваиваемой системой.
        /// </summary>
        /// <param name="UserID">Номер учетной записи</param>
        /// <param name="CompressionID">Тип сжатия</param>
        /// <param name="StartPosition">Начало передачи</param>
        public UserParameters(string UserID, string CompressionID, int StartPosition, bool isDeltaRecord=false)
            : this(null, null, UserID, CompressionID, StartPosition, true, isDeltaRecord)
        {
        }

        /// <summary>
        /// Конструктор параметров с учетной записью, присваиваемой системой.
        /// </summary>
        /// <param name="UserID">Номер учетной записи</param>
        /// <param name="CompressionID">Тип сжатия</param>
        /// <param name="StartPosition">Начало передачи</param>
        public UserParameters(string UserID, string CompressionID, int StartPosition, bool FeedFullRecords, bool isDeltaRecord = false)
            : this(null, null, UserID, CompressionID, StartPosition, FeedFullRecords, isDeltaRecord)
        {
        }

        /// <summary>
        /// Конструктор параметров с учетной записью пользователя
        /// </summary>
        /// <param name="UserName">Имя учетной записи</param>
        /// <param name="Password">Пароль учетной записи</param>
        /// <param name="CompressionID">Тип сжатия</param>
        /// <param name="StartPosition">Начало передачи</param>
        public UserParameters(string UserName, string Password, string CompressionID, int StartPosition, bool isDeltaRecord = false)
            : this(UserName, Password, null, CompressionID, StartPosition, true, isDeltaRecord)
        {
        }

        /// <summary>
        /// Конструктор параметров с учетной записью пользователя
        /// </summary>
        /// <param name="UserName">Имя учетной записи</param>
        /// <param name="Password">Пароль учетной записи</param>
        /// <param name="CompressionID">Тип сжатия</param>
        /// <param name="StartPosition">Начало передачи</param>
        public UserParameters(string UserName, string Password, string CompressionID, int StartPosition, bool FeedFullRecords, bool isDeltaRecord = false)
            : this(UserName, Password, null, CompressionID, StartPosition, FeedFullRecords, isDeltaRecord)
        {
        }


        /// <summary>
        /// Settable by any caller and never sent as an option; nothing in this class reads it.
        /// </summary>
        public bool DedicateFirstStartStatus
        {
            get { return m_DedicateFirstStartStatus; }
            set { m_DedicateFirstStartStatus = value; }
        }

        /// <summary>
        /// The private setter means identity status is fixed by the constructor and cannot change
        /// later, even if credential keys are edited through Parameters.
        /// </summary>
        public bool UserIdentify
        {
            get { return m_UserIdentify; }
            private set { m_UserIdentify = value; }
        }

        /// <summary>
        /// Tri-state view of one key: absent reads Undefined, "1" reads True, and any other stored
        /// text, including an empty value written through the indexer, reads False. Setting True
        /// writes "1", False writes "0", and Undefined removes the key.
        /// </summary>
        public Result IsStorePrevTransactionRecord
        {
            get
            {
                Result Res = Result.Undefined;
                if (Parameters.ContainsKey(cName))
                {
                    Res = Result.False;
                    if (Parameters[cName] == "1")
                    {
                        Res = Result.True;
                    }
                }
                return Res;
            }
            set
            {
                if (value != Result.Undefined)
                {
                    // "0" is written first and overwritten with "1" for True, so any defined value
                    // leaves exactly one of those two strings.
                    Parameters[cName] = "0";
                    if (value == Result.True)
                    {
                        Parameters[cName] = "1";
                    }
                }
                else
                if (Parameters.ContainsKey(cName))
                {
                    Parameters.Remove(cName);
                }
            }
        }

        /// <summary>
        /// Указывает, что нужно передавать ошибки ("ERR", "WRN") с сервера на клиент.
        /// </summary>
        public bool IsErrorForwarding
        {
            get
            {
                // The flag is on whenever the key exists, whatever value it holds; the setter
                // below always writes an empty value.
                bool val = Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ErrorForwarding));
                return val;
            }
            set
            {
                // Clearing removes the key rather than storing a false value, so later reads see
                // it as absent.
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ErrorForwarding)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ErrorForwarding))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ErrorForwarding));
            }
        }

        /// <summary>
        /// Указывает, что клиенту необходим слепок строк.
        /// </summary>
        public bool IsNeedSnapShot
        {
            get
            {
                // Same presence-only pattern: setting writes an empty value, clearing removes the
                // key.
                bool val = Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NeedSnapShot));
                return val;
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NeedSnapShot)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NeedSnapShot))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NeedSnapShot));
            }
        }

        /// <summary>
        /// Строковое значение LSTPosition
        /// </summary>
        public string LSPosition
        {
            get
            {
                // Returns the stored text unparsed, so text written through the indexer comes back
                // exactly as written; an absent key reads as "0".
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LSPositionValueConst))) return Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LSPositionValueConst)];
                else return "0";
            }
        }

        /// <summary>
        /// Целочисленное значение LSTPosition
        /// </summary>
        public int LSPositionAsInt
        {
            get
            {
                // Falls back to 0 when the key is absent or its text does not parse as an int, for
                // example "abc" or a number above int.MaxValue.
                int Res = 0;
                if (Parameters.ContainsKey(m_LSPositionConst))
                {
                    try
                    {
                        Res = int.Parse(Parameters[m_LSPositionConst]);
                    }
                    catch
                    {
                    }
                }
                return Res;
            }
            set
            {
                int val = 0;
                System.Threading.Interlocked.Exchange(ref val, value);
                // Unlike SetPosition, this stores zero and negative values too, so LSPositionAsInt
                // = 0 writes "0" instead of keeping an older position.
                Parameters[m_LSPositionConst] = val.ToString();
            }
        }

        /// <summary>
        /// Строковое значение GCValue
        /// </summary>
        public string GCValue
        {
            get
            {
                // Absent key reads as "0"; the value is written by SetPosition(int, int),
                // GCValueAsInt or the indexer.
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.GCValueConst))) return Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.GCValueConst)];
                else return "0";
            }
        }

        /// <summary>
        /// Целочисленное значение GCValue
        /// </summary>
        public int GCValueAsInt
        {
            get
            {
                // Absent or unparsable GC text reads as 0, the same as a stored "0".
                int Res = 0;
                if (Parameters.ContainsKey(m_GCValueConst))
                {
                    try
                    {
                        Res = int.Parse(Parameters[m_GCValueConst]);
                    }
                    catch
                    {
                    }
                }
                return Res;
            }
            set
            {
                int val = 0;
                System.Threading.Interlocked.Exchange(ref val, value);
                // Stores any int, including zero and negatives, whereas SetPosition writes only
                // positive GC values.
                Parameters[m_GCValueConst] = val.ToString();
            }
        }

        /// <summary>
        /// Строковое значение CBPosition
        /// </summary>
        public string CBPosition
        {
            get
            {
                // No SetPosition overload writes this key; it is set through CBPositionAsInt or
                // the indexer, and reads as "0" when absent.
                if (Parameters.ContainsKey(m_CBPositionConst)) return Parameters[m_CBPositionConst];
                else return "0";
            }
        }

        /// <summary>
        /// Целочисленное значение CBPosition
        /// </summary>
        public int CBPositionAsInt
        {
            get
            {
                int Res = 0;
                // Absent or unparsable text gives 0, so a stored "0" and a missing key look the
                // same here.
                if (Parameters.ContainsKey(m_CBPositionConst))
                {
                    try
                    {
                        Res = int.Parse(Parameters[m_CBPositionConst]);
                    }
                    catch
                    {
                    }
                }
                return Res;
            }
            set
            {
                int val = 0;
                System.Threading.Interlocked.Exchange(ref val, value);
                // Any int is written as decimal text, zero and negatives included.
                Parameters[m_CBPositionConst] = val.ToString();
            }
        }

        /// <summary>
        /// Указывает тип компрессии
        /// </summary>
        public string Compression
        {
            get
            {
                // An absent compression key reads as "NU"; the constructor always writes the key,
                // so that happens only after it was removed through Parameters.
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TypePackConst))) return Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TypePackConst)];
                else return "NU";
            }
        }

        /// <summary>
        /// Компрессия по запросу удаленного сервера
        /// </summary>
        public bool IsCompressZL
        {
            get
            {
                bool IsZL = false;
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TypePackConst)))
                {
                    string ZP = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TypePackConst)];
                    // Ordinal StartsWith makes the prefix check case-sensitive and independent of
                    // culture; any value beginning with the ZLib prefix counts, whatever follows
                    // it.
                    if (ZP.StartsWith(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ZPackConstZLib), StringComparison.Ordinal))
                    {
                        IsZL = true;
                    }
                }
                return IsZL;
            }
        }

        /// <summary>
        /// Уровень компресии, если задано явно
        /// </summary>
        public int CompressionLayerZL
        {
            // -1 means no explicit level: the compression is not ZLib, nothing follows the prefix
            // (Substring then gives an empty string and int.Parse throws), the suffix is not a
            // number, or it lies outside 0 to 9. Example: the constructor default, prefix plus
            // "9", gives 9; prefix plus "12" parses to 12 and is reset to -1.
            get
            {
                int Res = -1;
                if (IsCompressZL)
                {
                    try
                    {
                        string sLvl = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TypePackConst)];
                        Res = int.Parse(sLvl.Substring(m_LengthZL));
                        if (Res < 0 || Res > 9) Res = -1;
                    }
                    catch
                    {
                    }

                }
                return Res;
            }
        }

        /// <summary>
        /// Если задан, требуеться передавать полные записи - Не оптимизировать
        /// </summary>
        public bool IsFeedFullRecords
        {
            get
            {
                // Read-only here; the flag is set by the constructor's feedFullRecords argument or
                // by editing Parameters directly.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.FeedFullRecordsConst)));
            }
        }

        /// <summary>
        /// Если задан, оптимизация передачи данных неприменима
        /// </summary>
        public bool IsOptimizationDisable
        {
            get
            {
                // Presence flag; nothing in this class keeps it from being set together with
                // IsOptimizationForce, so both may be present at once.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoTransactionOptimizeConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoTransactionOptimizeConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoTransactionOptimizeConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoTransactionOptimizeConst));
            }
        }

        /// <summary>
        /// Если задан, оптимизация передачи данных применяется принудительно
        /// </summary>
        public bool IsOptimizationForce
        {
            get
            {
                // Presence flag, independent of IsOptimizationDisable.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TransactionForceOptimizeConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TransactionForceOptimizeConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TransactionForceOptimizeConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TransactionForceOptimizeConst));
            }
        }

        /// <summary>
        /// Значение если задан сервер
        /// </summary>
        public bool IsServer
        {
            get
            {
                // Presence flag; the stored value is always empty when set through this property.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ServerConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ServerConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ServerConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ServerConst));
            }
        }

        /// <summary>
        /// Значение если задана трассировка
        /// </summary>
        public bool IsTrace
        {
            get
            {
                // Presence flag for tracing; setting writes an empty value, clearing removes the
                // key.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TraceConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TraceConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TraceConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.TraceConst));
            }
        }

        /// <summary>
        /// Значение если сервер должен сохранять всю трассировку
        /// </summary>
        public bool IsSnSaveTrace
        {
            get
            {
                // Separate key from IsTrace, so either can be on without the other.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SnSaveTraceConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SnSaveTraceConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SnSaveTraceConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SnSaveTraceConst));
            }
        }

        /// <summary>
        /// Значение если хост должен отчитываться о скоростных характеристиках
        /// </summary>
        public bool IsMeasureTime
        {
            get
            {
                // Presence flag; as with the others, any value stored under this key through the
                // indexer also reads as true.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.MeasureTimeConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.MeasureTimeConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.MeasureTimeConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.MeasureTimeConst));
            }
        }

        /// <summary>
        /// Значение если режим только связки
        /// </summary>
        public bool IsDealsRecordOnly
        {
            get
            {
                // Presence flag for deals-only mode; nothing here reads it back apart from this
                // getter.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DealsOptionConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DealsOptionConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DealsOptionConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DealsOptionConst));
            }
        }

        /// <summary>
        /// Значение если режим только данных с задержкой
        /// </summary>
        public bool IsDelayOnly
        {
            get
            {
                // ApplyFilter copies this flag into the filter, so changes made after the filter
                // became defined do not reach it.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DelayOnlyOptionConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DelayOnlyOptionConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DelayOnlyOptionConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DelayOnlyOptionConst));
            }
        }

        /// <summary>
        /// Значение если режим только данных реального времени
        /// </summary>
        public bool IsRealTimeOnly
        {
            get
            {
                // Copied into the filter by ApplyFilter together with IsDelayOnly; with both set,
                // records from either collection pass the filter.
                return (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.RealTimeOnlyOptionConst)));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.RealTimeOnlyOptionConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.RealTimeOnlyOptionConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.RealTimeOnlyOptionConst));
            }
        }

        /// <summary>
        /// Требует поддержки старого протокола
        /// </summary>
        public bool IsSupportSuper3
        {
            get
            {
                // Presence flag; setting writes an empty value, clearing removes the key.
                return Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SupportOldSuper3Const));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SupportOldSuper3Const)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SupportOldSuper3Const))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SupportOldSuper3Const));
            }
        }

        /// <summary>
        /// Требует поддержки отладке
        /// </summary>
        public bool IsDebug
        {
            get
            {
                // Shares its key with the Debug string property: setting IsDebug true stores an
                // empty value, so Debug then returns "" rather than null, and Debug = null turns
                // IsDebug off.
                return Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst));
            }
            set
            {
                if (value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst)] = "";
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst));
            }
        }

        public bool IsDeltaRecord
        {
            get
            {
                // Same key the constructor writes from its isDeltaRecord argument, so this
                // reflects that choice until changed here.
                return Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord));
            }
            set
            {
                if (value)
                {
                    Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord)] = "";
                }
                else
                {
                    if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord)))
                    {
                        Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.IsDeltaRecord));
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает значение отладки
        /// </summary>
        public string Debug
        {
            get
            {
                // null tells an absent key apart from a present key with an empty value.
                string val = null;
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst)))
                {
                    val = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst)];
                }
                return val;
            }
            set
            {
                // Any non-null text, even empty, keeps the key and so keeps IsDebug true; only
                // null removes it.
                if (null != value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst)] = value;
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.DebugConst));
            }
        }

        /// <summary>
        /// Локальный адрес для связки с биржей
        /// </summary>
        public uint LocalAddress
        {
            get
            {
                uint Res = 0;
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LocalAddressConst)))
                {
                    // uint.TryParse leaves 0 in Res when the text is not a valid unsigned number,
                    // so bad or negative text reads as 0, the same as an absent key.
                    uint.TryParse(Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LocalAddressConst)], out Res);
                }
                return Res;
            }
            set
            {
                // Written as the decimal text of the full uint value, which the getter parses back
                // unchanged.
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LocalAddressConst)] = value.ToString();
            }
        }

        /// <summary>
        /// Изменяет позици¤ данных получения lst
        /// </summary>
        public void SetPosition(int LSTSourcePosition)
        {
            // Only positive positions overwrite the stored one; 0 or a negative value leaves the
            // previous position, or its absence, untouched.
            if (LSTSourcePosition > 0) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LSPositionValueConst)] = LSTSourcePosition.ToString();
        }

        /// <summary>
        /// Изменяет позици¤ данных получения lst и GC значений
        /// </summary>
        public void SetPosition(int GCValue, int LSTSourcePosition)
        {
            // Each value is checked separately: SetPosition(0, 500) updates only the LST position
            // and keeps any GC value already stored.
            if (LSTSourcePosition > 0) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.LSPositionValueConst)] = LSTSourcePosition.ToString();
            if (GCValue > 0) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.GCValueConst)] = GCValue.ToString();
        }

        /// <summary>
        /// Размер контейнера для отдачи. 0 - по ограничению системы
        /// </summary>
        public int ContainerSize
        {
            get
            {
                // -1 when absent or unparsable; because the setter removes the key for 0 and
                // below, setting 0 reads back as -1, not 0.
                int val = -1;
                try
                {
                    if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ContainerSize))) val = int.Parse(Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ContainerSize)]);
                }
                catch { }
                return val;
            }
            set
            {
                if (value > 0) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ContainerSize)] = value.ToString();
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ContainerSize))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ContainerSize));
            }
        }

        /// <summary>
        /// Номер сессии
        /// </summary>
        public long SessionID
        {
            get
            {
                // No setter: the session number is written through the indexer or
                // AddExtendedUserParameter under the session key. Absent, empty or non-numeric
                // text reads as -1; "42" reads as 42.
                long val = -1;
                string NSession = "";
                string KSessionID = EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.SessionIDConst);
                try
                {
                    if (Parameters.ContainsKey(KSessionID))
                    {
                        NSession = Parameters[KSessionID];
                        if (NSession.Length > 0) val = long.Parse(NSession);
                    }
                }
                catch { }
                return val;
            }
        }

        /// <summary>
        /// Максимальное время без подтвеждения связи в милисекундах. 0 - без ограничения. -1 не определен
        /// </summary>
        public int NoDataTimeout
        {
            get
            {
                // -1 when absent or unparsable. The setter below stores any value, including 0 and
                // negatives, so setting 0 reads back as 0.
                int val = -1;
                try { if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoDataTimeoutConst))) val = int.Parse(Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoDataTimeoutConst)]); }
                catch { }
                return val;
            }
            set
            {
                Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoDataTimeoutConst)] = value.ToString();
            }
        }

        /// <summary>
        /// Key text as a static value, so callers can look the timeout up in a dictionary without
        /// an instance of this class.
        /// </summary>
        public static string NoDataTimeoutDesc { get { return EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.NoDataTimeoutConst); } }

        /// <summary>
        /// No instance property reads this key, so its value is reached through the indexer or
        /// GetExtendedUserParameter with this text.
        /// </summary>
        public static string FirstConnectTimeDesc { get { return EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.FirstConnectTimeConst); } }

        /// <summary>
        /// Возвращает номер учетной записи, если она задана
        /// </summary>
        public string UserID
        {
            get
            {
                // Absent reads as an empty string, never null.
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.UserIDConst))) return Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.UserIDConst)];
                else return "";
            }
        }

        public UserPassword UserPasswordData
        {
            get
            {
                // Both the name key and the password key must exist for their values to be
                // returned; otherwise both struct fields are null. The constructor always writes
                // the two together.
                UserPassword val = new UserPassword(null, null);
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.UserNameConst)) && Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PasswordConst))) val = new UserPassword(Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.UserNameConst)], Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.PasswordConst)]);
                return val;
            }
        }

        /// <summary>
        /// Версия конфигурации
        /// </summary>
        public string ConfigVersion
        {
            get
            {
                string val = null;
                // null means the key is absent; an empty string means it is present with no text.
                if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ConfigVersionConst)))
                {
                    val = Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ConfigVersionConst)];
                }
                return val;
            }
            set
            {
                // null removes the key; any other text, even empty, is stored as given.
                if (null != value) Parameters[EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ConfigVersionConst)] = value;
                else if (Parameters.ContainsKey(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ConfigVersionConst))) Parameters.Remove(EnumHelperT<ConnectionControlConst>.GetDescription(ConnectionControlConst.ConfigVersionConst));
            }
        }

        /// <summary>
        /// Raw access by key text. Reading a missing key gives null, unlike
        /// GetExtendedUserParameter, which gives "". Writing adds or replaces, and a null value is
        /// stored, so presence-based flags then read true. A null key throws ArgumentNullException
        /// from Dictionary.
        /// </summary>
        public string this[string Key]
        {
            get { return Parameters.ContainsKey(Key) ? Parameters[Key] : null; }
            set { Parameters[Key] = value; }
        }

        /// <summary>
        /// Behaves like the indexer setter: adds or replaces, so a later call with the same name
        /// overwrites the earlier value.
        /// </summary>
        public void AddExtendedUserParameter(string ParmName, string ParamValue)
        {
            Parameters[ParmName] = ParamValue;
        }

        public void AddExtendedUserParameter(ConnectionControlConst ParmName, string ParamValue)
        {
            // The enum member is turned into its key text first, so this writes the same entry the
            // typed properties use.
            string sKey = EnumHelperT<ConnectionControlConst>.GetDescription(ParmName);
            Parameters[sKey] = ParamValue;
        }

        /// <summary>
        /// Returns "" for a missing key; a present key with an empty value also gives "", so use
        /// the indexer when the two must be told apart.
        /// </summary>
        public string GetExtendedUserParameter(string ParmName)
        {
            string val = "";
            if (Parameters.ContainsKey(ParmName))
            {
                val = Parameters[ParmName];
            }
            return val;
        }

        public string GetExtendedUserParameter(ConnectionControlConst ParmName)
        {
            // Same lookup as the string overload after resolving the enum member to its key text.
            string sKey = EnumHelperT<ConnectionControlConst>.GetDescription(ParmName);
            string val = "";
            if (Parameters.ContainsKey(sKey))
            {
                val = Parameters[sKey];
            }
            return val;
        }

        /// <summary>
        /// Фильтр передаваемых данных
        /// </summary>
        public class CFilterDefinition
        {
            /// <summary>
            /// null means no info-type restriction has been parsed. Entries are normalized decimal
            /// strings, so "05" is stored as "5" and IsInfoSkiped must be asked with "5".
            /// </summary>
            private HashSet<string> m_InfoTypesEnable;
            /// <summary>
            /// Starts as NONE, the enum's zero value, until SetInfoTypes records an operation.
            /// </summary>
            private InfoOperation m_InfoOperation;
            private bool m_IsDelayOnlyEnabled;
            private bool m_IsRealTimeOnlyEnabled;
            /// <summary>
            /// Both paper sets hold absolute values; null means the list was not given or was
            /// collapsed by ApplyDefinition.
            /// </summary>
            private HashSet<int> m_PapersIncludeOnly;
            private HashSet<int> m_PapersExclude;
            /// <summary>
            /// False until ApplyDefinition finds a real restriction; every skip check returns false
            /// while it stays false.
            /// </summary>
            private bool m_IsDefined;

            public bool IsDefined
            {
                get { return m_IsDefined; }
                private set { m_IsDefined = value; }
            }

            /// <summary>
            /// Only records the flag; it takes effect once ApplyDefinition runs.
            /// </summary>
            public void SetDelayOnlyEnabled(bool val)
            {
                m_IsDelayOnlyEnabled = val;
            }

            public void SetRealTimeOnlyEnabled(bool val)
            {
                m_IsRealTimeOnlyEnabled = val;
            }

            /// <summary>
            /// A new filter restricts nothing: all sets null, operation NONE and IsDefined false.
            /// </summary>
            public CFilterDefinition()
            {
                IsDefined = false;
                m_IsDelayOnlyEnabled = false;
                m_IsRealTimeOnlyEnabled = false;
            }

            /// <summary>
            /// Decides IsDefined from the parsed state, taking only the first matching branch:
            /// delay or real-time flags, then InfoDisable, then info types with a set operation,
            /// then include papers, then exclude papers. Once a branch is taken, the later sets are
            /// neither examined nor collapsed. A set holding only the value 0 means no restriction:
            /// it is reset to null and that branch leaves IsDefined false.
            /// </summary>
            public void ApplyDefinition()
            {
                bool bDefined = false;
                if (m_IsDelayOnlyEnabled || m_IsRealTimeOnlyEnabled)
                {
                    bDefined = true;
                }
                else if (m_InfoOperation == InfoOperation.InfoDisable)
                {
                    bDefined = true;
                }
                else if (null != m_InfoTypesEnable && m_InfoOperation != InfoOperation.NONE)
                {
                    // Example: types "0" parse to {"0"}; the set is cleared and, if nothing
                    // earlier matched, the filter stays undefined even when paper lists were also
                    // given, because the chain stops at this branch.
                    if (m_InfoTypesEnable.Count == 1 && m_InfoTypesEnable.Contains("0")) m_InfoTypesEnable = null;
                    else bDefined = true;
                }
                else if (null != m_PapersIncludeOnly)
                {
                    // An include list of just "0" means every paper; {0, 5} keeps the set and
                    // defines the filter.
                    if (m_PapersIncludeOnly.Count == 1 && m_PapersIncludeOnly.Contains(0)) m_PapersIncludeOnly = null;
                    else bDefined = true;
                }
                else if (null != m_PapersExclude)
                {
                    // Reached only when neither info types nor include papers took a branch above;
                    // a lone 0 again clears the set.
                    if (m_PapersExclude.Count == 1 && m_PapersExclude.Contains(0)) m_PapersExclude = null;
                    else bDefined = true;
                }
                IsDefined = bDefined;
            }

            /// <summary>
            /// InfoDisable skips parsing and just records the operation. Otherwise each
            /// comma-separated token is parsed; int.Parse accepts surrounding spaces, so "1, 2,x"
            /// yields {"1","2"} and the bad token is skipped. The operation becomes InfoOnly when
            /// requested, else InfoJoin, but only if some type exists; with none the previous
            /// operation stays.
            /// </summary>
            public void SetInfoTypes(string ITypes, InfoOperation InfoOper)
            {
                if (InfoOper == InfoOperation.InfoDisable)
                {
                    m_InfoOperation = InfoOperation.InfoDisable;
                }
                else
                {
                    foreach (string sType in ITypes.Split(new char[] { ',' }))
                    {
                        int iType;
                        try
                        {
                            iType = int.Parse(sType);
                        }
                        catch
                        {
                            continue;
                        }
                        if (null == m_InfoTypesEnable) m_InfoTypesEnable = new HashSet<string>();
                        m_InfoTypesEnable.Add(iType.ToString());
                    }
                    // Types parsed by an earlier call count too, since this method adds to the set
                    // and never clears it.
                    if (null != m_InfoTypesEnable && m_InfoTypesEnable.Count > 0)
                    {
                        m_InfoOperation = InfoOperation.InfoJoin;
                        if (InfoOper == InfoOperation.InfoOnly) m_InfoOperation = InfoOperation.InfoOnly;
                    }
                }
            }

            /// <summary>
            /// Parses both comma lists the same way: unparsable tokens are skipped, numbers are
            /// stored by absolute value so -7 and 7 are the same paper, and each set is created on
            /// its first valid number and grows across calls. An empty string splits into one empty
            /// token that fails to parse, so that set stays null.
            /// </summary>
            public void SetPapers(string Include, string Exclude)
            {
                foreach (string sPaper in Include.Split(new char[] { ',' }))
                {
                    int iPaper;
                    try
                    {
                        iPaper = int.Parse(sPaper);
                    }
                    catch
                    {
                        continue;
                    }
                    if (null == m_PapersIncludeOnly) m_PapersIncludeOnly = new HashSet<int>();
                    m_PapersIncludeOnly.Add(Math.Abs(iPaper));
                }

                foreach (string sPaper in Exclude.Split(new char[] { ',' }))
                {
                    int iPaper;
                    try
                    {
                        iPaper = int.Parse(sPaper);
                    }
                    catch
                    {
                        continue;
                    }
                    if (null == m_PapersExclude) m_PapersExclude = new HashSet<int>();
                    m_PapersExclude.Add(Math.Abs(iPaper));
                }
            }

            /// <summary>
            /// Skips nothing until the filter is defined. With either flag on, a record is skipped
            /// unless it is in the collection of an enabled flag; with both on, membership in
            /// either collection lets it through.
            /// </summary>
            public bool IsRealTimeOrDelaySkip(IRealTimeDelay Record)
            {
                bool bSkip = false;
                if (IsDefined)
                {
                    if (m_IsRealTimeOnlyEnabled || m_IsDelayOnlyEnabled)
                    {
                        bSkip = true;
                        if (m_IsRealTimeOnlyEnabled && Record.IsInRealTimeCollection()) bSkip = false;
                        else if (m_IsDelayOnlyEnabled && Record.IsInDelayCollection()) bSkip = false;
                    }
                }
                return bSkip;
            }

            public bool IsInfoOnly
            {
                // True only for a defined filter whose operation is InfoOnly; an undefined filter
                // reports false even if InfoOnly was recorded.
                get { return IsDefined && m_InfoOperation == InfoOperation.InfoOnly; }
            }

            /// <summary>
            /// Tells whether an info record of type IType is filtered out. Undefined filter: never.
            /// InfoDisable: always. With a type set, UseSystemIfTypeDefined true lets every type
            /// through; otherwise only listed types pass. With no type set nothing is skipped.
            /// IType is matched as text against the normalized entries.
            /// </summary>
            public bool IsInfoSkiped(string IType, bool UseSystemIfTypeDefined)
            {
                bool bSkip = false;
                if (IsDefined)
                {
                    if (m_InfoOperation != InfoOperation.InfoDisable)
                    {
                        if (null != m_InfoTypesEnable)
                        {
                            if (UseSystemIfTypeDefined) bSkip = false;
                            else bSkip = !m_InfoTypesEnable.Contains(IType);
                        }
                    }
                    else bSkip = true;
                }
                return bSkip;
            }

            /// <summary>
            /// The sign is dropped to match how SetPapers stored the lists. An include list that
            /// lacks the paper skips it at once; otherwise the exclude list decides. Example:
            /// include {5,7}, exclude {7}: paper -5 passes, -7 is skipped, and 3 is skipped by the
            /// include list.
            /// </summary>
            public bool IsPaperSkiped(int Paper)
            {
                bool bSkip = false;
                if (IsDefined)
                {
                    if (Paper < 0) Paper = Math.Abs(Paper);
                    if (null != m_PapersIncludeOnly)
                    {
                        if (!m_PapersIncludeOnly.Contains(Paper)) return true;
                    }
                    if (null != m_PapersExclude)
                    {
                        bSkip = m_PapersExclude.Contains(Paper);
                    }
                }
                return bSkip;
            }

            /// <summary>
            /// Members travel as their enum names in the option strings, so renaming one changes
            /// the text SetFilterInfo writes and ApplyFilter compares.
            /// </summary>
            public enum InfoOperation
            {
                NONE = 0,
                InfoJoin = 1,
                InfoOnly = 2,
                InfoDisable = 3
            }
        }

        /// <summary>
        /// Pair returned by UserPasswordData; both fields are null when no credential pair was
        /// stored.
        /// </summary>
        public struct UserPassword
        {
            public string m_UserName;
            public string m_Password;
            public UserPassword(string UserName, string Password)
            {
                m_UserName = UserName;
                m_Password = Password;
            }
        }

        /// <summary>
        /// Declares no members of its own beyond an empty constructor; it gives EnumHelperT over
        /// ConnectionControlConst a named, constructible type.
        /// </summary>
        public class ConnectionConstHelper : EnumHelperT<ConnectionControlConst>
        {
            public ConnectionConstHelper()
            {
            }
        }

        /// <summary>
        /// Параметры сообщения со связки
        /// </summary>
        public enum ConnectionControlConst
        {
            /// <summary>
            /// Тип компрессии
            /// </summary>
            [Description("CZ")]
            TypePackConst,
            /// <summary>
            /// Компрессия ZLib
            /// </summary>
            [Description("ZL")]
            ZPackConstZLib,
            /// <summary>
            /// Общее указание на сервер
            /// </summary>
            [Description("SRV")]
            ServerConst,
            /// <summary>
            /// Учетная запись
            /// </summary>
            [Description("ID")]
            UserIDConst,
            /// <summary>
            /// Имя учетной записи
            /// </summary>
            [Description("URN")]
            UserNameConst,
            /// <summary>
            /// Пароль учетной записи
            /// </summary>
            [Description("URP")]
            PasswordConst,
            /// <summary>
            /// Общие сообщения трассировки
            /// </summary>
            [Description("TRACE")]
            TraceConst,
            /// <summary>
            /// Запись трассировки на клиент
            /// </summary>
            [Description("SNSAVE")]
            SnSaveTraceConst,
            /// <summary>
            /// Поддержка старого протокола
            /// </summary>
            [Description("SPR3")]
            SupportOldSuper3Const,
            /// <summary>
            /// Отсутствие данных от сервера в секундах
            /// </summary>
            [Description("NDT")]
            NoDataTimeoutConst,
            /// <summary>
            /// Передавать только данные с меткой "Отправлено в реальном времени"
            /// </summary>
            [Description("RTY")]
            RealTimeOnlyOptionConst,
            /// <summary>
            /// Передавать только данные с меткой "Выставлено с задержкой"
            /// </summary>
            [Description("DLY")]
            DelayOnlyOptionConst,
            /// <summary>
            /// Передавать только данные сгруппированные в связку
            /// </summary>
            [Description("DEAL")]
            DealsOptionConst,
            /// <summary>
            /// Выборка данных начиная с позиции GC значения
            /// </summary>
            [Description("GC")]
            GCValueConst,
            /// <summary>
            /// Выборка данных начиная с позиции LST
            /// </summary>
            [Description("LSP")]
            LSPositionValueConst,
            /// <summary>
            /// Выборка данных начиная с позиции базового потока
            /// </summary>
            [Description("CBP")]
            CBPositionValueConst,
            /// <summary>
            /// Используется для конфигурации
            /// </summary>
            [Description("ITYPS")]
            InfoTypesValuesConst,
            /// <summary>
            /// Определяет совместное или раздельное  исключительное или включение поставок ITYPS
            /// </summary>
            [Description("INFOPER")]
            InfoOperationConst,
            /// <summary>
            /// Состав поставок для включения
            /// </summary>
            [Description("PRINCL")]
            PaperIncludeValuesConst,
            /// <summary>
            /// Состав поставок для исключения
            /// </summary>
            [Description("PREXCL")]
            PaperExcludeValuesConst,
            /// <summary>
            /// Задание не оптимизировать для записей текущей транзакции
            /// </summary>
            [Description("NOPTIM")]
            NoTransactionOptimizeConst,
            /// <summary>
            /// Задание применить не зависимо от сесии запрос оптимизации
            /// </summary>
            [Description("FOPTIM")]
            TransactionForceOptimizeConst,
            /// <summary>
            /// Включить местную трассировку для задания
            /// </summary>
            [Description("DEBUG")]
            DebugConst,
            /// <summary>
            /// Запрет снять фильтрацию
            /// </summary>
            [Description("XORTOFULL")]
            FeedFullRecordsConst,
            /// <summary>
            /// Отчетность по времени
            /// </summary>
            [Description("MEASURETIME")]
            MeasureTimeConst,
            /// <summary>
            /// Собственный адрес связки с биржей , назначается сервером в системном скоупе
            /// </summary>
            [Description("LADS")]
            LocalAddressConst,
            /// <summary>
            /// Версия конфигурации
            /// </summary>
            [Description("CFGVER")]
            ConfigVersionConst,
            /// <summary>
            /// Размер контейнера отдачи. 0-по огрничению сервера
            /// </summary>
            [Description("CONTAINERSIZE")]
            ContainerSize,
            /// <summary>
            /// Время ожидания подтверждения на первыое сообщение в секундах
            /// </summary>
            [Description("CNNTIME")]
            FirstConnectTimeConst,
            /// <summary>
            /// Номер сессии
            /// </summary>
            [Description("SNID")]
            SessionIDConst,
            /// <summary>
            /// Оптимизация запрещена для предыдущей связки
            /// </summary>
            [Description("PRVTRNSDIS")]
            OptimizationStorePrevTransactionRecordDisable,
            /// <summary>
            /// Форвардинг сообщений об ошибках с сервера. В случае если это пакеты ERR или WRN
            /// любое значение кроме пустого или 0 - 1 сообщение за 1 раз , 0 - несколько сообщений за 1 раз , пустое - не отдавать ERR и WRN
            /// </summary>
            [Description("ERRFRD")]
            ErrorForwarding,
            /// <summary>
            /// The four client-side keys from here on have no typed property in this class; they
            /// are written and read through the enum overloads of AddExtendedUserParameter and
            /// GetExtendedUserParameter or through the indexer.
            /// </summary>
            [Description("FCFATMR")]
            FromClientFeedAddressConst,
            [Description("FCENTMR")]
            FromClientEnviromentNameConst,
            [Description("FCANETMR")]
            ForClientAutorizationNewEditionConst,
            [Description("FCVTTMR")]
            FromClientVersionTypeConst,
            /// <summary>
            /// Запрос на слепок строк
            /// </summary>
            [Description("SNNEED")]
            NeedSnapShot,
            /// <summary>
            /// Key behind the IsDeltaRecord property and the constructor's isDeltaRecord argument.
            /// </summary>
            [Description("IsDeltaRecord")]
            IsDeltaRecord
        }
    }
}
