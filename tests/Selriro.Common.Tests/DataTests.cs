/*
 * Round-trips the XML types of the common library and checks their rules. These are
 * SerializableDictionary through XmlSerializer, SimpleRequestObject with its options and item
 * flags, AlertUsers and ComputationReqContract through Serializer, and the ErrorDefenition
 * catalogue with the responses and exceptions that carry its errors. Two small helpers write any
 * object to an XML string and read it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    /// <summary>
    /// Public fields are written in declaration order, so After comes after Map. Reading After back
    /// proves the dictionary reader stopped at the end of its own element.
    /// </summary>
    public class DictionaryHolder
    {
        public SerializableDictionary<int, string> Map;
        public string After;
    }

    public class DataTests
    {
        private static string ToXml<T>(T obj)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, obj);
            return writer.ToString();
        }

        private static T FromXml<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        // J6
        [Fact]
        public void SerializableDictionaryGoesThroughXmlSerializer()
        {
            SerializableDictionary<string, int> dictionary = new SerializableDictionary<string, int>();
            dictionary["TA35"] = 142;
            dictionary["TA125"] = 137;

            string xml = ToXml(dictionary);
            // Newlines and spaces are removed so indentation does not matter. Each entry is an
            // item with key and value elements, each wrapping a typed element.
            Assert.Contains("<item><key><string>TA35</string></key><value><int>142</int></value></item>", xml.Replace("\n", "").Replace(" ", ""));
            SerializableDictionary<string, int> back = FromXml<SerializableDictionary<string, int>>(xml);
            // Sorting by key makes the comparison independent of the order entries were read back
            // in.
            Assert.Equal(dictionary.OrderBy(p => p.Key), back.OrderBy(p => p.Key));
        }

        [Fact]
        public void SerializableDictionaryInsideAnObjectLeavesTheNextElementToRead()
        {
            DictionaryHolder holder = new DictionaryHolder { Map = new SerializableDictionary<int, string> { { 1101, "Bank" }, { 1102, "Fund" } }, After = "tail" };
            DictionaryHolder back = FromXml<DictionaryHolder>(ToXml(holder));
            Assert.Equal("Bank", back.Map[1101]);
            Assert.Equal(2, back.Map.Count);
            Assert.Equal("tail", back.After);

            // An empty dictionary must not swallow the element that follows it.
            back = FromXml<DictionaryHolder>(ToXml(new DictionaryHolder { Map = new SerializableDictionary<int, string>(), After = "tail" }));
            Assert.Empty(back.Map);
            Assert.Equal("tail", back.After);
        }

        [Fact]
        public void SerializableDictionaryWithARepeatedKeyDoesNotLoad()
        {
            string item = "<item><key><int>1</int></key><value><string>a</string></value></item>";
            // The second copy of key 1 fails the load; XmlSerializer reports errors while reading
            // as InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => FromXml<SerializableDictionary<int, string>>("<dictionary>" + item + item + "</dictionary>"));
        }

        // J7
        [Fact]
        public void SimpleRequestObjectGoesToXmlAndBack()
        {
            // The flags decide which item lists the request has.
            SimpleRequestObject request = new SimpleRequestObject(SimpleRequestObject.TypeOperation.Paper | SimpleRequestObject.TypeOperation.Info);
            request.Request.Set("42", "SUBSCRIBE");
            request.Request.SetOption("depth", "5");
            request.UserObj.Set("U7", "data");
            request.SessionID = "77";
            // The arguments are id, mask, operation, all deals and deals only, matching the
            // attributes expected below.
            request.Data.Papers.Add(new SimpleRequestObject.PaperItem("1101", "M1", SimpleRequestObject.OperationTypeValue.Append, false, true));
            request.Data.InfoTypes.Add(new SimpleRequestObject.InfoItem("5", SimpleRequestObject.OperationTypeValue.Delete, 10));

            string xml;
            Serializer<SimpleRequestObject>.SaveToString(request, out xml);
            Assert.Contains("<REQUEST id=\"42\" type=\"SUBSCRIBE\">", xml);
            Assert.Contains("<OPTION name=\"depth\" value=\"5\" />", xml);
            Assert.Contains("<USER id=\"U7\" sid=\"77\">", xml);
            Assert.Contains("<PAPER id=\"1101\" mask=\"M1\" oper=\"Append\" allDeals=\"false\" DealsOnly=\"true\" />", xml);
            Assert.Contains("<INFO>", xml);
            Assert.Contains("<TYPE id=\"5\" oper=\"Delete\" position=\"10\" />", xml);
            // No masks were added, so no MASKS element is written.
            Assert.DoesNotContain("MASKS", xml);

            SimpleRequestObject back = Serializer<SimpleRequestObject>.ReadFromString(xml);
            string value;
            Assert.True(back.Request.GetOption("depth", out value));
            Assert.Equal("5", value);
            Assert.Equal("77", back.UserObj.SessionID);
            Assert.Equal("M1", back.Data.Papers.Single().StyleMask);
            Assert.True(back.Data.Papers.Single().DealsOnlyOptionEnable);
            Assert.Equal(10, back.Data.InfoTypes.Single().LastPosition);
        }

        [Fact]
        public void RequestOptionsAreSetReplacedAndRead()
        {
            SimpleRequestObject.RequestInfo info = new SimpleRequestObject.RequestInfo("1", "GET");
            string value;
            // A missing option gives false and an empty string rather than null.
            Assert.False(info.GetOption("depth", out value));
            Assert.Equal("", value);

            info.SetOption("depth", "5");
            // Option names match case-sensitively: "depth" and "Depth" are two options, and the
            // second "depth" replaces the first, giving a count of 2 and the value "7".
            info.SetOption("Depth", "6");
            info.SetOption("depth", "7");
            Assert.Equal(2, info.Options.Count);
            Assert.True(info.GetOption("depth", out value));
            Assert.Equal("7", value);
        }

        [Fact]
        public void DataElementClearsTheListsOfTheOperation()
        {
            SimpleRequestObject request = new SimpleRequestObject(SimpleRequestObject.TypeOperation.All);
            request.Data.Papers.Add(new SimpleRequestObject.PaperItem());
            request.Data.Masks.Add(new SimpleRequestObject.MaskItem("1", "FFFF"));
            request.Data.InfoTypes.Add(new SimpleRequestObject.InfoItem());

            // Only the lists of the given operations are cleared, so the mask added above stays.
            request.Data.Clear(SimpleRequestObject.TypeOperation.Paper | SimpleRequestObject.TypeOperation.Info);
            Assert.Empty(request.Data.Papers);
            Assert.Single(request.Data.Masks);
            Assert.Empty(request.Data.InfoTypes);

            request.Data.Clear(SimpleRequestObject.TypeOperation.All);
            Assert.Empty(request.Data.Masks);
            // Clearing All on a request made for masks only must not throw.
            new SimpleRequestObject(SimpleRequestObject.TypeOperation.Mask).Data.Clear(SimpleRequestObject.TypeOperation.All);
        }

        [Fact]
        public void PaperItemOptionsSetTheDealFlags()
        {
            // A new paper item allows all deals unless it is told otherwise.
            Assert.True(new SimpleRequestObject.PaperItem().AllDealsOptionEnable);

            // OptimizeWithDeals turns both deal flags off, while OptimizeDefault with DealsOnly,
            // below, turns both on.
            SimpleRequestObject.PaperItem paper = new SimpleRequestObject.PaperItem("1", "", SimpleRequestObject.OperationTypeValue.None, SimpleRequestObject.TypeItemOption.OptimizeWithDeals);
            Assert.False(paper.AllDealsOptionEnable);
            Assert.False(paper.DealsOnlyOptionEnable);

            paper = new SimpleRequestObject.PaperItem("1", "", SimpleRequestObject.OperationTypeValue.None, SimpleRequestObject.TypeItemOption.OptimizeDefault | SimpleRequestObject.TypeItemOption.DealsOnly);
            Assert.True(paper.AllDealsOptionEnable);
            Assert.True(paper.DealsOnlyOptionEnable);

            // The bool form sets only AllDeals, leaving DealsOnly off.
            paper = new SimpleRequestObject.PaperItem("1", "", SimpleRequestObject.OperationTypeValue.None, true);
            Assert.True(paper.AllDealsOptionEnable);
            Assert.False(paper.DealsOnlyOptionEnable);

            // Set on an item replaces the flags it had
            paper.Set("2", "", SimpleRequestObject.OperationTypeValue.None, false, false);
            Assert.False(paper.AllDealsOptionEnable);
        }

        [Fact]
        public void AlertUsersAndComputationRequestsGoToXmlAndBack()
        {
            AlertUsers users = new AlertUsers(true);
            users.m_AlertUsers.Add("U1");
            users.m_AlertUsers.Add("U2");
            string xml;
            Serializer<AlertUsers>.SaveToString(users, out xml);
            Assert.Contains("<Users>", xml);
            Assert.Contains("<UserId>U2</UserId>", xml);
            Assert.Equal(new[] { "U1", "U2" }, Serializer<AlertUsers>.ReadFromString(xml).m_AlertUsers);
            // The parameterless constructor leaves the list null; the bool constructor creates it.
            Assert.Null(new AlertUsers().m_AlertUsers);

            ComputationReqContract contract = new ComputationReqContract { Data = "1101;1102", InnerType = ComputationReqContract.SupportedTypes.AddRemovePapper };
            Serializer<ComputationReqContract>.SaveToString(contract, out xml);
            Assert.Contains("<" + ComputationReqContract.RootElementName, xml);
            Assert.Contains("<InnerType>AddRemovePapper</InnerType>", xml);
            ComputationReqContract back = Serializer<ComputationReqContract>.ReadFromString(xml);
            Assert.Equal("1101;1102", back.Data);
            Assert.Equal(ComputationReqContract.SupportedTypes.AddRemovePapper, back.InnerType);
        }

        // J10
        [Fact]
        public void ErrorsAreFoundByCodeAndUnknownCodesGiveGeneralError()
        {
            ErrorDefenition.ErrorData error = ErrorDefenition.Instance.GetErrorObject(ErrorDefenition.RequestServerErrorCode.UserNotFound);
            Assert.Equal(1205, error.ID);
            // ToString writes the code and description in this fixed form.
            Assert.Equal("Code=1205; Desc=User not found.", error.ToString());

            // An unknown code does not throw; it falls back to GeneralError, whose ID is -1.
            Assert.Equal(ErrorDefenition.Instance.GeneralError, ErrorDefenition.Instance.GetErrorObject(424242));
            Assert.Equal(-1, ErrorDefenition.Instance.GeneralError.ID);
            Assert.Equal(ErrorDefenition.Instance.OK, ErrorDefenition.Instance.SUCCESS);
        }

        [Fact]
        public void EveryNamedErrorIsInTheCatalogue()
        {
            // Every ErrorData property must be found again by its own ID and must have a
            // description.
            var properties = typeof(ErrorDefenition).GetProperties().Where(p => p.PropertyType == typeof(ErrorDefenition.ErrorData));
            foreach (var property in properties)
            {
                ErrorDefenition.ErrorData error = (ErrorDefenition.ErrorData)property.GetValue(ErrorDefenition.Instance);
                Assert.Equal(error, ErrorDefenition.Instance.GetErrorObject(error.ID));
                Assert.False(string.IsNullOrEmpty(error.Description), property.Name);
            }
            // Every RequestServerErrorCode constant must map to an error carrying that same ID.
            foreach (var code in typeof(ErrorDefenition.RequestServerErrorCode).GetFields())
                Assert.Equal((int)code.GetValue(null), ErrorDefenition.Instance.GetErrorObject((int)code.GetValue(null)).ID);
        }

        [Fact]
        public void ResponsesAndExceptionsCarryTheirError()
        {
            ComputationReqResponse response = new ComputationReqResponse();
            // A new response starts with the OK code and its description.
            Assert.Equal(ErrorDefenition.RequestServerErrorCode.OK, response.ResultCode);
            Assert.Equal("OK", response.ResultDesc);

            // The cast picks the Action overload of Assert.Throws for a lambda that only throws.
            RequestServerException thrown = Assert.Throws<RequestServerException>((Action)(() => { throw new RequestServerException(ErrorDefenition.Instance.NotAuthorisedError); }));
            Assert.Equal(ErrorDefenition.RequestServerErrorCode.NotAuthorised, thrown.Error.ID);

            // The arguments are code, description and received size; Reserved defaults to an empty
            // string.
            AnswerStatus status = new AnswerStatus(1206, "No data found.", 512);
            Assert.Equal(1206, status.Code);
            Assert.Equal(512, status.ReceivedSize);
            Assert.Equal("", status.Reserved);
            // Without a size argument the received size is 0.
            Assert.Equal(0, new AnswerStatus(0, "OK").ReceivedSize);
        }
    }
}
