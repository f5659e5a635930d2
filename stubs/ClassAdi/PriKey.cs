// Stand-in for the data-access library's primary key (ClassAdi.PriKey). The real library is not
// available; this keeps the key parts and their status bits as the library's callers read them.
using System.Collections.Generic;

namespace Quabetro.INSITE.ClassAdi
{
    /// <summary>
    /// A data set key: well, run, record, description, sub-record, variables and activity.
    /// </summary>
    public class PriKey
    {
        /// <summary>
        /// Key parts. The old and new key models and the registry's display order name the same
        /// part under several names, so those names share one bit.
        /// </summary>
        public enum PrimaryKeyParts
        {
            PartServer = 0x01, Company = 0x01, field = 0x01,
            PartWell = 0x02, Well = 0x02, WELL = 0x02, Job = 0x02, job = 0x02,
            PartRun = 0x04, Run = 0x04, RUN = 0x04, Stage = 0x04,
            PartRecord = 0x08, Record = 0x08, RECORD = 0x08, Zone = 0x08, RigSonSur = 0x08,
            PartDescription = 0x10, Description = 0x10, DESCRIPTION = 0x10, description = 0x10,
            PartSubRecord = 0x20, SUBRECORD = 0x20,
            PartVariable = 0x40, VARIABLE = 0x40, presentation = 0x40,
            PartActivity = 0x80, ACTIVITY = 0x80, pass = 0x80
        }

        /// <summary>
        /// Status bits of a key, under the names the selectors and dialogs use.
        /// </summary>
        public enum KeyStatus
        {
            WELL = 0x02, STATUS_JOB = 0x02,
            RUN = 0x04, STATUS_RUN = 0x04,
            RECORD = 0x08, STATUS_RIGID_SONDE_SURROGATE = 0x08,
            STATUS_WELL_RUN_RECORD = 0x0E,
            DESCRIPTION = 0x10, STATUS_DESCRIPTION = 0x10,
            SUBRECORD = 0x20,
            VARIABLE = 0x40, STATUS_PRESENTATION_NAME = 0x40,
            STATUS_PASS = 0x80,
            STATUS_REPEAT_COUNTER = 0x100
        }

        /// <summary>
        /// Status bits under the part names of the tree.
        /// </summary>
        public enum StatusCodes
        {
            PartWell = 0x02,
            PartRun = 0x04,
            PartRecord = 0x08,
            PartDescription = 0x10,
            PartSubRecord = 0x20,
            PartVariable = 0x40
        }

        /// <summary>
        /// The status value. It reads as an int, a PrimaryKeyParts or a KeyStatus, as callers
        /// compare it with each of them.
        /// </summary>
        public struct StatusFlags
        {
            private readonly int m_Bits;

            internal StatusFlags(int bits)
            {
                m_Bits = bits;
            }

            public static implicit operator int(StatusFlags status)
            {
                return status.m_Bits;
            }

            public static implicit operator PrimaryKeyParts(StatusFlags status)
            {
                return (PrimaryKeyParts)status.m_Bits;
            }

            public static implicit operator KeyStatus(StatusFlags status)
            {
                return (KeyStatus)status.m_Bits;
            }
        }

        private string m_Well;
        private int m_Run;
        private bool m_bRunSet;
        private string m_Record;
        private string m_Description;
        private string m_SubRecord;
        private string m_Activity;
        private List<string> m_Variables = new List<string>();

        public PriKey()
        {
        }

        public string Well
        {
            get { return m_Well; }
            set { m_Well = value; }
        }

        public int Run
        {
            get { return m_Run; }
            set
            {
                m_Run = value;
                m_bRunSet = true;
            }
        }

        public string Record
        {
            get { return m_Record; }
            set { m_Record = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string SubRecord
        {
            get { return m_SubRecord; }
            set { m_SubRecord = value; }
        }

        public string Activity
        {
            get { return m_Activity; }
            set { m_Activity = value; }
        }

        public List<string> Variables
        {
            get { return m_Variables; }
        }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// One bit for each part that is set: a string part that is not empty, a run other than 0.
        /// </summary>
        public StatusFlags Status
        {
            get
            {
                int bits = 0;
                if (!string.IsNullOrEmpty(m_Well)) bits |= (int)PrimaryKeyParts.PartWell;
                if (m_bRunSet && m_Run != 0) bits |= (int)PrimaryKeyParts.PartRun;
                if (!string.IsNullOrEmpty(m_Record)) bits |= (int)PrimaryKeyParts.PartRecord;
                if (!string.IsNullOrEmpty(m_Description)) bits |= (int)PrimaryKeyParts.PartDescription;
                if (!string.IsNullOrEmpty(m_SubRecord)) bits |= (int)PrimaryKeyParts.PartSubRecord;
                if (m_Variables.Count > 0) bits |= (int)PrimaryKeyParts.PartVariable;
                if (!string.IsNullOrEmpty(m_Activity)) bits |= (int)PrimaryKeyParts.PartActivity;
                return new StatusFlags(bits);
            }
        }

        /// <summary>
        /// Clears every part.
        /// </summary>
        public void Initialize()
        {
            m_Well = null;
            m_Run = 0;
            m_bRunSet = false;
            m_Record = null;
            m_Description = null;
            m_SubRecord = null;
            m_Activity = null;
            m_Variables.Clear();
        }

        // A key carries no server, so the descriptor kinds follow from the record's name.
        public bool IsRunDescriptor
        {
            get { return RecordStartsWith("Desc Run"); }
        }

        public bool IsRecordDescriptor
        {
            get { return RecordStartsWith("Desc Record"); }
        }

        public bool IsSurveyDescriptor
        {
            get { return RecordStartsWith("Desc Survey"); }
        }

        public bool IsVarDescriptor
        {
            get { return RecordStartsWith("Desc Var"); }
        }

        public bool IsDescriptor
        {
            get { return IsRunDescriptor || IsRecordDescriptor || IsSurveyDescriptor || IsVarDescriptor; }
        }

        private bool RecordStartsWith(string prefix)
        {
            return m_Record != null && m_Record.StartsWith(prefix, System.StringComparison.Ordinal);
        }
    }
}
