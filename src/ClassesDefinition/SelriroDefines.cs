/*
 * Holds shared constants: log severity scales, result codes, serialization formats, delay flags,
 * permission levels, the ASCII start-of-text and end-of-text framing bytes, and a delegate for
 * printed messages.
 */
using System;

namespace Selriro.Common.ClassesDefinition
{
	// Log internal module purpose
	public enum LocalLogStatus
	{
		None = 0,
		Trace = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Fatal = 5,
		Exception =6
	};
	public enum LogLevel
	{
		DEBUG = 0,
		INFO = 1,
		WARN = 2,
		ERROR = 3,
		FATAL = 4,
		OFF = 5,
		DebugAtStartup = 6
	};

	public struct AlphaConst
	{
		public const byte Stx = 0x02;
		public const byte Etx = 0x03;
	};

	public enum ResultInternal
	{
		Success = 0,
		Fail = 1,
		Skip = 2
	}
	public delegate void OnPrintMessage(string Place, int InfoState, object SenderInfo, string Message);

	public enum SerializationType
	{
		XML,
		JSON
	}
	public enum DelayFlag
	{
		NoRealTimeAndNoDelay = 0,
		Delay = 1,
		RealTime = 2,
		RealTimeAndDelay = 3
	}
	public enum FloatingPermissionLevel
	{
		VIP,
		LEVEL1,
		LEVEL2,
		LEVEL3,
		LEVEL4
	}
	/// <summary>
	/// Zero is Undefined, so a default or unset Result reads as neither True nor False.
	/// </summary>
	public enum Result : int
	{
		Undefined = 0,
		True = 1,
		False = 2
	}
	public enum SelriroLogLevel
	{
		DEBUG = 0,
		INFO  = 1,
		WARN  = 2,
		ERROR = 3,
		FATAL = 4,
		OFF   = 5
	};
}
