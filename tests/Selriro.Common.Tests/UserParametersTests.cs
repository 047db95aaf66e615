/*
 * Tests UserParameters as ClientConnectionInfo creates it: login data, which identity wins,
 * position values and flags kept in a string-keyed parameter map, extended parameters, and the
 * filter that ApplyFilter builds from stored filter settings. The nested Record gives fixed
 * real-time and delay answers so filter checks can be fed known records. Login makes a user-ID
 * login with empty compression, which reads back as "ZL9" with LSPosition "0". Each test uses
 * fresh parameters, except where one test deliberately calls ApplyFilter twice on the same
 * instance.
 */
using Selriro.Common.ClassesDefinition;
using Selriro.Common.InputInterfaces;
using Xunit;
using Filter = Selriro.Common.ClassesDefinition.UserParameters.CFilterDefinition;

namespace Selriro.Common.Tests
{
    public class UserParametersTests
    {
        // A feed record as the library's caller defines it
        private class Record : IRealTimeDelay
        {
            /// <summary>
            /// Fixed at construction, so each Record answers the filter's questions the same way
            /// every time.
            /// </summary>
            private readonly bool m_RealTime;
            private readonly bool m_Delay;

            public Record(bool realTime, bool delay)
            {
                m_RealTime = realTime;
                m_Delay = delay;
            }

            public bool IsInRealTimeCollection() { return m_RealTime; }
            public bool IsInDelayCollection() { return m_Delay; }
        }

        private static UserParameters Login()
        {
            ClientConnectionInfo info = new ClientConnectionInfo("127.0.0.1", 9000, 5000, 8192);
            info.CreateUserParametersInfo("U123", "", 0);
            return info.UserParameters;
        }

        // J8
        [Fact]
        public void ConnectionInfoCreatesTheLoginParameters()
        {
            ClientConnectionInfo info = new ClientConnectionInfo("127.0.0.1", 9000, 5000, 10);
            // A requested buffer of 10 reads back as 4096, while 8192 elsewhere is kept; the retry
            // count starts at 3.
            Assert.Equal(4096, info.BufferSize);
            Assert.Equal(3, info.ConnectionRetryNum);
            Assert.False(info.UserIdentify);

            // Compression "NG" is not a ZL value, so IsCompressZL is false and the layer reads -1;
            // position 100 comes back as the string "100".
            info.CreateUserParametersInfo("trader", "pw", "NG", 100);
            Assert.True(info.UserIdentify);
            UserParameters parameters = info.UserParameters;
            Assert.Equal("trader", parameters.UserPasswordData.m_UserName);
            Assert.Equal("pw", parameters.UserPasswordData.m_Password);
            Assert.Equal("", parameters.UserID);
            Assert.Equal("NG", parameters.Compression);
            Assert.False(parameters.IsCompressZL);
            Assert.Equal(-1, parameters.CompressionLayerZL);
            Assert.Equal("100", parameters.LSPosition);
            Assert.False(parameters.IsFeedFullRecords);

            // Created once only
            info.CreateUserParametersInfo("U1", "ZL1", 5, true);
            // The second call leaves the first instance and its empty UserID untouched.
            Assert.Same(parameters, info.UserParameters);
            Assert.Equal("", parameters.UserID);
        }

        [Fact]
        public void AUserIdComesBeforeNameAndPassword()
        {
            UserParameters parameters = Login();
            Assert.Equal("U123", parameters.UserID);
            Assert.True(parameters.UserIdentify);
            Assert.Null(parameters.UserPasswordData.m_UserName);
            Assert.Equal("ZL9", parameters.Compression);
            Assert.True(parameters.IsCompressZL);
            Assert.Equal(9, parameters.CompressionLayerZL);
            Assert.Equal("0", parameters.LSPosition);

            // An empty user ID, or a name with an empty password, gives no identification.
            Assert.False(new UserParameters("", "ZL3", 0).UserIdentify);
            Assert.False(new UserParameters("trader", "", "ZL3", 0).UserIdentify);
            // The layer is the number after "ZL": "ZL3" gives 3, while "ZLX" has no number and
            // gives -1.
            Assert.Equal(3, new UserParameters("trader", "pw", "ZL3", 0).CompressionLayerZL);
            Assert.Equal(-1, new UserParameters("U1", "ZLX", 0).CompressionLayerZL);
            Assert.True(new UserParameters("U1", "ZL", 0, true).IsFeedFullRecords);
        }

        [Fact]
        public void PositionsAreSetOnlyWhenPositive()
        {
            UserParameters parameters = Login();
            // The first argument sets GCValue and the second LSPosition, each only when positive:
            // (0, 15) sets LS to 15 and leaves GC at "0"; (7, -1) sets GC to 7 and keeps LS at 15.
            parameters.SetPosition(0, 15);
            Assert.Equal(15, parameters.LSPositionAsInt);
            Assert.Equal("0", parameters.GCValue);
            parameters.SetPosition(7, -1);
            Assert.Equal(7, parameters.GCValueAsInt);
            Assert.Equal(15, parameters.LSPositionAsInt);
            parameters.SetPosition(0);
            Assert.Equal("15", parameters.LSPosition);

            parameters.CBPositionAsInt = 33;
            Assert.Equal("33", parameters.CBPosition);
            parameters.LSPositionAsInt = 40;
            Assert.Equal(40, parameters.LSPositionAsInt);
        }

        [Fact]
        public void FlagsAreSetAndCleared()
        {
            UserParameters parameters = Login();
            parameters.IsTrace = true;
            parameters.IsDelayOnly = true;
            // A set flag is a key holding an empty value; clearing it removes the key, so the
            // indexer returns null.
            Assert.Equal("", parameters["TRACE"]);
            Assert.True(parameters.IsDelayOnly);
            parameters.IsTrace = false;
            Assert.Null(parameters["TRACE"]);
            Assert.False(parameters.IsTrace);

            // Three states: Undefined means no key, False is stored as "0", and setting Undefined
            // again removes the key.
            Assert.Equal(Result.Undefined, parameters.IsStorePrevTransactionRecord);
            parameters.IsStorePrevTransactionRecord = Result.False;
            Assert.Equal("0", parameters["PRVTRNSDIS"]);
            parameters.IsStorePrevTransactionRecord = Result.True;
            Assert.Equal(Result.True, parameters.IsStorePrevTransactionRecord);
            parameters.IsStorePrevTransactionRecord = Result.Undefined;
            Assert.False(parameters.Parameters.ContainsKey("PRVTRNSDIS"));

            // Unset reads -1, and storing 0 also reads back as -1.
            Assert.Equal(-1, parameters.ContainerSize);
            parameters.ContainerSize = 50;
            Assert.Equal(50, parameters.ContainerSize);
            parameters.ContainerSize = 0;
            Assert.Equal(-1, parameters.ContainerSize);

            Assert.Null(parameters.Debug);
            parameters.IsDebug = true;
            Assert.Equal("", parameters.Debug);
        }

        [Fact]
        public void ExtendedParametersAreAddedAndRead()
        {
            ClientConnectionInfo info = new ClientConnectionInfo("127.0.0.1", 9000, 5000, 8192);
            // Positional arguments land in extended parameters: the address, "PRO" under
            // "FCVTTMR", and true as "1".
            info.CreateUserParametersInfo("trader", "pw", "", 0, "10.1.1.1", "", "PRO", true);
            UserParameters parameters = info.UserParameters;
            Assert.Equal("10.1.1.1", parameters.GetExtendedUserParameter(UserParameters.ConnectionControlConst.FromClientFeedAddressConst));
            Assert.Equal("PRO", parameters.GetExtendedUserParameter("FCVTTMR"));
            Assert.Equal("1", parameters.GetExtendedUserParameter(UserParameters.ConnectionControlConst.ForClientAutorizationNewEditionConst));
            // An empty argument reads back as "" through GetExtendedUserParameter.
            Assert.Equal("", parameters.GetExtendedUserParameter(UserParameters.ConnectionControlConst.FromClientEnviromentNameConst));
            Assert.Null(parameters["FCENTMR"]);

            parameters.AddExtendedUserParameter("MINE", "x");
            Assert.Equal("x", parameters["MINE"]);
            Assert.Equal("CZ", UserParameters.GetUserParametersConst(UserParameters.ConnectionControlConst.TypePackConst));
        }

        // J9
        [Fact]
        public void TheFilterSkipsPapersAndInfoTypesOutsideTheUsersLists()
        {
            UserParameters parameters = Login();
            // "07" matches "7", so entries compare as numbers; "9" is not listed and is skipped,
            // except when the second argument is true.
            parameters.SetFilterInfo("5,x,07", Filter.InfoOperation.InfoOnly);
            // -1101 passes like 1101; 1102 is skipped because the second list names it; 999 is on
            // neither list and is skipped since the first list is not empty.
            parameters.SetFilterPaper("1101,-1102", "1102");
            parameters.ApplyFilter();

            Filter filter = parameters.Filter;
            Assert.True(filter.IsDefined);
            Assert.True(filter.IsInfoOnly);
            Assert.False(filter.IsPaperSkiped(1101));
            Assert.False(filter.IsPaperSkiped(-1101));
            Assert.True(filter.IsPaperSkiped(1102));
            Assert.True(filter.IsPaperSkiped(999));
            Assert.False(filter.IsInfoSkiped("7", false));
            Assert.True(filter.IsInfoSkiped("9", false));
            Assert.False(filter.IsInfoSkiped("9", true));
            // Neither real-time-only nor delay-only is set, so a record in neither collection
            // passes.
            Assert.False(filter.IsRealTimeOrDelaySkip(new Record(false, false)));
        }

        [Fact]
        public void TheFilterIsBuiltOnceFromTheStoredParameters()
        {
            UserParameters parameters = Login();
            // An empty first list with 1102 in the second skips only 1102 and lets 999 through.
            parameters.SetFilterPaper("", "1102");
            parameters.ApplyFilter();
            Assert.False(parameters.Filter.IsPaperSkiped(999));
            Assert.True(parameters.Filter.IsPaperSkiped(1102));

            // The filter is built by the first ApplyFilter only; these new settings and the second
            // call leave 999 passing.
            parameters.SetFilterPaper("", "999");
            parameters.ApplyFilter();
            Assert.False(parameters.Filter.IsPaperSkiped(999));
        }

        [Fact]
        public void DelayAndRealTimeOnlyLetThroughTheirRecords()
        {
            UserParameters parameters = Login();
            parameters.IsRealTimeOnly = true;
            parameters.ApplyFilter();
            // With real-time only, a real-time record passes and a delay record is skipped.
            Assert.False(parameters.Filter.IsRealTimeOrDelaySkip(new Record(true, false)));
            Assert.True(parameters.Filter.IsRealTimeOrDelaySkip(new Record(false, true)));

            parameters = Login();
            parameters.IsRealTimeOnly = true;
            parameters.IsDelayOnly = true;
            parameters.ApplyFilter();
            // With both flags, a delay record passes and a record in neither collection is
            // skipped.
            Assert.False(parameters.Filter.IsRealTimeOrDelaySkip(new Record(false, true)));
            Assert.True(parameters.Filter.IsRealTimeOrDelaySkip(new Record(false, false)));
        }

        [Fact]
        public void AZeroOnlyListLeavesTheFilterUndefined()
        {
            UserParameters parameters = Login();
            // A list holding only "0", or empty lists, leave the filter undefined, and nothing is
            // skipped.
            parameters.SetFilterInfo("0", Filter.InfoOperation.InfoJoin);
            parameters.ApplyFilter();
            Assert.False(parameters.Filter.IsDefined);
            Assert.False(parameters.Filter.IsInfoSkiped("9", false));

            parameters = Login();
            parameters.SetFilterPaper("0", "");
            parameters.ApplyFilter();
            Assert.False(parameters.Filter.IsDefined);
            Assert.False(parameters.Filter.IsPaperSkiped(999));

            parameters = Login();
            parameters.SetFilterInfo("", Filter.InfoOperation.InfoJoin);
            parameters.SetFilterPaper("", "");
            parameters.ApplyFilter();
            Assert.False(parameters.Filter.IsDefined);
        }

        [Fact]
        public void InfoDisableSkipsEveryInfoRecord()
        {
            UserParameters parameters = Login();
            // InfoDisable with a null list defines the filter and skips every info type even when
            // the second argument is true, while papers still pass.
            parameters.SetFilterInfo(null, Filter.InfoOperation.InfoDisable);
            parameters.ApplyFilter();
            Assert.True(parameters.Filter.IsDefined);
            Assert.True(parameters.Filter.IsInfoSkiped("5", true));
            Assert.False(parameters.Filter.IsInfoOnly);
            Assert.False(parameters.Filter.IsPaperSkiped(1101));
        }
    }
}
