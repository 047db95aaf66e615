using PriorityCode = System.Int32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using System.Diagnostics;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// 
    /// This file describes a virtual class finetunes
    /// for REFT clients and servers.
    /// 
    /// while main Thread tasks is to check
    /// priority and queue handling, this class takes
    /// care about initial packet information and 
    /// translates into Db Engine objects
    /// 
    /// </summary>
    public abstract class CustomThreadBase
    {
        /// <summary>
        /// Both events are manual-reset, so each stays signalled until reset explicitly.
        /// </summary>
        private ManualResetEvent m_Stop = null;
        private ManualResetEvent m_Suspend = null;

        private Thread m_InstanceThread = null;
        private object m_Parameters = null;

        // Constructor/Destructors
        public CustomThreadBase()
        {
            m_Stop = new ManualResetEvent(false);
            m_Suspend = new ManualResetEvent(false);
        }
        public bool IsThreadAllocated
        {
            get
            {
                return (null != m_InstanceThread);
            }
        }
        // Client may wants to connect to diferential points
        // Dirty Monitor allows this, yea?

        protected abstract bool Process(object param);

        protected object ChangeParameters
        {
            get
            {
                return m_Parameters;
            }
            set
            {
                m_Parameters = value;
            }
        }


        //
        // Exterior internface
        // Extend class and call this methods in definite order

        public virtual void Start(object parameters)
        {
            // Checked again inside the lock so two concurrent Starts create only one thread; a
            // Start while a thread is allocated does nothing.
            if (null == m_InstanceThread)
            {
                lock (this)
                {
                    if (null == m_InstanceThread)
                    {
                        // Cleared first so a stop signal left from the previous run does not end
                        // the new thread at once.
                        m_Stop.Reset();

                        Interlocked.Exchange(ref m_InstanceThread,
                        new Thread(new ParameterizedThreadStart(Svc)));

                        // MAKE TRHEAD BACKGROUND!!!!
                        m_InstanceThread.IsBackground = true;
                        m_InstanceThread.Start(parameters);    // T-Start!!
                    }
                }
            }
        }

        public virtual void Stop()
        {
            if (null != m_InstanceThread)
            {
                lock (this)
                {
                    if (null != m_InstanceThread)
                    {
                        // Must not be called on the worker thread itself, since Join would then
                        // wait on its own thread.
                        m_Stop.Set();

                        // Check for thread suspend against hang up
                        // properly reset event
                        if (m_Suspend.WaitOne(0, true))
                            m_Suspend.Reset();

                        // Suspend was cleared above so a later Start does not begin suspended;
                        // Join returns only after Svc, Epilogue included, has finished.
                        m_InstanceThread.Join();

                        // after join we set to NULL calls Start()
                        m_InstanceThread = null;
                        Interlocked.Exchange(ref m_InstanceThread, null);
                    }
                }
            }
        }

        // Internals
        public virtual void Suspend()
        {
            m_Suspend.Set();	// Hope it`ll continue call process!
        }
        public bool IsSuspend()
        {
            return (m_Suspend.WaitOne(0, true));
        }
        public virtual void Resume()
        {
            m_Suspend.Reset();

            // We can`t call Resume() Process()
            // message queue Has no any sharing memory
        }

        protected virtual void Epilogue()
        {
            // Doing nothing.
            // Internal depended stuff!!
        }

        // Returns implementation context dependent object
        // If specificator return false we alert OS and exit!
        protected virtual bool Prologue(object param)
        {
            return true;
        }

        // Check if thread stoped
        public bool IsStoped()
        {
            return (m_Stop.WaitOne(0, true));
        }
        /// <summary>
        /// Waits up to Timeout milliseconds and returns early on stop, so it can serve as an
        /// interruptible pause.
        /// </summary>
        public bool IsStoped(int Timeout)
        {
            return (m_Stop.WaitOne(Timeout));
        }
        // Force Thread Stop.
        // Uses only in iteernal modules!!
        protected void ForceStop()
        {
            // Only signals; the thread reference is kept until Stop joins it.
            m_Stop.Set();
        }
        //
        // Row Procedure functions
        //
        protected virtual void Svc(object param)
        {
            Debug.WriteLine("Svc-->Start Name :" + Thread.CurrentThread.Name);
            bool LifeGood = true;

            // Isolate inegrity testing
            try
            {
                // To isolate primary thread creation
                // by natutal exception
                LifeGood = Prologue(param);
            }

            catch
            {
                LifeGood = false;
            }

            // If Prologue returns false or throws, Process never runs but Epilogue still does.
            if (LifeGood)
            {
                while (!m_Stop.WaitOne(0))
                {
                    if (m_Suspend.WaitOne(0))
                    {
                        // While suspended, the stop event is polled every 100 ms so Stop is still
                        // noticed.
                        m_Stop.WaitOne(100);
                    }
                    else
                    {
                        try
                        {
                            // Enter without params
                            LifeGood = Process(m_Parameters == null ? param : m_Parameters);

                        }
                        catch(Exception exchanll)
                        {
                            // An exception is only logged; LifeGood keeps its last value and the
                            // loop goes on.
                            Debug.WriteLine(exchanll.Message + " - " + exchanll.StackTrace);
                        }


                        // A false result ends the loop, but m_InstanceThread stays set, so Start
                        // does nothing until Stop is called.
                        if (!LifeGood)
                            m_Stop.Set();           // False flag
                    }
                }
            }
            try
            {
                // Stack Epilogue
                Epilogue();
            }
            catch
            {
                // There might be call to write some
                // non-RAM based data, Pull the trigger
                // Dont care
            }
            Debug.WriteLine("Svc-->End Name :" + Thread.CurrentThread.Name);
        }
    }
}
