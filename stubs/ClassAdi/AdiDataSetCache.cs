// Stand-in for the data-access library's in-memory data set (ClassAdi.AdiDataSetCache): every row
// of an opened data set, with its variables' definitions from the server file.
using System.Collections.Generic;
using System.Globalization;

namespace Quabetro.INSITE.ClassAdi
{
    public class AdiDataSetCache
    {
        private List<ServerData.VariableDef> m_Variables = new List<ServerData.VariableDef>();
        private List<Dictionary<string, string>> m_Rows;

        /// <summary>
        /// Reads the whole of an opened data set.
        /// </summary>
        public AdiDataSetCache(AdiDataSet dataSet)
        {
            ServerData.RecordDef record = dataSet.Record;
            foreach (string name in dataSet.VariableNames)
            {
                m_Variables.Add(record.Variables.Find(delegate(ServerData.VariableDef v) { return v.Name == name; }));
            }
            m_Rows = new List<Dictionary<string, string>>(dataSet.Rows);
        }

        public int GetNumberOfRecords()
        {
            return m_Rows.Count;
        }

        public int GetVariableIndex(string name)
        {
            return m_Variables.FindIndex(delegate(ServerData.VariableDef v) { return v.Name == name; });
        }

        public AdiVariable GetVariable(int index)
        {
            return new AdiVariable(m_Variables[index].Format);
        }

        /// <summary>
        /// The element count of an array variable; 0 for a single value.
        /// </summary>
        public int GetVarNumberOfElements(int index)
        {
            return m_Variables[index].Elements;
        }

        /// <summary>
        /// A row's value of a variable in its type; null when the row has none.
        /// </summary>
        public void GetVariantValue(ref object value, int varIndex, int recordIndex)
        {
            string text;
            ServerData.VariableDef variable = m_Variables[varIndex];
            value = m_Rows[recordIndex].TryGetValue(variable.Name, out text) ? Convert(text, variable.Type) : null;
        }

        internal static object Convert(string text, AdiVariable.VariableType type)
        {
            switch (type)
            {
                case AdiVariable.VariableType.INTEGER_VARIABLE:
                case AdiVariable.VariableType.LONGINT_VARIABLE:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case AdiVariable.VariableType.FLOAT_VARIABLE:
                case AdiVariable.VariableType.DOUBLE_VARIABLE:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }
}
