using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace Selriro.Common
{
    /// <summary>
    /// Root element RequestObject; nested classes map to the REQUEST, USER and DATA tags of the
    /// request message.
    /// </summary>
    [XmlRoot( ElementName                   = "RequestObject",
              DataType                      = "string",
              Namespace                     = "",
              IsNullable                    = true)]
    public class SimpleRequestObject
    {

        public enum OperationTypeValue { None, Append, Delete };

        /// <summary>
        /// OptimizeDefault and OptimizeWithoutDeals share the value 1, so they cannot be told apart
        /// once combined or stored.
        /// </summary>
        public enum TypeItemOption { NoneNU = 0x0, OptimizeDefault = 0x1, OptimizeWithoutDeals = 0x1, DealsOnly = 0x2, OptimizeWithDeals = 0x4 }

        /// <summary>
        /// Flags; All combines all three, the value 7.
        /// </summary>
        public enum TypeOperation { Paper = 0x1, Mask = 0x2, Info = 0x4, All = Paper|Mask|Info }
        /// <summary>
        /// Объект - тег REQUEST
        /// </summary>
        public class RequestInfo
        {
            /// <summary>
            /// Атрибут ID
            /// </summary>
            private string m_RequestID;
            [XmlAttribute(AttributeName = "id")]
            public string RequestID
            {
                get { return m_RequestID; }
                set { m_RequestID = value; }
            }

            /// <summary>
            /// Атрибут Type
            /// </summary>
            private string m_RequestType;
            [XmlAttribute(AttributeName = "type")]
            public string RequestType
            {
                get { return m_RequestType; }
                set { m_RequestType = value; }
            }
            /// <summary>
            /// Список параметров
            /// </summary>
            private List<OptionItem> m_Options;
            [XmlArray(ElementName = "OPTIONS"), XmlArrayItem(ElementName = "OPTION")]
            public List<OptionItem> Options
            {
                get { return m_Options; }
                set { m_Options = value; }
            }
            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public RequestInfo()
                : this("", "", null)
            {
            }

            /// <summary>
            /// Конструктор объекта с заполнением идентификатора запроса и типа запроса
            /// -- без указания параметров
            /// </summary>
            /// <param name="RequestID">Идентификатор запроса</param>
            /// <param name="RequestType">Тип запроса</param>
            public RequestInfo(string RequestID, string RequestType)
                : this(RequestID, RequestType, null)
            {
            }

            /// <summary>
            /// Конструктор объекта с заполнением всех полей
            /// </summary>
            /// <param name="RequestID">Идентификатор запроса</param>
            /// <param name="RequestType">Тип запроса</param>
            /// <param name="Opts">Список параметров запроса</param>
            public RequestInfo(string RequestID, string RequestType, List<OptionItem> Opts)
            {
                Set(RequestID, RequestType, Opts);
            }

            /// <summary>
            /// Заполнение запроса без параметров
            /// </summary>
            /// <param name="RequestID">Идентификатор запроса</param>
            /// <param name="RequestType">Тип запроса</param>
            public void Set(string RequestID, string RequestType)
            {
                Set(RequestID, RequestType, null);
            }

            /// <summary>
            /// Заполнение запроса со всеми полями
            /// </summary>
            /// <param name="RequestID">Идентификатор запроса</param>
            /// <param name="RequestType">Тип запроса</param>
            /// <param name="Opts">Список параметров запроса</param>
            public void Set(string RequestID, string RequestType, List<OptionItem> Opts)
            {
                m_RequestID     = RequestID;
                m_RequestType   = RequestType;
                m_Options       = Opts;
            }

            /// <summary>
            /// Получение значения параметра по его имени
            /// </summary>
            /// <param name="pName">Имя параметра</param>
            /// <param name="pVal">Значение параметра</param>
            /// <returns>True если параметр найден и False если параметра с таким именем нет</returns>
            public bool GetOption(string pName, out string pVal)
            {
                bool    bRet = false;
                pVal    = "";
                if (null != m_Options)
                {
                    // Names are compared exactly and case-sensitively; the first match wins. An
                    // option with a null Name throws here.
                    OptionItem Item = m_Options.Find(delegate(OptionItem option) { return option.Name.Equals(pName); });
                    if (null != Item)
                    {
                        pVal    = Item.Value;
                        bRet    = true;
                    }
                }
                return bRet;
            }

            /// <summary>
            /// Заполнение параметра по его имени
            /// </summary>
            /// <param name="pName">Имя параметра</param>
            /// <param name="pVal">Значение параметра</param>
            public void SetOption(string pName, string pVal)
            {
                // Creates the list on first use, so setting an option works on a request built
                // with no options.
                if (null == m_Options) m_Options = new List<OptionItem>();
                // Replaces the value of an existing option rather than adding a duplicate name.
                OptionItem Item = m_Options.Find(delegate(OptionItem option) { return option.Name.Equals(pName); });
                if (null == Item)
                {
                    m_Options.Add(new OptionItem(pName, pVal));
                }
                else
                {
                    Item.Value = pVal;
                }
            }
        }

        /// <summary>
        /// Объект - тег USER
        /// </summary>
        public class UserInfo
        {
            /// <summary>
            /// Атрибут Id
            /// </summary>
            private string m_UserID;
            [XmlAttribute(AttributeName = "id")]
            public string UserID
            {
                get { return m_UserID; }
                set { m_UserID = value; }
            }
            /// <summary>
            /// Атрибут Sid
            /// </summary>
            private string m_SessionID;
            [XmlAttribute(AttributeName = "sid")]
            public string SessionID
            {
                get { return m_SessionID; }
                set { m_SessionID = value; }
            }

            /// <summary>
            /// Поле VALUE
            /// </summary>
            private string m_UserData;
            [XmlElement(ElementName = "VALUE")]
            public string UserData
            {
                get { return m_UserData; }
                set { m_UserData = value; }
            }

            /// <summary>
            /// Конструктор объекта по умолчанию
            /// </summary>
            public UserInfo()
            {
                // Sid starts at "-1" unless SessionID is set later.
                m_SessionID = "-1";
                Set("", "");
            }
            /// <summary>
            /// Конструктор объекта с заполнением атрибута Id и поля Value.
            /// Атрибут Sid заполняется установкой свойства SessionID
            /// </summary>
            /// <param name="UserID">Идентификатор пользователя</param>
            /// <param name="Data">Данные пользователя</param>
            public UserInfo(string UserID, string Data)
            {
                m_SessionID = "-1";
                Set(UserID, Data);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="UserID">Идентификатор пользователя</param>
            /// <param name="UserData">Данные пользователя</param>
            public void Set(string UserID, string UserData)
            {
                m_UserID    = UserID;
                m_UserData  = UserData;
            }
        }

        public class DataElement
        {
            private List<PaperItem> m_Papers;
            [XmlArray(ElementName = "PAPERS"), XmlArrayItem(ElementName = "PAPER")]
            public List<PaperItem> Papers
            {
                get { return m_Papers; }
                set { m_Papers = value; }
            }

            private List<MaskItem> m_Masks;
            [XmlArray(ElementName = "MASKS"), XmlArrayItem(ElementName = "MASK")]
            public List<MaskItem> Masks
            {
                get { return m_Masks; }
                set { m_Masks = value; }
            }

            private List<InfoItem> m_InfoTypes;
            [XmlArray(ElementName = "INFO"), XmlArrayItem(ElementName = "TYPE")]
            public List<InfoItem> InfoTypes
            {
                get { return m_InfoTypes; }
                set { m_InfoTypes = value; }
            }

            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public DataElement()
            {
                // The casts select the list overload of Set; all three lists start null and are
                // omitted from the XML.
                Set((List<PaperItem>)null, (List<MaskItem>)null, (List<InfoItem>)null);
            }
            /// <summary>
            /// Конструктор с заполнением списков
            /// </summary>
            /// <param name="Papers">Список бумаг</param>
            /// <param name="Masks">Список масок</param>
            /// <param name="InfoTypes">Список типов информации</param>
            public DataElement(List<PaperItem> Papers, List<MaskItem> Masks, List<InfoItem> InfoTypes)
            {
                Set(Papers, Masks, InfoTypes);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="Papers">Список бумаг</param>
            /// <param name="Masks">Список масок</param>
            /// <param name="InfoTypes">Список типов информации</param>
            public void Set(List<PaperItem> Papers, List<MaskItem> Masks, List<InfoItem> InfoTypes)
            {
                m_Papers        = Papers;
                m_Masks         = Masks;
                m_InfoTypes     = InfoTypes;
            }

            /// <summary>
            /// Очистка списков в зависимости от операции
            /// </summary>
            public void Clear(TypeOperation operation)
            {
                if ((operation & TypeOperation.Paper) != 0 && null != m_Papers) m_Papers.Clear();
                if ((operation & TypeOperation.Mask) != 0 && null != m_Masks) m_Masks.Clear();
                if ((operation & TypeOperation.Info) != 0 && null != m_InfoTypes) m_InfoTypes.Clear();
            }
        }

        /// <summary>
        /// Объект - тег PAPER
        /// </summary>
        public class PaperItem
        {
            /// <summary>
            /// Атрибут Id
            /// </summary>
            private string m_PaperID;
            [XmlAttribute(AttributeName = "id")]
            public string PaperID
            {
                get { return m_PaperID; }
                set { m_PaperID = value; }
            }

            /// <summary>
            /// Атрибут Mask
            /// </summary>
            private string m_StyleMask;
            [XmlAttribute(AttributeName = "mask")]
            public string StyleMask
            {
                get { return m_StyleMask; }
                set { m_StyleMask = value; }
            }

            /// <summary>
            /// Атрибут Oper
            /// </summary>
            private OperationTypeValue m_OperationType;
            [XmlAttribute(AttributeName = "oper")]
            public OperationTypeValue OperationType
            {
                get { return m_OperationType; }
                set { m_OperationType = value; }
            }

            /// <summary>
            /// Атрибут AllDeals
            /// </summary>
            private bool m_AllDealsOptionEnable = false;
            [XmlAttribute(AttributeName = "allDeals")]
            public bool AllDealsOptionEnable
            {
                get { return m_AllDealsOptionEnable; }
                set { m_AllDealsOptionEnable = value; }
            }

            /// <summary>
            /// Атрибут DealsOnly
            /// </summary>
            private bool m_DealsOnlyOptionEnable = false;
            [XmlAttribute(AttributeName = "DealsOnly")]
            public bool DealsOnlyOptionEnable
            {
                get { return m_DealsOnlyOptionEnable; }
                set { m_DealsOnlyOptionEnable = value; }
            }


            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public PaperItem()
            {
                // The default item starts with AllDealsOptionEnable true, because OptimizeDefault
                // has bit 1 set.
                Set("", "", OperationTypeValue.None, TypeItemOption.OptimizeDefault);
            }

            /// <summary>
            /// Конструктор с заполнением всех атрибутов
            /// </summary>
            /// <param name="PaperID">Идентификатор бумаги</param>
            /// <param name="StyleMask">Маска атрибутов бумаги</param>
            /// <param name="Operation">Операция</param>
            /// <param name="AllDealsOptionEnable">Выбрать все сделки</param>
            /// <param name="DealsOnlyOptionEnable">Только сделки</param>
            public PaperItem(string PaperID, string StyleMask, OperationTypeValue Operation, bool AllDealsOptionEnable, bool DealsOnlyOptionEnable)
            {
                Set(PaperID, StyleMask, Operation, AllDealsOptionEnable, DealsOnlyOptionEnable);
            }

            /// <summary>
            /// Конструктор с заполнением атрибутов
            /// </summary>
            /// <param name="PaperID">Идентификатор бумаги</param>
            /// <param name="StyleMask">Маска атрибутов бумаги</param>
            /// <param name="Operation">Операция</param>
            /// <param name="AllDealsOptionEnable">Выбрать все сделки</param>
            public PaperItem(string PaperID, string StyleMask, OperationTypeValue Operation, bool AllDealsOptionEnable)
                : this(PaperID, StyleMask, Operation, AllDealsOptionEnable, false)
            {
            }

            /// <summary>
            /// Конструктор с заполнением всех атрибутов
            /// </summary>
            /// <param name="PaperID">Идентификатор бумаги</param>
            /// <param name="StyleMask">Маска атрибутов бумаги</param>
            /// <param name="Operation">Операция</param>
            /// <param name="TItemOption">Опции бумаги</param>
            public PaperItem(string PaperID, string StyleMask, OperationTypeValue Operation, TypeItemOption TItemOption)
            {
                Set(PaperID, StyleMask, Operation, TItemOption);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="PaperID">Идентификатор бумаги</param>
            /// <param name="StyleMask">Маска атрибутов бумаги</param>
            /// <param name="Operation">Операция</param>
            /// <param name="AllDealsOptionEnable">Выбрать все сделки</param>
            /// <param name="DealsOnlyOptionEnable">Только сделки</param>
            public void Set(string PaperID, string StyleMask, OperationTypeValue Operation, bool AllDealsOptionEnable, bool DealsOnlyOptionEnable)
            {
                // allDeals true gives 1 and false gives 4; DealsOnly adds 2, so false with true
                // gives 6.
                TypeItemOption  TItemOption = AllDealsOptionEnable ? TypeItemOption.OptimizeDefault : TypeItemOption.OptimizeWithDeals;
                if (DealsOnlyOptionEnable) TItemOption |= TypeItemOption.DealsOnly;
                Set(PaperID, StyleMask, Operation, TItemOption);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="PaperID">Идентификатор бумаги</param>
            /// <param name="StyleMask">Маска атрибутов бумаги</param>
            /// <param name="Operation">Операция</param>
            /// <param name="TItemOption">Опции бумаги</param>
            public void Set(string PaperID, string StyleMask, OperationTypeValue Operation, TypeItemOption TItemOption)
            {
                m_PaperID       = PaperID;
                m_StyleMask     = StyleMask;
                m_OperationType = Operation;
                // Each flag follows its bit in TItemOption.
                m_AllDealsOptionEnable = (TItemOption & TypeItemOption.OptimizeDefault) != 0;
                m_DealsOnlyOptionEnable = (TItemOption & TypeItemOption.DealsOnly) != 0;
            }
        }

        /// <summary>
        /// Объект - тег INFO
        /// </summary>
        public class InfoItem
        {
            /// <summary>
            /// Атрибут Id
            /// </summary>
            private string m_TypeID;
            [XmlAttribute(AttributeName = "id")]
            public string TypeID
            {
                get { return m_TypeID; }
                set { m_TypeID = value; }
            }
            /// <summary>
            /// Атрибут Oper
            /// </summary>
            private OperationTypeValue m_OperationType;
            [XmlAttribute(AttributeName = "oper")]
            public OperationTypeValue OperationType
            {
                get { return m_OperationType; }
                set { m_OperationType = value; }
            }

            /// <summary>
            /// Атрибут Position
            /// </summary>
            private int m_LastPosition;
            [XmlAttribute(AttributeName = "position")]
            public int LastPosition
            {
                get { return m_LastPosition; }
                set { m_LastPosition = value; }
            }

            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public InfoItem()
            {
                Set("", OperationTypeValue.None, 0);
            }

            /// <summary>
            /// Конструктор с заполнением всех атрибутов
            /// </summary>
            /// <param name="TypeID">Идентификатор типа информации</param>
            /// <param name="Operation">Операция</param>
            /// <param name="LastPosition">Последняя позиция для пользователя</param>
            public InfoItem(string TypeID, OperationTypeValue Operation, int LastPosition)
            {
                Set(TypeID, Operation, LastPosition);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="TypeID">Идентификатор типа информации</param>
            /// <param name="Operation">Операция</param>
            /// <param name="LastPosition">Последняя позиция для пользователя</param>
            public void Set(string TypeID, OperationTypeValue Operation, int LastPosition)
            {
                m_TypeID            = TypeID;
                m_OperationType     = Operation;
                m_LastPosition      = LastPosition;
            }
        }

        public class MaskItem
        {
            /// <summary>
            /// Атрибут Id
            /// </summary>
            private string m_MaskID;
            [XmlAttribute(AttributeName = "id")]
            public string MaskID
            {
                get { return m_MaskID; }
                set { m_MaskID = value; }
            }
            /// <summary>
            /// Маска атрибутов
            /// </summary>
            private string m_MaskBody;
            /// <summary>
            /// No XML attribute is given, so the body is written as a child element named MaskBody.
            /// </summary>
            public string MaskBody
            {
                get { return m_MaskBody; }
                set { m_MaskBody = value; }
            }

            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public MaskItem()
            {
                Set("", "");
            }

            /// <summary>
            /// Конструктор объекта с заполнением всех полей
            /// </summary>
            /// <param name="MaskID">Идентификатор маски</param>
            /// <param name="MaskBody">Тело маски</param>
            public MaskItem(string MaskID, string MaskBody)
            {
                Set(MaskID, MaskBody);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="MaskID">Идентификатор маски</param>
            /// <param name="MaskBody">Тело маски</param>
            public void Set(string MaskID, string MaskBody)
            {
                m_MaskID    = MaskID;
                m_MaskBody  = MaskBody;
            }
        }
        /// <summary>
        /// Параметр запроса
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("Name:{Name},Value:{Value}")]
        public class OptionItem
        {
            private string m_Name;
            /// <summary>
            /// Атрибут "name"
            /// </summary>
            [XmlAttribute("name")]
            public string Name
            {
                get { return m_Name; }
                set { m_Name = value; }
            }
            private string m_Value;
            /// <summary>
            /// Параметр "value"
            /// </summary>
            [XmlAttribute("value")]
            public string Value
            {
                get { return m_Value; }
                set { m_Value = value; }
            }

            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public OptionItem()
            {
                Set("", "");
            }

            /// <summary>
            /// Конструктор с заполнением полей
            /// </summary>
            /// <param name="name">Имя оператора</param>
            /// <param name="val">Значение оператора</param>
            public OptionItem(String name, String val)
            {
                Set(name, val);
            }

            /// <summary>
            /// Заполнение объекта
            /// </summary>
            /// <param name="name">Имя оператора</param>
            /// <param name="val">Значение оператора</param>
            public void Set(String name, String val)
            {
                m_Name  = name;
                m_Value = val;
            }
        }

        private RequestInfo m_Request;
        [XmlElement("REQUEST")]
        public RequestInfo Request
        {
            get { return m_Request; }
            set { m_Request = value; }
        }

        private UserInfo m_UserObj;
        [XmlElement("USER")]
        public UserInfo UserObj
        {
            get { return m_UserObj; }
            set { m_UserObj = value; }
        }
        /// <summary>
        /// Идентификатор сессии в которой был получен данный запрос
        /// Является параметром атрибута USER
        /// </summary>
        public string SessionID
        {
            set {
                    if (null == m_UserObj) m_UserObj = new UserInfo();
                    m_UserObj.SessionID = value;
                }
        }
        private DataElement m_Data;
        [XmlElement("DATA")]
        public DataElement Data
        {
            get { return m_Data; }
            set { m_Data = value;}
        }

        /// <summary>
        /// Used by XmlSerializer; leaves Request, UserObj and Data null until they are set or read.
        /// </summary>
        public SimpleRequestObject() { }

        /// <summary>
        /// Creates empty lists only for the parts named in operation; the rest stay null and
        /// produce no XML element. For example, Paper | Info gives PAPERS and INFO but no MASKS.
        /// </summary>
        public SimpleRequestObject(TypeOperation operation)
        {
            m_Request = new RequestInfo();
            m_UserObj = new UserInfo();
            
            List<PaperItem> Papers = null;
            List<MaskItem>  Masks  = null;
            List<InfoItem>  Infoes = null;
            
            m_Data = null;
            if ((operation & TypeOperation.Paper)!=0) Papers    = new List<PaperItem>();
            if ((operation & TypeOperation.Mask) !=0) Masks     = new List<MaskItem>();
            if ((operation & TypeOperation.Info) !=0) Infoes    = new List<InfoItem>();
            m_Data = new DataElement(Papers, Masks, Infoes);
        }

    }
}
