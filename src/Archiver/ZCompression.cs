/*
 * Declares the compression vocabulary. ZPackConst picks an algorithm, and each member carries a
 * short Description code. IPackObject collects input and returns packed bytes shaped by a
 * ZOutPackOption. IExtractObject unpacks a slice of a buffer given an offset and a length.
 */
using System.ComponentModel;

namespace Selriro.Common.Archiver
{
	#region Message Compression
	public enum ZPackConst
	{
		/// <summary>
		/// Negative values mean no packing or no support, and positive values select an algorithm;
		/// stored headers are cast back to this enum, so existing numbers must not change.
		/// </summary>
		[Description("NA")]
		NoSupport = -2,
		[Description("NU")]
		None = -1,
		[Description("NG")]
		NetGZip = 1,
		[Description("ND")]
		NetDeflate = 2,
		[Description("ZL")]
		ZLib = 3,
		[Description("ZL1")]
		ZLib1 = 4,
		[Description("ZL2")]
		ZLib2 = 5,
		[Description("ZL3")]
		ZLib3 = 6,
		[Description("ZL4")]
		ZLib4 = 7,
		[Description("ZL5")]
		ZLib5 = 8,
		[Description("ZL6")]
		ZLib6 = 9,
		[Description("ZL7")]
		ZLib7 = 10,
		[Description("ZL8")]
		ZLib8 = 11,
		[Description("ZL9")]
		ZLib9 = 12
	};
	public interface IPackObject
	{
		ZPackConst CompressID { get; }
		void AddToCompress(byte[] dataBuffer, int dataLenLength);
		byte[] ReadCompressed(ZOutPackOption option);
	}
	public interface IExtractObject
	{
		byte[] ExtractProcess(byte[] dataBuffer, int dataOffset, int dataLenLength);
	}

	public enum PackType
	{
		ptNone = 0,
		ptZOutputStream = 1,
		ptDeflateStream = 2,
		ptGZipStream = 3
	}

	public enum ZOutPackOption
	{
		opoNone = 0,
		opoHeader = 1,
		opoEndMark = 2
	}
	#endregion
}
