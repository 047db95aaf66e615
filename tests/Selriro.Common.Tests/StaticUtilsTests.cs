/*
 * Covers the StaticUtils helpers, one group per fact. The groups are address and parameter
 * parsing, the compress flag in URLs, socket connect and naming, and XML-aware byte and string
 * conversion. Further groups cover text helpers, stream copying, OLE and Unix times, date parsing,
 * timeout bounds, disk space and empty GUIDs. Most facts are pure. The socket and host facts use a
 * loopback listener and this machine's network, and the free-space fact reads the root file
 * system.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    public class StaticUtilsTests
    {
        // J11
        [Fact]
        public void SplitAddressGivesHostPortAndRequest()
        {
            string address, request;
            int port;
            // The host is lower-cased and the port comes from after the colon. The request is the
            // rest of the path with its query, without the leading slash.
            Assert.True(StaticUtils.SplitAddress("http://Feed.Example.COM:8081/quotes/TA35?depth=5", out address, out port, out request));
            Assert.Equal("feed.example.com", address);
            Assert.Equal(8081, port);
            Assert.Equal("quotes/TA35?depth=5", request);

            // Without a port, https gives 443, while http or no scheme gives 80.
            Assert.True(StaticUtils.SplitAddress("https://feed.example.com/quotes", out address, out port, out request));
            Assert.Equal(443, port);
            Assert.True(StaticUtils.SplitAddress("feed.example.com/quotes", out address, out port, out request));
            Assert.Equal(80, port);
            // An empty request fails, whether the path is only a slash or is missing entirely.
            Assert.False(StaticUtils.SplitAddress("feed.example.com/", out address, out port, out request));
            Assert.False(StaticUtils.SplitAddress("http://feed.example.com:8081", out address, out port, out request));
        }

        [Fact]
        public void SplitAddressWithoutRequestTakesThePortOfTheScheme()
        {
            string address;
            int port;
            Assert.True(StaticUtils.SplitAddress(" HTTPS://Host ", out address, out port));
            Assert.Equal("host", address);
            Assert.Equal(443, port);
            Assert.True(StaticUtils.SplitAddress("http://host", out address, out port));
            Assert.Equal(80, port);
            // With no scheme, an explicit port is used as given.
            Assert.True(StaticUtils.SplitAddress("host:9000", out address, out port));
            Assert.Equal(9000, port);
            Assert.True(StaticUtils.SplitAddress("https://host:0", out address, out port));
            Assert.Equal(443, port);
            Assert.True(StaticUtils.SplitAddress("https://host:abc", out address, out port));
            Assert.Equal(443, port);
            Assert.True(StaticUtils.SplitAddress("https://host:", out address, out port));
            Assert.Equal(443, port);
        }

        [Fact]
        public void SplitParametersKeepsPairsWithAValue()
        {
            // Splits on | and then on : to give key–value pairs. c has no value and is dropped,
            // b:2:9 keeps only 2, and the later a:3 replaces a:1, leaving 2 entries.
            var parameters = StaticUtils.SplitParameters("a:1|b:2:9|c|a:3");
            Assert.Equal(2, parameters.Count);
            Assert.Equal("3", parameters["a"]);
            Assert.Equal("2", parameters["b"]);

            // Both separators can be passed in.
            parameters = StaticUtils.SplitParameters("x=1;y=2", ';', '=');
            Assert.Equal("2", parameters["y"]);
        }

        [Fact]
        public void HttpCompressSetSetsTheCompressFlagOfAUrl()
        {
            // An existing compress value is overwritten in place with 1 or 0, whatever it held
            // before, even yes.
            Assert.Equal("http://host/feed?compress=1&paper=1101", StaticUtils.HTTP_CompressSet("http://host/feed?compress=0&paper=1101", true, false));
            Assert.Equal("http://host/feed?paper=1101&compress=0", StaticUtils.HTTP_CompressSet("http://host/feed?paper=1101&compress=yes", false, false));
            // With no compress parameter, true appends compress=1 after & or ? as needed, while
            // false leaves the URL unchanged.
            Assert.Equal("http://host/feed?paper=1101&compress=1", StaticUtils.HTTP_CompressSet("http://host/feed?paper=1101", true, false));
            Assert.Equal("http://host/feed?paper=1101", StaticUtils.HTTP_CompressSet("http://host/feed?paper=1101", false, false));
            // With the last argument true the query is encoded, and the run of three spaces comes
            // out as a single %20.
            Assert.Equal("http://host/feed?name=a%20b&compress=1", StaticUtils.HTTP_CompressSet("http://host/feed?name=a   b", true, true));
            Assert.Equal("http://host/feed?compress=1", StaticUtils.HTTP_CompressSet("http://host/feed", true, false));
            Assert.Equal("http://host/feed", StaticUtils.HTTP_CompressSet("http://host/feed", false, false));
            // Text that is already encoded is left as it is when encoding is off.
            Assert.Equal("http://host/feed?name=a%26b&compress=1", StaticUtils.HTTP_CompressSet("http://host/feed?name=a%26b", true, false));
        }

        [Fact]
        public void AddressToStringWritesTheLowestByteFirst()
        {
            // The bytes of the value are written lowest first: 0x0100007F gives 127, 0, 0, 1.
            Assert.Equal("127.0.0.1", StaticUtils.AddressToString(0x0100007F));
            // The second argument limits the parts written: 2 gives two, while 9 gives eight
            // parts, the last four zero.
            Assert.Equal("127.0", StaticUtils.AddressToString(0x0100007F, 2));
            Assert.Equal("127.0.0.1.0.0.0.0", StaticUtils.AddressToString(0x0100007F, 9));
            // Zero gives an empty string, not 0.0.0.0.
            Assert.Equal("", StaticUtils.AddressToString(0));
        }

        [Fact]
        public void ConnectSocketReachesAListenerAndGetRemoteAddressNamesIt()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                using (Socket socket = StaticUtils.ConnectSocket("127.0.0.1", port))
                {
                    Assert.True(socket.Connected);
                    // Without the flag, only the remote IP is returned. With true, the port is
                    // appended after a colon.
                    Assert.Equal("127.0.0.1", StaticUtils.GetRemoteAddress(socket));
                    Assert.Equal("127.0.0.1:" + port, StaticUtils.GetRemoteAddress(socket, true));
                }
                // An unconnected socket yields the text xxx.xxx.xxx.xxx instead of throwing.
                Assert.Equal("xxx.xxx.xxx.xxx", StaticUtils.GetRemoteAddress(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)));
            }
            finally
            {
                listener.Stop();
            }
            // After Stop nothing listens on that port, so the connect fails with SocketException.
            Assert.ThrowsAny<SocketException>(() => StaticUtils.ConnectSocket("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        }

        [Fact]
        public void HostNameAndAddressDescribeThisMachine()
        {
            // HostName equals Dns.GetHostName. HostAddress must parse as an IP and must not be
            // loopback, so this needs a non-loopback network address.
            Assert.Equal(Dns.GetHostName(), StaticUtils.HostName);
            string address = StaticUtils.HostAddress;
            Assert.NotNull(IPAddress.Parse(address));
            Assert.NotEqual("127.0.0.1", address);
        }

        // J12
        [Fact]
        public void GetBytesAndGetStringFollowTheXmlEncoding()
        {
            string ascii = "<?xml version=\"1.0\"?><q>what?</q>";
            // An XML declaration without an encoding, on ASCII text, gives exactly the ASCII
            // bytes.
            Assert.Equal(Encoding.ASCII.GetBytes(ascii), StaticUtils.GetBytes(ascii));
            Assert.Equal(ascii, StaticUtils.GetString(StaticUtils.GetBytes(ascii)));

            // When the declaration names windows-1255, each character becomes one byte. The byte
            // count then equals the string length, and GetString decodes it back.
            string declared = "<?xml version=\"1.0\" encoding=\"windows-1255\"?><q>שלום?</q>";
            byte[] bytes = StaticUtils.GetBytes(declared);
            Assert.Equal(declared.Length, bytes.Length);
            Assert.Equal(declared, StaticUtils.GetString(bytes));

            string utf8 = "<q>מניה 1101</q>";
            // Without a declaration the text is treated as UTF-8. The three-argument GetString
            // decodes a slice given an offset of 2 and a byte count.
            Assert.Equal(Encoding.UTF8.GetBytes(utf8), StaticUtils.GetBytes(utf8));
            Assert.Equal(utf8, StaticUtils.GetString(Encoding.UTF8.GetBytes("xx" + utf8), 2, Encoding.UTF8.GetByteCount(utf8)));
        }

        [Fact]
        public void TextHelpersTransliterateCheckAndCopy()
        {
            // Each Hebrew letter becomes a bracketed pair and other characters pass through. Null
            // gives an empty string.
            Assert.Equal("[Sh][Ll][Vv][MM] 5", StaticUtils.HebToMyTranslit("שלום 5"));
            Assert.Equal("[Al][Tv][Kk]", StaticUtils.HebToMyTranslit("אתק"));
            Assert.Equal("", StaticUtils.HebToMyTranslit(null));

            // Checks for zeros from the given index onward: zeros after index 1 count as empty,
            // while a trailing 1 does not.
            Assert.True(StaticUtils.IsBufferEmpty(new byte[] { 1, 0, 0 }, 1));
            Assert.False(StaticUtils.IsBufferEmpty(new byte[] { 0, 0, 1 }, 0));

            // Null becomes an empty string, and true trims the surrounding spaces.
            Assert.Equal("", StaticUtils.AssignString(null));
            Assert.Equal("a", StaticUtils.AssignString(" a ", true));
            int first = 1, second = 2;
            // Swap exchanges the two variables through their references.
            StaticUtils.Swap(ref first, ref second);
            Assert.Equal(2, first);
        }

        [Fact]
        public void NetStreamToStreamCopiesToTheEndAndRewinds()
        {
            byte[] data = new byte[3000];
            new Random(7).NextBytes(data);
            MemoryStream source = new MemoryStream(data);
            // The copy comes back rewound to position 0. With true the source is closed
            // afterwards, so CanRead turns false, and a null source gives null.
            MemoryStream copy = StaticUtils.NetStreamToStream(source, true);
            Assert.Equal(0, copy.Position);
            Assert.Equal(data, copy.ToArray());
            Assert.False(source.CanRead);
            Assert.Null(StaticUtils.NetStreamToStream(null, false));
        }

        // J13
        [Fact]
        public void OleDatesAndUnixTimesConvert()
        {
            // 25569.5 is noon on the Unix epoch day, which is 43200 s, yet the result is 36001,
            // 7199 s less. The third case shows the same shift 365 days on, and 0.5 gives the same
            // result as 25569.5.
            Assert.Equal(36001u, StaticUtils.OleDateTimeToUnixTimeStamp(25569.5));
            Assert.Equal(36001u, StaticUtils.OleDateTimeToUnixTimeStamp(0.5));
            Assert.Equal(86400u * 365 - 7199, StaticUtils.OleDateTimeToUnixTimeStamp(new DateTime(1971, 1, 1).ToOADate()));

            // 86400 s is one day after the epoch. The result is local time that converts back to
            // that UTC instant.
            DateTime local = StaticUtils.UnixTimeStampToOleDateTime(86400);
            Assert.Equal(DateTimeKind.Local, local.Kind);
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), local.ToUniversalTime());
        }

        [Fact]
        public void StringsBecomeDates()
        {
            // With true only the date part is kept. A day-first string does not parse and throws
            // FormatException.
            Assert.Equal(new DateTime(2026, 12, 13, 10, 20, 30), StaticUtils.StringToDateTime("2026-12-13 10:20:30", false));
            Assert.Equal(new DateTime(2026, 12, 13), StaticUtils.StringToDateTime("2026-12-13 10:20:30", true));
            Assert.Throws<FormatException>(() => StaticUtils.StringToDateTime("13/12/2026", false));

            DateTime dt = DateTime.MinValue;
            // Accepts / and . as date separators and extra spaces before the time. Fractions
            // beyond milliseconds are dropped, so .1234 gives 123 ms.
            Assert.True(StaticUtils.TryStringToDT("2026/12/13 10:20:30.1234", ref dt));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 20, 30, 123), dt);
            Assert.True(StaticUtils.TryStringToDT("2026.12.13  08:00:01", ref dt));
            Assert.Equal(new DateTime(2026, 12, 13, 8, 0, 1), dt);
            // Each malformed string returns false and leaves dt exactly as the last successful
            // parse set it.
            foreach (string bad in new[] { "2026-13-01 10:00:00", "2026-12-13", "2026-12 10:00:00", "2026-12-13 10:00", "2026-12-13 10:x:00", "2026-12-13 10:00:00.ab" })
            {
                Assert.False(StaticUtils.TryStringToDT(bad, ref dt), bad);
                Assert.Equal(new DateTime(2026, 12, 13, 8, 0, 1), dt);
            }

            DateTime parsed;
            // ILDateTimeFormats includes a day/month/year pattern with time.
            Assert.True(DateTime.TryParseExact("13/12/2026 10:20:30", ClassDefinition.ILDateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 20, 30), parsed);
        }

        [Fact]
        public void TimeoutsAreBoundedAndScaled()
        {
            // Results are bounded seconds. 30000 gives 30, 5 rises to 15, and 0 gives 20, while
            // 1000 and 5000000 are both capped at 900.
            Assert.Equal(30, StaticUtils.ValidateAndSetNoDataTimeout(30000));
            Assert.Equal(15, StaticUtils.ValidateAndSetNoDataTimeout(5));
            Assert.Equal(20, StaticUtils.ValidateAndSetNoDataTimeout(0));
            Assert.Equal(900, StaticUtils.ValidateAndSetNoDataTimeout(1000));
            Assert.Equal(900, StaticUtils.ValidateAndSetNoDataTimeout(5000000));

            // 5 is scaled by 1000 to 5000, while 1500 is kept as given.
            Assert.Equal(5000, StaticUtils.CheckAndSetSeconds(5));
            Assert.Equal(1500, StaticUtils.CheckAndSetSeconds(1500));
        }

        [Fact]
        public void FreeSpaceAndEmptyGuids()
        {
            // The root's free space is positive. A drive that does not exist gives -1 instead of
            // throwing.
            Assert.True(StaticUtils.GetTotalFreeSpace("/") > 0);
            Assert.Equal(-1, StaticUtils.GetTotalFreeSpace("Q:\\"));
            // True only for Guid.Empty. A single non-zero byte is enough to make it false.
            Assert.True(StaticUtils.IsGuidEmpty(Guid.Empty));
            Assert.False(StaticUtils.IsGuidEmpty(new Guid("00000000-0000-0000-0000-000000000100")));
        }
    }
}
