/*
 * Declares delegate shapes for turning objects into strings and back, and a record pairing a
 * member name with its getter and default value.
 */
using System.Xml.Serialization;

namespace Selriro.Common.ClassesDefinition.FastJSON
{
	public delegate string Serialize(object data);
	public delegate object Deserialize(string data);

	#region [   PrivateGetSetPair   ]
	internal struct Getters
	{
		public string Name;
		public Reflection.GenericGetter Getter;
		public object DefaultValue;
	}
	#endregion
}
