/*
 * Builds the byte frame of one connector message. The frame is the starting marker, the type as
 * one byte, the decimal digits of the body's UTF-8 byte length, the ending marker, and then the
 * body. For example, "hi" as a Message becomes StartingMarker, 0, '2', EndingMarker, 'h', 'i'.
 */
using System.Collections.Generic;
using System.Text;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// Frame of TerminalProcessCommunicationConnector: starting marker, type byte, byte length of
    /// the message in decimal digits, ending marker, message bytes.
    /// </summary>
    public static class TerminalProcessCommunicationMessage
    {
        /// <summary>
        /// The byte values are the declaration order, 0 to 2, and that value is what goes into the
        /// frame.
        /// </summary>
        public enum MessageType : byte { Message, Control, KeepAlive }

        public const byte StartingMarker = AlphaConst.Stx;
        public const byte EndingMarker = AlphaConst.Etx;
        public static readonly Encoding MessageEncoding = Encoding.UTF8;

        public class TcpMessage
        {
            private string m_Message;
            private MessageType m_Type;

            public TcpMessage(string message, MessageType type)
            {
                m_Message = message;
                m_Type = type;
            }

            public byte[] ToByteArray()
            {
                byte[] message = MessageEncoding.GetBytes(m_Message);
                List<byte> frame = new List<byte>();
                frame.Add(StartingMarker);
                frame.Add((byte)m_Type);
                // The length counts encoded bytes, not characters: "שלום" is 4 characters but 8
                // UTF-8 bytes, so the digits written are "8". A reader needs this count to know
                // where the body ends and the next frame starts.
                frame.AddRange(MessageEncoding.GetBytes(message.Length.ToString()));
                frame.Add(EndingMarker);
                frame.AddRange(message);
                return frame.ToArray();
            }
        }
    }
}
