/*
 * Exercises the thread and locking helpers with xUnit: a worker base class driven through
 * Prologue, Process and Epilogue, a process-wide stop signal held in a singleton, reader/writer
 * lockers, timed locks, list and record types that carry their own locks, and a storage that many
 * threads fill and one drains. The nested Worker records what the base class calls on it and sets
 * an event when Epilogue runs, so tests can wait for a worker to end. OnOtherThread runs a lock
 * attempt on a dedicated thread so that a lock held by the test thread is really contended. The
 * StopHandler test resets the shared singleton in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selriro.Common.ClassesDefinition;
using Selriro.Common.Threading;
using Xunit;

namespace Selriro.Common.Tests
{
    public class ThreadingTests
    {
        /// <summary>
        /// Upper bound for every wait, spin and join below, so a hung worker fails a test instead
        /// of blocking the run.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Test double whose Prologue result and Process stop point are set by the test, and which
        /// records each Process call.
        /// </summary>
        private class Worker : CustomThreadBase
        {
            public int Runs;
            public int StopAfter = int.MaxValue;
            public bool PrologueResult = true;
            public object LastParam;
            public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();

            protected override bool Prologue(object param)
            {
                return PrologueResult;
            }

            protected override bool Process(object param)
            {
                LastParam = param;
                Thread.Sleep(1);
                // Interlocked, because the test thread reads Runs while the worker thread writes
                // it; with StopAfter = 3, runs 1 and 2 return true and run 3 returns false, so
                // Runs ends at exactly 3.
                return Interlocked.Increment(ref Runs) < StopAfter;
            }

            protected override void Epilogue()
            {
                Ended.Set();
            }

            public bool RunsBeyond(int count)
            {
                // Returns false if Runs has not passed count within Wait.
                return SpinWait.SpinUntil(() => Volatile.Read(ref Runs) > count, Wait);
            }
        }

        // Runs on a thread of its own: a task could run inline on the thread that holds the lock
        private static T OnOtherThread<T>(Func<T> work)
        {
            T result = default(T);
            Exception error = null;
            // An exception is caught on the new thread and rethrown after Join on the calling
            // thread, so Assert.Throws in the test can observe it.
            Thread thread = new Thread(() => { try { result = work(); } catch (Exception e) { error = e; } });
            thread.Start();
            // A join that does not finish within Wait fails the test rather than hanging it.
            Assert.True(thread.Join(Wait));
            if (null != error)
                throw error;
            return result;
        }

        // J15
        [Fact]
        public void AWorkerRunsSuspendsResumesAndStops()
        {
            Worker worker = new Worker();
            worker.Start("quotes");
            Assert.True(worker.IsThreadAllocated);
            Assert.True(worker.RunsBeyond(0));
            Assert.Equal("quotes", worker.LastParam);

            worker.Suspend();
            Assert.True(worker.IsSuspend());
            // A call already under way may still end
            int suspendedAt = -1;
            // Polls until two reads 100 ms apart agree, at most 20 times, so a Process call
            // already running when Suspend was called can finish before the count is fixed.
            for (int i = 0; i < 20 && suspendedAt != Volatile.Read(ref worker.Runs); i++)
            {
                suspendedAt = Volatile.Read(ref worker.Runs);
                Thread.Sleep(100);
            }
            // A further 300 ms with no new runs shows the worker is really parked.
            Thread.Sleep(300);
            Assert.Equal(suspendedAt, Volatile.Read(ref worker.Runs));

            worker.Resume();
            Assert.True(worker.RunsBeyond(suspendedAt));

            // Stop is expected to return only after Epilogue has run and the thread is released.
            worker.Stop();
            Assert.True(worker.IsStoped());
            Assert.True(worker.Ended.IsSet);
            Assert.False(worker.IsThreadAllocated);
        }

        [Fact]
        public void AWorkerEndsWhenProcessReturnsFalseOrPrologueFails()
        {
            Worker worker = new Worker { StopAfter = 3 };
            worker.Start(null);
            // The worker ends by itself here, so the test waits on Ended instead of calling Stop.
            Assert.True(worker.Ended.Wait(Wait));
            Assert.Equal(3, worker.Runs);
            Assert.True(worker.IsStoped(0));

            Worker refused = new Worker { PrologueResult = false };
            refused.Start(null);
            Assert.True(refused.Ended.Wait(Wait));
            // When Prologue returns false, Process never runs, yet Epilogue still sets Ended.
            Assert.Equal(0, refused.Runs);

            // A suspended worker still stops
            Worker suspended = new Worker();
            suspended.Start(null);
            suspended.Suspend();
            suspended.Stop();
            Assert.False(suspended.IsSuspend());
            Assert.True(suspended.Ended.IsSet);
        }

        // J16
        [Fact]
        public void StopHandlerSignalsAStopAcrossTheProcess()
        {
            // The same instance is reached through SingletonT from any thread, which the waiter
            // task relies on.
            StopHandler handler = SingletonT<StopHandler>.Instance;
            try
            {
                Assert.False(handler.IsStopProcess(0));
                // Blocks for up to 10 s on a pool thread; SetStopProcess must wake it, showing the
                // signal crosses threads.
                Task<bool> waiter = Task.Run(() => SingletonT<StopHandler>.Instance.IsStopProcess(10000));
                handler.SetStopProcess();
                Assert.True(waiter.Result);
                Assert.True(handler.WaitStopProcess());
                handler.ResetStopProcess();
                Assert.False(handler.IsStopProcess(0));
                // With no console key pressed, WaitStopProcess reports the signal
                Assert.False(handler.WaitStopProcess());

                bool seenStop = false;
                int calls = 0;
                handler.OnStopRoutine = () => { seenStop = handler.IsStopProcess(0); calls++; throw new InvalidOperationException(); };
                // Expected never to run: calls ends at 1, not 101.
                handler.OnStopRoutine = () => calls += 100;
                // The routine already sees the stop flag set, and its InvalidOperationException
                // does not escape ForceStopProcess.
                handler.ForceStopProcess();
                Assert.True(seenStop);
                Assert.Equal(1, calls);
                Assert.True(handler.IsStopProcess(0));
            }
            finally
            {
                handler.ResetStopProcess();
            }
        }

        [Fact]
        public void StopHandlerExStartsAgainUnderANewName()
        {
            StopHandlerEx handler = SingletonT<StopHandlerEx>.Instance;
            handler.SetStopProcess();
            Assert.True(handler.IsStopProcess(0));

            // A unique name per run; after ReCreate the signal reads unset even though it was set
            // just before.
            handler.ReCreate("Selriro.Tests." + Guid.NewGuid().ToString("N"));
            Assert.False(handler.IsStopProcess(0));
            handler.SetStopProcess();
            Assert.True(handler.IsStopProcess(0));
            handler.ResetStopProcess();
            Assert.False(handler.IsStopProcess(0));
        }

        // J20
        [Fact]
        public void LockerGivesReadersAndWritersTheirTurn()
        {
            Locker locker = new Locker();
            Assert.True(locker.LockRead(100));
            // A second read by the holder fails and keeps the first
            Assert.False(locker.LockRead(100));
            // A read held by this thread blocks a write from another thread until the 100 ms
            // timeout.
            Assert.False(OnOtherThread(() => locker.LockWrite(100)));
            locker.Unlock();
            Assert.True(OnOtherThread(() => { bool taken = locker.LockWrite(100); locker.Unlock(); return taken; }));

            Assert.True(locker.LockWrite(100));
            // Like a second read, a second write by the holder fails while the first stays held.
            Assert.False(locker.LockWrite(100));
            Assert.False(OnOtherThread(() => locker.LockRead(100)));
            locker.Unlock();

            Assert.True(locker.LockRead(100));
            // Reads from two threads are held at the same time.
            Assert.True(OnOtherThread(() => { bool taken = locker.LockRead(100); locker.UnlockRead(); return taken; }));
            locker.UnlockWrite();
            locker.UnlockRead();
            Assert.True(OnOtherThread(() => { bool taken = locker.LockWrite(100); locker.UnlockWrite(); return taken; }));
        }

        [Fact]
        public void TimedLockTimesOutOnALockAnotherThreadHolds()
        {
            object target = new object();
            using (TimedLock.Lock(target))
            {
                // Both the reader attempt and Lock from another thread give up after 100 ms with
                // LockTimeoutException, while the holding thread below can still take the writer
                // lock.
                Assert.Throws<LockTimeoutException>(() => OnOtherThread(() => TimedLock.AcquireReaderLock(target, 100)));
                Assert.Throws<LockTimeoutException>(() => OnOtherThread(() => TimedLock.Lock(target, TimeSpan.FromMilliseconds(100))));
                using (TimedLock.AcquireWriterLock(target, 100))
                {
                }
            }
            // Once the outer using block has disposed its lock, another thread gets the writer
            // lock.
            Assert.True(OnOtherThread(() => { TimedLock.AcquireWriterLock(target, 100).Dispose(); return true; }));
        }

        [Fact]
        public void ListsAndRecordsCarryTheirOwnLocks()
        {
            // The list lock and each record lock are separate: while this thread holds the list's
            // writer lock, another thread can still write the record under the record's own lock.
            ListItemsWithRWLockObj<int> list = new ListItemsWithRWLockObj<int>();
            list.RwlOfList.AcquireWriterLock(1000);
            list.ListOfRecordsWithRWLockObj.Add(new RecordWithRWLockObj<int>(5));
            RecordWithRWLockObj<int> record = list.ListOfRecordsWithRWLockObj[0];
            Assert.True(OnOtherThread(() => { record.RwlSnapShot.AcquireWriterLock(1000); record.Record = 6; record.RwlSnapShot.ReleaseWriterLock(); return true; }));
            // A reader timeout on the list lock surfaces as ApplicationException.
            Assert.Throws<ApplicationException>(() => OnOtherThread(() => { list.RwlOfList.AcquireReaderLock(100); return true; }));
            list.RwlOfList.ReleaseWriterLock();
            Assert.Equal(6, record.Record);

            // The second type argument sets the type of RwlOfList: object gets an instance, int
            // stays at its default 0.
            Assert.NotNull(new ListItemsWithRWLockObj<int, object>().RwlOfList);
            Assert.Equal(0, new ListItemsWithRWLockObj<int, int>().RwlOfList);
            RecordWithRWLockObj<string, object> pair = new RecordWithRWLockObj<string, object>("1101");
            Assert.NotNull(pair.SyncObj);
            Assert.Equal("1101", pair.Record);
        }

        // J21
        [Fact]
        public void StorageCollectsFromManyThreadsAndGivesAllInBulk()
        {
            InputStorageDataManagerObjT<int> storage = new InputStorageDataManagerObjT<int>();
            // Eight threads each store 50 single values and one two-item list, 8 × 52 = 416
            // records.
            Parallel.For(0, 8, thread =>
            {
                for (int i = 0; i < 50; i++)
                    Assert.True(storage.SetData(thread * 100 + i, 1000));
                Assert.True(storage.SetData(new List<int> { -1, -2 }, 1000, 3));
            });
            Assert.Equal(416, storage.CurrentSize);

            List<int> records = null;
            Assert.True(storage.GetData(ref records, 1000));
            Assert.Equal(416, records.Count);
            // Only thread 7 stores values of 700 or more (700 to 749); the negatives from the
            // lists fall below.
            Assert.Equal(50, records.Count(r => r >= 700));
            Assert.Equal(0, storage.CurrentSize);
            // A drained storage still returns true, with an empty list.
            Assert.True(storage.GetData(ref records, 1000));
            Assert.Empty(records);
        }

        [Fact]
        public void StorageGivesACountedLeadingRunAndClears()
        {
            InputStorageDataManagerObjT<int> storage = new InputStorageDataManagerObjT<int>();
            storage.SetData(new List<int> { 1, 2, 3, 40, 5 }, 100);

            List<int> records = new List<int> { 99 };
            // Takes at most 2 records from the front while the predicate holds, and the 99 already
            // in records is replaced: 1 and 2 come out, leaving 3, 40, 5.
            Assert.True(storage.GetData(ref records, 2, r => r < 10, 100));
            Assert.Equal(new[] { 1, 2 }, records);
            Assert.Equal(3, storage.CurrentSize);

            // The run stops at 40, the first record failing the predicate, so only 3 is taken
            // despite the count of 10.
            Assert.True(storage.GetData(ref records, 10, r => r < 10, 100));
            Assert.Equal(new[] { 3 }, records);
            Assert.Equal(2, storage.CurrentSize);

            // The front record fails the predicate, so nothing is taken, yet the call still
            // returns true.
            Assert.True(storage.GetData(ref records, 10, r => r < 10, 100));
            Assert.Empty(records);
            Assert.Equal(2, storage.CurrentSize);

            // With 0 as second argument, Clear returns false and removes nothing.
            Assert.False(storage.Clear(100, 0));
            Assert.Equal(2, storage.CurrentSize);
            Assert.True(storage.Clear(100));
            Assert.Equal(0, storage.CurrentSize);
            // A null list is refused with ArgumentNullException, and the storage still takes
            // single values afterwards.
            Assert.Throws<ArgumentNullException>(() => storage.SetData(null, 100));
            Assert.True(storage.SetData(7, 100));
        }
    }
}
