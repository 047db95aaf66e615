/*
 * Exchanges framed text messages over one TCP connection and reports them through callbacks. The
 * constructor starts two background tasks. Recieve polls the socket and pushes each chunk it reads
 * into a queue guarded by a lock. ProccessRecivedBuffers drains that queue into a working buffer,
 * which Parse splits into frames while keeping any partial tail for later chunks. Send writes
 * frames straight to the socket. Sends and reads both refresh the activity time that KeepAlive,
 * when enabled, checks before sending a heartbeat. Close clears IsAlive, which stops sending and
 * ends the processing task.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

namespace Selriro.Common.ClassesDefinition
{
    public class TerminalProcessCommunicationConnector
    {
        private TcpClient m_Connector = null;
        /// <summary>
        /// Recieve fetches the stream again before each read; Send uses it only to check CanWrite.
        /// </summary>
        private NetworkStream m_TcpStream = null;

        /// <summary>
        /// Every callback gets this connector's Name first, so one shared handler can tell
        /// connectors apart. The second string is the payload or the error text.
        /// </summary>
        public delegate void MessageRecievedCallBack(String name, String message);
        public delegate void NewConnectedCallBack(String name);
        public delegate void ControlCallBack(String name, String message);
        public delegate void ErrorCallBack(String name, String message);

        //Delegate for the OnMessageRecieved event
        private MessageRecievedCallBack m_CallBack = null;

        //Delegate for the OnNewConnection event
        private NewConnectedCallBack m_NewConnectionCallBack = null;

        //Delegate for the onControl event
        private ControlCallBack m_ControlCallBack = null;

        //Delegate for the onError event
        private ErrorCallBack m_ErrorCallBack = null;

        public const string HOST_ADDRESS = "127.0.0.1";

        /// <summary>
        /// Time of the last successful send or non-empty read, which KeepAlive compares against the
        /// idle limit.
        /// </summary>
        private DateTime m_LastSentOrRecieveTime = DateTime.Now;
        private bool m_KeepAlive = false;
        /// <summary>
        /// Used twice: as the Socket.Poll wait, which counts microseconds (30000 = 30 ms), and as
        /// the idle limit in milliseconds (30 s) before a keep-alive is sent.
        /// </summary>
        private const int KEEP_ALIVE_TIMEOUT_IN_MILISECONDS = 30000;
        private const int RECIEVE_INTERVAL_IN_MILISECONDS = 500;
        /// <summary>
        /// Each queue access tries the lock up to LOCK_RETRIES times, waiting LOCK_TIMEOUT ms each
        /// time. A caller therefore waits at most about 100 × 100 ms = 10 s before giving up.
        /// </summary>
        private const Int32 LOCK_TIMEOUT = 100;
        private const Int32 LOCK_RETRIES = 100;

        /// <summary>
        /// Holds bytes that Parse has not consumed yet, possibly the start of an incomplete frame.
        /// Only the processing task touches it.
        /// </summary>
        private List<byte> m_WorkingBuffer = null;
        /// <summary>
        /// Hands chunks from the receive task to the processing task, guarded by m_QueueLock.
        /// </summary>
        private Queue<List<byte>> m_RecievedBuffers = null;
        private ReaderWriterLockSlim m_QueueLock = null;

        /// <summary>
        /// Gets or Sets a value that indicates wheater the connector is alive or not
        /// </summary>
        public bool IsAlive { get; private set; }

        /// <summary>
        /// Gets name associated with the connector
        /// </summary>
        public string Name { get; private set; }


        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="connector">TcpClient connection</param>
        /// <param name="messageCallBack">Delegate for SimpleTcpServer OnMessageCallback event handler</param>
        /// <param name="newConnectionCallBack">Delegate for SimpleTcpServer OnNewConnection event handler</param>
        /// <param name="controlCallBack">Delegate for SimpleTcpServer OnControl event handler</param>
        /// <param name="errorCallBack">Delegate for SimpleTcpServer OnError event handler</param>
        /// <param name="keepAlive">Optional parameter. Set to true if client want to keep connection alive even it's not used for 30 sec (Default : false)</param>
        public TerminalProcessCommunicationConnector(TcpClient connector,
            MessageRecievedCallBack messageCallBack,
            NewConnectedCallBack newConnectionCallBack,
            ControlCallBack controlCallBack,
            ErrorCallBack errorCallBack,
            bool keepAlive = false)
        {
            IsAlive = true;
            // A fresh GUID string identifies this connector in every callback and is what Send
            // compares a target name against.
            Name = Guid.NewGuid().ToString();

            m_Connector = connector;
            m_Connector.Client.Blocking = true;
            m_Connector.SendBufferSize = 100000;

            m_TcpStream = m_Connector.GetStream();

            m_RecievedBuffers = new Queue<List<byte>>();

            m_CallBack = messageCallBack;
            m_NewConnectionCallBack = newConnectionCallBack;
            m_ControlCallBack = controlCallBack;
            m_ErrorCallBack = errorCallBack;

            m_KeepAlive = keepAlive;
            m_LastSentOrRecieveTime = DateTime.Now;

            // The receive loop runs on its own task. Exceptions it rethrows stay on that task and
            // never reach the constructor's caller.
            Task.Factory.StartNew(() => Recieve());

            m_WorkingBuffer = new List<byte>();
            m_QueueLock = new ReaderWriterLockSlim();

            // Consumer task that runs until Close sets IsAlive to false.
            Task.Factory.StartNew(() => ProccessRecivedBuffers());

        }

        public void SendNewConnectionToCallBack()
        {
            if (m_NewConnectionCallBack != null)
            {
                m_NewConnectionCallBack(Name);
            }
        }

        /// <summary>
        /// Method to send string message to client
        /// </summary>
        /// <param name="message">String message to send to client</param>
        /// <param name="name">If name is set then only connector attached to that name will send message</param>
        /// <param name="type">Type of message</param>
        /// <returns>True if stream is writable and successfully send message, False if connection is not active</returns>
        public bool Send(string message, string name = null, TerminalProcessCommunicationMessage.MessageType type = TerminalProcessCommunicationMessage.MessageType.Message)
        {
            // Stays false when the connector is closed or the message is addressed to another
            // name. It becomes true once a write is attempted; failures are reported through Close
            // and the error callback instead.
            bool retVal = false;

            if (IsAlive)
            {
                bool send = true;

                // With no name the message goes out. With a name, only the connector whose Name
                // matches sends, so one message can be offered to many connectors.
                if (!String.IsNullOrEmpty(name))
                {
                    send = Name == name;
                }

                if (send)
                {
                    retVal = true;

                    try
                    {
                        TerminalProcessCommunicationMessage.TcpMessage tcpMessage = new TerminalProcessCommunicationMessage.TcpMessage(message, type);
                        // The bytes must match the layout Parse reads: start marker, type byte,
                        // payload length as encoded digits, end marker, then the payload.
                        byte[] buffer = tcpMessage.ToByteArray();

                        if (m_TcpStream.CanWrite)
                        {
                            try
                            {
                                // Writes directly on the socket rather than through m_TcpStream.
                                // An exception here goes to the outer handler, which closes the
                                // connector.
                                m_Connector.Client.Send(buffer, buffer.Length, SocketFlags.None);
                            }
                            catch
                            {
                                throw;
                            }

                            // A successful write counts as activity and postpones the next
                            // keep-alive.
                            m_LastSentOrRecieveTime = DateTime.Now;

                        }
                        else
                        {
                            Close();

                            if (m_ErrorCallBack != null)
                            {
                                m_ErrorCallBack(Name, "Stream closed!");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Close();

                        if (m_ErrorCallBack != null)
                        {
                            m_ErrorCallBack(Name, ex.Message);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// This method recieve incoming messages
        /// </summary>
        private void Recieve()
        {
            // Declared outside the loop so the loop condition and the no-data branch see the last
            // read count.
            int read = 0;

            try
            {
                Byte[] requestBytes = new Byte[4096];

                do
                {
                    m_Connector.ReceiveTimeout = 10;

                    // Poll waits up to 30 ms and returns true when data is waiting or when the
                    // peer has closed the connection.
                    if (m_Connector.Connected && m_Connector.Client.Poll(KEEP_ALIVE_TIMEOUT_IN_MILISECONDS, SelectMode.SelectRead))
                    {
                        #region Check Connection

                        // Readable with no bytes available means the peer has closed, so the else
                        // branch closes the connector and leaves the loop.
                        if (m_Connector.Available > 0)
                        {
                            m_TcpStream = m_Connector.GetStream();

                            read = m_TcpStream.Read(requestBytes, 0, requestBytes.Length);

                            if (read > 0)
                            {
                                m_LastSentOrRecieveTime = DateTime.Now;
                                // Copies only the bytes just read, so the queued chunk holds
                                // nothing left over from earlier reads into the reused 4096-byte
                                // array.
                                List<byte> buffer = new List<byte>();
                                for (Int32 index = 0; index < read; index++)
                                {
                                    buffer.Add(requestBytes[index]);
                                }

                                // If the queue lock cannot be taken within the retries, this chunk
                                // is not queued.
                                PutRecivedBuffer(buffer);
                            }
                            else if (read < 0)
                            {
                                Close();
                                break;
                            }
                            else
                            {
                                if (!KeepAlive())
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Close();
                            break;
                        }
                        #endregion
                    }
                    else
                    {
                        // Poll timed out with nothing to read: the connection is idle, and
                        // KeepAlive decides whether to send a heartbeat.
                        if (read < 0)
                        {
                            Close();
                            break;
                        }
                        else
                        {
                            if (!KeepAlive())
                            {
                                break;
                            }
                        }
                    }

                } while (read >= 0);
            }
            catch
            {
                // Any failure, including Poll or Read on a socket already closed, closes the
                // connector before the exception is rethrown on the task.
                Close();
                throw;
            }
        }

        /// <summary>
        /// Method for client to keep connection alive. This method checks connection every 30 sec
        /// </summary>
        /// <returns>True if connection is active False if not</returns>
        protected bool KeepAlive()
        {
            bool retVal = true;

            if (m_KeepAlive)
            {
                // Example: with keepAlive on and the last activity 31000 ms ago, a KeepAlive-type
                // message is sent. A successful send resets the timestamp, so the next one follows
                // about 30 s later.
                if ((DateTime.Now - m_LastSentOrRecieveTime).TotalMilliseconds > KEEP_ALIVE_TIMEOUT_IN_MILISECONDS)
                {
                    Send("Keep Alive!", null, TerminalProcessCommunicationMessage.MessageType.KeepAlive);
                }

                if (!retVal)
                {
                    Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// This method proccess recived buffers
        /// </summary>
        private void ProccessRecivedBuffers()
        {
            // Parse runs only after a queued chunk, which always has at least one byte, has been
            // appended. It therefore never sees an empty working buffer.
            while (IsAlive)
            {
                if (GetQueueLength() > 0)
                {
                    List<byte> buffer = GetRecivedBuffer();
                    m_WorkingBuffer.AddRange(buffer);
                    Parse();
                }

                if (GetQueueLength() == 0)
                {
                    // Sleeps only when the queue is empty, so a backlog of chunks is drained
                    // without delay.
                    Thread.Sleep(RECIEVE_INTERVAL_IN_MILISECONDS);
                }
            }
        }

        /// <summary>
        /// This method parse (working)buffer, and if it recognizes message it will send it to callback
        /// </summary>
        /// <remarks>If there are any incomplete buffers then the will remain as an working buffer</remarks>
        private void Parse()
        {
            // Snapshot of the working buffer. The indexes below refer to this array, and consumed
            // bytes are removed from m_WorkingBuffer only at the end.
            byte[] buffer = null;
            if (m_WorkingBuffer.Count > 0)
            {
                buffer = m_WorkingBuffer.ToArray();
            }

            bool process = (buffer.Length > 0);

            Int32 index = 0;
            Int32 endOfMessage = 0;

            // The loop ends only through a break: no start marker is left, the length field is
            // unterminated, or the payload is incomplete.
            while (process)
            {
                try
                {
                    for (; index < buffer.Length; index++)
                    {
                        if (buffer[index] == TerminalProcessCommunicationMessage.StartingMarker)
                            break;
                    }

                    // No start marker remains, so every remaining byte is dropped, along with
                    // messages already handled.
                    if (index == buffer.Length)
                    {
                        m_WorkingBuffer.Clear();
                        break;
                    }

                    int stringEndingMarkerIndex = index;

                    for (; stringEndingMarkerIndex < buffer.Length; stringEndingMarkerIndex++)
                    {
                        if (buffer[stringEndingMarkerIndex] == TerminalProcessCommunicationMessage.EndingMarker)
                            break;
                    }
                    // The length field is not terminated yet. Stop here, so that at the end only
                    // frames already consumed are removed.
                    if (stringEndingMarkerIndex == buffer.Length)
                    {
                        break;
                    }

                    // Frame layout: start marker at index, type byte at index + 1, length digits
                    // from index + 2 up to the end marker, and the payload right after the end
                    // marker.
                    byte tcpMessageType = buffer[index + 1];

                    Int32 messageLength = 0,
                        messageLenghtStart = index + 2,
                        messageLenghtLength = stringEndingMarkerIndex - messageLenghtStart;

                    // An unparsable length leaves messageLength at 0. The frame then counts as
                    // having no payload, and scanning resumes at its end marker.
                    Int32.TryParse(TerminalProcessCommunicationMessage.MessageEncoding.GetString(buffer, messageLenghtStart, messageLenghtLength), out messageLength);

                    endOfMessage = stringEndingMarkerIndex;

                    if (messageLength > 0)
                    {
                        // The payload's last byte sits at stringEndingMarkerIndex + messageLength,
                        // so that index must lie inside the array. Example: an end marker at 3
                        // with length 5 needs at least 9 bytes, and the next scan then starts at
                        // 9.
                        if (buffer.Length > stringEndingMarkerIndex + messageLength)
                        {
                            // Only Message and Control payloads are decoded and skipped. For any
                            // other type, such as keep-alives, scanning resumes from the end
                            // marker.
                            if ((tcpMessageType == (byte)TerminalProcessCommunicationMessage.MessageType.Message) || (tcpMessageType == (byte)TerminalProcessCommunicationMessage.MessageType.Control))
                            {
                                endOfMessage = stringEndingMarkerIndex + messageLength + 1;

                                string message = TerminalProcessCommunicationMessage.MessageEncoding.GetString(buffer, stringEndingMarkerIndex + 1, messageLength);

                                if (tcpMessageType == (byte)TerminalProcessCommunicationMessage.MessageType.Message)
                                {
                                    if (m_CallBack != null)
                                    {
                                        m_CallBack(Name, message);
                                    }
                                }

                                if (tcpMessageType == (byte)TerminalProcessCommunicationMessage.MessageType.Control)
                                {
                                    if (m_ControlCallBack != null)
                                    {
                                        m_ControlCallBack(Name, message);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Incomplete payload: keep every byte from this start marker so later
                            // chunks can complete the frame.
                            endOfMessage = index;
                            break;
                        }
                    }

                    index = endOfMessage;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            if (m_WorkingBuffer.Count > 0)
            {
                // If every byte was consumed, clear the buffer. Otherwise remove the prefix up to
                // endOfMessage and keep the partial tail.
                if (buffer.Length == endOfMessage)
                {
                    m_WorkingBuffer.Clear();
                }
                else
                {
                    m_WorkingBuffer.RemoveRange(0, endOfMessage);
                }
            }
        }

        /// <summary>
        /// Method to close connection
        /// </summary>
        public void Close()
        {
            // Clearing IsAlive first stops further sends and ends the processing task's loop.
            IsAlive = false;

            // Each call reports the closing through the error callback, even when the connector
            // was closed before.
            if (m_ErrorCallBack != null)
            {
                m_ErrorCallBack(Name, "Connector is closing!!!");
            }

            try
            {
                m_TcpStream.Close();
                m_Connector.Close();
            }
            catch (Exception ex)
            {
                if (m_ErrorCallBack != null)
                {
                    m_ErrorCallBack(Name, "Failed to close connector. Exception" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Method to get recived buffers
        /// </summary>
        /// <returns>Return list of bytes</returns>
        private List<byte> GetRecivedBuffer()
        {
            // Returns null when the lock was never taken or the dequeue failed. The only caller
            // checks the queue length first.
            List<byte> retVal = null;

            for (Int32 i = 0; i < LOCK_RETRIES; i++)
            {
                // A write lock is needed because Dequeue changes the queue. The first attempt that
                // gets the lock ends the retries, whether or not the dequeue works.
                if (m_QueueLock.TryEnterWriteLock(LOCK_TIMEOUT))
                {
                    try
                    {
                        retVal = m_RecievedBuffers.Dequeue();
                    }
                    catch (Exception ex)
                    {
                        if (m_ErrorCallBack != null)
                        {
                            m_ErrorCallBack(Name, "Failed to close connector. Exception" + ex.Message);
                        }
                    }
                    finally
                    {
                        if (m_QueueLock.IsWriteLockHeld)
                        {
                            m_QueueLock.ExitWriteLock();
                        }
                    }

                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Internal method to put recived buffer in Queue
        /// </summary>
        /// <param name="buffer">List of recived bytes</param>
        private void PutRecivedBuffer(List<byte> buffer)
        {
            // Uses the same retry scheme as GetRecivedBuffer. When every attempt times out, the
            // chunk is not queued and nothing is reported.
            for (Int32 i = 0; i < LOCK_RETRIES; i++)
            {
                if (m_QueueLock.TryEnterWriteLock(LOCK_TIMEOUT))
                {
                    try
                    {
                        m_RecievedBuffers.Enqueue(buffer);
                    }
                    catch (Exception ex)
                    {
                        if (m_ErrorCallBack != null)
                        {
                            m_ErrorCallBack(Name, "Failed to close connector. Exception" + ex.Message);
                        }
                    }
                    finally
                    {
                        if (m_QueueLock.IsWriteLockHeld)
                        {
                            m_QueueLock.ExitWriteLock();
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Internal method to test if Queue has any messages in it
        /// </summary>
        /// <returns>Returns number of buffers in Queue</returns>
        private int GetQueueLength()
        {
            int retVal = 0;

            for (Int32 i = 0; i < LOCK_RETRIES; i++)
            {
                // A read lock is enough for Count and can overlap other readers. If no attempt
                // gets the lock, the method returns 0, which the caller treats as an empty queue.
                if (m_QueueLock.TryEnterReadLock(LOCK_TIMEOUT))
                {
                    try
                    {
                        retVal = m_RecievedBuffers.Count;
                    }
                    catch (Exception ex)
                    {
                        if (m_ErrorCallBack != null)
                        {
                            m_ErrorCallBack(Name, "Failed to close connector. Exception" + ex.Message);
                        }
                    }
                    finally
                    {
                        if (m_QueueLock.IsReadLockHeld)
                        {
                            m_QueueLock.ExitReadLock();
                        }
                    }

                    break;
                }
            }

            return retVal;
        }
    }
}
