using System.Collections.Generic;



namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    ///  class representing an enumeration of 
    ///  constany key-value pairs
    ///  example of usage :
    ///  class CConstDictionary : ConstDictionary<string, int>
    ///     {
    ///       protected override void Create()
    ///        {
    ///         m_Dictionary[“name”] = 0x12;
    ///        }
    ///     } 
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TVal"></typeparam>
    public abstract class ConstDictionaryT<TKey, TVal>
    {
        /// <summary>
        /// Filled once by Create during construction; treat as read-only afterwards.
        /// </summary>
        protected Dictionary<TKey, TVal> m_Dictionary;
        protected abstract void Create();

        public ConstDictionaryT()
        {
            m_Dictionary = new Dictionary<TKey, TVal>();
            // Calls a virtual method from the base constructor, so the override runs before the
            // derived class's own field initializers.
            Create();
        }

        /// <summary>
        /// A missing key returns default(TVal), for example null for strings or 0 for ints, rather
        /// than throwing.
        /// </summary>
        public TVal GetValue(TKey key)
        {
            TVal Result;
            Result = default(TVal);
            if (m_Dictionary.ContainsKey(key))
            {
                Result = m_Dictionary[key];
            }
            return Result;
        }
    }

    /// <summary>
    /// definition of the enumeration of constant pairs 
    /// </summary>
    public class ConstDictionary : ConstDictionaryT<int, string>
    {
        protected override void Create()
        {
            m_Dictionary[0] = "000";
            m_Dictionary[1] = "111";
            m_Dictionary[2] = "222";
        }
    }      
}
