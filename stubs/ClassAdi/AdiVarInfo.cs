// Stand-in for the data-access library's variable request (ClassAdi.AdiVarInfo): a variable name,
// unit and type to read from a data set.
namespace Quabetro.INSITE.ClassAdi
{
    public class AdiVarInfo
    {
        private string m_Name;
        private AdiVariable.VariableType m_Type;

        public AdiVarInfo(string name, string unit, AdiVariable.VariableType type)
        {
            m_Name = name;
            m_Type = type;
        }

        public string VarName
        {
            get { return m_Name; }
        }

        public AdiVariable.VariableType VarType
        {
            get { return m_Type; }
        }
    }
}
