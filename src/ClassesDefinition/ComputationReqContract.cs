/*
 * XML request envelope with root ReqContract. Data holds the payload as a string, and InnerType
 * says whether it is a CommonDirective or an AddRemovePapper request.
 */
using System;
using System.Xml.Serialization;

using Selriro.Common;
using Selriro.Common.ClassesDefinition;

namespace Selriro.Common.ClassesDefinition
{
    [Serializable]
    [XmlRoot(ElementName = "ReqContract")]
    public class ComputationReqContract
    {
        /// <summary>
        /// Equals the XmlRoot element name above, so the two must change together.
        /// </summary>
        public const string RootElementName = "ReqContract";

        public enum SupportedTypes
        {
            CommonDirective,
            AddRemovePapper,
        }

        private string m_Data;
        public string Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        private SupportedTypes m_InnerType;
        public SupportedTypes InnerType
        {
            get { return m_InnerType; }
            set { m_InnerType = value; }
        }

        public ComputationReqContract()
        { 
        }
    }
}
