/*
 * Pairs a list with a lock object for code that works on the list. These classes only create the
 * lock and the list; taking the lock is left to callers. The two-parameter form lets the caller
 * choose the lock type W. The one-parameter form uses a ReaderWriterLock over a list of
 * RecordWithRWLockObj<T>, so each item also carries its own lock.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;

namespace Selriro.Common.ClassesDefinition
{
    [Serializable]
    [DebuggerDisplay("{m_listOfRecordsWithRWLockObj.Count} Items in list")]
    public class ListItemsWithRWLockObj<T, W>
        where W : new()
    {
        W rwlOfList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public W RwlOfList
        {
            get { return rwlOfList; }
            private set { rwlOfList = value; }
        }

        List<T> listOfRecordsWithRWLockObj;
        public List<T> ListOfRecordsWithRWLockObj
        {
            get { return listOfRecordsWithRWLockObj; }
            private set { listOfRecordsWithRWLockObj = value; }
        }

        public ListItemsWithRWLockObj()
        {
            // A reference-type W gets a new instance. For a value type, default(W) is not null and
            // is kept, which for a struct equals new W().
            RwlOfList = default(W) == null ? new W() : default(W);
            ListOfRecordsWithRWLockObj = new List<T>();
        }
    }

    [Serializable]
    [DebuggerDisplay("{m_listOfRecordsWithRWLockObj.Count} Items in list")]
    public class ListItemsWithRWLockObj<T>
    {
        ReaderWriterLock rwlOfList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReaderWriterLock RwlOfList
        {
            get { return rwlOfList; }
            private set { rwlOfList = value; }
        }

        List<RecordWithRWLockObj<T>> listOfRecordsWithRWLockObj;
        public List<RecordWithRWLockObj<T>> ListOfRecordsWithRWLockObj
        {
            get { return listOfRecordsWithRWLockObj; }
            private set { listOfRecordsWithRWLockObj = value; }
        }

        public ListItemsWithRWLockObj()
        {
            RwlOfList = new ReaderWriterLock();
            ListOfRecordsWithRWLockObj = new List<RecordWithRWLockObj<T>>();
        }
    }
}
