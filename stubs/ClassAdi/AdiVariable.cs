// Stand-in for the data-access library's variable definition (ClassAdi.AdiVariable): its type and
// display format, as the server file gives them.
namespace Quabetro.INSITE.ClassAdi
{
    public class AdiVariable
    {
        /// <summary>
        /// Numeric types come before STRING_VARIABLE.
        /// </summary>
        public enum VariableType
        {
            INTEGER_VARIABLE,
            LONGINT_VARIABLE,
            FLOAT_VARIABLE,
            DOUBLE_VARIABLE,
            STRING_VARIABLE
        }

        private string m_Format = string.Empty;

        internal AdiVariable(string format)
        {
            m_Format = format;
        }

        public bool IsDateFormat
        {
            get { return m_Format == "date"; }
        }

        public bool IsOptionList
        {
            get { return m_Format == "optionlist"; }
        }

        public bool IsWaveFormFormat
        {
            get { return m_Format == "waveform"; }
        }
    }
}
