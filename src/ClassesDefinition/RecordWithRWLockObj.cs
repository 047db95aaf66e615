/*
 * Wraps one record of T together with a lock for it. The one-parameter form always uses a
 * ReaderWriterLock, and the two-parameter form uses a lock object of caller-chosen type W. The
 * locks are only created here and exposed to callers, and the record can be replaced through its
 * setter.
 */
#region

using System;
using System.Threading;
using System.Diagnostics;

#endregion

namespace Selriro.Common.ClassesDefinition
{
    [Serializable]
    [DebuggerDisplay("{m_record}")]
    public class RecordWithRWLockObj<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReaderWriterLock m_rwlSnapShot;
        public ReaderWriterLock RwlSnapShot
        {
            get { return m_rwlSnapShot; }
        }

        private T m_record;
        public T Record
        {
            get { return m_record; }
            set { m_record = value; }
        }
        
        public RecordWithRWLockObj()
        {
            m_rwlSnapShot = new ReaderWriterLock();
        }

        public RecordWithRWLockObj(T record)
            : this()
        {
            m_record = record;
        }
    }

    [Serializable]
    [DebuggerDisplay("{m_record}")]
    public class RecordWithRWLockObj<T, W>
        where W: new()
    {
        W syncObj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public W SyncObj
        {
            get { return syncObj; }
            private set { syncObj = value; }
        }

        T record;
        public T Record
        {
            get { return record; }
            set { record = value; }
        }

        public RecordWithRWLockObj()
        {
            // Follows the same rule as the list wrapper: a reference-type W gets new W(), and a
            // value type keeps its default.
            SyncObj = default(W) == null ? new W() : default(W);
        }

        public RecordWithRWLockObj(T record)
            : this()
        {
            this.Record = record;
            SyncObj = default(W) == null ? new W() : default(W);
        }
    }
}
