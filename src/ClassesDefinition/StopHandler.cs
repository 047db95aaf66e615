using System;
using System.Threading;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// обработчик сигнала остановки (для завершения нормального)
    /// если требуется форсированное завершение, надо дополнительно сделать Join на соответствующем треде
    /// </summary>
    public sealed class StopHandler
    {                       
        #region events

        /// <summary>
        /// код события возникающего в случаи принудительной остановки процесса
        /// </summary>
        private StopRoutineEvent m_StopRoutine = null;
        public StopRoutineEvent OnStopRoutine
        {
            set 
            {
                if (null == m_StopRoutine)
                    m_StopRoutine = value; 
            }
        }

        /// <summary>
        /// возникновение события возникающего в случаи принудительной остановки процесса
        /// </summary>
        private void InvokeOnStopRoutineEvent()
        {
            // Exceptions from the handler are swallowed so a forced stop always completes.
            if (!(null == m_StopRoutine))
            {
                try
                {
                    m_StopRoutine();
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// объявление делегата события возникающего в случаи принудительной остановки процесса
        /// </summary>
        public delegate void StopRoutineEvent();

        #endregion

        /// <summary>
        /// event for a demand of termination of the normal termination 
        /// </summary>
        EventWaitHandle m_StopProcess = null;
        
        private StopHandler()
        {
            // Manual reset: once set, every waiter sees the stop until ResetStopProcess is called.
            m_StopProcess = new EventWaitHandle(false, EventResetMode.ManualReset, "");
        }

        public void SetStopProcess()
        {
            m_StopProcess.Set();
        }

        /// <summary>
        /// Signals first and then runs the handler, so loops already see the stop while the handler
        /// runs.
        /// </summary>
        public void ForceStopProcess()
        {
            SetStopProcess();
            InvokeOnStopRoutineEvent();
        }

        public void ResetStopProcess()
        {
            m_StopProcess.Reset();
        }

        /// <summary>
        /// True when the stop is signalled within the timeout; 0 polls without waiting.
        /// </summary>
        public bool IsStopProcess(int Timeout)
        {
            return m_StopProcess.WaitOne(Timeout, true);
        } 

        /// <summary>
        /// Pressing Escape on the console also requests a stop; this needs a real console, since
        /// KeyAvailable throws when input is redirected.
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
    }
}
