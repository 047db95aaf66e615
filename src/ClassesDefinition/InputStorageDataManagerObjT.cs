/*
 * Buffers items of T in a list that several threads can fill and drain, guarding every access with
 * one Mutex. Writers append single records or whole lists. Readers take either everything at once
 * or a leading run of items that pass a predicate, and each taking call removes what it returns.
 * CurrentSize mirrors the list's count and changes only while the mutex is held. Every operation
 * waits a bounded time for the lock and reports through its bool result whether it ran.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;

#endregion

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// database manager to support employees having concurrent access to it
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class InputStorageDataManagerObjT<T>
        where T : new()
    {
        #region properties

        public long CurrentSize { get; private set; }

        #endregion

        /// <summary>
        /// Guards both m_DataStorage and CurrentSize. Every method below waits on it and releases
        /// it in a finally block.
        /// </summary>
        private Mutex m_DataStorageLock = null;
        private List<T> m_DataStorage = null;

        public InputStorageDataManagerObjT()
        {   
            m_DataStorageLock = new Mutex();
            m_DataStorage = new List<T>();
            CurrentSize = 0;
        }

        /// <summary>
        /// очищение хранилища
        /// </summary>
        /// <param name="LockTImeout">таймаут по времени на интервал блокирования</param>
        /// <returns></returns>
        public bool Clear(int LockTImeout)
        {
            return Clear(LockTImeout, 1);
        }
        /// <summary>
        /// Makes up to Times attempts, each waiting LockTImeout milliseconds, and stops at the
        /// first success. Times 3 with 100 ms can block about 300 ms, and Times 0 or less returns
        /// false at once.
        /// </summary>
        public bool Clear(int LockTImeout, int Times)
        {
            bool result = false;
            for (int i = 0; i < Times; i++)
            {
                if (m_DataStorageLock.WaitOne(LockTImeout, true))
                {
                    try
                    {
                        m_DataStorage.Clear();
                        // The counter is reset in the same locked section as the list, which keeps
                        // the two equal.
                        long originalValue = CurrentSize;
                        Interlocked.Exchange(ref originalValue, 0);
                        CurrentSize = originalValue;
                        result = true;
                    }
                    finally
                    { 
                        m_DataStorageLock.ReleaseMutex();
                    }
                    break;
                }
            }
            return result;
        }

        /// <summary>
        ///  запись в хранилище данных
        /// </summary>
        /// <param name="record">данные для хранения</param>
        /// <param name="LockTImeout">интервал блокирования</param>
        /// <returns></returns>
        public bool SetData(T record, int LockTImeout)
        {
            return SetData(record, LockTImeout, 1);
        }
        /// <summary>
        /// Follows the same retry rule as Clear(int, int). On success the record is appended and
        /// CurrentSize goes up by one.
        /// </summary>
        public bool SetData(T record, int LockTImeout, int Times)
        { 
            bool result = false;
            for (int i = 0; i < Times; i++)
            {
                if (m_DataStorageLock.WaitOne(LockTImeout, true))
                {
                    try
                    {
                        m_DataStorage.Add(record);
                        long originalValue = CurrentSize;
                        Interlocked.Increment(ref originalValue);
                        CurrentSize = originalValue;
                        result = true;
                    }
                    finally
                    {
                        m_DataStorageLock.ReleaseMutex();
                    }
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// добавление списка данных в хранилище
        /// </summary>
        /// <param name="records"></param>
        /// <param name="LockTImeout"></param>
        /// <returns></returns>
        public bool SetData(List<T> records, int LockTImeout)
        {
            return SetData(records, LockTImeout, 1);
        }
        /// <summary>
        /// Appends the whole list in one locked step, so no other writer's items land in between.
        /// CurrentSize grows by records.Count, and an empty list still counts as success.
        /// </summary>
        public bool SetData(List<T> records, int LockTImeout, int Times)
        { 
            bool result = false;
            for (int i = 0; i < Times; i++)
            {
                if (m_DataStorageLock.WaitOne(LockTImeout, true))
                {
                    try
                    {
                        // A null list makes AddRange throw; the finally block still releases the
                        // mutex.
                        m_DataStorage.AddRange(records);
                        long originalValue = CurrentSize;
                        Interlocked.Add(ref originalValue, records.Count);
                        CurrentSize = originalValue;
                        result = true;
                    }
                    finally
                    {
                        m_DataStorageLock.ReleaseMutex();
                    }
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// извлечение из хранилища с очисткой доступных данных
        /// </summary>
        /// <param name="out_records"></param>
        /// <param name="LockTImeout"></param>
        /// <returns></returns>
        public bool GetData(ref List<T> out_records, int LockTImeout)
        {
            // Makes a single attempt with no retry. out_records is created if null and emptied
            // before the wait, so on a timeout the caller gets false and an empty list.
            bool result = false;
            if (null == out_records)
                out_records = new List<T>();
            out_records.Clear();
            if (m_DataStorageLock.WaitOne(LockTImeout, true))
            {
                try
                {
                    // Items are copied out before the storage is cleared, both under the lock. An
                    // item added by another thread therefore lands either in this batch or in the
                    // storage for the next call.
                    out_records.AddRange(m_DataStorage);
                    m_DataStorage.Clear();
                    long originalValue = CurrentSize;
                    Interlocked.Exchange(ref originalValue, 0);
                    CurrentSize = originalValue;
                    result = true;
                }
                finally
                {
                    m_DataStorageLock.ReleaseMutex();
                }
            }
            return result;
        }

        /// <summary>
        /// извлечение из хранилища с очисткой доступных данных (в случае, когда объекта очень много, при этом размеры их
        /// их разнообразны, например - это строки - тогда будет более эффективновыделять и извлекать по count элементов)
        /// </summary>
        /// <param name="out_records"></param>
        /// <param name="count">количество элементов извлечения</param>
        /// <param name="predicate"></param>
        /// <param name="LockTImeout"></param>
        /// <returns></returns>
        public bool GetData(ref List<T> out_records, long count, Predicate<T> predicate, int LockTImeout)
        {
            // Only a leading run is taken. Example: storage [5, 6, 1, 7], count 3, predicate x >
            // 4: 5 and 6 are returned, the loop stops at 1, storage becomes [1, 7] and CurrentSize
            // becomes 2.
            bool result = false;
            if (null == out_records)
                out_records = new List<T>();
            out_records.Clear();

            int countRemoveInStore = 0;

            if (m_DataStorageLock.WaitOne(LockTImeout, true))
            {
                try
                {
                    // The scan is capped at the smaller of count and the stored count, so a count
                    // of zero or less takes nothing but still returns true.
                    long num = count > CurrentSize ? CurrentSize : count;
                    for (int i = 0; i < num; i++)
                    {
                        if(predicate(m_DataStorage[i]))
                        {
                            out_records.Add(m_DataStorage[i]);
                            countRemoveInStore++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (countRemoveInStore > 0)
                    {
                        // The taken items always form a prefix, so a single RemoveRange from index
                        // 0 removes them.
                        m_DataStorage.RemoveRange(0, countRemoveInStore);
                    }
                    long originalValue = CurrentSize;
                    Interlocked.Exchange(ref originalValue, m_DataStorage.Count);
                    CurrentSize = originalValue;
                    result = true;
                }
                finally
                {
                    m_DataStorageLock.ReleaseMutex();
                }
            }
            return result;
        }

        private int Remove(Predicate<T> predicate, int LockTImeout)
        {
            int result = 0;
            return result;
        }
    }
}
