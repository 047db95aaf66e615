/*
 * Takes a monitor lock with a timeout and releases it when the returned object is disposed,
 * usually in a using block. When acquisition fails, LockTimeoutException is thrown and the
 * finalizer is suppressed. A holder collected without Dispose triggers a debug assertion from the
 * finalizer. The reader and writer variants take the same exclusive monitor.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace Selriro.Common.Threading
{
	public class TimedLock: IDisposable
	{
		private object target;

		public static TimedLock Lock(object o)
		{
			// The default wait is 10 seconds.
			return Lock(o, TimeSpan.FromSeconds(10));
		}

		public static TimedLock Lock(object o, TimeSpan timeout)
		{
			TimedLock tl = new TimedLock(o);
			if(!Monitor.TryEnter(o, timeout))
			{
				GC.SuppressFinalize(tl);
				throw new LockTimeoutException();
			}
			return tl;
		}
		public static TimedLock Lock(object o, int timeout)
		{
			TimedLock tl = new TimedLock(o);
			if(!Monitor.TryEnter(o, timeout))
			{
				GC.SuppressFinalize(tl);
				throw new LockTimeoutException();
			}
			return tl;
		}
		public static TimedLock AcquireReaderLock(object o, int timeout)
		{
			return Lock(o, timeout);
		}

		public static TimedLock AcquireWriterLock(object o, int timeout)
		{
			return Lock(o, timeout);
		}

		private TimedLock(object o)
		{
			target = o;
		}

		public void Dispose()
		{
			// Monitor.Exit throws unless the calling thread holds the lock, so Dispose must run on
			// the acquiring thread and only once.
			Monitor.Exit(target);
			GC.SuppressFinalize(this);
		}

		~TimedLock()
		{
			System.Diagnostics.Debug.Fail("Undisposed lock");
		}
	}

	public class LockTimeoutException: System.Exception
	{
		public LockTimeoutException()
			: base("Timeout waiting for lock")
		{
		}
	}
}
