/*
 * Describes the XML shape of a list of alerted user ids: a Users element holding one UserId
 * element per id.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Selriro.Common.ClassesDefinition
{
    [XmlRoot("AlertUsers", Namespace = "", IsNullable = false)]
    public class AlertUsers
    {
        [XmlArray("Users"), XmlArrayItem("UserId")]
        public List<string> m_AlertUsers;
        /// <summary>
        /// Leaves the list null; only AlertUsers(true) allocates an empty one.
        /// </summary>
        public AlertUsers() { }

        public AlertUsers(bool create)
        {
            if (create)
                m_AlertUsers = new List<string>();
        }
    }
}
