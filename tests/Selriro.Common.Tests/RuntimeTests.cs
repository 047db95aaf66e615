/*
 * Covers the shared runtime pieces. SingletonT creates one instance through a private constructor
 * and reports constructor failures. AppConfiguration loads, reads, falls back and reloads an XML
 * config. The file also covers TracePlace registration, CommonConfigurator validation of
 * SpProperties, and Utils.HandleSqlException on failing commands. SingletonT instances live in
 * static state, so a test that initialises AppConfiguration changes what later reads in this
 * process see. The fallback read runs in a separate AppDomain, and SqlError builds SqlException
 * values through reflection.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Selriro.Common.ClassesDefinition;
using Selriro.Common.ClassesDefinition.Config;
using Selriro.Common.DbSupport;
using Xunit;

namespace Selriro.Common.Tests
{
    public class RuntimeTests
    {
        /// <summary>
        /// Only a private constructor, so SingletonT has to create it through reflection.
        /// </summary>
        private class Feed
        {
            private Feed() { }
        }

        private class Broken
        {
            /// <summary>
            /// Its constructor always throws, to show how SingletonT reports a failed construction.
            /// </summary>
            private Broken() { throw new InvalidOperationException("no feed"); }
        }

        /// <summary>
        /// As a MarshalByRefObject, its Read runs inside the domain that created it, against that
        /// domain's own SingletonT state.
        /// </summary>
        private class SettingsReader : MarshalByRefObject
        {
            public string Read(string path, string key)
            {
                SingletonT<AppConfiguration>.Instance.InitConfiguration(path);
                return SingletonT<AppConfiguration>.Instance.GetAppConfig(key);
            }
        }

        // Derived by the library's caller
        private class SpConfigurator : CommonConfigurator<SpProperties>
        {
        }

        // J17
        [Fact]
        public void SingletonGivesOneInstanceOfAClassWithAPrivateConstructor()
        {
            ViewErrorMessage.IsService = true;
            Feed feed = SingletonT<Feed>.Instance;
            Assert.NotNull(feed);
            Assert.Same(feed, SingletonT<Feed>.Instance);

            // The failure surfaces as a plain Exception whose message names the type in brackets.
            // A second access throws again, so a failed construction is not stored as the
            // instance.
            Exception error = Assert.Throws<Exception>(() => SingletonT<Broken>.Instance);
            Assert.Contains("[Broken]", error.Message);
            Assert.Throws<Exception>(() => SingletonT<Broken>.Instance);
        }

        // J18
        [Fact]
        public void AppConfigurationReadsAConfigFileAndReloadsIt()
        {
            string path = Path.Combine(Path.GetTempPath(), "feed-" + Guid.NewGuid().ToString("N") + ".config");
            string config = "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings><add key=\"FeedPort\" value=\"{0}\" /></appSettings></configuration>";
            File.WriteAllText(path, string.Format(config, "9000"));
            try
            {
                AppConfiguration configuration = SingletonT<AppConfiguration>.Instance;
                // Before InitConfiguration in this process, a key reads as an empty string rather
                // than null.
                Assert.Equal("", configuration.GetAppConfig("FeedPort"));

                // Loading a file returns true and clears UseSystemDefaultCall. The fresh Instance
                // access shows that the loaded values live in the singleton.
                Assert.True(configuration.InitConfiguration(path));
                Assert.False(configuration.UseSystemDefaultCall);
                Assert.Equal("9000", SingletonT<AppConfiguration>.Instance.GetAppConfig("FeedPort"));
                Assert.Equal("", configuration.GetAppConfig("Missing"));
                // A key the file lacks comes from the application's own settings (App.config). Read in
                // a fresh domain: under Mono, System.Web once loaded takes over the process's settings.
                AppDomain domain = AppDomain.CreateDomain("settings", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    // Returns a proxy, and Read then initialises that domain's AppConfiguration
                    // with the same file.
                    SettingsReader reader = (SettingsReader)domain.CreateInstanceAndUnwrap(typeof(SettingsReader).Assembly.FullName, typeof(SettingsReader).FullName);
                    Assert.Equal("feed.example.com", reader.Read(path, "FeedHost"));
                }
                finally
                {
                    // Unloading discards the second domain together with its singleton.
                    AppDomain.Unload(domain);
                }

                File.WriteAllText(path, string.Format(config, "9100"));
                // Values are cached: rewriting the file changes nothing until RefreshConfig
                // reloads it.
                Assert.Equal("9000", configuration.GetAppConfig("FeedPort"));
                configuration.RefreshConfig();
                Assert.Equal("9100", configuration.GetAppConfig("FeedPort"));

                // Calling InitConfiguration again on an initialised instance throws.
                Assert.Throws<Exception>(() => configuration.InitConfiguration(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // J19
        [Fact]
        public void RegTraceSetsTheTraceDirectory()
        {
            // The first FileCustomParameters argument becomes the TraceDirectory of the TracePlace
            // singleton.
            TracePlace.RegTrace(new FileCustomParameters("/var/log/feed", "trace", "log"));
            Assert.Equal("/var/log/feed", SingletonT<TracePlace>.Instance.TraceDirectory);
        }

        // J24
        [Fact]
        public void AConfiguratorKeepsValidStoredProcedureSettings()
        {
            SpConfigurator configurator = new SpConfigurator();
            // A timeout of 0 becomes 20000, while the procedure name is kept and Enable is set.
            configurator.Init(new SpProperties("Data Source=feed;Initial Catalog=Quotes", "sp_GetQuotes", 0));
            Assert.Equal("sp_GetQuotes", configurator.ConfigData.SpName);
            Assert.Equal(20000, configurator.ConfigData.ConnectionTimeout);
            Assert.True(configurator.ConfigData.Enable);

            // A later Init replaces the settings, and a non-zero timeout is kept as given.
            configurator.Init(new SpProperties("Data Source=feed", "sp_Other", 5));
            Assert.Equal(5, configurator.ConfigData.ConnectionTimeout);
        }

        [Fact]
        public void AConfiguratorRefusesIncompleteSettings()
        {
            SpConfigurator configurator = new SpConfigurator();
            // An empty connection string or a null procedure name gives ArgumentException, and a
            // null settings object gives NullReferenceException. None of these failures stores
            // ConfigData.
            Assert.Throws<ArgumentException>(() => configurator.Init(new SpProperties("", "sp_GetQuotes", 10)));
            Assert.Throws<ArgumentException>(() => configurator.Init(new SpProperties("Data Source=feed", null, 10)));
            Assert.Throws<NullReferenceException>(() => configurator.Init(null));
            Assert.Null(configurator.ConfigData);
            // A default-constructed SpProperties does not support GetConfigValue by key.
            Assert.Throws<NotSupportedException>(() => new SpProperties().GetConfigValue("SpName"));
        }

        // J25: SQL Server cannot run here, so only the error path: nothing may escape
        [Fact]
        public void HandleSqlExceptionSwallowsAFailedRollback()
        {
            // Passes only if no exception escapes HandleSqlException for a command on an unopened
            // connection, a command with no connection, and error numbers -2 and 2627.
            SqlCommand command = new SqlConnection().CreateCommand();
            Utils.HandleSqlException(command, SqlError(-2));
            Utils.HandleSqlException(new SqlCommand(), SqlError(-2));
            Utils.HandleSqlException(command, SqlError(2627));
        }

        /// <summary>
        /// Builds a SqlException holding one SqlError with the given number. It calls the
        /// non-public SqlError constructor, the collection's non-public Add and the static
        /// CreateException through reflection.
        /// </summary>
        private static SqlException SqlError(int number)
        {
            Assembly data = typeof(SqlException).Assembly;
            // The two byte arguments and the trailing null match the non-public constructor's
            // parameter types. A mismatch would make CreateInstance throw MissingMethodException.
            object error = Activator.CreateInstance(data.GetType("System.Data.SqlClient.SqlError"), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { number, (byte)0, (byte)11, "feed", "Timeout expired", "sp_GetQuotes", 1, null }, null);
            object errors = Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(errors, new[] { error });
            MethodInfo create = typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(SqlErrorCollection), typeof(string) }, null);
            SqlException exception = (SqlException)create.Invoke(null, new[] { errors, "10.0" });
            // Confirms that Number reads back the requested value before the exception is used.
            Assert.Equal(number, exception.Number);
            return exception;
        }
    }
}
