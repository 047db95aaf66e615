/*
 * Keeps the trace directory in a shared TracePlace reached through
 * SingletonT<TracePlace>.Instance. RegTrace sets it from the given parameters' Directory.
 */
using System.IO;
using Selriro.Common.ClassesDefinition;

namespace Selriro.Common
{
	public class TracePlace
	{
		private string m_TraceDirectory;
        public static void RegTrace(FileCustomParameters Parameters)
		{
			SingletonT<TracePlace>.Instance.TraceDirectory = Parameters.Directory;
		}
		public string TraceDirectory
		{
			get { return m_TraceDirectory; }
			set {m_TraceDirectory = value; }
		}
		private TracePlace()
		{
			m_TraceDirectory = "";
		}
	}
}
