/*
 * Connects two TerminalProcessCommunicationConnector objects over loopback TCP and checks what
 * reaches each side's callbacks. Each Peer sends every callback into its own blocking collection,
 * and the tests wait on those collections for up to ten seconds. A new pair of connectors is made
 * for each test and closed in Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    public class ConnectorTests : IDisposable
    {
        /// <summary>
        /// This bounds every wait for a callback, so a lost message fails the test instead of
        /// hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        private class Peer
        {
            public readonly BlockingCollection<string> Messages = new BlockingCollection<string>();
            public readonly BlockingCollection<string> Controls = new BlockingCollection<string>();
            public readonly BlockingCollection<string> Errors = new BlockingCollection<string>();
            public readonly BlockingCollection<string> Connections = new BlockingCollection<string>();
            public TerminalProcessCommunicationConnector Connector;

            public Peer(TcpClient client)
            {
                // The callbacks are given in order: message, new connection, control and error.
                // Each one records the connector name, and for text callbacks it adds the text
                // after a bar.
                Connector = new TerminalProcessCommunicationConnector(client,
                    (name, message) => Messages.Add(name + "|" + message),
                    name => Connections.Add(name),
                    (name, message) => Controls.Add(name + "|" + message),
                    (name, message) => Errors.Add(name + "|" + message));
            }

            public static string Take(BlockingCollection<string> from)
            {
                string item;
                Assert.True(from.TryTake(out item, Wait), "nothing arrived");
                return item;
            }
        }

        private readonly Peer m_Server;
        private readonly Peer m_Client;

        public ConnectorTests()
        {
            // Port 0 lets the system choose a free port. The listener is stopped once it has
            // accepted the one client; the accepted socket stays open.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient accepted = listener.AcceptTcpClient();
            listener.Stop();

            m_Server = new Peer(accepted);
            m_Client = new Peer(client);
        }

        public void Dispose()
        {
            m_Client.Connector.Close();
            m_Server.Connector.Close();
        }

        // J22
        [Fact]
        public void MessagesAndControlsReachTheirCallbacksBothWays()
        {
            Assert.True(m_Client.Connector.Send("hello server"));
            // With a null name no name filter applies; the type chooses which callback the other
            // side uses.
            Assert.True(m_Client.Connector.Send("stop now", null, TerminalProcessCommunicationMessage.MessageType.Control));
            Assert.True(m_Server.Connector.Send("hello client"));

            Assert.Equal(m_Server.Connector.Name + "|hello server", Peer.Take(m_Server.Messages));
            Assert.Equal(m_Server.Connector.Name + "|stop now", Peer.Take(m_Server.Controls));
            Assert.Equal(m_Client.Connector.Name + "|hello client", Peer.Take(m_Client.Messages));
            // Each frame reaches exactly one callback, so nothing is left over in the other
            // collections.
            Assert.Empty(m_Server.Messages);
            Assert.Empty(m_Client.Controls);
        }

        [Fact]
        public void AMessageLongerThanOneReadArrivesWhole()
        {
            // Each repeat is 10 characters but 13 UTF-8 bytes, so the message is 7800 bytes, more
            // than one socket read, and must be put back together from its length digits.
            string message = string.Concat(Enumerable.Repeat("שער 52.30 ", 600));
            Assert.True(m_Client.Connector.Send(message));
            // The next frame has to be split off cleanly right after the long body.
            Assert.True(m_Client.Connector.Send("after"));

            Assert.Equal(m_Server.Connector.Name + "|" + message, Peer.Take(m_Server.Messages));
            Assert.Equal(m_Server.Connector.Name + "|after", Peer.Take(m_Server.Messages));
        }

        [Fact]
        public void KeepAliveFramesReachNoCallback()
        {
            Assert.True(m_Client.Connector.Send("Keep Alive!", null, TerminalProcessCommunicationMessage.MessageType.KeepAlive));
            // A name of another connector is skipped, and this one stays open
            Assert.False(m_Client.Connector.Send("not for you", m_Server.Connector.Name));
            Assert.True(m_Client.Connector.Send("after", m_Client.Connector.Name));

            Assert.Equal(m_Server.Connector.Name + "|after", Peer.Take(m_Server.Messages));
            Assert.Empty(m_Server.Messages);
            Assert.Empty(m_Server.Controls);
        }

        [Fact]
        public void SendNewConnectionToCallBackReportsTheName()
        {
            // The callback runs on the connector's own side, not on its peer.
            m_Server.Connector.SendNewConnectionToCallBack();
            Assert.Equal(m_Server.Connector.Name, Peer.Take(m_Server.Connections));
            Assert.NotEqual(m_Server.Connector.Name, m_Client.Connector.Name);
        }

        [Fact]
        public void AfterCloseThePeerHearsOfItAndSendFails()
        {
            m_Client.Connector.Close();
            Assert.False(m_Client.Connector.IsAlive);
            Assert.False(m_Client.Connector.Send("too late"));

            // Closing one end reaches the peer as an error callback with this text, and after that
            // neither side can send.
            Assert.Equal(m_Server.Connector.Name + "|Connector is closing!!!", Peer.Take(m_Server.Errors));
            Assert.False(m_Server.Connector.Send("too late"));
        }
    }
}
