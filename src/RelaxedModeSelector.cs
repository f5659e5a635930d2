/*
 * A Windows Forms user control that lets the user pick a primary key (well, run, record,
 * description, sub record, variable, activity) from seven combo boxes filled from an ADI database
 * through DatabaseInformation queries. InitParams connects to the server, hooks the server-down
 * and reconnect notifications, and fixes which fields show and in what vertical order; InitData
 * then fills the lists in dependency order, since runs depend on the chosen well, descriptions on
 * well and record, and sub records and variables on the whole current key. Each combo box's
 * SelectedIndexChanged handler refills the lists after it and raises ChangeSel, and
 * GetSelectedPriKey reads the result. Server-down and reconnect notifications are marshalled to
 * the UI thread and drive a one-second timer that retries the connection and later reloads all
 * data. Dispose waits for any notification in progress before it releases the database connection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities
{
    /// <summary>
    /// RelaxedModeSelector class
    /// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")] 
    public class RelaxedModeSelector : UserControl
    {

        #region Event

        /// <summary>
        /// Occurs when control item is changed.
        /// </summary>
        public event ItemSelectionChangedEventHandler ChangeSel;

        #endregion Event

        #region Private member
        private ComboBox WellCombobox;
        private ComboBox RunCombobox;
        private ComboBox DescriptionCombobox;
        private ComboBox RecordCombobox;
        private ComboBox SubRecordCombobox;
        private ComboBox VariableCombobox;
        private ComboBox ActivityCombobox;
        private AdiDB m_AdiDB;
        /// <summary>
        /// Server name handed to AdiDB.Initialize; the "-Local-" value is swapped for the server
        /// the new AdiDB object reports before it is used.
        /// </summary>
        private string ServerName = "-Local-";
        /// <summary>
        /// Optional filter passed to every DatabaseInformation query; its flags also decide whether
        /// "*", the {Active ...} placeholders and extra wells or variables are added. When null,
        /// none of these extras are added.
        /// </summary>
        private DSFilter DataFilter = null;
        /// <summary>
        /// Key whose parts are preselected after each list is filled; null means every list keeps
        /// its first entry selected.
        /// </summary>
        private ClassAdi.PriKey DefaultPrimaryKey = null;
        /// <summary>
        /// Working key that the change handlers update; InitSubRecord, InitVariable and
        /// OnChangeRecord replace it with a fresh GetSelectedPriKey snapshot. Its IsRunDescriptor
        /// value decides whether the sub record row takes a place in the layout.
        /// </summary>
        private ClassAdi.PriKey CurrentPrimaryKey = new ClassAdi.PriKey();
        /// <summary>
        /// Set once UpdateKeyOrder has measured the designer positions, so later calls reuse the
        /// first measurement rather than the moved controls.
        /// </summary>
        private bool UpdateOrderFlag;
        /// <summary>
        /// Bit mask of the fields shown; each key part is tested with (flag &amp; bit) == bit, and
        /// hidden parts are left out of GetSelectedPriKey.
        /// </summary>
        private int DisplayKeyFlag = (int)DataBaseConstants.KEYFIELDS.ALL_KEYFIELDS;
        /// <summary>
        /// Vertical step between combo box rows, measured from the designer layout (38 - 8 = 30
        /// pixels).
        /// </summary>
        private int m_dyControl;
        /// <summary>
        /// Vertical step between label rows, used with TopLocationLabel when labels are moved.
        /// </summary>
        private int m_dyLabel;
        /// <summary>
        /// Designer position of the top row; UpdateKeyOrder places row n at TopLocation.Y + n *
        /// m_dyControl.
        /// </summary>
        private Point TopLocation = new Point(0, 0);
        private Point NextLocation = new Point(0, 0);
        private Point TopLocationLabel = new Point(0, 0);
        private Point NextLocationLabel = new Point(0, 0);
        private Label RecordLabel;
        private Label DescriptionLabel;
        private Label SubRecordLabel;
        private Label VariableLabel;
        private Label ActivityLabel;
        private Label RunLabel;
        private Label WellLabel;
        /// <summary>
        /// Set at the end of Dispose; almost every public member checks it and throws
        /// ObjectDisposedException afterwards.
        /// </summary>
        private bool m_bDisposed = false;

        /// <summary>
        /// Full display order of the seven key parts. SetPriKeyOrder overwrites it slot by slot and
        /// SetDefaultKeyOrder replaces it, and SetActivePriKeyOrder filters it.
        /// </summary>
        ClassAdi.PriKey.PrimaryKeyParts[] CurrentPrimaryKeyOrder = new ClassAdi.PriKey.PrimaryKeyParts[]
                                                                      {
																	        ClassAdi.PriKey.PrimaryKeyParts.WELL ,
																	        ClassAdi.PriKey.PrimaryKeyParts.RUN ,
																	        ClassAdi.PriKey.PrimaryKeyParts.RECORD ,
																	        ClassAdi.PriKey.PrimaryKeyParts.DESCRIPTION ,
																	        ClassAdi.PriKey.PrimaryKeyParts.SUBRECORD ,
																	        ClassAdi.PriKey.PrimaryKeyParts.VARIABLE ,
																	        ClassAdi.PriKey.PrimaryKeyParts.ACTIVITY
                                                                      };
        /// <summary>
        /// The parts of CurrentPrimaryKeyOrder whose bits are in the display mask, in the same
        /// order; UpdateKeyOrder lays out only these.
        /// </summary>
        ClassAdi.PriKey.PrimaryKeyParts[] ActivePriKeyOrder = new ClassAdi.PriKey.PrimaryKeyParts[]
                                                                      { 
																	        ClassAdi.PriKey.PrimaryKeyParts.WELL ,
																	        ClassAdi.PriKey.PrimaryKeyParts.RUN ,
																	        ClassAdi.PriKey.PrimaryKeyParts.RECORD ,
																	        ClassAdi.PriKey.PrimaryKeyParts.DESCRIPTION ,
																	        ClassAdi.PriKey.PrimaryKeyParts.SUBRECORD ,
																	        ClassAdi.PriKey.PrimaryKeyParts.VARIABLE ,
																	        ClassAdi.PriKey.PrimaryKeyParts.ACTIVITY
                                                                      };

        /// <summary>
        /// Editable flags mirror each combo box's DropDownStyle; an editable box accepts typed
        /// text, which is why Well, Run and Description are read from Text.
        /// </summary>
        private bool m_bEditableWell = true;
        private bool m_bEditableRun = true;
        private bool m_bEditableDescription = true;

        /// <summary>
        /// Notification source bound to the current AdiDB; it is rebuilt each time the connection
        /// is replaced, and the two notification handlers are detached from the old one first.
        /// </summary>
        private LtAdiEventHandler adiEventHandler = null;
        /// <summary>
        /// True after a successful connect or reconnect and false after a server-down notification;
        /// InitRecords refuses to run while it is false.
        /// </summary>
        private bool adiConnectionStatus = false;
        /// <summary>
        /// Invokers for the reconnect and server-down work, created on first use and reused for
        /// every later Invoke.
        /// </summary>
        private MethodInvoker m_DelegateReconnect = null;
        private MethodInvoker m_DelegateServerDown = null;
        /// <summary>
        /// Server state flags that OnTimerEvent reads to decide between retrying the connection and
        /// reloading the data.
        /// </summary>
        private bool m_bServerDown = false;
        private bool m_bServerReconnect = false;
        /// <summary>
        /// Single Windows Forms timer shared by the down and reconnect paths; it is created once,
        /// so its Tick handler is attached only once.
        /// </summary>
        private System.Windows.Forms.Timer m_timer = null;
        /// <summary>
        /// Placeholder entries put at the top of the lists; when the well placeholder is selected,
        /// queries use the database's CurrentWell instead.
        /// </summary>
        private string ActiveWellStr = "{Active Well}";
        private string ActiveRunStr = "{Active Run}";
        private string ActiveDescriptionString = "{Active Description}";
        /// <summary>
        /// Option list name passed to GetActivityForRelaxed when the activity list is loaded.
        /// </summary>
        private string OptionListName = "T/D Activity";
        /// <summary>
        /// Cleared while a server notification is being handled and set again afterwards; Dispose
        /// spins until it is true.
        /// </summary>
        private bool bOkTodispose = true;
        /// <summary>
        /// Activity list loaded once per InitData and reused by every later InitActivity call until
        /// the next InitData.
        /// </summary>
        private List<string> activities = new List<string>();
        #endregion Private member

        #region Constructor
        /// <summary>
        /// RelaxedModeSelector default constructor.
        /// </summary>
        public RelaxedModeSelector()
        {
            // Any exception from building the child controls is swallowed, so this constructor
            // never throws.
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        /// <summary>
        /// Set all parameters
        /// </summary>
        /// <param name="serverName">The ADI database server</param>
        /// <param name="dsFilter">The Data Source Filter</param>
        /// <param name="displayFields">The fields to be displayed</param>
        /// <param name="priKeyOrder">The Primary Key order for the fields </param>
        /// <param name="defaultKey">The default Primary Key</param>
        public void InitParams(string serverName, DSFilter dsFilter, int displayFields,
														ClassAdi.PriKey.PrimaryKeyParts[] priKeyOrder, ClassAdi.PriKey defaultKey)
        {
            // Connection setup must come before the layout steps, and the layout steps run in a
            // set order: SetActivePriKeyOrder reads the order SetPriKeyOrder stores, and
            // UpdateKeyOrder reads the active order. The combo boxes are not filled here; InitData
            // does that.
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                ServerName = serverName;
                // A connection to another server is closed and released so that a fresh one is
                // made below; with the same server the existing connection is kept.
                if (m_AdiDB != null && serverName != m_AdiDB.Server) // ServerName has changed
                {
                    m_AdiDB.Disconnect();
                    m_AdiDB.Dispose();
                    m_AdiDB = null;
                }
                if (m_AdiDB == null)
                {
                    m_AdiDB = new AdiDB(0, true);
                    // "-Local-" is swapped for the server name the new AdiDB object reports, so
                    // ServerName holds a real name afterwards.
                    if (ServerName == "-Local-")
                    {
                        ServerName = m_AdiDB.Server;
                    }
                    m_AdiDB.Initialize(ServerName, false);
                }
                // Silent mode is set on every call, including when the existing connection is
                // reused.
                m_AdiDB.SilentMode = true;

                // The status is only raised here; when the connection fails, it keeps whatever
                // value it had before.
                if (m_AdiDB != null && m_AdiDB.IsConnected())
                {
                    adiConnectionStatus = true;
                }
                // The old notification source is detached and disposed before a new one is bound,
                // so each handler is subscribed once.
                if (adiEventHandler != null)
                {
                    adiEventHandler.ServerDownEvent -= new AdiEventHandler.OnServerDownHandler(this.OnServerDownNotification);
                    adiEventHandler.ServerReconnectEvent -= new AdiEventHandler.OnServerReconnectHandler(this.OnServerReconnectNotification);
                    adiEventHandler.Dispose();
                    adiEventHandler = null;
                }
                adiEventHandler = new LtAdiEventHandler(m_AdiDB);
                m_AdiDB.EventHandler = adiEventHandler;
                adiEventHandler.ServerDownEvent += new AdiEventHandler.OnServerDownHandler(this.OnServerDownNotification);
                adiEventHandler.ServerReconnectEvent += new AdiEventHandler.OnServerReconnectHandler(this.OnServerReconnectNotification);

                // Filter, default key and order are stored first, because SetDisplayFields,
                // SetActivePriKeyOrder and UpdateKeyOrder read them.
                DataFilter = dsFilter;
                DefaultKey = defaultKey;
                SetPriKeyOrder(priKeyOrder);
                SetDisplayFields(displayFields);
                SetActivePriKeyOrder(displayFields);
                UpdateKeyOrder();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// set the Primary Key order for the fields.
        /// </summary>
        /// <param name="priKeyOrder">Primary Key order array of PrimaryKeyParts.</param>
        public void SetPriKeyOrder(ClassAdi.PriKey.PrimaryKeyParts[] priKeyOrder)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // A null order restores the default Well, Run, Record, Description, Sub Record,
                // Variable, Activity order.
                if (priKeyOrder == null)
                {
                    SetDefaultKeyOrder();
                }
                else
                {
                    // Copies slot by slot into the existing seven-slot array: a shorter array
                    // overwrites only the leading slots and keeps the rest, and a longer one
                    // throws IndexOutOfRangeException. The new order takes effect only after
                    // SetActivePriKeyOrder and UpdateKeyOrder run.
                    for (int i = 0; i < priKeyOrder.Length; i++)
                    {
                        CurrentPrimaryKeyOrder[i] = priKeyOrder[i];
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This method returns the server name for the currently displayed Primary key
        /// </summary>
        /// <returns>string</returns>
        public string GetServer()
        {
            // Requires InitParams or ChangeServer to have created the connection; before that
            // m_AdiDB is null.
            return m_AdiDB.Server;
        }
        /// <summary>
        /// This method changes the ADI Server
        /// </summary>
        /// <param name="serverName">string</param>
        /// <returns>void</returns>
        public void ChangeServer(string serverName)
        {
            // Unlike InitParams, this neither updates ServerName nor refills the combo boxes;
            // InitData has to be called to load lists from the new server.
            try
            {
                // The old connection and its handler are torn down before the new ones are made.
                if (m_AdiDB != null && adiEventHandler != null)
                {
                    adiEventHandler.ServerDownEvent -= new AdiEventHandler.OnServerDownHandler(this.OnServerDownNotification);
                    adiEventHandler.ServerReconnectEvent -= new AdiEventHandler.OnServerReconnectHandler(this.OnServerReconnectNotification);
                    adiEventHandler.Dispose();
                    adiEventHandler = null;
                    m_AdiDB.Dispose();
                }
                // A new connection is made even when the old one was not disposed, that is, when
                // either the connection or the notification source was null.
                m_AdiDB = new AdiDB(0, true);
                m_AdiDB.Initialize(serverName, true);

                // The notification source is rebuilt for the new connection and the same two
                // handlers are attached.
                adiEventHandler = new LtAdiEventHandler(m_AdiDB);
                m_AdiDB.EventHandler = adiEventHandler;
                adiEventHandler.ServerDownEvent += new AdiEventHandler.OnServerDownHandler(this.OnServerDownNotification);
                adiEventHandler.ServerReconnectEvent += new AdiEventHandler.OnServerReconnectHandler(this.OnServerReconnectNotification);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set the default Primary Key order for the fields.
        /// </summary>
        public void SetDefaultKeyOrder()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                ClassAdi.PriKey.PrimaryKeyParts[] defaultPriKeyOrder = new ClassAdi.PriKey.PrimaryKeyParts[]
                                                                {
                                                                        ClassAdi.PriKey.PrimaryKeyParts.WELL ,
																        ClassAdi.PriKey.PrimaryKeyParts.RUN ,
																        ClassAdi.PriKey.PrimaryKeyParts.RECORD ,
																        ClassAdi.PriKey.PrimaryKeyParts.DESCRIPTION ,
																        ClassAdi.PriKey.PrimaryKeyParts.SUBRECORD ,
																        ClassAdi.PriKey.PrimaryKeyParts.VARIABLE ,
																        ClassAdi.PriKey.PrimaryKeyParts.ACTIVITY
																						
                                                                };
                // Replaces the array instance instead of copying into it, so any later
                // SetPriKeyOrder writes into this new array.
                CurrentPrimaryKeyOrder = defaultPriKeyOrder;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set the active Primary Key order by Primary Key Flag.
        /// </summary>
        /// <param name="fields">DataBaseConstants.KEYFIELDS.ALL_KEYFIELDS</param>
        public void SetActivePriKeyOrder(int fields)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);

            ArrayList tmpPrmKeyOrder = null;
            try
            {
                int i = 0;

                // The mask is stored for GetSelectedPriKey and the change handlers as well as
                // being used to filter here.
                DisplayKeyFlag = fields;

                tmpPrmKeyOrder = new ArrayList();

                // Each part's integer value is treated as its bit in the mask. If the mask holds
                // only the WELL and RECORD bits and the order is the default, the active order
                // becomes [WELL, RECORD].
                for (i = 0; i < CurrentPrimaryKeyOrder.Length; i++)
                {
                    if ((fields & (int)CurrentPrimaryKeyOrder[i]) == (int)CurrentPrimaryKeyOrder[i])
                    {
                        tmpPrmKeyOrder.Add(CurrentPrimaryKeyOrder[i]);
                    }
                }

                // The list is copied into a typed array sized to the number of matches; an empty
                // mask gives a zero-length array, and UpdateKeyOrder then moves nothing.
                ActivePriKeyOrder = new ClassAdi.PriKey.PrimaryKeyParts[tmpPrmKeyOrder.Count];
                for (i = 0; i < tmpPrmKeyOrder.Count; i++)
                {
                    ActivePriKeyOrder[i] = (ClassAdi.PriKey.PrimaryKeyParts)tmpPrmKeyOrder[i];
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (tmpPrmKeyOrder != null)
                {
                    tmpPrmKeyOrder.Clear();
                    tmpPrmKeyOrder = null;
                }
            }
        }

        /// <summary>
        /// Update the order of Primary Key display.
        /// </summary>
        public void UpdateKeyOrder()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // Measured only once, from the designer positions (Well at y 8, Run at y 38, so
                // the step is 30). Later calls move these two controls, so measuring again could
                // capture a wrong gap.
                if (!UpdateOrderFlag)
                {
                    TopLocation = WellCombobox.Location;
                    NextLocation = RunCombobox.Location;
                    m_dyControl = NextLocation.Y - TopLocation.Y;

                    TopLocationLabel = WellLabel.Location;
                    NextLocationLabel = RunLabel.Location;
                    // The label step is taken from the same combo box gap, which gives 30 with the
                    // designer layout.
                    m_dyLabel = NextLocation.Y - TopLocation.Y;
                    UpdateOrderFlag = true;
                }

                // Counts the rows placed so far. With the active order [WELL, RECORD, VARIABLE]
                // the three rows land at y 8, 38 and 68, whatever their designer rows were.
                int currentOrder = 0;
                for (int i = 0; i < ActivePriKeyOrder.Length; i++)
                {

                    switch (ActivePriKeyOrder[i])
                    {
                        case ClassAdi.PriKey.PrimaryKeyParts.WELL:
                            {
                                WellCombobox.Location = new Point(WellCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                WellLabel.Location = new Point(WellLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                            }
                            currentOrder++;
                            break;
                        case ClassAdi.PriKey.PrimaryKeyParts.RUN:
                            {
                                RunCombobox.Location = new Point(RunCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                RunLabel.Location = new Point(RunLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                            }
                            currentOrder++;
                            break;
                        case ClassAdi.PriKey.PrimaryKeyParts.RECORD:
                            {
                                RecordCombobox.Location = new Point(RecordCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                RecordLabel.Location = new Point(RecordLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                            }
                            currentOrder++;
                            break;
                        case ClassAdi.PriKey.PrimaryKeyParts.DESCRIPTION:
                            {
                                DescriptionCombobox.Location = new Point(DescriptionCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                DescriptionLabel.Location = new Point(DescriptionLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                            }
                            currentOrder++;
                            break;
                        case ClassAdi.PriKey.PrimaryKeyParts.SUBRECORD:
                            // The sub record row takes a place only when the working key is a run
                            // descriptor; otherwise it is skipped, keeps its old position, and the
                            // rows after it move up by one step.
                            if (CurrentPrimaryKey.IsRunDescriptor)
                            {
                                SubRecordCombobox.Location = new Point(SubRecordCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                SubRecordLabel.Location = new Point(SubRecordLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                                currentOrder++;
                            }
                            break;
                        case ClassAdi.PriKey.PrimaryKeyParts.VARIABLE:
                            {
                                VariableCombobox.Location = new Point(VariableCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                VariableLabel.Location = new Point(VariableLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                            }
                            currentOrder++;
                            break;
                        case ClassAdi.PriKey.PrimaryKeyParts.ACTIVITY:
                            {
                                ActivityCombobox.Location = new Point(ActivityCombobox.Location.X, TopLocation.Y + (currentOrder * m_dyControl));
                                ActivityLabel.Location = new Point(ActivityLabel.Location.X, TopLocationLabel.Y + (currentOrder * m_dyLabel));
                            }
                            currentOrder++;
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set the Primary Key fields to be displayed.
        /// </summary>
        /// <param name="displayFields"> DataBaseConstants.KEYFIELDS.ALL_KEYFIELDS</param>
        public void SetDisplayFields(int displayFields)
        {
            // Every control is hidden first and then only those whose bit is set are shown, so the
            // call replaces the earlier visibility instead of adding to it. Positions are not
            // changed here; UpdateKeyOrder does that.
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                WellCombobox.Hide();
                RunCombobox.Hide();
                RecordCombobox.Hide();
                DescriptionCombobox.Hide();
                SubRecordCombobox.Hide();
                VariableCombobox.Hide();
                ActivityCombobox.Hide();

                WellLabel.Hide();
                RunLabel.Hide();
                RecordLabel.Hide();
                DescriptionLabel.Hide();
                SubRecordLabel.Hide();
                VariableLabel.Hide();
                ActivityLabel.Hide();
                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.WELL) == DataBaseConstants.KEYFIELDS.WELL)
                {
                    WellCombobox.Show();
                    WellLabel.Show();
                }

                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.RUN) == DataBaseConstants.KEYFIELDS.RUN)
                {
                    RunCombobox.Show();
                    RunLabel.Show();
                }

                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.RECORD) == DataBaseConstants.KEYFIELDS.RECORD)
                {
                    RecordCombobox.Show();
                    RecordLabel.Show();
                }

                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.DESCRIPTION) == DataBaseConstants.KEYFIELDS.DESCRIPTION)
                {
                    DescriptionCombobox.Show();
                    DescriptionLabel.Show();
                }

                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.SUBRECORD) == DataBaseConstants.KEYFIELDS.SUBRECORD)
                {
                    SubRecordCombobox.Show();
                    SubRecordLabel.Show();
                }

                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                {
                    VariableCombobox.Show();
                    VariableLabel.Show();
                }

                if ((DataBaseConstants.KEYFIELDS)(displayFields & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                {
                    ActivityCombobox.Show();
                    ActivityLabel.Show();
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// RelaxedModeSelector Overloaded Constructor .
        /// </summary>
        /// <param name="serverName">The ADI database server.</param>
        /// <param name="dsFilter">DataSource filter .</param>
        public RelaxedModeSelector(string serverName, DSFilter dsFilter)
        {
            // Builds the controls, then connects, using the current display mask, the default
            // order and no default key, and then fills every list.
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                InitializeComponent();
                // Connects to the server the way InitParams does, so InitData has a connection.
                InitParams(serverName, dsFilter, DisplayKeyFlag, null, null);
                InitData();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Init Data 
        /// </summary>
        public void InitData()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            // Returns without loading anything while disconnected; the reconnect timer calls
            // InitData again once the server is back.
            if (!m_AdiDB.IsConnected()) return;
            try
            {
                // Repeats the connection setup from InitParams, using ServerName, for a control
                // that has no connection yet.
                if (m_AdiDB == null)
                {
                    m_AdiDB = new AdiDB(0, true);
                    if (ServerName == "-Local-")
                    {
                        ServerName = m_AdiDB.Server;
                    }
                    m_AdiDB.Initialize(ServerName, false);
                }
                // Activities are loaded first into the shared list that InitActivity later shows.
                DatabaseInformation.GetActivityForRelaxed(m_AdiDB, OptionListName, DataFilter, ref activities);

                // The fill order follows the dependencies: runs need the selected well,
                // descriptions need well and record, and sub records and variables build their
                // query key from all current selections. Filling a list also selects its first
                // entry, which runs that box's SelectedIndexChanged handler and may refill later
                // lists as well.
                InitRecords();
                InitWell();
                InitRun();
                InitDescription();
                InitSubRecord();
                InitVariable();
                InitActivity();
            }
            catch 
            {
                throw;
            }
        }
        /// <summary>
        /// Initialize all available records.
        /// </summary>
        public void InitRecords()
        {
            // Throws while the connection is marked down, which the server-down handler sets until
            // a reconnect arrives.
            if (!adiConnectionStatus)
                throw new InvalidOperationException("Database connection not available");
            List<string> localRecords = null;
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;
            try
            {
                localRecords = new List<string>();
                // When the query fails or returns nothing, the record list keeps its previous
                // items.
                if (DatabaseInformation.GetRecordsForRelaxed(m_AdiDB, DataFilter, ref localRecords) && localRecords.Count > 0)
                {
                    InitDataComboBox(RecordCombobox, localRecords);
                    // A single record leaves nothing to choose, so the box is disabled; it is not
                    // enabled again here when more records appear later.
                    if (RecordCombobox.Items.Count == 1)
                    {
                        RecordCombobox.Enabled = false;
                    }
                }
                // The "*" goes in after the auto-selection, so it does not change the selected
                // index.
                if (DataFilter != null && DataFilter.IncludeAstrixInRecord) RecordCombobox.Items.Insert(0,"*");
                // DefaultKey and DefaultPrimaryKey are the same field, so a non-null default key
                // makes the Record access safe.
                if (DefaultKey != null)
                {
                    SelectDefaultRecord(DefaultPrimaryKey.Record);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (localRecords != null)
                {
                    localRecords.Clear();
                    localRecords = null;
                }
            }
        }

        /// <summary>
        /// Initialize all activities
        /// </summary>
        public void InitActivity()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;
            try
            {

                // Shows the activities loaded by the last InitData; on its own this does not query
                // the database.
                InitDataComboBox(ActivityCombobox, activities);

                if (DefaultKey != null)
                {
                    // Preselects the default activity; SelectDefaultItem falls back to the first
                    // entry when no entry starts with it.
                    string activity = GetDefaultActivity();
                    SelectDefaultItem(ActivityCombobox, activity);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Throws NullReferenceException when no default key is set; each caller checks for one
        /// first.
        /// </summary>
        private string GetDefaultActivity()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            return DefaultPrimaryKey.Activity;
        }
        /// <summary>
        /// Intialize all available wells.
        /// </summary>
        public void InitWell()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

            List<string> localWellList = null;
            List<string> additionalWells = null;

            try
            {
                localWellList = new List<string>();

                // Final order example: database wells [A, B], additional [X, Y], with the
                // placeholder and "*" both on, gives ["*", "{Active Well}", X, Y, A, B]. Each
                // extra is inserted at the front after the previous ones, so later insertions end
                // up higher.
                DatabaseInformation.GetWellsForRelaxed(m_AdiDB, DataFilter, ref localWellList);
                if (DataFilter != null)
                {
                    if (DataFilter.IncludeAdditionalWells)
                    {
                        additionalWells = DataFilter.GetAdditionalWells();
                        // Inserting at index i keeps the additional wells in their given order,
                        // ahead of the database wells.
                        for (int i = 0; i < additionalWells.Count; i++)
                        {
                            localWellList.Insert(i, additionalWells[i]);
                        }
                    }
                    if (DataFilter.ShowActiveWellString)
                    {
                        localWellList.Insert(0, ActiveWellStr);
                    }
                    if (DataFilter.IncludeAstrixInWell) localWellList.Insert(0, "*");
                }
                // The first entry is selected, which is "*" or the placeholder when those are
                // enabled, and then the default well, if any, replaces it.
                InitDataComboBox(WellCombobox, localWellList);
                if (DefaultKey != null)
                {
                    SelectDefaultItem(WellCombobox, DefaultKey.Well);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (localWellList != null)
                {
                    localWellList.Clear();
                    localWellList = null;
                }
                if (additionalWells != null)
                {
                    additionalWells.Clear();
                    additionalWells = null;
                }
            }
        }

        /// <summary>
        /// Initialize all available runs.
        /// </summary>
        public void InitRun()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

            List<string> localRunList = new List<string>();
            try
            {
                string well = GetSelectedWell();
                // An empty or placeholder selection is replaced by the database's current well
                // before runs are queried.
                if ((well == null) || (well.CompareTo(ActiveWellStr)==0))
                {
                    well = m_AdiDB.CurrentWell;
                }

                DatabaseInformation.GetRunsForRelaxed(m_AdiDB, well, DataFilter, ref localRunList);

                if (DataFilter != null)
                {
                    // A null list from the query is only replaced when a filter is set; without a
                    // filter it goes on to InitDataComboBox as it is.
                    if (localRunList==null) localRunList=new List<string>();
                    if (DataFilter.ShowActiveRunString)
                    {
                        localRunList.Insert(0, ActiveRunStr);
                    }

                    if (DataFilter.IncludeAstrixInRun) localRunList.Insert(0, "*");
                }


                InitDataComboBox(RunCombobox,localRunList);

                if (DefaultKey != null)
                {
                    // The default key holds a run number, but the list shows aliases, so the
                    // number is converted before matching; GetSelectedPriKey converts back with
                    // ConvertToRunNumber.
                    SelectDefaultItem(RunCombobox, m_AdiDB.ConvertToRunAlias(DefaultKey.Run));
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (localRunList != null)
                {
                    localRunList.Clear();
                    localRunList = null;
                }
            }
        }

        /// <summary>
        /// Initialize all available descriptions.
        /// </summary>
        public void InitDescription()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

                List<string> localDescriptionList = null;
                try
                {
                    string well = GetSelectedWell();
                    string record = GetSelectedRecord();
                    // With no well text or no selected record the description list is left
                    // unchanged. Record is read from SelectedItem, so it is null when no record is
                    // selected.
                    if (well != null && record != null)
                    {
                        // The placeholder is resolved to the database's current well for the query
                        // only; the combo box keeps showing the placeholder.
                        if (well.CompareTo(ActiveWellStr)==0)
                        {
                            well = m_AdiDB.CurrentWell;
                        }
                        localDescriptionList = new List<string>();
                        // The description list gets no "*" entry, only the optional {Active
                        // Description} placeholder at the top.
                        DatabaseInformation.GetDescriptionsForRelaxed(m_AdiDB,well ,record ,DataFilter ,ref localDescriptionList);
                        if (DataFilter != null)
                        {
                            if (DataFilter.ShowActiveDescriptionString)
                            {
                                localDescriptionList.Insert(0, ActiveDescriptionString);
                            }
                        }
                        InitDataComboBox(DescriptionCombobox, localDescriptionList);

                        if (DefaultKey != null)
                        {
                            SelectDefaultItem(DescriptionCombobox, DefaultKey.Description);
                        }
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (localDescriptionList != null)
                    {
                        localDescriptionList.Clear();
                        localDescriptionList = null;
                    }
                }
        }


        /// <summary>
        /// Initialize all available sub records.
        /// </summary>
        public void InitSubRecord()
        {

            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

            List<string> localSubList = null;
            try
            {
                localSubList = new List<string>();
                // The working key is replaced with a snapshot of all current selections so that
                // the sub record query uses the latest well, run, record and description.
                CurrentPrimaryKey = GetSelectedPriKey();
                DatabaseInformation.GetSubRecordsForRelaxed(m_AdiDB, CurrentPrimaryKey, DataFilter, ref localSubList);
                InitDataComboBox(SubRecordCombobox, localSubList);

                if (DefaultKey != null)
                {
                    SelectDefaultItem(SubRecordCombobox, DefaultKey.SubRecord);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (localSubList != null)
                {
                    localSubList.Clear();
                    localSubList = null;
                }
            }
        }

        /// <summary>
        /// Initialize all available variables.
        /// </summary>
        public void InitVariable()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

            List<string> localVariables = null;

            try
            {
                localVariables = new List<string>();

                // Same snapshot as in InitSubRecord; the variable query depends on the whole
                // current key.
                CurrentPrimaryKey = GetSelectedPriKey();
                DatabaseInformation.GetVariablesForRelaxed(m_AdiDB, CurrentPrimaryKey, DataFilter, ref localVariables);
                InitDataComboBox(VariableCombobox, localVariables);

                if (DataFilter != null)
                {
                    // Additional variables are appended after the database variables without
                    // clearing; because the first entry was already selected, the selection stays
                    // on the first database variable when there is one.
                    if (DataFilter.IncludeAdditionalVariables)
                    {
                        UpdateDataComboBox(VariableCombobox, DataFilter.GetAdditionalVariables());
                    }
                }

                string variable = null;
                if (DefaultKey != null)
                {
                    // Only the first variable of the default key is preselected; an empty variable
                    // list is skipped.
                    if (DefaultKey.Variables.Count > 0)
                    {
                        variable = DefaultKey.Variables[0];
                        SelectDefaultItem(VariableCombobox, variable);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (localVariables != null)
                {
                    localVariables.Clear();
                    localVariables = null;
                }
            }
        }

        /// <summary>
        /// This method returns the current selected primary key.
        /// </summary>
        /// <returns>
        /// It returns err. ClassAdi.SQLDLL.PriKey. 
        /// The PriKey is a class with all the fields to return the well well pointer ,run,record,description ,activity,subrecord and variable      
        /// The variable is of string array
        /// </returns>
        public ClassAdi.PriKey GetSelectedPriKey()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                ClassAdi.PriKey selPriKey = new ClassAdi.PriKey();

                // Only fields whose bit is in the display mask are copied, so hidden fields keep
                // the values a new PriKey starts with. Well, Run and Description come from the
                // typed Text; Record, Sub Record, Variable and Activity come from the selected
                // item and are null when nothing is selected.
                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.WELL) == DataBaseConstants.KEYFIELDS.WELL) //well well still display
                {
                    string well = GetSelectedWell();
                    if (well != null)
                    {
                        selPriKey.Well = well;
                    }
                }
                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.RUN) == DataBaseConstants.KEYFIELDS.RUN)
                {
                    string run = GetSelectedRun();
                    if (run != null)
                    {
                        // The run box shows aliases; the key stores the run number.
                        selPriKey.Run = m_AdiDB.ConvertToRunNumber(run);
                    }
                }

                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.RECORD) == DataBaseConstants.KEYFIELDS.RECORD)
                {
                    string record = GetSelectedRecord();
                    if (record != null)
                    {
                        selPriKey.Record = record;
                    }
                }

                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.DESCRIPTION) == DataBaseConstants.KEYFIELDS.DESCRIPTION)
                {
                    string description = GetSelectedDescription();
                    if (description != null)
                    {
                        selPriKey.Description = description;
                    }
                }

                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.SUBRECORD) == DataBaseConstants.KEYFIELDS.SUBRECORD)
                {
                    // The sub record is assigned even when null, so the key's value is overwritten
                    // whenever that field is shown.
                    string sub = GetSelectedSubRecord();
                    selPriKey.SubRecord = sub;
                }

                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                {
                    string var = GetSelectedVariable();
                    if (var != null)
                    {
                        // At most one variable is added, the one currently selected.
                        selPriKey.Variables.Add(var);
                    }
                }

                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                {
                    string activ = GetSelectedActivity();
                    if (activ != null)
                    {
                        selPriKey.Activity = activ;
                    }
                }
                return (selPriKey);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the selected well
        /// </summary>
        /// <returns>String - Selected well</returns>
        public string GetSelectedWell()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strWell = null;
            try
            {
                // Reads Text, so a typed or placeholder value is returned as it is; an empty box
                // gives an empty string.
                strWell = WellCombobox.Text;
            }
            catch
            {
                throw;
            }
            return (strWell);
        }

        /// <summary>
        /// This method returns the selected run
        /// </summary>
        /// <returns>returns string </returns>
        public string GetSelectedRun()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strRun = null;
            try
            {
                strRun = RunCombobox.Text;
            }
            catch
            {
                throw;
            }
            return (strRun);
        }

        /// <summary>
        ///  This method returns the selected record
        /// </summary>
        /// <returns>returns string </returns>
        public string GetSelectedRecord()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strRecord = null;
            try
            {
                // Record is read from SelectedItem, so only a listed entry counts, and null means
                // no selection.
                if (RecordCombobox.SelectedItem != null)
                {
                    strRecord = RecordCombobox.SelectedItem.ToString();
                }
            }
            catch
            {
                throw;
            }
            return (strRecord);
        }

        /// <summary>
        /// This method returns the selected description
        /// </summary>
        /// <returns>returns string </returns>
        public string GetSelectedDescription()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strDescription = null;
            try
            {
                strDescription = DescriptionCombobox.Text;
            }
            catch
            {
                throw;
            }
            return (strDescription);
        }
        /// <summary>
        /// This method returns the selected sub record
        /// </summary>
        /// <returns>returns string </returns>
        public string GetSelectedSubRecord()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strSubRecord = null;

            try
            {
                if (SubRecordCombobox.SelectedItem != null)
                {
                    strSubRecord = SubRecordCombobox.SelectedItem.ToString();
                }
            }
            catch
            {
                throw;
            }
            return (strSubRecord);
        }

        /// <summary>
        /// This method returns the selected variable
        /// </summary>
        /// <returns>returns string </returns>
        public string GetSelectedVariable()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strVariable = null;
            try
            {
                if (VariableCombobox.SelectedItem != null)
                {
                    return (VariableCombobox.SelectedItem.ToString());
                }
            }
            catch
            {
                throw;
            }
            return (strVariable);
        }

        /// <summary>
        /// This method returns the selected activity
        /// </summary>
        /// <returns>returns string </returns>
        public string GetSelectedActivity()
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            string strActivity = null;
            try
            {
                if (ActivityCombobox.SelectedItem != null)
                {
                    strActivity = ActivityCombobox.SelectedItem.ToString();
                }
            }
            catch
            {
                throw;
            }
            return (strActivity);
        }

        /// <summary>
        /// Update the record name
        /// </summary>
        /// <param name="records"></param>
        protected void UpdateRecordField(ArrayList records)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // Replaces the record list with the given strings without changing the selection;
                // a non-string entry throws InvalidCastException in the loop.
                RecordCombobox.Items.Clear();

                foreach (string value in records)
                {
                    RecordCombobox.Items.Add(value);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Update the well name
        /// </summary>
        /// <param name="wells"></param>
        protected void UpdateWellField(ArrayList wells)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // Replaces the well list with the given strings and leaves the selection to the
                // caller.
                WellCombobox.Items.Clear();

                foreach (string value in wells)
                {
                    WellCombobox.Items.Add(value);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Initialize the combobox data
        /// </summary>
        /// <param name="dataComboBox"></param>
        /// <param name="dataArray"></param>
        protected void InitDataComboBox(ComboBox dataComboBox, List<string> dataArray)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // The list is cleared before reading the input, so a null list empties the box and
                // then the loop fails; that failure is wrapped in "Error populating Data".
                dataComboBox.Items.Clear();

                foreach (string value in dataArray)
                {
                    dataComboBox.Items.Add(value);
                }

                // Selecting index 0 raises SelectedIndexChanged, so the box's change handler runs
                // and may refill the lists after it.
                if (dataArray != null && dataArray.Count > 0)
                    dataComboBox.SelectedIndex = 0;
            }
            catch (ArgumentOutOfRangeException){}
            catch (Exception e)
            {
                throw new Exception("Error populating Data", e);
            }
        }

        /// <summary>
        /// Appends the given strings after the current items, with no clearing and no change to the
        /// selection.
        /// </summary>
        protected void UpdateDataComboBox(ComboBox dataComboBox, List<string> dataArray)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {

                foreach (string value in dataArray)
                {
                    dataComboBox.Items.Add(value);
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Select the first item in the combobox which contains the search text
        /// </summary>
        /// <param name="dataComboBox"></param>
        /// <param name="searchText"></param>
        protected void SelectDefaultItem(ComboBox dataComboBox, string searchText)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // FindString with -1 searches from the first item for an entry beginning with the
                // text, ignoring case. Example: items ["*", "W1", "W2"] with "W2" gives 2 and
                // shows "W2"; with "X" it gives -1, becomes 0 and shows "*".
                int pos = dataComboBox.FindString(searchText, -1);
                if (pos == -1)
                {
                    pos = 0;
                }
                // After the fallback pos is never -1, so this only checks that the list is not
                // empty; an empty list shows the search text itself.
                if (dataComboBox.Items != null && ((dataComboBox.Items.Count) > pos) && (pos != -1))
                {
                    dataComboBox.Text = (string)(dataComboBox.Items[pos]);
                }
                else
                {
                    dataComboBox.Text = searchText;
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This method finds the default key and selects it accordingly
        /// </summary>
        /// <param name="inRecord">string</param>
        protected void SelectDefaultRecord(string inRecord)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                //Find and sets the index to selected record
                int index = RecordCombobox.FindString(inRecord, -1);
                // A missing record falls back to the first entry, which is "*" when that was
                // inserted.
                if (index == -1)
                {
                    index = 0;
                }
                // Setting SelectedIndex raises SelectedIndexChanged, which runs OnChangeRecord and
                // refills the lists after the record.
                if (RecordCombobox.Items.Count > 0)
                {
                    RecordCombobox.SelectedIndex = index;
                }
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns at once.
            if (m_bDisposed) return;
            try
            {
                // Dispose waits until no server notification is mid-flight; the notification
                // handlers clear bOkTodispose while they marshal to the UI thread and set it again
                // when done, so messages are handled meanwhile to let a waiting Invoke finish.
                while (!bOkTodispose)
                {
                    Application.DoEvents();
                }
                
                // The connection is released before the notification source, and the handlers are
                // detached before the source is disposed.
                if(m_AdiDB!=null)
                {
                    m_AdiDB.Dispose();
                    m_AdiDB=null;
                }

                if (adiEventHandler != null)
                {
                    adiEventHandler.ServerDownEvent -= new AdiEventHandler.OnServerDownHandler(this.OnServerDownNotification);
                    adiEventHandler.ServerReconnectEvent -= new AdiEventHandler.OnServerReconnectHandler(this.OnServerReconnectNotification);
                    adiEventHandler.Dispose();
                    adiEventHandler = null;
                }

                // The disposed flag is set only after the base class has disposed the child
                // controls.
                base.Dispose(disposing);
                m_bDisposed = true;

                // The timer is stopped after m_bDisposed is set, and OnTimerEvent also returns
                // early once the flag is set.
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
                if (activities != null)
                {
                    activities.Clear();
                    activities = null;
                }
                GC.SuppressFinalize(this);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the fixed designer layout: labels at x 16, combo boxes at x 96, rows 30 pixels
        /// apart from y 8 in the order Well, Run, Record, Description, Sub Record, Variable,
        /// Activity. UpdateKeyOrder measures its row step from this layout. Each combo box is
        /// anchored left and right so it stretches with the control, and each one's
        /// SelectedIndexChanged is wired to its change handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.RecordLabel = new System.Windows.Forms.Label();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.SubRecordLabel = new System.Windows.Forms.Label();
            this.VariableLabel = new System.Windows.Forms.Label();
            this.ActivityLabel = new System.Windows.Forms.Label();
            this.RunLabel = new System.Windows.Forms.Label();
            this.WellLabel = new System.Windows.Forms.Label();
            this.WellCombobox = new System.Windows.Forms.ComboBox();
            this.RunCombobox = new System.Windows.Forms.ComboBox();
            this.DescriptionCombobox = new System.Windows.Forms.ComboBox();
            this.RecordCombobox = new System.Windows.Forms.ComboBox();
            this.SubRecordCombobox = new System.Windows.Forms.ComboBox();
            this.VariableCombobox = new System.Windows.Forms.ComboBox();
            this.ActivityCombobox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // RecordLabel
            // 
            this.RecordLabel.Location = new System.Drawing.Point(16, 68);
            this.RecordLabel.Name = "RecordLabel";
            this.RecordLabel.Size = new System.Drawing.Size(64, 23);
            this.RecordLabel.TabIndex = 4;
            this.RecordLabel.Text = "Record";
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Location = new System.Drawing.Point(16, 98);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(64, 23);
            this.DescriptionLabel.TabIndex = 6;
            this.DescriptionLabel.Text = "Description";
            // 
            // SubRecordLabel
            // 
            this.SubRecordLabel.Location = new System.Drawing.Point(16, 128);
            this.SubRecordLabel.Name = "SubRecordLabel";
            this.SubRecordLabel.Size = new System.Drawing.Size(64, 23);
            this.SubRecordLabel.TabIndex = 8;
            this.SubRecordLabel.Text = "Sub Record";
            // 
            // VariableLabel
            // 
            this.VariableLabel.Location = new System.Drawing.Point(16, 158);
            this.VariableLabel.Name = "VariableLabel";
            this.VariableLabel.Size = new System.Drawing.Size(64, 23);
            this.VariableLabel.TabIndex = 10;
            this.VariableLabel.Text = "Variable";
            // 
            // ActivityLabel
            // 
            this.ActivityLabel.Location = new System.Drawing.Point(16, 188);
            this.ActivityLabel.Name = "ActivityLabel";
            this.ActivityLabel.Size = new System.Drawing.Size(64, 23);
            this.ActivityLabel.TabIndex = 12;
            this.ActivityLabel.Text = "Activity";
            // 
            // RunLabel
            // 
            this.RunLabel.Location = new System.Drawing.Point(16, 38);
            this.RunLabel.Name = "RunLabel";
            this.RunLabel.Size = new System.Drawing.Size(64, 23);
            this.RunLabel.TabIndex = 2;
            this.RunLabel.Text = "Run";
            // 
            // WellLabel
            // 
            this.WellLabel.Location = new System.Drawing.Point(16, 8);
            this.WellLabel.Name = "WellLabel";
            this.WellLabel.Size = new System.Drawing.Size(64, 23);
            this.WellLabel.TabIndex = 0;
            this.WellLabel.Text = "Well";
            // 
            // WellCombobox
            // 
            this.WellCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.WellCombobox.Location = new System.Drawing.Point(96, 8);
            this.WellCombobox.Name = "WellCombobox";
            this.WellCombobox.Size = new System.Drawing.Size(144, 21);
            this.WellCombobox.TabIndex = 1;
            this.WellCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeWell);
            // 
            // RunCombobox
            // 
            this.RunCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.RunCombobox.Location = new System.Drawing.Point(96, 38);
            this.RunCombobox.Name = "RunCombobox";
            this.RunCombobox.Size = new System.Drawing.Size(144, 21);
            this.RunCombobox.TabIndex = 3;
            this.RunCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeRun);
            // 
            // DescriptionCombobox
            // 
            this.DescriptionCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.DescriptionCombobox.Location = new System.Drawing.Point(96, 98);
            this.DescriptionCombobox.Name = "DescriptionCombobox";
            this.DescriptionCombobox.Size = new System.Drawing.Size(144, 21);
            this.DescriptionCombobox.TabIndex = 7;
            this.DescriptionCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeDescription);
            // 
            // RecordCombobox
            // 
            this.RecordCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.RecordCombobox.Location = new System.Drawing.Point(96, 68);
            this.RecordCombobox.Name = "RecordCombobox";
            this.RecordCombobox.Size = new System.Drawing.Size(144, 21);
            this.RecordCombobox.TabIndex = 5;
            this.RecordCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeRecord);
            // 
            // SubRecordCombobox
            // 
            this.SubRecordCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.SubRecordCombobox.Location = new System.Drawing.Point(96, 128);
            this.SubRecordCombobox.Name = "SubRecordCombobox";
            this.SubRecordCombobox.Size = new System.Drawing.Size(144, 21);
            this.SubRecordCombobox.TabIndex = 9;
            this.SubRecordCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeSubRecord);
            // 
            // VariableCombobox
            // 
            this.VariableCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.VariableCombobox.Location = new System.Drawing.Point(96, 158);
            this.VariableCombobox.Name = "VariableCombobox";
            this.VariableCombobox.Size = new System.Drawing.Size(144, 21);
            this.VariableCombobox.TabIndex = 11;
            this.VariableCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeVariable);
            // 
            // ActivityCombobox
            // 
            this.ActivityCombobox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.ActivityCombobox.Location = new System.Drawing.Point(96, 188);
            this.ActivityCombobox.Name = "ActivityCombobox";
            this.ActivityCombobox.Size = new System.Drawing.Size(144, 21);
            this.ActivityCombobox.TabIndex = 13;
            this.ActivityCombobox.SelectedIndexChanged += new System.EventHandler(this.OnChangeActivity);
            // 
            // RelaxedModeSelector
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ActivityCombobox);
            this.Controls.Add(this.VariableCombobox);
            this.Controls.Add(this.SubRecordCombobox);
            this.Controls.Add(this.RecordCombobox);
            this.Controls.Add(this.DescriptionCombobox);
            this.Controls.Add(this.RunCombobox);
            this.Controls.Add(this.WellCombobox);
            this.Controls.Add(this.ActivityLabel);
            this.Controls.Add(this.VariableLabel);
            this.Controls.Add(this.SubRecordLabel);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.RecordLabel);
            this.Controls.Add(this.RunLabel);
            this.Controls.Add(this.WellLabel);
            this.Name = "RelaxedModeSelector";
            this.Size = new System.Drawing.Size(248, 224);
            this.ResumeLayout(false);

        }
        public void ActivateControlsForRecord(string inRecord)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
        }
        /// <summary>
        /// This method updates the current primary key where the activity was changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnChangeActivity(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            // Change handlers do nothing while disconnected; they throw NullReferenceException if
            // no connection object exists yet.
            if (!m_AdiDB.IsConnected()) return;
            try
            {
                // Only the activity of the working key changes; no other list depends on it.
                CurrentPrimaryKey.Activity = GetSelectedActivity();
                OnItemSelectionChanged(EventArgs.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method updates the current primary key when the variable is changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnChangeVariable(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;
            try
            {
                string variableName = GetSelectedVariable();
                // The working key's variables are replaced with the single selected one, which may
                // be null.
                CurrentPrimaryKey.Variables.Clear();
                CurrentPrimaryKey.Variables.Add(variableName);
                OnItemSelectionChanged(EventArgs.Empty);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This method updates the current primary key when the sub record is changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnChangeSubRecord(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;
            try
            {
                // Activities are refreshed before variables; InitVariable also replaces the
                // working key with a snapshot that includes the new sub record.
                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                    InitActivity();
                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                    InitVariable();
                OnItemSelectionChanged(EventArgs.Empty);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This method updates the current primary key when the description is changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnChangeDescription(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;
            try
            {
                CurrentPrimaryKey.Description = GetSelectedDescription();

                // A run descriptor gets its sub records refilled, and selecting the first one runs
                // OnChangeSubRecord for variables and activities; other descriptions refill the
                // variables directly.
                if (CurrentPrimaryKey.IsRunDescriptor)
                {
                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.SUBRECORD) == DataBaseConstants.KEYFIELDS.SUBRECORD)
                        InitSubRecord();
                }
                else
                {
                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                        InitVariable();
                }

                // Activities are refreshed here in both branches, so a run descriptor can refresh
                // them twice: once through OnChangeSubRecord and once here.
                if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                    InitActivity();

                OnItemSelectionChanged(EventArgs.Empty);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This method updates the current primary key when the record is changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnChangeRecord(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

            try
            {
                // Both flags track whether the new record changes the run-descriptor state;
                // isRunRecord ends up true only when the state flips in either direction.
                bool wasRunRecord = false;
                bool isRunRecord = false;

                if (CurrentPrimaryKey.IsRunDescriptor)
                    wasRunRecord = true;

                // Descriptions are refilled first, so the snapshot below sees the description that
                // matches the new record.
                InitDescription();

                CurrentPrimaryKey = GetSelectedPriKey();

                if (CurrentPrimaryKey.IsRunDescriptor)
                {
                    if (!wasRunRecord)
                        isRunRecord = true;

                    // With the sub record row shown, only sub records are refilled here; variables
                    // and activities follow through OnChangeSubRecord when the first sub record is
                    // selected.
                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.SUBRECORD) == DataBaseConstants.KEYFIELDS.SUBRECORD)
                    {
                        InitSubRecord();
                    }
                    else
                    {
                        if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                            InitVariable();

                        if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                            InitActivity();
                    }
                }
                else
                {
                    if (wasRunRecord)
                        isRunRecord = true;

                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                        InitVariable();

                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                        InitActivity();
                }

                ActivateControlsForRecord(CurrentPrimaryKey.Record);
                // A flip adds or removes the sub record row. Example with the default full order:
                // for a run descriptor the sub record takes row 4 (y 128) and variable row 5 (y
                // 158); otherwise variable moves up to row 4.
                if (isRunRecord)
                {
                    UpdateKeyOrder();
                }
                OnItemSelectionChanged(EventArgs.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A run change only raises ChangeSel; it neither refills other lists nor updates the
        /// working key.
        /// </summary>
        private void OnChangeRun(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;
                OnItemSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// This method updates the current primary key when the well well is changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnChangeWell(object sender, EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            if (!m_AdiDB.IsConnected()) return;

            try
            {
                // The working key is updated field by field in dependency order: well, then the
                // runs for that well, then the run number, then descriptions, then the record.
                CurrentPrimaryKey.Well = GetSelectedWell();
                InitRun();
                // The run text shows an alias; it is stored as a run number.
                if (GetSelectedRun() != null)
                CurrentPrimaryKey.Run = m_AdiDB.ConvertToRunNumber(GetSelectedRun());

                InitDescription();

                CurrentPrimaryKey.Description = GetSelectedDescription();

                CurrentPrimaryKey.Record = GetSelectedRecord();

                // Sub records are refilled only for a selected record that is a run descriptor
                // with the sub record field shown; in every other case variables and activities
                // are refilled directly.
                if (CurrentPrimaryKey.Record != null && CurrentPrimaryKey.IsRunDescriptor && ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.SUBRECORD) == DataBaseConstants.KEYFIELDS.SUBRECORD))
                {
                 InitSubRecord();
                }
                else
                {
                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.VARIABLE) == DataBaseConstants.KEYFIELDS.VARIABLE)
                        InitVariable();

                    if ((DataBaseConstants.KEYFIELDS)(DisplayKeyFlag & (int)DataBaseConstants.KEYFIELDS.ACTIVITY) == DataBaseConstants.KEYFIELDS.ACTIVITY)
                        InitActivity();
                }
                OnItemSelectionChanged(EventArgs.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This event handler is executes when selection changes for any of the Primary Keys control items.
        /// The handler calls delegates attached with the event.
        /// </summary>
        /// <param name="e">EventArgs for event</param>
        /// 
        protected internal virtual void OnItemSelectionChanged(EventArgs e)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            // Raises ChangeSel with this control as sender; with no subscribers nothing happens.
            // Subclasses may override it to react before or instead of the event.
            if (ChangeSel != null)
                ChangeSel(this, e);

        }
        /// <summary>
        /// This method gets or sets if Well control can be edited or not.
        /// </summary>
        public bool EditableWell
        {
            get
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                return m_bEditableWell;
            }
            set
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                // Save the setting
                m_bEditableWell = value;
                // DropDown lets the user type a value, which GetSelectedWell returns through Text;
                // DropDownList limits input to the listed entries.
                if (m_bEditableWell)
                    WellCombobox.DropDownStyle = ComboBoxStyle.DropDown;
                else
                    WellCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            }

        }

        /// <summary>
        /// This method gets or sets if Run control can be edited or not.
        /// </summary>
        public bool EditableRun
        {
            get
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                return m_bEditableRun;
            }
            set
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                // Save the setting
                m_bEditableRun = value;
                if (m_bEditableRun)
                    RunCombobox.DropDownStyle = ComboBoxStyle.DropDown;
                else
                    RunCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            }

        }

        /// <summary>
        /// Handler for changing the Description field to editable
        /// </summary>
        public bool EditableDescription
        {
            get
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                return m_bEditableDescription;
            }
            set
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                // Save the setting
                m_bEditableDescription = value;
                if (m_bEditableDescription)
                    DescriptionCombobox.DropDownStyle = ComboBoxStyle.DropDown;
                else
                    DescriptionCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }
        /// <summary>
        /// It selects the default primary key. This method sets or gets the default key.
        /// </summary>
        public ClassAdi.PriKey DefaultKey
        {
            get
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                return DefaultPrimaryKey;
            }
            set
            {
                if (m_bDisposed) throw new ObjectDisposedException(this.Name);
                // Only stores the key; the lists are not reselected until the next Init call or
                // SelectDefaultKey.
                DefaultPrimaryKey = value;
            }
        }

        /// <summary>
        /// It selects the default primary key. This method sets the default key. 
        /// </summary>
        /// <param name="key">new default Primary Key</param>
        public void SelectDefaultKey(ClassAdi.PriKey key)
        {
            if (m_bDisposed) throw new ObjectDisposedException(this.Name);
            try
            {
                // Stores the key and then applies each part whose Status bit is set to its list,
                // record first. Setting a list's text may change its selection and run that list's
                // change handler.
                DefaultPrimaryKey = key; // set the default key

                if (DefaultPrimaryKey != null)
                {
                    if (((ClassAdi.PriKey.KeyStatus)DefaultPrimaryKey.Status & ClassAdi.PriKey.KeyStatus.RECORD) == ClassAdi.PriKey.KeyStatus.RECORD)  //Update the record if not null
                    {
                        SelectDefaultItem(RecordCombobox, DefaultPrimaryKey.Record);
                    }
                    if (((ClassAdi.PriKey.KeyStatus)DefaultPrimaryKey.Status & ClassAdi.PriKey.KeyStatus.WELL) == ClassAdi.PriKey.KeyStatus.WELL)
                    {
                        SelectDefaultItem(WellCombobox, DefaultPrimaryKey.Well);
                    }
                    if (((ClassAdi.PriKey.KeyStatus)DefaultPrimaryKey.Status & ClassAdi.PriKey.KeyStatus.RUN) == ClassAdi.PriKey.KeyStatus.RUN)
                    {
                        // Without a connection the run alias stays empty and the empty text is
                        // matched instead.
                        string Run = "";
                        if (m_AdiDB != null)
                        {
                            Run = m_AdiDB.ConvertToRunAlias(DefaultPrimaryKey.Run);
                        }
                        SelectDefaultItem(RunCombobox, Run);
                    }
                    if (((ClassAdi.PriKey.KeyStatus)DefaultPrimaryKey.Status & ClassAdi.PriKey.KeyStatus.DESCRIPTION) == ClassAdi.PriKey.KeyStatus.DESCRIPTION)
                    {
                        SelectDefaultItem(DescriptionCombobox, DefaultPrimaryKey.Description);
                    }
                    if (((ClassAdi.PriKey.KeyStatus)DefaultPrimaryKey.Status & ClassAdi.PriKey.KeyStatus.SUBRECORD) == ClassAdi.PriKey.KeyStatus.SUBRECORD)
                    {
                        SelectDefaultItem(SubRecordCombobox, DefaultPrimaryKey.SubRecord);
                    }
                    if (((ClassAdi.PriKey.KeyStatus)DefaultPrimaryKey.Status & ClassAdi.PriKey.KeyStatus.VARIABLE) == ClassAdi.PriKey.KeyStatus.VARIABLE)
                    {
                        // The VARIABLE status bit is taken to mean the key has at least one
                        // variable; only the first is used.
                        string variable = DefaultPrimaryKey.Variables[0];
                        SelectDefaultItem(VariableCombobox, variable);
                    }
                    // This check always passes inside the outer null check, so the activity is
                    // applied whatever the key's Status holds.
                    if (DefaultPrimaryKey != null)
                    {
                        string activity = GetDefaultActivity();
                        SelectDefaultItem(ActivityCombobox, activity);
                    }
                }
            }
            catch
            {
                // A message box is shown before the exception is rethrown, so the caller still
                // receives it.
                System.Windows.Forms.MessageBox.Show(InsiteConstants.MSG_ERROR_SETTING_DEFAULTKEY_REALXEDMODE);
                throw;
            }
        }

        #endregion Constructor
        #region ADINotification Methods

        /// <summary>
        /// Handles the server down notification.
        /// </summary>
        public void OnServerDownNotification()
        {
            // Blocks Dispose while the notification is handled. Invoke is synchronous, so the flag
            // is set back only after the UI-thread work has finished.
            bOkTodispose = false;
            if (m_DelegateServerDown == null)
            {
                m_DelegateServerDown = new MethodInvoker(OnServerDown);
            }
            // The notification may arrive on another thread; the UI work is marshalled to the
            // control's thread, or run directly when already on it.
            if (this.InvokeRequired)
            {
                this.Invoke(m_DelegateServerDown);
            }
            else
            {
                OnServerDown();
            }
            bOkTodispose = true;
        }
        /// <summary>
        /// Handles the server reconnect notification.
        /// </summary>
        public void OnServerReconnectNotification()
        {
            // Same pattern as the server-down path: block Dispose, marshal to the UI thread, then
            // release.
            bOkTodispose = false;
            if (m_DelegateReconnect == null)
            {
                m_DelegateReconnect = new MethodInvoker(OnServerReconnect);
            }
            if (this.InvokeRequired)
            {
                this.Invoke(m_DelegateReconnect);
            }
            else
            {
                OnServerReconnect();
            }
            bOkTodispose = true;
        }
        /// <summary>
        /// Timer Event helper fires connection event. 
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="args">EventArgs</param>
        private void OnTimerEvent(object sender, EventArgs args)
        {
            // The timer is switched off first, so each Enabled = true gives exactly one tick.
            if (m_timer != null)
                m_timer.Enabled = false;
            if (m_bDisposed)
                return;

            // While the server is down, a silent reconnection is requested; a successful reconnect
            // arrives later as a reconnect notification, which starts the timer again.
            if (m_bServerDown)
            {
                if (m_AdiDB != null)
                {
                    m_AdiDB.SilentMode = true;
                    m_AdiDB.StartReconnection(true);
                }
            }
            else
            {
                // After a reconnect the lists are reloaded; the down flag is cleared again before
                // InitData runs.
                if (m_bServerReconnect)
                {
                    m_bServerDown = false;
                    InitData();
                }
            }
        }
        /// <summary>
        /// OnServerDown
        /// </summary>
        private void OnServerDown()
        {
            if (m_bDisposed) return;

                // Marking the connection down makes InitRecords refuse to run until a reconnect
                // arrives.
                adiConnectionStatus = false;
                m_bServerDown = true;
                m_bServerReconnect = false;
                // A Windows Forms timer ticks on the UI thread, so OnTimerEvent can touch the
                // controls directly; the first tick comes after 1000 ms.
                if (m_timer == null)
                {
                    m_timer = new System.Windows.Forms.Timer();
                    m_timer.Tick += new EventHandler(OnTimerEvent);
                    m_timer.Interval = 1000;
                }
                m_timer.Enabled = true;
        }
        /// <summary>
        /// OnServerReconnect
        /// </summary>
        private void OnServerReconnect()
        {
            if (m_bDisposed) return;

                // The status is set back to connected before the timer fires, so the InitData call
                // from OnTimerEvent passes the check in InitRecords.
                adiConnectionStatus = true;
                m_bServerReconnect = true;
                m_bServerDown = false;
                if (m_timer == null)
                {
                    m_timer = new System.Windows.Forms.Timer();
                    m_timer.Tick += new EventHandler(OnTimerEvent); ;
                    m_timer.Interval = 1000;
                }
                m_timer.Enabled = true;

        }

        #endregion ADINotification Methods
    }

}
