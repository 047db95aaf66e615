/*
 * Attribute that stores one default value of any type, passed to its constructor, in a public
 * field.
 */
using System; 
using Selriro.Common.ClassesDefinition;

namespace Selriro.Common.ClassesDefinition.FastJSON 
{
    public class JsonDefault : System.Attribute 
    {
        public Object DefaultValue;

        public JsonDefault(Object defaultValue) 
        {
            this.DefaultValue = defaultValue;
        }
    }
}
