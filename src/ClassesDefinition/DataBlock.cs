/*
 * Pairs a position in a source with a block of bytes as an IDataInput value. The constructor
 * stores the array itself, not a copy.
 */
using Selriro.Common.InputInterfaces;

namespace Selriro.Common.ClassesDefinition
{
    public struct DataBlock : IDataInput
    {   
        public int m_SourcePosition;
        public byte[] m_Data;
        public DataBlock(int SourcePosition, byte[] Data)
        {
            m_SourcePosition = SourcePosition;
            m_Data = Data;
        }
    };
}
