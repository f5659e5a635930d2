// Stand-in for the data-access library's data set reader (ClassAdi.AdiDataSet): the rows and bag
// values of one record's data for a well, run and description, read from the server file.
using System.Collections.Generic;

namespace Quabetro.INSITE.ClassAdi
{
    public class AdiDataSet
    {
        private AdiDB m_Adi;
        private string m_Description;
        private List<string> m_Variables = new List<string>();
        private List<Dictionary<string, string>> m_Rows;
        private Dictionary<string, string> m_Bag;
        private int m_Position;

        public AdiDataSet(AdiDB adi, string record, string description, AdiRecord.OpenMode mode, bool lockRecord, bool realTime, bool bagData)
        {
            m_Adi = adi;
            Name = record;
            m_Description = description;
        }

        public string Well { get; set; }

        /// <summary>
        /// The run as alias or number text; unset reads every run of the well.
        /// </summary>
        public string Run { get; set; }

        /// <summary>
        /// The record read.
        /// </summary>
        public string Name { get; set; }

        public bool RealTimeMode { get; set; }

        public bool BagDataMode { get; set; }

        internal ServerData.RecordDef Record
        {
            get { return m_Adi.Data == null ? null : m_Adi.Data.FindRecord(Name); }
        }

        internal List<string> VariableNames
        {
            get { return m_Variables; }
        }

        internal List<Dictionary<string, string>> Rows
        {
            get { return m_Rows; }
        }

        public void AddVariables(AdiVarInfo[] variables)
        {
            foreach (AdiVarInfo variable in variables)
            {
                m_Variables.Add(variable.VarName);
            }
        }

        public void SetVariables(AdiVarInfo[] variables)
        {
            m_Variables.Clear();
            AddVariables(variables);
        }

        /// <summary>
        /// Reads the matching data; false when the record is unknown or has no such data.
        /// </summary>
        public bool Open()
        {
            ServerData.RecordDef record = Record;
            if (record == null)
                return false;
            if (m_Variables.Count == 0)
            {
                foreach (ServerData.VariableDef variable in record.Variables)
                {
                    m_Variables.Add(variable.Name);
                }
            }
            List<ServerData.DataSetDef> sets = m_Adi.Data.Match(Well, Run, Name, m_Description);
            if (sets.Count == 0)
                return false;
            m_Rows = new List<Dictionary<string, string>>();
            foreach (ServerData.DataSetDef set in sets)
            {
                m_Rows.AddRange(set.Rows);
            }
            m_Bag = sets[0].Bag;
            m_Position = -1;
            return true;
        }

        public void Close()
        {
            m_Rows = null;
            m_Bag = null;
        }

        public void Dispose()
        {
            Close();
        }

        public int GetVariableIndex(string name)
        {
            return m_Variables.IndexOf(name);
        }

        public void SeekToBeginning()
        {
            m_Position = -1;
        }

        public void SeekToEnd()
        {
            m_Position = m_Rows == null ? 0 : m_Rows.Count;
        }

        public bool Read()
        {
            if (m_Rows == null || m_Position + 1 >= m_Rows.Count)
                return false;
            m_Position++;
            return true;
        }

        public bool ReadPrevious()
        {
            if (m_Rows == null || m_Position - 1 < 0)
                return false;
            m_Position--;
            return true;
        }

        /// <summary>
        /// The current row's value of a variable; the value is left as it is when the row has none.
        /// </summary>
        public bool GetTextValue(ref string value, int varIndex, int element)
        {
            string text;
            if (m_Rows == null || m_Position < 0 || m_Position >= m_Rows.Count || varIndex < 0 || varIndex >= m_Variables.Count)
                return false;
            if (!m_Rows[m_Position].TryGetValue(m_Variables[varIndex], out text))
                return false;
            value = text;
            return true;
        }

        /// <summary>
        /// A bag value of the data set, converted to the type asked for.
        /// </summary>
        public bool ReadBagData(ref object value, string name, AdiVariable.VariableType type, object unit)
        {
            string text;
            if (m_Bag == null || !m_Bag.TryGetValue(name, out text))
                return false;
            value = AdiDataSetCache.Convert(text, type);
            return true;
        }
    }
}
