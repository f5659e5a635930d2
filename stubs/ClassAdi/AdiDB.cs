// Stand-in for the data-access library's connection to a data server (ClassAdi.AdiDB). The real
// library and its server are not available: here each server is a plain XML file <server>.xml in
// the folder that the ADI_SERVER_DIR environment variable names (the current folder without it),
// and the local server is named by ADI_LOCAL_SERVER (this machine's name without it). Every answer
// is computed from that file. While connected, the file is watched: a change of its current well,
// run or pass is passed to the event handler, and the file going away is the server going down.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Quabetro.INSITE.ClassAdi
{
    public class AdiDB
    {
        private const int WatchInterval = 200;

        private readonly bool m_bWatch;
        private string m_Server;
        private string m_Path;
        private ServerData m_Data;
        private DateTime m_FileTime;
        private bool m_bConnected;
        private bool m_bReconnecting;
        private SynchronizationContext m_Context;
        private System.Threading.Timer m_Timer;
        private readonly object m_Lock = new object();

        /// <summary>
        /// A connection; when watch is true, Initialize starts watching the server file.
        /// </summary>
        public AdiDB(int connectionId, bool watch)
        {
            m_bWatch = watch;
            m_Server = Environment.GetEnvironmentVariable("ADI_LOCAL_SERVER");
            if (string.IsNullOrEmpty(m_Server))
                m_Server = Environment.MachineName;
        }

        public string Server
        {
            get { return m_Server; }
        }

        public bool SilentMode { get; set; }

        public AdiEventHandler EventHandler { get; set; }

        internal ServerData Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// Connects to the named server: loads its file. False when there is none.
        /// </summary>
        public bool Initialize(string serverName, bool exclusive)
        {
            Disconnect();
            m_Server = serverName;
            string folder = Environment.GetEnvironmentVariable("ADI_SERVER_DIR");
            m_Path = Path.Combine(string.IsNullOrEmpty(folder) ? "." : folder, serverName + ".xml");
            m_Data = ServerData.Load(m_Path);
            if (m_Data == null)
            {
                if (!SilentMode)
                    MessageBox.Show("Could not connect to data server " + serverName);
                return false;
            }
            m_FileTime = File.GetLastWriteTimeUtc(m_Path);
            m_bConnected = true;
            m_Context = SynchronizationContext.Current;
            if (m_bWatch)
                m_Timer = new System.Threading.Timer(Watch, null, WatchInterval, WatchInterval);
            return true;
        }

        public bool IsConnected()
        {
            return m_bConnected;
        }

        public bool CheckCommStatus()
        {
            return m_bConnected;
        }

        public void Disconnect()
        {
            if (m_Timer != null)
            {
                m_Timer.Dispose();
                m_Timer = null;
            }
            m_bConnected = false;
            m_bReconnecting = false;
        }

        public void Dispose()
        {
            Disconnect();
            m_Data = null;
        }

        /// <summary>
        /// A file server holds no real-time records open.
        /// </summary>
        public void CloseRtRecords()
        {
        }

        /// <summary>
        /// Waits for the server file to come back; the handler's ServerReconnectEvent follows.
        /// </summary>
        public void StartReconnection(bool silent)
        {
            m_bReconnecting = true;
        }

        private void Watch(object state)
        {
            if (!Monitor.TryEnter(m_Lock))
                return;
            try
            {
                bool exists = File.Exists(m_Path);
                if (m_bConnected && !exists)
                {
                    m_bConnected = false;
                    Notify(delegate(AdiEventHandler h) { h.RaiseServerDown(); });
                }
                else if (!m_bConnected && m_bReconnecting && exists)
                {
                    ServerData data = ServerData.Load(m_Path);
                    if (data != null)
                    {
                        m_Data = data;
                        m_FileTime = File.GetLastWriteTimeUtc(m_Path);
                        m_bReconnecting = false;
                        m_bConnected = true;
                        Notify(delegate(AdiEventHandler h) { h.RaiseServerReconnect(); });
                    }
                }
                else if (m_bConnected && File.GetLastWriteTimeUtc(m_Path) != m_FileTime)
                {
                    ServerData data = ServerData.Load(m_Path);
                    if (data == null)
                        return;
                    ServerData old = m_Data;
                    m_Data = data;
                    m_FileTime = File.GetLastWriteTimeUtc(m_Path);
                    if (old.CurrentWell != data.CurrentWell)
                        Notify(delegate(AdiEventHandler h) { h.OnWellIdChanged(); });
                    if (old.CurrentRun != data.CurrentRun)
                        Notify(delegate(AdiEventHandler h) { h.OnRunChanged(); });
                    if (old.CurrentPass != data.CurrentPass)
                        Notify(delegate(AdiEventHandler h) { h.OnCurrentPassChanged(); });
                }
            }
            finally
            {
                Monitor.Exit(m_Lock);
            }
        }

        /// <summary>
        /// Calls the handler on the synchronization context that was current at Initialize.
        /// </summary>
        private void Notify(Action<AdiEventHandler> call)
        {
            AdiEventHandler handler = EventHandler;
            if (handler == null)
                return;
            if (m_Context != null)
                m_Context.Post(delegate { call(handler); }, null);
            else
                call(handler);
        }

        public string CurrentWell
        {
            get { return m_Data == null ? null : m_Data.CurrentWell; }
        }

        /// <summary>
        /// The current run's number, as text.
        /// </summary>
        public string CurrentRun
        {
            get { return m_Data == null ? null : m_Data.CurrentRun; }
        }

        /// <summary>
        /// The current pass (description), or null when there is none.
        /// </summary>
        public string GetCurrentPass()
        {
            return m_Data == null ? null : m_Data.CurrentPass;
        }

        public string ConvertToRunAlias(int runNumber)
        {
            return m_Data == null ? runNumber.ToString() : m_Data.RunAlias(runNumber);
        }

        /// <summary>
        /// The number of a run given by its alias or its number's text; 0 when it is neither.
        /// </summary>
        public int ConvertToRunNumber(string run)
        {
            if (m_Data != null)
            {
                foreach (KeyValuePair<int, string> alias in m_Data.RunAliases)
                {
                    if (alias.Value == run)
                        return alias.Key;
                }
            }
            int number;
            return int.TryParse(run, out number) ? number : 0;
        }

        public static void DisposePrimaryKeys(List<AdiBasePrimaryKey> keys)
        {
            foreach (AdiBasePrimaryKey key in keys)
            {
                key.Dispose();
            }
        }

        private List<ServerData.DataSetDef> Match(AdiBasePrimaryKey key)
        {
            if (m_Data == null)
                return new List<ServerData.DataSetDef>();
            if (key == null)
                return m_Data.Match(null, null, null, null);
            return m_Data.Match(key.Well, key.Run, key.RecordName, key.Description);
        }

        private List<ServerData.DataSetDef> Match(AdiBasePrimaryKey key, AdiBaseRecord.RecordIndexTypes index)
        {
            return Match(key).FindAll(delegate(ServerData.DataSetDef set) { return HasIndex(m_Data.IndexOf(set), index); });
        }

        /// <summary>
        /// Whether a record's index types meet the ones asked for; asking for none narrows nothing.
        /// </summary>
        private static bool HasIndex(AdiBaseRecord.RecordIndexTypes types, AdiBaseRecord.RecordIndexTypes index)
        {
            return index == 0 || (types & index) != 0;
        }

        private static void AddOnce(List<string> list, string value)
        {
            if (!list.Contains(value))
                list.Add(value);
        }

        private static List<string> Wells(List<ServerData.DataSetDef> sets)
        {
            List<string> wells = new List<string>();
            foreach (ServerData.DataSetDef set in sets)
            {
                AddOnce(wells, set.Well);
            }
            return wells;
        }

        private static List<string> RecordNames(List<ServerData.DataSetDef> sets)
        {
            List<string> records = new List<string>();
            foreach (ServerData.DataSetDef set in sets)
            {
                AddOnce(records, set.Record);
            }
            return records;
        }

        private List<AdiBasePrimaryKey> Keys(List<ServerData.DataSetDef> sets)
        {
            List<AdiBasePrimaryKey> keys = new List<AdiBasePrimaryKey>();
            foreach (ServerData.DataSetDef set in sets)
            {
                AdiBasePrimaryKey key = new AdiBasePrimaryKey();
                key.Well = set.Well;
                key.Run = m_Data.RunAlias(set.Run);
                key.RecordName = set.Record;
                key.Description = set.Description;
                keys.Add(key);
            }
            return keys;
        }

        public List<string> QueryWellList()
        {
            return Wells(Match(null));
        }

        public List<string> QueryWellList(AdiBasePrimaryKey key)
        {
            return Wells(Match(key));
        }

        public List<string> QueryWellList(AdiBasePrimaryKey key, AdiBaseRecord.RecordIndexTypes index)
        {
            return Wells(Match(key, index));
        }

        /// <summary>
        /// One key for each data set that matches the key's non-empty parts.
        /// </summary>
        public List<AdiBasePrimaryKey> QueryPKMatches(AdiBasePrimaryKey key)
        {
            return Keys(Match(key));
        }

        public List<AdiBasePrimaryKey> QueryPKMatches(AdiBasePrimaryKey key, AdiBaseRecord.RecordIndexTypes index)
        {
            return Keys(Match(key, index));
        }

        /// <summary>
        /// Every record the server defines.
        /// </summary>
        public List<string> QueryRecordList()
        {
            List<string> records = new List<string>();
            if (m_Data != null)
            {
                foreach (ServerData.RecordDef record in m_Data.Records)
                {
                    records.Add(record.Name);
                }
            }
            return records;
        }

        /// <summary>
        /// The records that hold data for the well, run and description.
        /// </summary>
        public List<string> QueryRecordList(string well, string run, string description)
        {
            AdiBasePrimaryKey key = new AdiBasePrimaryKey();
            key.Well = well;
            key.Run = run;
            key.Description = description;
            return RecordNames(Match(key));
        }

        /// <summary>
        /// The records of the index types asked for that hold data for the well, run and description.
        /// </summary>
        public List<string> QueryRecordList(string well, string run, string description, AdiBaseRecord.RecordIndexTypes index)
        {
            return QueryRecordList(well, run, description).FindAll(delegate(string name) { return HasIndex(m_Data.FindRecord(name).IndexTypes, index); });
        }

        public List<string> QueryRecordListByIndexType(AdiBaseRecord.RecordIndexTypes index)
        {
            List<string> records = new List<string>();
            if (m_Data != null)
            {
                foreach (ServerData.RecordDef record in m_Data.Records)
                {
                    if (HasIndex(record.IndexTypes, index))
                        records.Add(record.Name);
                }
            }
            return records;
        }

        public List<string> QueryRecordVariableNames(string record)
        {
            List<string> names = new List<string>();
            ServerData.RecordDef def = m_Data == null ? null : m_Data.FindRecord(record);
            if (def != null)
            {
                foreach (ServerData.VariableDef variable in def.Variables)
                {
                    names.Add(variable.Name);
                }
            }
            return names;
        }

        /// <summary>
        /// The runs that hold data for the well, as aliases or as numbers' text.
        /// </summary>
        public List<string> QueryRunList(string well, bool aliases)
        {
            List<string> runs = new List<string>();
            if (m_Data != null)
            {
                foreach (ServerData.DataSetDef set in m_Data.Match(well, null, null, null))
                {
                    AddOnce(runs, aliases ? m_Data.RunAlias(set.Run) : set.Run.ToString());
                }
            }
            return runs;
        }

        public List<string> QueryRecDesc(AdiBasePrimaryKey key)
        {
            List<string> descriptions = new List<string>();
            foreach (ServerData.DataSetDef set in Match(key))
            {
                AddOnce(descriptions, set.Description);
            }
            return descriptions;
        }

        /// <summary>
        /// The entries of an option list; null when the server has no such list.
        /// </summary>
        public List<string> QueryOptionListNames(string name)
        {
            List<string> options;
            if (m_Data == null || !m_Data.OptionLists.TryGetValue(name, out options))
                return null;
            return new List<string>(options);
        }

        public bool QueryOptionListNames(string name, StringCollection options)
        {
            List<string> list = QueryOptionListNames(name);
            if (list == null)
                return false;
            options.Clear();
            options.AddRange(list.ToArray());
            return true;
        }
    }
}
