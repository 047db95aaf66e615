/*
 * Holds the settings for composing an email: server host, sender address and display name,
 * recipient display name, subject, an HTML flag and a template file path. Each property reads and
 * writes its own backing field with no checks, so null or empty values pass through unchanged.
 */
namespace Selriro.Common.ClassesDefinition
{
    public class EmailSettingsConfig
    {
        private string m_host;
        public string Host
        {
            get { return m_host; }
            set { m_host = value; }
        }

        private string m_fromEmail;

        public string FromEmail
        {
            get { return m_fromEmail; }
            set { m_fromEmail = value; }
        }

        private string m_fromDisplay;

        public string FromDisplay
        {
            get { return m_fromDisplay; }
            set { m_fromDisplay = value; }
        }

        private string m_toDisplay;

        public string ToDisplay
        {
            get { return m_toDisplay; }
            set { m_toDisplay = value; }
        }

        private string m_subject;

        public string Subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool m_isHTML;

        public bool IsHTML
        {
            get { return m_isHTML; }
            set { m_isHTML = value; }
        }

        /// <summary>
        /// Only the path string is stored; the file itself is not read here.
        /// </summary>
        private string m_mailTemplateFilePath;
        public string MailTemplateFilePath
        {
            get { return m_mailTemplateFilePath; }
            set { m_mailTemplateFilePath = value; }
        }
    }
}
