// Stand-in for the data-access library's record definition (ClassAdi.AdiRecord), read from the
// server file.
using System;

namespace Quabetro.INSITE.ClassAdi
{
    public class AdiRecord : AdiBaseRecord
    {
        public enum OpenMode
        {
            READ_ONLY
        }

        private ServerData.RecordDef m_Record;

        /// <summary>
        /// Opens the definition of the named record; throws when the server has no such record.
        /// </summary>
        public AdiRecord(AdiDB adi, string name, OpenMode mode, bool lockRecord, bool realTime, bool bagData)
        {
            m_Record = adi.Data == null ? null : adi.Data.FindRecord(name);
            if (m_Record == null)
            {
                throw new ArgumentException("Unknown record: " + name);
            }
        }

        public bool WellFlag
        {
            get { return m_Record.WellFlag; }
        }

        public bool RunFlag
        {
            get { return m_Record.RunFlag; }
        }

        public bool DescriptionFlag
        {
            get { return m_Record.DescriptionFlag; }
        }

        public RecordIndexTypes IndexTypes
        {
            get { return m_Record.IndexTypes; }
        }

        public void Dispose()
        {
            m_Record = null;
        }
    }
}
