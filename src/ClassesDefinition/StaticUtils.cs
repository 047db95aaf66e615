/*
 * Gathers independent static helpers: host and socket lookups, URL and parameter splitting,
 * timeout and time conversions, byte and string encoding with a UTF-8 fallback, compressed packing
 * and extraction through ZCompress, and date parsing. Short overloads forward to a fuller form.
 * GetBytes and GetString share GetXmlEncoding to honour an XML declaration. TestExtract calls
 * FindBinary to decide whether data needs unpacking at all.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using Selriro.Common.Archiver;
using System.Web;
using System.Collections.Specialized;

namespace Selriro.Common.ClassesDefinition
{
	public class StaticUtils
	{
		static public string HostName
		{
			get { return Dns.GetHostName(); }
		}

		static public string HostAddress
		{
			get
			{
				string ipaddress = "0.0.0.0";
				IPAddress[] ipEntry = Dns.GetHostAddresses(HostName);
				for(int index = 0, count = ipEntry.Length ; index < count ; index++)
				{
					string ipad = ipEntry[index].ToString();
					if("0.0.0.0" != ipad && "127.0.0.1" != ipad)
					{
						ipaddress = ipad;
						break;
					}
				}
				
				return ipaddress;
			}
		}

		static public Socket ConnectSocket(string server, int port)
		{
			Socket s = null;

			// An IPv4 TCP socket is created and connected. A failed connect throws from Connect,
			// so null comes back only if Connect returns without the socket reporting Connected.
			Socket tempSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			tempSocket.Connect (server, port);
			if(tempSocket.Connected)
			{
				s = tempSocket;
			}

			return s;
		}

		static public string AssignString(string obj)
		{
			return AssignString(obj, false);
		}

		static public string AssignString(string obj, bool trim)
		{
			// Null becomes the empty string, so callers never get null back.
			if(null == obj) obj = "";
			return trim ? obj.Trim():obj;
		}

		static public void Swap<T>(ref T first, ref T second)
		{
			T temp = first;
			first = second;
			second = temp;
		}

		static public bool SplitAddress(string FullAddress, out string Address, out int Port, out string Request)
		{
			bool ret = false;
			Request = "";
			string[] splitter = FullAddress.Split(new string[]{"://"},StringSplitOptions.RemoveEmptyEntries);
			// The scheme is handed on with the host, so the two-argument overload gives its port.
			string scheme = "";
			if(splitter.Length > 1) { scheme = splitter[0] + "://"; FullAddress = splitter[1]; }
			splitter = FullAddress.Split('/');
			string simple = splitter[0];
			string request = splitter.Length > 1 ? splitter[1] : "";
			// The remaining segments are rejoined with '/'. A trailing slash leaves an empty last
			// segment, so "host/a/" gives request "a/".
			for(int i=2 ; i<splitter.Length ; i++)
			{
				request += "/"+splitter[i];
			}
			if(SplitAddress(scheme + simple, out Address, out Port))
			{
				Request = request;
			}
			if(Address.Length > 0 && Port > 0 && Request.Length > 0) ret = true;
			return ret;
		}
		static public bool SplitAddress(string FullAddress, out string Address, out int Port)
		{
			bool ret = false;
			string lower = FullAddress.ToLower().Trim();
			Address = "";
			Port = 0;
			string[] splitter = lower.Split(new string[]{"//"},StringSplitOptions.RemoveEmptyEntries);
			int _PortTemp = 0;
			int indexAddress = 0;
			if(splitter.Length > 1)
			{
				if(splitter[0] == "http:") _PortTemp = 80;
				if(splitter[0] == "https:") _PortTemp = 443;
				indexAddress = 1;
			}
			// Only the first two colon-separated pieces are read; text after a second colon is
			// ignored.
			if(splitter[indexAddress].IndexOf(':') != -1)
			{
				string[] splitter2 = splitter[indexAddress].Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
				if(splitter2.Length > 1)
				{
					splitter[indexAddress] = splitter2[0];
					int parsedPort;
					if(Int32.TryParse(splitter2[1], out parsedPort) && parsedPort > 0) _PortTemp = parsedPort;
				}
			}
			// With no known scheme and no valid port, 80 is used, so Port is always positive here
			// and the result depends only on whether a host remained.
			Port = _PortTemp > 0 ? _PortTemp : 80;
			if(splitter[indexAddress].Length > 0) Address = splitter[indexAddress];
			if(Port > 0 && Address.Length > 0) ret = true;
			return ret;
		}
		/// <summary>
		/// Example with the default separators: "a:1|b:2|c" gives {a:1, b:2}. An entry without a
		/// value separator is skipped. "t:10:30" keeps only "10". A repeated key overwrites the
		/// earlier value.
		/// </summary>
		static public Dictionary<string, string> SplitParameters(string ConmmandLine, char VariablesSeparator,char VariableValueSeparator)
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			string[] vars = ConmmandLine.Split(VariablesSeparator);
			for(int i = 0; i < vars.Length; i++)
			{
				string var = vars[i];
				string[] values = var.Split(VariableValueSeparator);
				if(values.Length > 1)
				{
					parameters[values[0]] = values[1];
				}
			}
			return parameters;
		}
		static public Dictionary<string, string> SplitParameters(string ConmmandLine)
		{
			return SplitParameters(ConmmandLine, '|', ':');
		}
		/// <summary>
		/// Above 1000 the value is taken as milliseconds and divided with integer division, so
		/// 30000 becomes 30. Exactly 1000 is not divided and is then clamped to 900. Zero or
		/// negative becomes 20. Then 5 becomes 15 and 2000000 becomes 2000 and then 900.
		/// </summary>
		static public int ValidateAndSetNoDataTimeout(int value)
		{
			if(value > 1000) value /= 1000;														// value in seconds only
			if(!(value > 0)) value = 20;														// fault protection
			if(value < 15) value = 15;															// 15 its minimal
			if(value > 900) value = 900;														// 900 its maximal
			return value;
		}
		/// <summary>
		/// Values under 1000, including negatives, are taken as seconds and multiplied, so 5
		/// becomes 5000; 1000 and above pass unchanged.
		/// </summary>
		static public int CheckAndSetSeconds(int value)
		{
			if(value < 1000) value *= 1000;
			return value;
		}
		/// <summary>
		/// 25569 is the OLE Automation day number of the Unix epoch, so (OleDate − 25569) × 86400
		/// gives Unix seconds. A time-only value below 1 is shifted onto the epoch day first.
		/// Example: 0.5 gives 43200 − 7200 + 1 = 36001.
		/// </summary>
		static public uint OleDateTimeToUnixTimeStamp(double OleDate)
		{
			if(OleDate < 1) OleDate += 25569;
			return (uint)(((OleDate - 25569) * 86400) - 7200 + 1);					// diff 2 hour timezone and 1 second
		}
		static public System.DateTime UnixTimeStampToOleDateTime(uint timestamp)
		{
			// Origin has unspecified kind, which ToLocalTime treats as UTC, so the result is the
			// timestamp shown in local time.
			System.DateTime Origin = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			return Origin.AddSeconds(timestamp).ToLocalTime();
		}
		static public bool IsBufferEmpty(byte[] Buffer, int offset)
		{
			// Returns true when every byte from offset to the end is zero; an offset at or past
			// the end also gives true.
			for(int index = offset, count = Buffer.Length; index < count; index++)
			{
				if(Buffer[index] != 0) return false;
			}
			return true;
		}
		/// <summary>
		/// Copies the whole source in 1 KB reads until Read returns 0, then rewinds the copy to
		/// position 0. Null input gives null. Read errors propagate, while errors from closing the
		/// source when release is set are ignored.
		/// </summary>
		static public MemoryStream NetStreamToStream(Stream streamin, bool release)
		{
			MemoryStream ret = null;
			if(null != streamin)
			{
				MemoryStream stm = new MemoryStream();
				byte[] buf = new byte[1024];
				while(true)
				{
					int count = streamin.Read(buf, 0, buf.Length);
					if(count > 0)
					{
						stm.Write(buf, 0, count);
					}
					else
					{
						break;
					}
				}
				try
				{
					if(release) streamin.Close();
				}
				catch(Exception) { }
				stm.Position = 0;
				ret = stm;
			}
			return ret;
		}
		/// <summary>
		/// For text such as &lt;?xml version="1.0" encoding="utf-8"?&gt;, the part after "encoding"
		/// and before "?&gt;" is trimmed of spaces, tabs, '=' and quotes to "utf-8". Only a match
		/// after position 0 counts. An unknown name, or further text left after the name, makes
		/// GetEncoding throw and yields null.
		/// </summary>
		static private Encoding GetXmlEncoding(string str)
		{
			Encoding encoding = null;
			int index = -1;
			if((index = str.IndexOf("?>")) > 0)
			{
				int lendat = "encoding".Length;
				string enc = str.Substring(0, index);
				if((index = enc.IndexOf("encoding")) > 0)
				{
					enc = enc.Substring(index + lendat);
					enc = enc.Trim(new char[]{' ', '\t', '=', '"', '\''});
					try
					{
						encoding = Encoding.GetEncoding(enc);
					}
					catch {}
				}
			}
			return encoding;
		}
		static public byte[] GetBytes(string str)
		{
			Encoding encoding = GetXmlEncoding(str);
			if(null == encoding) encoding = Encoding.ASCII;
			byte[] ret = encoding.GetBytes(str);
			bool needUTF8 = false;
			// Encoders replace characters they cannot map with '?' (0x3F). A 0x3F byte where the
			// source character is not '?' means data loss, so the whole string is re-encoded as
			// UTF-8. Comparing byte and character by the same index relies on one byte per
			// character, as with ASCII.
			for(int index = 0, count = ret.Length; index < count; index++)
			{
				if(0x3F == ret[index])
				{
					if(str[index] != '?')
					{
						needUTF8 = true;
						break;
					}
				}
			}
			if(needUTF8) ret = Encoding.UTF8.GetBytes(str);
			return ret;
		}
		static public string GetString(byte[] array)
		{
			return GetString(array, 0, array.Length);
		}
		static public string GetString(byte[] array, int offset, int count)
		{
			// The ASCII decoder emits '?' for each byte above 0x7F, one character per byte, so
			// ret[i] lines up with array[offset + i]. A '?' whose source byte is not 0x3F triggers
			// a second decode with the declared XML encoding, or UTF-8 when none is declared.
			string ret = Encoding.ASCII.GetString(array, offset, count);
			int index = ret.IndexOf("?");
			if(index >= 0)
			{
				bool needUTF8 = false;
				for(int i = index, lim = ret.Length; i < lim; i++)
				{
					if(ret[i] == '?')
					{
						if(array[offset + i] != 0x3F)
						{
							needUTF8 = true;
							break;
						}
					}
				}
				if(needUTF8)
				{
					Encoding encoding = GetXmlEncoding(ret);
					if(null == encoding) encoding = Encoding.UTF8;
					ret = encoding.GetString(array, offset, count);
				}
			}
			return ret;
		}
		/// <summary>
		/// Each Hebrew letter is replaced by the bracketed tag at the same index, and other
		/// characters are copied. Final and normal letter forms get distinct tags, so 'ך' gives
		/// "[Kh]" and 'כ' gives "[KH]". Null input gives "".
		/// </summary>
		static public string HebToMyTranslit(string str)
		{
			string ret = "";
			if(null != str)
			{
				string[] hebArrayTranslate = new string[] { "[Al]","[Bb]","[Gg]","[Dd]","[Hi]","[Vv]","[Zz]","[Ht]", //8
					"[Tt]","[Ii]","[Kh]","[KH]","[Ll]","[MM]","[Mm]","[NN]","[Nn]","[Ss]", //18
					"[An]","[PP]","[Pp]","[CC]","[Cc]","[Kk]","[Rr]","[Sh]","[Tv]" }; //27
				char[] hebArray = new char [] {'א', 'ב', 'ג', 'ד', 'ה', 'ו', 'ז', 'ח', 'ט', 'י', 'ך', 'כ', 'ל', 'ם', 'מ', 'ן', 'נ', 'ס',
					'ע', 'ף', 'פ', 'ץ', 'צ', 'ק', 'ר', 'ש', 'ת'};
				// The two tables are matched by index, so they must keep equal length and the same
				// order.
				int done = hebArray.Length;

				for(int index = 0, count = str.Length; index < count; index++)
				{
					bool end = false;
					for(int _if = 0; _if < done; _if++)
					{
						if(str[index] == hebArray[_if])
						{
							ret += hebArrayTranslate[_if];
							end = true;
							break;
						}
					}
					if(!end) ret += str[index];
				}
			}
			return ret;
		}
		/// <summary>
		/// Data counts as binary at the first control byte (0–31) other than newline, carriage
		/// return or tab. Bytes 127 and above do not count, and empty input gives false.
		/// </summary>
		static public bool FindBinary(byte[] DataAnswer)
		{
			bool find = false;
			for(int index = 0, count = DataAnswer.Length; index < count; index++)
			{
				if(DataAnswer[index] >= '\0' && DataAnswer[index] <= 31)
				{
					if(DataAnswer[index] != '\n' && DataAnswer[index] != '\r' && DataAnswer[index] != '\t')
					{
						find = true;
						break;
					}
				}
			}
			return find;
		}
		/// <summary>
		/// Data that does not look binary is left alone and returns true. Binary data is unpacked
		/// either whole as ZLib, or with type, offset and size read from a leading RHeader when
		/// UseHeader is set. data is replaced only by non-empty output. Any exception, or empty
		/// output, returns false with data untouched.
		/// </summary>
		static public bool TestExtract(ref byte[] data, bool UseHeader)
		{
			bool ret = false;
			if(FindBinary(data))
			{
				try
				{
					int off = 0;
					int size = data.Length;
					ZPackConst _packer = ZPackConst.ZLib;
					if(UseHeader)
					{
						RHeader zHeader = new RHeader(data);
						_packer = (ZPackConst)zHeader.Type;
						off = zHeader.Size;
						size = zHeader.BlockSize;
					}
					IExtractObject extracter = ZCompress.CreateExtractObject(_packer);
					byte[] ou = extracter.ExtractProcess(data, off, size);
					if(ou.Length > 0)
					{
						data = ou;
						ret = true;
					}
				}
				catch
				{
				}
			} else ret = true;
			return ret;
		}
		/// <summary>
		/// The whole buffer is fed to the packer built for CompressID and read back with opoHeader.
		/// Null is returned when the factory yields no packer.
		/// </summary>
		static public byte[] PackData(byte[] buffer, ZPackConst CompressID)
		{
			byte[] ret = null;
			IPackObject packer = ZCompress.CreatePackObject(CompressID);
			if(null != packer)
			{
				packer.AddToCompress(buffer, buffer.Length);
				ret = packer.ReadCompressed(ZOutPackOption.opoHeader);
			}
			return ret;
		}
		/// <summary>
		/// Algorithm, data offset and block size all come from the RHeader parsed from the front of
		/// data, so the initial off and size are always overwritten. Any failure returns null
		/// instead of throwing.
		/// </summary>
		static public byte[] ExtractData(byte[] data)
		{
			byte[] ret = null;
			try
			{
				int off = 0;int size = data.Length;
				RHeader zHeader = new RHeader(data);
				ZPackConst _packer = (ZPackConst)zHeader.Type;
				off = zHeader.Size;
				size = zHeader.BlockSize;
				IExtractObject extracter = ZCompress.CreateExtractObject(_packer);
				ret = extracter.ExtractProcess(data, off, size);
			}
			catch
			{
			}
			return ret;
		} 
		public static string AddressToString(long Address)
		{
			return AddressToString(Address, 4);
		}
		public static string AddressToString(long Address, int len)
		{
			string sip = "";
			if(Address != 0)
			{
				byte[] _ip = BitConverter.GetBytes(Address);
				if(len > _ip.Length || len <= 0) len = _ip.Length;
				try
				{
					for(int i=0;i<len;i++)
					{
						sip += (i > 0?".":"")+_ip[i].ToString();
					}
				}
				catch	{sip = "";}
			}
			if(null == sip) sip = "";
			return sip;
		} 
		static public string GetRemoteAddress(Socket ClientSocket)
		{
			return GetRemoteAddress(ClientSocket, false);
		}
		/// <summary>
		/// If reading the endpoint text throws, the placeholder is kept. Without port, everything
		/// from the first ':' is dropped, so the placeholder becomes "xxx.xxx.xxx.xxx".
		/// </summary>
		static public string GetRemoteAddress(Socket ClientSocket, bool port)
		{
			string remoteAddress = "xxx.xxx.xxx.xxx:xxxx";
			try
			{
				remoteAddress = ClientSocket.RemoteEndPoint.ToString();
			}
			catch
			{
			}
			if(!string.IsNullOrEmpty(remoteAddress))
			{
				if(!port)
				{
					remoteAddress = remoteAddress.Split(':')[0];
				}
			}
			return remoteAddress;
		}

		/// <summary>
		/// Rebuilds a URL with its compress query flag set to match Enable, leaving other
		/// parameters in place.
		/// </summary>
		static public string HTTP_CompressSet(string URLlString, bool Enable, bool Space)
		{
			string str = "";
			int _idx = URLlString.IndexOf("?");
			string uri_compress = null;
			if(_idx != -1)
			{
				URLlString = URLlString.Insert(_idx + 1, "&");
				uri_compress = HttpUtility.ParseQueryString(URLlString).Get("compress");
			}
			else if(Enable) URLlString += "?";
			// Collapses the doubled '&' created when the query already began with '&'.
			while (URLlString.IndexOf("&&") != -1)
			{
				URLlString = URLlString.Replace("&&", "&");
			}
			if(null == uri_compress) uri_compress = "";
			// A missing or empty flag counts as "0", and any other value counts as "1". So an
			// existing "yes" is kept when Enable is set, and replaced by "0" when it is not.
			if(uri_compress.Length == 0) uri_compress = "0";
			if(uri_compress != "0") uri_compress = "1";
			NameValueCollection collection = HttpUtility.ParseQueryString(URLlString);
			if(uri_compress == "0" && Enable) collection.Set("compress", "1");
			if(uri_compress == "1" && !Enable) collection.Set("compress", "0");
			for(int index = 0, count = collection.Count; index < count; index++)
			{
				if(null != collection.GetKey(index))
				{
					// Parsing decoded the value, so it is encoded again; spaces are left to Space.
					str += "&" + collection.GetKey(index) + "=" + Uri.EscapeDataString(collection.Get(index)).Replace("%20", " ");
				}
				else
				{
					// The key-less entry is the URL up to '?'. It is assigned rather than
					// appended, because it comes first and starts the result.
					str = collection.Get(index);
				}
			}
			str = str.Replace("?&", "?");
			if(Space)
			{
				// Runs of spaces shrink to one before each space becomes %20.
				while(str.IndexOf("  ") != -1)
				{
					str = str.Replace("  ", " ");
				}
				str = str.Replace(" ", "%20");
			}
			return str;
		}
		static public bool IsGuidEmpty(Guid guid)
		{
			// Guid.ToString() gives dash-separated hex with no braces. Only the all-zero Guid
			// trims to nothing, so this matches comparing with Guid.Empty.
			return (guid.ToString().Trim(new char[] { '0', '-', '{', '}' }).Length == 0);
		}
		static public DateTime StringToDateTime(string sdt, bool dateonly)
		{
			// The date-only format is used when dateonly is set or no space-separated time
			// follows. Parsing uses the current culture, and a mismatch throws FormatException.
			string[] spdt = sdt.Split(new char[] { ' ' });
			if (spdt.Length < 2 || dateonly)
				return DateTime.ParseExact(spdt[0], "yyyy-MM-dd", null);
			return DateTime.ParseExact(sdt, "yyyy-MM-dd HH:mm:ss", null);
		}
		/// <summary>
		/// The name must match DriveInfo.Name exactly, which on Windows includes the trailing
		/// separator, as in "C:\". -1 means no ready drive matched.
		/// </summary>
		static public long GetTotalFreeSpace(string driveName) 
		{
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.IsReady && drive.Name == driveName)
				{
					return drive.TotalFreeSpace;
				}
			}
			return -1;
		}
		/// <summary>
		/// Expects a date, a space, then a time. The date is year, month and day separated by '.',
		/// '-' or '/', and the time is H:M:S with an optional fraction after '.'. Tokens after the
		/// second are ignored. Any mismatch, or an out-of-range DateTime, throws and is caught, so
		/// false is returned and dt is unchanged.
		/// </summary>
		static public bool TryStringToDT(string DateTimeString, ref DateTime dt)
		{
			char[] splitter = new char[] {'.', '-', '/'};
			bool ret = false;
			string[] Parts = DateTimeString.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
			int year = 0;
			int month = 0;
			int day = 0;
			int hour = 0;
			int minutes = 0;
			int seconds = 0;
			int millisec = 0;
			int _int = 0;

			try
			{
				if (Parts.Length > 1)
				{
					string[] Part1 = Parts[0].Split(splitter, StringSplitOptions.RemoveEmptyEntries);
					if (Part1.Length == 3)
					{
						for (int index = 0; index < 3; index++)
						{
							if (Int32.TryParse(Part1[index].Trim(), out _int))
							{
								switch (index)
								{
									case 0:
										year = _int;
										break;
									case 1:
										month = _int;
										break;
									case 2:
										day = _int;
										break;
								}
							}
							else throw new Exception();
						}
					}
					else throw new Exception();
					string[] Part2 = Parts[1].Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
					if (Part2.Length > 0)
					{
						string[] Part21 = Part2[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
						if (Part21.Length == 3)
						{
							for (int index = 0; index < 3; index++)
							{
								if (Int32.TryParse(Part21[index].Trim(), out _int))
								{
									switch (index)
									{
										case 0:
											hour = _int;
											break;
										case 1:
											minutes = _int;
											break;
										case 2:
											seconds = _int;
											break;
									}
								}
								else throw new Exception();
							}
						}
						else throw new Exception();
					} else throw new Exception();
					// The fraction is read only when exactly one '.' appears in the time.
					if(Part2.Length == 2)
					{
						string sx = Part2[1].Trim();
						// At most three fraction digits are kept and read as a number, so ".1234"
						// gives 123 ms but ".5" gives 5 ms.
						if(sx.Length > 3) sx = sx.Substring(0, 3);
						if (Int32.TryParse(sx, out _int)) millisec = _int;else throw new Exception();
					}
				}
				else throw new Exception();
				dt = new DateTime(year, month, day, hour, minutes, seconds, millisec);
				ret = true;
			}
			catch (Exception) { }
			return ret;
		}
	}
}
