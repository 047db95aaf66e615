/*
 * Reads string settings from a configuration file opened by path, and falls back to the
 * application's default appSettings when a key can't be read from it. InitConfiguration opens the
 * file once. GetAppConfig then reads from it, and RefreshConfig reopens the same path and swaps in
 * the new configuration. Before a file is loaded, every lookup goes to the default settings.
 */
using System;
using System.Configuration;
using System.Threading;

namespace Selriro.Common.ClassesDefinition
{
    public class AppConfiguration
    {
        private bool m_UseSystemDefaultCall;
        private System.Configuration.Configuration m_AppConfig;
        private string m_AppConfigPath;

        public bool UseSystemDefaultCall
        {
            get { return m_UseSystemDefaultCall; }
            set { m_UseSystemDefaultCall = value; }
        }

        private AppConfiguration()
        {
            m_AppConfig = null;
            // The fallback stays on until InitConfiguration loads a file, so lookups made before
            // then use the default appSettings.
            m_UseSystemDefaultCall = true;
            m_AppConfigPath = "";
        }

        public string GetAppConfig(string key)
        {
            return GetAppConfig(key, true);
        }

        public string GetAppConfig(string key, bool UseSystemDefaultCall)
        {
            string ReturnValue = "";
            try
            {
                // A missing key or a still-null m_AppConfig throws here, and the catch leaves
                // ReturnValue null, so the default file is tried.
                ReturnValue = m_AppConfig.AppSettings.Settings[key].Value;
            }
            catch (System.Exception)
            { ReturnValue = null; }
            // Example: after a successful init, GetAppConfig("x", false) returns "" for a missing
            // key because both flags are false. The one-argument overload always passes true, so
            // it falls back to the defaults.
            if (null == ReturnValue)
            {
                ReturnValue = "";
                if (UseSystemDefaultCall || m_UseSystemDefaultCall)
                    ReturnValue = ConfigurationManager.AppSettings[key] ?? "";
            }

            return ReturnValue;
        }
        /* RefreshConfig reloads the settings from the mapped configuration file and swaps
         * them in; only if that yields nothing is the appSettings section refreshed.
         */
        public void RefreshConfig()
        {
            System.Configuration.Configuration AppConfig = null;

            AppConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap {ExeConfigFilename = m_AppConfigPath }, ConfigurationUserLevel.None);
            if (null != AppConfig)
            {
                // Interlocked.Exchange replaces the reference atomically, so a concurrent
                // GetAppConfig sees either the old configuration or the new one.
                Interlocked.Exchange(ref m_AppConfig, AppConfig);
            }
            else
                ConfigurationManager.RefreshSection("appSettings");
        }

        public bool InitConfiguration(string app)
        {
            // The path is stored before the re-init check, so a rejected second call still changes
            // the file that RefreshConfig reopens.
            m_AppConfigPath = app;

            if (null == m_AppConfig)
            {
                ExeConfigurationFileMap config = new ExeConfigurationFileMap();

                config.ExeConfigFilename = app;
                m_AppConfig = ConfigurationManager.OpenMappedExeConfiguration(config, ConfigurationUserLevel.None);
                // Once a file is loaded, fallback happens only when a caller asks for it.
                if (null != m_AppConfig)
                    m_UseSystemDefaultCall = false;
            }
            else
                throw new System.Exception("ReInitialize App Configuration not supported");
            return (null != m_AppConfig);
        }
    }
}
