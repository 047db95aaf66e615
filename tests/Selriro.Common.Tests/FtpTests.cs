/*
 * Runs Ftp.UploadFTP against a real FTP server that is started separately for each test. The
 * constructor picks a free loopback port, launches pyftpdlib over a fresh temporary root with one
 * writable account, and waits until the server accepts connections. Dispose kills the server and
 * deletes the root. xUnit builds a new instance for each fact, so each one gets its own server and
 * an empty folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    public class FtpTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps instances from sharing a server root.
        /// </summary>
        private readonly string m_Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
        private readonly int m_Port;
        private readonly Process m_Server;

        // Debian's pyftpdlib on 127.0.0.1, a free port and a temporary folder
        public FtpTests()
        {
            Directory.CreateDirectory(m_Root);
            // Port 0 makes the OS choose a free port. The probe is stopped right away so the
            // server can bind that port number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            m_Server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + m_Port + " -w -d " + m_Root + " -u feed -P secret")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            // Both redirected streams are drained asynchronously and discarded, so the pipes do
            // not fill up.
            m_Server.ErrorDataReceived += (sender, e) => { };
            m_Server.BeginErrorReadLine();
            m_Server.BeginOutputReadLine();

            // Tries a TCP connect every 100 ms. The break leaves the loop on the first success,
            // and a failure after the 10 s deadline fails the constructor.
            for (DateTime until = DateTime.Now.AddSeconds(10); ; Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", m_Port)) break;
                }
                catch (SocketException)
                {
                    Assert.True(DateTime.Now < until, "the FTP server did not start");
                }
            }
        }

        public void Dispose()
        {
            // The server is stopped before its root is deleted.
            m_Server.Kill();
            m_Server.WaitForExit(5000);
            Directory.Delete(m_Root, true);
        }

        // J23
        [Fact]
        public void UploadFtpSendsTheFileUnchanged()
        {
            // 10000 bytes from a fixed seed, so the content is the same on every run and any
            // changed byte shows up in the comparison.
            byte[] content = new byte[10000];
            new Random(23).NextBytes(content);
            string local = Path.Combine(Path.GetTempPath(), "quotes-" + Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(local, content);
            try
            {
                // Host and port travel together as one "host:port" string.
                Ftp.UploadFTP(new Ftp.FtpServerData("127.0.0.1:" + m_Port, "feed", "secret"), local);

                string uploaded = Path.Combine(m_Root, Path.GetFileName(local));
                // The file can appear before it is fully written, so the loop waits up to 10 s for
                // the full length before comparing.
                for (DateTime until = DateTime.Now.AddSeconds(10); !(File.Exists(uploaded) && new FileInfo(uploaded).Length == content.Length) && DateTime.Now < until; )
                    Thread.Sleep(50);
                Assert.Equal(content, File.ReadAllBytes(uploaded));
            }
            finally
            {
                File.Delete(local);
            }
        }

        [Fact]
        public void UploadFtpWithAWrongPasswordThrows()
        {
            string local = Path.GetTempFileName();
            try
            {
                Assert.Throws<WebException>(() => Ftp.UploadFTP(new Ftp.FtpServerData("127.0.0.1:" + m_Port, "feed", "wrong"), local));
                // A refused login must leave no file, not even a partial one, in the root.
                Assert.Empty(Directory.GetFiles(m_Root));
            }
            finally
            {
                File.Delete(local);
            }
        }
    }
}
