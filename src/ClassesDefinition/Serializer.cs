/*
 * Turns an object of type T into XML or JSON and back, with files, strings, streams and byte
 * arrays as targets. XML always goes through a new XmlSerializer for typeof(T), and JSON goes
 * through the shared JSON.Instance. Several writers build on one another: SaveToByteArray uses
 * SaveToMemoryStream, the Encoding overload of SaveToString uses SaveToByteArray, and SaveToFile
 * uses SaveComplexObjectToFile for JSON or when Unicode support is asked. On the read side
 * ReadFromByteArray hands XML to ReadFromStream, and ReadFromFile falls back to
 * ReadComplexObjectFromFile when its first attempt throws. In every type switch, any value other
 * than JSON is handled as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Selriro.Common.ClassesDefinition.FastJSON;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// Holds no state: every member is static, so each call builds its own serializer and writers.
    /// </summary>
    public class Serializer<T>
    {
        /// <summary>
        /// With complexObjectUnicodeSupport false the file is overwritten using StreamWriter's
        /// default encoding; with true, or for JSON, the text is written as UTF-8 through
        /// SaveComplexObjectToFile.
        /// </summary>
        public static void SaveToFile(T objectToSerialize, string fileName, bool complexObjectUnicodeSupport, SerializationType type = SerializationType.XML)
        {
            switch (type)
            {
                // The Unicode flag is read only in the XML branch; JSON always goes through
                // SaveComplexObjectToFile.
                case SerializationType.JSON:
                    SaveComplexObjectToFile(objectToSerialize, fileName, type);
                    break;
                case SerializationType.XML:
                default:
                    if (!complexObjectUnicodeSupport)
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(T));
                        using (TextWriter writer = new StreamWriter(fileName))
                        {
                            ser.Serialize(writer, objectToSerialize);
                            writer.Close();
                        }
                    }
                    else
                    {
                        SaveComplexObjectToFile(objectToSerialize, fileName, SerializationType.XML);
                    }
                    break;

            }
        }

        /// <summary>
        /// Builds the whole text in memory first, then writes it plus a newline to the file,
        /// replacing what the file held.
        /// </summary>
        public static void SaveComplexObjectToFile(T objectToSerialize, string path, SerializationType type = SerializationType.XML)
        {
            string xml = null;
            using (MemoryStream stream = new MemoryStream())
            {
                switch (type)
                {
                    case SerializationType.JSON:
                        xml = JSON.Instance.ToJSON(objectToSerialize);
                        break;
                    case SerializationType.XML:
                    default:
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        // Given Encoding.UTF8, XmlTextWriter puts a byte order mark at the start
                        // of the stream, which UTF8ByteArrayToString removes before the text is
                        // written out again.
                        XmlTextWriter xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8);

                        serializer.Serialize(xmlTextWriter, objectToSerialize);

                        // BaseStream is the same MemoryStream that was passed in, so ToArray
                        // returns every byte the serializer wrote, whatever the stream's current
                        // position.
                        MemoryStream resultStream = (MemoryStream)xmlTextWriter.BaseStream;
                        xml = UTF8ByteArrayToString(resultStream.ToArray());
                        break;
                }

                // With a null or empty path the text is still built but then dropped, so nothing
                // reaches disk and no exception is raised for the missing name.
                if (!string.IsNullOrEmpty(path))
                {
                    // The UTF-8 StreamWriter writes its own byte order mark at the start of the
                    // file, in place of the one removed from the in-memory pass.
                    using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
                    {
                        sw.WriteLine(xml);
                        sw.Close();
                    }
                }
            }
        }


        /// <summary>
        /// The utf8 flag picks the XML path: true serializes into a UTF-8 MemoryStream and decodes
        /// it, so the declaration names utf-8; false delegates to the StringWriter overload.
        /// </summary>
        public static void SaveToString(T objectToSerialize, out string dataStringOfSerializeObject, bool utf8, SerializationType type = SerializationType.XML)
        {
            dataStringOfSerializeObject = string.Empty;
            switch (type)
            {
                case SerializationType.JSON:
                    dataStringOfSerializeObject = JSON.Instance.ToJSON(objectToSerialize);
                    if (utf8)
                    {
                        // Encodes the JSON text to UTF-8 bytes and decodes it straight back, so
                        // the result is again an ordinary string.
                        dataStringOfSerializeObject = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(dataStringOfSerializeObject));
                    }
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    if (utf8)
                    {

                        MemoryStream memoryStream = new MemoryStream();
                        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                        serializer.Serialize(xmlTextWriter, objectToSerialize);

                        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                        dataStringOfSerializeObject = UTF8ByteArrayToString(memoryStream.ToArray());
                    }
                    else
                    {
                        // With no bool argument this call binds to the SerializationType overload
                        // below, not back to this method.
                        SaveToString(objectToSerialize, out dataStringOfSerializeObject, SerializationType.XML);
                    }
                    break;

            }
        }

        /// <summary>
        /// XML goes through a StringWriter over a StringBuilder, so the text has no byte order mark
        /// and its declaration names utf-16, the encoding StringWriter reports.
        /// </summary>
        public static void SaveToString(T objectToSerialize, out string dataStringOfSerializeObject, SerializationType type = SerializationType.XML)
        {
            dataStringOfSerializeObject = string.Empty;
            switch (type)
            {
                case SerializationType.JSON:
                    dataStringOfSerializeObject = JSON.Instance.ToJSON(objectToSerialize);
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    StringBuilder sb = new StringBuilder();
                    TextWriter writer = new StringWriter(sb);
                    serializer.Serialize(writer, objectToSerialize);
                    writer.Close();
                    dataStringOfSerializeObject = sb.ToString();
                    break;

            }
        }

        /// <summary>
        /// Decodes the bytes from SaveToByteArray with the given encoding, or with ASCII when it is
        /// null. ASCII turns every byte above 127 into '?', so an 'é', which UTF-8 writes as two
        /// bytes, comes back as "??".
        /// </summary>
        public static string SaveToString(T objectToSerialize, Encoding encoding, SerializationType type = SerializationType.XML)
        {
            byte[] bytes = SaveToByteArray(objectToSerialize, type);
            if (null == encoding) encoding = Encoding.ASCII;
            return encoding.GetString(bytes);
        }

        /// <summary>
        /// Passes a null encoding, so this form always decodes as ASCII.
        /// </summary>
        public static string SaveToString(T objectToSerialize, SerializationType type = SerializationType.XML)
        {
            return SaveToString(objectToSerialize, null, type);
        }

        /// <summary>
        /// Only the XML branch uses the encoding name: Encoding.GetEncoding resolves it and throws
        /// for an unknown name. Output is indented and collected in a StringBuilder.
        /// </summary>
        public static void SaveToString(T objectToSerialize, out string dataStringOfSerializeObject, string encoding, SerializationType type = SerializationType.XML)
        {
            dataStringOfSerializeObject = string.Empty;
            switch (type)
            {
                case SerializationType.JSON:
                    dataStringOfSerializeObject = JSON.Instance.ToJSON(objectToSerialize);
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    StringBuilder sb = new StringBuilder();
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Encoding = Encoding.GetEncoding(encoding);
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(sb, settings);
                    serializer.Serialize(writer, objectToSerialize);
                    writer.Close();
                    dataStringOfSerializeObject = sb.ToString();
                    break;

            }
        }

        /// <summary>
        /// The branches treat the ref argument differently: JSON replaces it with a new
        /// MemoryStream at position 0 holding UTF-8 bytes, while XML writes into the caller's
        /// stream at its current position and leaves the reference unchanged.
        /// </summary>
        public static void SaveToStream(T objectToSerialize, ref Stream dataStreamOfSerializeObject, SerializationType type = SerializationType.XML)
        {
            switch (type)
            {
                case SerializationType.JSON:
                    dataStreamOfSerializeObject = new MemoryStream(Encoding.UTF8.GetBytes(JSON.Instance.ToJSON(objectToSerialize)));
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(dataStreamOfSerializeObject, objectToSerialize);
                    break;
            }

        }

        /// <summary>
        /// The returned stream's position depends on the type: JSON gives 0, because the stream is
        /// built over finished bytes, and XML leaves it at the end, because the serializer has just
        /// written into it.
        /// </summary>
        public static MemoryStream SaveToMemoryStream(T objectToSerialize, SerializationType type = SerializationType.XML)
        {
            MemoryStream m = new MemoryStream();
            switch (type)
            {
                case SerializationType.JSON:
                    m = new MemoryStream(Encoding.UTF8.GetBytes(JSON.Instance.ToJSON(objectToSerialize)));
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(m, objectToSerialize);
                    break;
            }
            return m;
        }

        /// <summary>
        /// Rewinds first because the XML stream from SaveToMemoryStream is at its end; the array is
        /// sized from Length, so it holds the whole output.
        /// </summary>
        public static byte[] SaveToByteArray(T objectToSerialize, SerializationType type = SerializationType.XML)
        {
            MemoryStream stream = SaveToMemoryStream(objectToSerialize, type);

            stream.Position = 0;
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);
            stream.Close();
            return data;
        }

        static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // The byte order mark XmlTextWriter writes is no part of the text
            String constructedString = encoding.GetString(characters).TrimStart('\uFEFF');
            return (constructedString);
        }

        static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);

            return byteArray;
        }

        #region Read
        /// <summary>
        /// StreamReader detects a byte order mark in the file. The result goes out only through the
        /// ref argument, so if reading or parsing throws, the caller's value keeps what it held.
        /// </summary>
        public static void ReadFromFile(ref T objectToDeserialize, string fileName, SerializationType type = SerializationType.XML)
        {
            using (TextReader reader = new StreamReader(fileName))
            {
                switch (type)
                {
                    case SerializationType.JSON:
                        objectToDeserialize = (T)JSON.Instance.ToObject(reader.ReadToEnd());
                        break;
                    case SerializationType.XML:
                    default:
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        objectToDeserialize = (T)serializer.Deserialize(reader);
                        break;
                }

                reader.Close();
            }
        }

        public static T ReadFromFile(string fileName, SerializationType type = SerializationType.XML)
        {
            // Runs the same read as the ref overload; if anything in it throws, the file is read
            // again by ReadComplexObjectFromFile.
            try
            {
                T dataObject;
                using (TextReader reader = new StreamReader(fileName))
                {
                    switch (type)
                    {
                        case SerializationType.JSON:
                            dataObject = (T)JSON.Instance.ToObject(reader.ReadToEnd());
                            break;
                        case SerializationType.XML:
                        default:
                            XmlSerializer serializer = new XmlSerializer(typeof(T));
                            dataObject = (T)serializer.Deserialize(reader);
                            break;
                    }
                    reader.Close();
                }
                return dataObject;
            }
            catch
            {
                try
                {
                    // An exception from this second attempt propagates, and the first one is lost;
                    // for a missing file both attempts throw, and the caller sees the second.
                    return ReadComplexObjectFromFile(fileName, type);
                }
                catch
                {
                    throw;
                }
            }
        }

        public static T ReadComplexObjectFromFile(string fileName, SerializationType type = SerializationType.XML)
        {
            T dataObject;
            string xml;
            // Reads the whole file into a string first, with StreamReader handling a byte order
            // mark. The XML branch then re-encodes the text as UTF-8 bytes, and the JSON branch
            // passes it with typeof(T).
            using (FileStream fileStream = File.OpenRead(fileName))
            {
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    xml = streamReader.ReadToEnd();
                }
            }

            switch (type)
            {
                case SerializationType.JSON:
                    dataObject = (T)JSON.Instance.ToObject(xml, typeof(T));
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));

                    dataObject = (T)serializer.Deserialize(stream);
                    break;
            }
            return dataObject;
        }


        /// <summary>
        /// StringReader throws on a null string before either branch runs; the result goes out
        /// through the ref argument.
        /// </summary>
        public static void ReadFromString(ref T objectToDeserialize, string dataStringOfSerializeObject, SerializationType type = SerializationType.XML)
        {
            TextReader reader = new StringReader(dataStringOfSerializeObject);
            switch (type)
            {
                case SerializationType.JSON:
                    objectToDeserialize = (T)JSON.Instance.ToObject(reader.ReadToEnd(), typeof(T));
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    objectToDeserialize = (T)serializer.Deserialize(reader);
                    break;
            }
            reader.Close();
        }

        public static T ReadFromString(string dataStringOfSerializeObject, SerializationType type = SerializationType.XML)
        {
            T dataObject;
            TextReader reader = new StringReader(dataStringOfSerializeObject);
            switch (type)
            {
                case SerializationType.JSON:
                    dataObject = (T)JSON.Instance.ToObject(reader.ReadToEnd(), typeof(T));
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    dataObject = (T)serializer.Deserialize(reader);
                    break;
            }
            reader.Close();
            return dataObject;
        }

        /// <summary>
        /// Setting Position requires a seekable stream. Because the stream is rewound here, one
        /// just filled by SaveToMemoryStream or SaveToStream can be passed without resetting it
        /// first. JSON content is copied out and decoded as UTF-8.
        /// </summary>
        public static T ReadFromStream(Stream dataStreamOfSerializeObject, SerializationType type = SerializationType.XML)
        {
            dataStreamOfSerializeObject.Position = 0;
            T dataObject;
            switch (type)
            {
                case SerializationType.JSON:
                    MemoryStream stream = new MemoryStream();
                    dataStreamOfSerializeObject.CopyTo(stream);
                    dataObject = (T)JSON.Instance.ToObject(Encoding.UTF8.GetString(stream.ToArray()));
                    break;
                case SerializationType.XML:
                default:
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    dataObject = (T)serializer.Deserialize(dataStreamOfSerializeObject);
                    break;
            }
            return dataObject;
        }

        /// <summary>
        /// JSON bytes are decoded directly as UTF-8; XML bytes are wrapped in a MemoryStream and
        /// read by ReadFromStream, starting at position 0.
        /// </summary>
        public static T ReadFromByteArray(byte[]  dataOfSerializeObject, SerializationType type = SerializationType.XML)
        {
            T dataObject = default(T);
            switch (type)
            {
                case SerializationType.JSON:
                    dataObject =    (T)JSON.Instance.ToObject(Encoding.UTF8.GetString(dataOfSerializeObject));
                    break;
                case SerializationType.XML:
                default:
                    MemoryStream memoryStream = new MemoryStream(dataOfSerializeObject);
                    dataObject = ReadFromStream(memoryStream, type);
                    break;
            }
            return dataObject;
        }
        #endregion
    }
}
