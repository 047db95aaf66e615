/*
 * Carries a stock request: an Add or Remove action, a stock id and a rate. It can be rebuilt from
 * an XML string through the shared serializer.
 */
using System;
using Selriro.Common.ClassesDefinition;

namespace Selriro.Common.ClassesDefinition
{
    [Serializable]
    public class AddStockRecordContract
    {
        public enum Action
        { 
            UnDef           = 0,
            Add             = 1,
            Remove          = 2,
        }

        private Action m_ActionType;
        public Action ActionType
        {
            get { return m_ActionType; }
            set { m_ActionType = value; }
        }

        private int m_StockId;
        public int StockId
        {
            get { return m_StockId; }
            set { m_StockId = value; }
        }

        private double m_Rate;
        public double Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }

        /// <summary>
        /// Creates an unset request with action UnDef and stock id -1, and takes the rate of 100.0
        /// from the two-argument constructor.
        /// </summary>
        public AddStockRecordContract() :
            this(Action.UnDef, -1)
        { }

        public AddStockRecordContract(Action actionType, int id) :
            this(actionType, id, 100.0)
        { }

        public AddStockRecordContract(Action actionType, int id, double rate)
        {
            m_ActionType = actionType;
            m_StockId = id;
            m_Rate = rate;
        }

        /// <summary>
        /// Hands the text to Serializer&lt;AddStockRecordContract&gt;.ReadFromString in XML mode
        /// and returns what that call yields.
        /// </summary>
        public static AddStockRecordContract GetObject(string xmlObj)
        {
            return Serializer<AddStockRecordContract>.ReadFromString(xmlObj, SerializationType.XML);
        }
    }
}
