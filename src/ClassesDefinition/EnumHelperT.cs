/*
 * Builds lookup tables, once per enum type T, between member names, integer values and display
 * descriptions, and answers static queries from them. The static constructor fills the tables
 * before any member is used. It reads each member's Description attribute and falls back to the
 * member's name. Lookups of unknown names or values return -1 or an empty string instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Linq.Expressions;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// usage: use integer as storage- EnumType e=(EnumType)0;
    /// EnumHelperT<EnumType> obj= new EnumHelperT<EnumType>();
    /// obj.GetID(e.ToString());
    /// </summary>
    public class EnumHelperT<T>
    {
        /// <summary>
        /// Maps each name to its integer value; every name, aliases included, has its own entry.
        /// </summary>
        private static Dictionary<string, int> m_ValueMap = null;
        /// <summary>
        /// Maps each enum value to its description. Members sharing one value share one key, so
        /// only one description survives per value.
        /// </summary>
        private static Dictionary<Enum, string> m_ValueMapDesc = null;
        private static int m_Count = 0;
        private static int m_MaxValue = 0;

        public static int MaxValue
        {
            get { return m_MaxValue; }
        }

        public static int Count
        {
            get { return m_Count; }
        }

        static EnumHelperT()
        {
            m_ValueMap = new Dictionary<string, int>(20);
            m_ValueMapDesc = new Dictionary<Enum, string>(20);

            bool IsFirstIteration = true;
            Array arry = Enum.GetValues(typeof(T));
            // Names come in the same order as the values, aliases included
            string[] names = Enum.GetNames(typeof(T));
            // Values and names are walked by the same index. Example: for { A = 2, B = 5, C = 1 }
            // the loop ends with MaxValue 5 and Count 3.
            for (int i = 0, j = arry.Length; i < j; i++)
            {
                Enum myCode = (Enum)arry.GetValue(i);
                int myValue = (int)arry.GetValue(i);
                m_ValueMap[names[i]] = myValue;
                if (!IsFirstIteration)
                {
                    if (m_MaxValue < myValue)
                        m_MaxValue = myValue;
                }
                else
                {
                    m_MaxValue = myValue;
                    IsFirstIteration = false;
                }
                m_ValueMapDesc[myCode] = GetEnumDescription(myCode);
            }
            // Count counts members, not distinct values, so each alias adds one.
            m_Count = arry.Length;
        }

        public static bool IsExists(string code)
        {
            bool result = false;
            if (m_ValueMap.ContainsKey(code))
                result = true;
            return result;
        }

        /// <summary>
        /// Name lookup is exact and case-sensitive; an unknown name gives -1.
        /// </summary>
        public static int GetID(string code)
        {
            int result = -1;
            if (m_ValueMap.ContainsKey(code))
                result = m_ValueMap[code];
            return result;
        }

        public static string GetDescription(Enum code)
        {
            string result = "";
            if (m_ValueMapDesc.ContainsKey(code))
                result = m_ValueMapDesc[code];
            return result;
        }

        static private string GetEnumDescription(Enum value)
        {
            // The field is found by the text of ToString, so a value shared by aliases gets the
            // attribute of whichever name ToString returns.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        /// <summary>
        /// Builds a new list of distinct member values on each call, so callers may change it
        /// without touching the table.
        /// </summary>
        public static List<Enum> Enums
        {
            get
            {
                List<Enum> result = new List<Enum>(m_ValueMap.Count);
                try
                {
                    result.AddRange(m_ValueMapDesc.Keys);
                }
                catch
                {
                }
                return result;
            }
        }

        /// <summary>
        /// Unlike Enums, this holds one entry per name, so an aliased value appears more than once.
        /// </summary>
        public static List<int> Values
        {
            get
            {
                List<int> result = new List<int>(m_ValueMap.Count);
                try
                {
                    result.AddRange(m_ValueMap.Values);
                }
                catch
                {
                }
                return result;
            }
        }

        /// <summary>
        /// Searches linearly for an exact description text. The first match is turned back into an
        /// id through its name, and no match gives -1.
        /// </summary>
        public static int GetDescID(string Desc)
        {
            int result = -1;
            foreach (KeyValuePair<Enum, string> kvp in m_ValueMapDesc)
            {
                if (kvp.Value == Desc)
                {
                    result = GetID(kvp.Key.ToString());
                    break;
                }
            }
            return result;
        }

        public static List<string> Descriptions
        {
            get
            {
                List<string> result = new List<string>(m_ValueMapDesc.Count);
                try
                {
                    result.AddRange(m_ValueMapDesc.Values);
                }
                catch
                {
                }
                return result;
            }
        }
    }
}
