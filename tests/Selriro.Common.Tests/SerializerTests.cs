/*
 * Round-trips one AddStockRecordContract through each Serializer entry point (strings, files,
 * streams, memory streams and byte arrays) in XML and JSON. AssertSame then checks the copy field
 * by field. The shared Contract is static and only read, so every fact can use it. Other facts
 * cover the XML declaration each encoding option writes, overwriting an existing file, JSON that
 * carries its own type name, and GetObject filling a missing Rate with a default.
 */
using System;
using System.IO;
using System.Text;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// Remove, a stock id and a rate that differs from the 100.0 default GetObject fills in, so
        /// a dropped field would show.
        /// </summary>
        private static readonly AddStockRecordContract Contract = new AddStockRecordContract(AddStockRecordContract.Action.Remove, 1101, 52.5);

        /// <summary>
        /// Compares the three fields one by one, because every read returns a separate object.
        /// </summary>
        private static void AssertSame(AddStockRecordContract actual)
        {
            Assert.Equal(Contract.ActionType, actual.ActionType);
            Assert.Equal(Contract.StockId, actual.StockId);
            Assert.Equal(Contract.Rate, actual.Rate);
        }

        // J5
        [Fact]
        public void SaveToStringThenReadFromStringGivesTheObjectBack()
        {
            foreach (SerializationType type in new[] { SerializationType.XML, SerializationType.JSON })
            {
                string text;
                // Both read forms are exercised: the one returning a new object, and the ref
                // overload that fills a variable starting as null.
                Serializer<AddStockRecordContract>.SaveToString(Contract, out text, type);
                AssertSame(Serializer<AddStockRecordContract>.ReadFromString(text, type));

                AddStockRecordContract read = null;
                Serializer<AddStockRecordContract>.ReadFromString(ref read, text, type);
                AssertSame(read);
            }
        }

        [Fact]
        public void XmlStringsNameTheirEncoding()
        {
            string text;
            // The bool picks the declared encoding: false names utf-16, and true puts a utf-8
            // declaration at the very start.
            Serializer<AddStockRecordContract>.SaveToString(Contract, out text, false);
            Assert.Contains("utf-16", text);
            Serializer<AddStockRecordContract>.SaveToString(Contract, out text, true);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", text);
            // ReadFromString with no type reads XML and follows the encoding the text declares.
            AssertSame(Serializer<AddStockRecordContract>.ReadFromString(text));
            // An encoding can be named directly. The output is indented, with a newline and two
            // spaces before each child element.
            Serializer<AddStockRecordContract>.SaveToString(Contract, out text, "windows-1255");
            Assert.Contains("\n  <StockId>1101</StockId>", text);
            AssertSame(Serializer<AddStockRecordContract>.ReadFromString(text));
            // An unknown encoding name throws ArgumentException or a subclass of it.
            Assert.ThrowsAny<ArgumentException>(() => Serializer<AddStockRecordContract>.SaveToString(Contract, out text, "no-such-encoding"));
            // The one-argument overload returns the XML text directly.
            Assert.StartsWith("<?xml", Serializer<AddStockRecordContract>.SaveToString(Contract));
        }

        [Fact]
        public void SaveToFileThenReadFromFileGivesTheObjectBack()
        {
            string path = Path.GetTempFileName();
            try
            {
                foreach (bool unicode in new[] { false, true })
                {
                    // GetTempFileName creates an empty file, so it is deleted and SaveToFile
                    // writes to a missing path.
                    File.Delete(path);
                    // unicode chooses the file's encoding, and ReadFromFile reads it back either
                    // way without being told which.
                    Serializer<AddStockRecordContract>.SaveToFile(Contract, path, unicode);
                    AssertSame(Serializer<AddStockRecordContract>.ReadFromFile(path));
                }

                File.Delete(path);
                Serializer<AddStockRecordContract>.SaveToFile(Contract, path, false, SerializationType.JSON);
                AssertSame(Serializer<AddStockRecordContract>.ReadFromFile(path, SerializationType.JSON));
                // ReadComplexObjectFromFile reads the same JSON file that ReadFromFile does.
                AssertSame(Serializer<AddStockRecordContract>.ReadComplexObjectFromFile(path, SerializationType.JSON));
                AddStockRecordContract read = null;
                Serializer<AddStockRecordContract>.ReadFromFile(ref read, path, SerializationType.JSON);
                AssertSame(read);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SavingTwiceToAFileKeepsOneObjectToRead()
        {
            string path = Path.GetTempFileName();
            try
            {
                // Saving twice to one path must replace the file rather than append to it.
                // Otherwise the read would meet two objects.
                Serializer<AddStockRecordContract>.SaveComplexObjectToFile(Contract, path, SerializationType.JSON);
                Serializer<AddStockRecordContract>.SaveComplexObjectToFile(Contract, path, SerializationType.JSON);
                AssertSame(Serializer<AddStockRecordContract>.ReadComplexObjectFromFile(path, SerializationType.JSON));
                Serializer<AddStockRecordContract>.SaveToFile(Contract, path, true);
                Serializer<AddStockRecordContract>.SaveToFile(Contract, path, true);
                AssertSame(Serializer<AddStockRecordContract>.ReadFromFile(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StreamsAndByteArraysGiveTheObjectBack()
        {
            foreach (SerializationType type in new[] { SerializationType.XML, SerializationType.JSON })
            {
                // Declared as Stream because SaveToStream takes it by ref. No rewind happens
                // between the save and the read, so one of the two calls sets the position.
                Stream stream = new MemoryStream();
                Serializer<AddStockRecordContract>.SaveToStream(Contract, ref stream, type);
                AssertSame(Serializer<AddStockRecordContract>.ReadFromStream(stream, type));

                // The stream that SaveToMemoryStream returns reads straight back without any
                // repositioning here.
                AssertSame(Serializer<AddStockRecordContract>.ReadFromStream(Serializer<AddStockRecordContract>.SaveToMemoryStream(Contract, type), type));

                byte[] bytes = Serializer<AddStockRecordContract>.SaveToByteArray(Contract, type);
                AssertSame(Serializer<AddStockRecordContract>.ReadFromByteArray(bytes, type));
            }
        }

        [Fact]
        public void JsonReadsWithoutATypeTakeItFromTheText()
        {
            // The reads here get no type, so the JSON text itself must name
            // AddStockRecordContract.
            string json = Serializer<AddStockRecordContract>.SaveToString(Contract, Encoding.UTF8, SerializationType.JSON);
            Assert.Contains("AddStockRecordContract", json);
            AssertSame(Serializer<AddStockRecordContract>.ReadFromByteArray(Encoding.UTF8.GetBytes(json), SerializationType.JSON));
        }

        [Fact]
        public void GetObjectReadsAContractFromXml()
        {
            // The XML has no Rate element, and Rate comes back as 100.0.
            AddStockRecordContract contract = AddStockRecordContract.GetObject(
                "<AddStockRecordContract><ActionType>Add</ActionType><StockId>629014</StockId></AddStockRecordContract>");
            Assert.Equal(AddStockRecordContract.Action.Add, contract.ActionType);
            Assert.Equal(629014, contract.StockId);
            Assert.Equal(100.0, contract.Rate);
            // A root element with a different name throws InvalidOperationException or a subclass
            // of it.
            Assert.ThrowsAny<InvalidOperationException>(() => AddStockRecordContract.GetObject("<Other/>"));
        }
    }
}
