// Stand-in for the data-access library's vector types (ClassAdi.VectorVariableAttributes,
// BitField, VectorData): a vector's element type and X range, and its validity bits.
using System.Collections;

namespace Quabetro.INSITE.ClassAdi
{
    public class VectorVariableAttributes
    {
        public enum VectorDataType
        {
            LONG_TYPE,
            BYTE_TYPE,
            SHORT_TYPE,
            USHORT_TYPE,
            INT_TYPE,
            UINT_TYPE,
            FLOAT_TYPE,
            DOUBLE_TYPE
        }

        public VectorDataType YAxisDataType { get; set; }

        public double XAxisStart { get; set; }

        public double XAxisEnd { get; set; }
    }

    public class BitField
    {
        private BitArray m_Bits;

        public BitField(int count)
        {
            m_Bits = new BitArray(count);
        }

        public bool this[int index]
        {
            get { return m_Bits[index]; }
            set { m_Bits[index] = value; }
        }
    }

    public class VectorData
    {
        public int NumberOfElements { get; set; }

        public BitField BitFields { get; set; }

        public VectorVariableAttributes Attributes { get; set; }
    }
}
