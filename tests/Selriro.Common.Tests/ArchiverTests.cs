/*
 * Tests StaticUtils packing and unpacking for every pack method, the 9-byte header those packages
 * carry, and how broken data is handled. They also cover TestExtract and FindBinary, and the
 * streaming pack objects with their framing options and package counters. Each test builds its own
 * packers and extractors, so no state is shared between tests apart from the fixed sample text.
 */
using System;
using System.Linq;
using System.Text;
using Selriro.Common.Archiver;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    public class ArchiverTests
    {
        /// <summary>
        /// 23 bytes repeated 300 times gives 6900 bytes that repeat heavily, so every real
        /// compression method should come out smaller.
        /// </summary>
        private static readonly byte[] Text = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("paper 1101 rate 52.30; ", 300)));

        private static ZPackConst[] PackMethods()
        {
            // NoSupport is left out here because PackData gives null for it; that case is checked
            // on its own at the end of the first test.
            return Enum.GetValues(typeof(ZPackConst)).Cast<ZPackConst>().Where(m => m != ZPackConst.NoSupport).ToArray();
        }

        // J1
        [Fact]
        public void PackDataThenExtractDataGivesTheBytesBackForEachMethod()
        {
            foreach (ZPackConst method in PackMethods())
            {
                byte[] packed = StaticUtils.PackData(Text, method);
                Assert.Equal(Text, StaticUtils.ExtractData(packed));
                // None stores the bytes as they are, so only the other methods must shrink the
                // data.
                if (method != ZPackConst.None)
                    Assert.True(packed.Length < Text.Length, method.ToString());
            }
            Assert.Null(StaticUtils.PackData(Text, ZPackConst.NoSupport));
        }

        [Fact]
        public void PackDataHeaderNamesTheMethodAndTheBlockSize()
        {
            byte[] packed = StaticUtils.PackData(Text, ZPackConst.ZLib5);
            RHeader header = new RHeader(packed);
            // The level is not kept in the header: a ZLib5 package carries the plain ZLib type
            // byte, like the other zlib levels.
            Assert.Equal((byte)ZPackConst.ZLib, header.Type);
            Assert.Equal(packed.Length - RHeader.size, header.BlockSize);
            // Each PackData call uses a fresh pack object, so its only package is number 0.
            Assert.Equal(0u, header.PackageCheckNumber);

            // A None package still starts with a header; the type byte the test expects for it is
            // 255.
            Assert.Equal(255, new RHeader(StaticUtils.PackData(Text, ZPackConst.None)).Type);
            Assert.Equal((byte)ZPackConst.NetGZip, new RHeader(StaticUtils.PackData(Text, ZPackConst.NetGZip)).Type);
        }

        [Fact]
        public void ExtractDataOfBrokenDataIsNull()
        {
            // Two bytes are fewer than the 9 header bytes; ExtractData has to give null here
            // rather than throw.
            Assert.Null(StaticUtils.ExtractData(new byte[] { 3, 0 }));
            byte[] packed = StaticUtils.PackData(Text, ZPackConst.NetDeflate);
            // Cutting the package in half leaves fewer bytes than the header's BlockSize promises,
            // and that must also give null.
            Assert.Null(StaticUtils.ExtractData(packed.Take(packed.Length / 2).ToArray()));
        }

        // J2
        [Fact]
        public void TestExtractLeavesTextAndUnpacksPackedData()
        {
            byte[] text = Encoding.ASCII.GetBytes("<Request>\r\n\t<Paper Id=\"1101\"/>\r\n</Request>");
            byte[] data = text;
            // The second argument says whether the data begins with a header. Text without binary
            // bytes is left untouched, as the same array, and still counts as success.
            Assert.True(StaticUtils.TestExtract(ref data, true));
            Assert.Same(text, data);

            data = StaticUtils.PackData(Text, ZPackConst.NetGZip);
            Assert.True(StaticUtils.TestExtract(ref data, true));
            Assert.Equal(Text, data);

            byte[] packed = StaticUtils.PackData(Text, ZPackConst.ZLib9);
            // With the header cut off, TestExtract is called with false and has to unpack the raw
            // zlib bytes with no type byte to guide it.
            data = packed.Skip(RHeader.size).ToArray();
            Assert.True(StaticUtils.TestExtract(ref data, false));
            Assert.Equal(Text, data);
        }

        [Fact]
        public void TestExtractOfBrokenDataIsFalseAndLeavesIt()
        {
            // These bytes are binary but are not a valid package, so TestExtract returns false and
            // leaves the caller's array as it was.
            byte[] broken = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            byte[] data = broken;
            Assert.False(StaticUtils.TestExtract(ref data, false));
            Assert.Same(broken, data);

            byte[] shortData = new byte[] { 1, 2 };
            data = shortData;
            Assert.False(StaticUtils.TestExtract(ref data, true));
            Assert.Same(shortData, data);
        }

        [Fact]
        public void FindBinaryTakesControlBytesOtherThanLineBreaksAndTab()
        {
            // CR, LF and tab are taken as text, while 0 and 31 are taken as binary.
            Assert.False(StaticUtils.FindBinary(Encoding.ASCII.GetBytes("a\r\nb\tc")));
            Assert.True(StaticUtils.FindBinary(new byte[] { 65, 0, 66 }));
            Assert.True(StaticUtils.FindBinary(new byte[] { 65, 31 }));
        }

        // J3
        [Fact]
        public void ZLibPackObjectPacksPartsIntoOnePackageThatBothExtractorsRead()
        {
            byte[][] parts = { Encoding.ASCII.GetBytes("first part;"), Text, Encoding.ASCII.GetBytes("last part") };
            byte[] whole = parts.SelectMany(p => p).ToArray();

            ZLibPackObject packer = new ZLibPackObject(9);
            foreach (byte[] part in parts)
                packer.AddToCompress(part, part.Length);
            // All the parts added before this call come out as one package behind one header.
            byte[] package = packer.ReadCompressed(ZOutPackOption.opoHeader);

            Assert.Equal(whole, StaticUtils.ExtractData(package));
            RHeader header = new RHeader(package);
            Assert.Equal(package.Length - RHeader.size, header.BlockSize);
            // ExtractProcess is given the array, the offset of the packed bytes and their length,
            // here taken from BlockSize.
            Assert.Equal(whole, new ZLibExtractObject().ExtractProcess(package, RHeader.size, header.BlockSize));

            // The object starts again after ReadCompressed
            packer.AddToCompress(parts[2], parts[2].Length);
            byte[] second = packer.ReadCompressed(ZOutPackOption.opoHeader);
            // The package counter is kept by the pack object and goes up with each package read
            // from it: the first was 0, so this one is 1.
            Assert.Equal(1u, new RHeader(second).PackageCheckNumber);
            Assert.Equal(parts[2], StaticUtils.ExtractData(second));
        }

        [Fact]
        public void ZLibPackObjectFramesByOption()
        {
            ZLibPackObject packer = new ZLibPackObject(1);
            // Reading before anything has been added gives null.
            Assert.Null(packer.ReadCompressed(ZOutPackOption.opoNone));

            packer.AddToCompress(Text, Text.Length);
            byte[] marked = packer.ReadCompressed(ZOutPackOption.opoEndMark);
            Assert.Equal(Synch.EndPackageMark, marked.Skip(marked.Length - 4).ToArray());
            ZLibExtractObject extractor = new ZLibExtractObject();
            // The length passed leaves out the 4 end-mark bytes.
            Assert.Equal(Text, extractor.ExtractProcess(marked, 0, marked.Length - 4));

            // The same extractor reads the next package
            packer.AddToCompress(Text, Text.Length);
            byte[] plain = packer.ReadCompressed(ZOutPackOption.opoNone);
            // One extractor reads a second, separate package after finishing the first.
            Assert.Equal(Text, extractor.ExtractProcess(plain, 0, plain.Length));
            Assert.Null(new ZLibExtractObject().ExtractProcess(plain, 0, 0));
        }

        [Fact]
        public void PackObjectsCollectPartsAndFrameByOption()
        {
            byte[] head = Encoding.ASCII.GetBytes("head;");

            IPackObject gzip = ZCompress.CreatePackObject(ZPackConst.NetGZip);
            gzip.AddToCompress(head, head.Length);
            // The count limits how much is taken, so only the first 10 bytes of Text are packed.
            gzip.AddToCompress(Text, 10);
            byte[] marked = gzip.ReadCompressed(ZOutPackOption.opoEndMark);
            Assert.Equal(Synch.EndPackageMark, marked.Skip(marked.Length - 4).ToArray());
            Assert.Equal(head.Concat(Text.Take(10)), new GZipNetExtractObject().ExtractProcess(marked, 0, marked.Length - 4));
            // A read empties the object, so reading again at once gives null.
            Assert.Null(gzip.ReadCompressed(ZOutPackOption.opoNone));

            IPackObject empty = new ZEmptyPackObject();
            empty.AddToCompress(head, head.Length);
            byte[] package = empty.ReadCompressed(ZOutPackOption.opoHeader);
            // The empty packer copies the bytes as they are behind the header.
            Assert.Equal(head, package.Skip(RHeader.size));
            empty.AddToCompress(head, head.Length);
            Assert.Equal(1u, new RHeader(empty.ReadCompressed(ZOutPackOption.opoHeader)).PackageCheckNumber);
        }

        [Fact]
        public void ZLibIdsCarryTheirLevel()
        {
            // Plain ZLib reports itself as level 9.
            Assert.Equal(ZPackConst.ZLib9, new ZLibPartPackObject(ZPackConst.ZLib).CompressID);
            Assert.Equal(ZPackConst.ZLib4, new ZLibPartPackObject(ZPackConst.ZLib4).CompressID);
            Assert.Equal(ZPackConst.NetDeflate, ZCompress.CreatePackObject(ZPackConst.NetDeflate).CompressID);
            // A non-zlib id makes the zlib pack object throw a plain Exception, the exact type
            // Assert.Throws checks for.
            Assert.Throws<Exception>(() => new ZLibPartPackObject(ZPackConst.NetGZip));
        }
    }
}
