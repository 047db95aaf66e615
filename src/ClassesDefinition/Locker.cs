/*
 * Wraps a ReaderWriterLockSlim and remembers whether it was last entered for reading or writing,
 * so Unlock can release the matching kind. The lock methods return false on timeout or on any
 * exception. The unlock methods do nothing unless the calling thread holds that kind of lock.
 */
using System.Threading;

namespace Selriro.Common.ClassesDefinition
{
    public class Locker
    {
        ReaderWriterLockSlim m_SynchObj;

        enum mode
        {
            none,
            read,
            write
        }

        /// <summary>
        /// One field serves the whole object; it is set on every successful lock and cleared on
        /// every release, whichever thread made the call.
        /// </summary>
        mode m_Mode;

        public Locker()
        {
            m_SynchObj = new ReaderWriterLockSlim();
            m_Mode = mode.none;
        }

        public bool LockRead(int timeout)
        {
            bool result = false;
            try
            {
                // The lock is created without recursion support, so a thread that already holds it
                // and asks again gets an exception, caught below, and false.
                if (m_SynchObj.TryEnterReadLock(timeout))
                {
                    m_Mode = mode.read;
                    result = true;
                }
            }
            catch
            {
                // Nothing was entered; a read lock held from before stays held.
            }
            return result;
        }

        public bool LockWrite(int timeout)
        {
            bool result = false;
            try
            {
                if (m_SynchObj.TryEnterWriteLock(timeout))
                {
                    m_Mode = mode.write;
                    result = true;
                }
            }
            catch
            {
                // Nothing was entered; a write lock held from before stays held.
            }

            return result;
        }

        public void UnlockRead()
        {
            if (m_SynchObj.IsReadLockHeld)
            {
                try
                {
                    m_SynchObj.ExitReadLock();
                    m_Mode = mode.none;
                }
                catch
                {
                }
            }
        }

        public void UnlockWrite()
        {
            if (m_SynchObj.IsWriteLockHeld)
            {
                try
                {
                    m_SynchObj.ExitWriteLock();
                    m_Mode = mode.none;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Picks the release to make from m_Mode; with mode none nothing is released.
        /// </summary>
        public void Unlock()
        {
            if (m_Mode == mode.read)
            {
                UnlockRead();
            }
            if (m_Mode == mode.write)
            {
                UnlockWrite();
            }
        }
    }
}
