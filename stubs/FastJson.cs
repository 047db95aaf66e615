// Stand-in for the fastJSON library that Selriro.Common embeds (its JSON class and Reflection),
// which no registry serves here. Only the members Selriro.Common calls; the work is handed on to
// Newtonsoft.Json, which writes each object's type into the text as fastJSON does.
using System;
using Newtonsoft.Json;

namespace Selriro.Common.ClassesDefinition.FastJSON
{
    public sealed class JSON
    {
        public static readonly JSON Instance = new JSON();

        private static readonly JsonSerializerSettings m_Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };

        private JSON() { }

        public string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj, m_Settings);
        }

        /// <summary>
        /// The type comes from the type data written into the text.
        /// </summary>
        public object ToObject(string json)
        {
            return JsonConvert.DeserializeObject(json, m_Settings);
        }

        public object ToObject(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, m_Settings);
        }
    }

    public sealed class Reflection
    {
        public delegate object GenericGetter(object obj);
    }
}
