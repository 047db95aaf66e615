using System;
using Selriro.Common.Interfaces.Config;

namespace Selriro.Common.ClassesDefinition.Config {

    /// <summary>
    /// Base class for configuring applications banks.
    /// </summary>
    /// <typeparam name="T">class implementing the interface ISelriroConfigData</typeparam>
    public abstract class CommonConfigurator<T> :ISelriroConfig where T : ISelriroConfigData {

        /// <summary>
        /// Stays default(T) until Init succeeds.
        /// </summary>
        protected T m_ConfigureData = default(T);

        public T ConfigData {
            get {
                return m_ConfigureData;
            }
        }
		/// <summary>
		/// Checks the data records contained in the ConfigureData class and sets it 
        /// to the local data member.
		/// </summary>
		/// <param name="DataObjectDefinition">The class with the properties loaded</param>
        public void Init(ISelriroConfigData DataObjectDefinition) {
            if (DataObjectDefinition != null) {
                // IsDataValid runs before the cast, so its exceptions come first; the cast throws
                // InvalidCastException when the object is not a T.
                DataObjectDefinition.IsDataValid();
                m_ConfigureData = (T)DataObjectDefinition;
            } else {
                throw new NullReferenceException("CommonConfigurator::Init DataObjectDefinition is null.");
            }
        }
    }
}
