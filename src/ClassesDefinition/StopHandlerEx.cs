using System;
using System.Threading;

namespace Selriro.Common.ClassesDefinition
{
    public sealed class StopHandlerEx
    {
        /// <summary>
        /// event for a demand of termination of the normal termination 
        /// </summary>
        EventWaitHandle m_StopProcess = null;

        private StopHandlerEx()
        {
            m_StopProcess = new EventWaitHandle(false, EventResetMode.ManualReset, "");
        }

        public void SetStopProcess()
        {
            m_StopProcess.Set();
        }

        public void ResetStopProcess()
        {
            m_StopProcess.Reset();
        }

        public bool IsStopProcess(int Timeout)
        {
            return m_StopProcess.WaitOne(Timeout, true);
        }

        /// <summary>
        /// Escape on the console requests a stop, then the state is polled without waiting.
        /// </summary>
        public bool WaitStopProcess()
        {
            if (Console.KeyAvailable)
            {
                if (Console.ReadKey(true).KeyChar == (char)27)
                    SetStopProcess();
            }
            return IsStopProcess(0);
        }

        /// <summary>
        /// Replaces the event with a named one that other processes using the same name share; the
        /// old handle is closed, not signalled, and waiters on it are left behind.
        /// </summary>
        public void ReCreate(String name) 
        { 
            bool createdNew = false;
            EventWaitHandle previous = m_StopProcess;
            m_StopProcess = new EventWaitHandle(false, EventResetMode.ManualReset, name, out createdNew); 
            previous.Close();
        }
    }
}
