/*
 * Shows a key hierarchy from an AdiDB connection as a tree that loads one level at a time. Each
 * level node gets a Tag naming its PrimaryKeyParts and a "Temp" child so that it can be expanded.
 * On BeforeExpand that child is removed, and InitTree adds the level that GetNextLevel picks from
 * ActivePrimaryKeyOrder. SetPriKey rebuilds one shared PriKey, CurrentPrimaryKey, by walking from
 * a node up to the root; loading, active-item highlighting, dragging, selection and default-key
 * lookup all read it. Server-down and reconnect notifications are moved onto the UI thread and
 * handled by a one-second timer, which clears the tree and rebuilds it. The expected order is the
 * constructor, then InitParams to open the connection, then InitData to show the server node.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities
{
    /// <summary>
    /// CurrentPrimaryKey is a single instance that each SetPriKey call resets and refills, so any
    /// value read from it describes whichever node was walked last. Methods that loop over nodes
    /// leave it describing the last node they visited.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust"),
      PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class LtTreeCtrl : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// Raised from the AfterSelect handler with EventArgs.Empty, so handlers must read the
        /// selection themselves, for example through GetSelectedPriKey.
        /// </summary>
        public event ItemSelectionChangedEventHandler Changed;
        /// <summary>
        /// Raised by OnDoubleClick with the event arguments that TreeView passed in.
        /// </summary>
        public event DoubleClickEventHandler TreeDoubleClick;
        public delegate void ExpandNodeDel(TreeNode node);

        #region "Data Members"

        /// <summary>
        /// Null until InitParams creates it; the Insert methods, SetPriKey and CompareKey all query
        /// it, so InitParams must run before the tree is expanded.
        /// </summary>
        AdiDB AdiDatabaseConnection;
        /// <summary>
        /// Second TreeView built by InitializeComponent with its own two fixed nodes and
        /// CheckStateImageList; its Enter and AfterSelect events go to the same handlers as this
        /// control's.
        /// </summary>
        System.Windows.Forms.TreeView KeyDataTreeView;
        /// <summary>
        /// The subset of PrimaryKeyOrder whose parts pass the DisplayFields mask, in the same
        /// order; GetNextLevel walks it and index 0 is the level shown under the server node.
        /// </summary>
        PriKey.PrimaryKeyParts[] ActivePrimaryKeyOrder;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList TreeImageList;
        private System.Windows.Forms.ImageList CheckStateImageList;
        LtAdiEventHandler adiEventHandler;
        DSFilter DataFilter;                // Client data filter
        /// <summary>
        /// Key that SelectDefaultItem opens and selects, once when the control first becomes
        /// visible and again on each Validated event.
        /// </summary>
        PriKey DefaultPrimaryKey;
        LtDataSelCommon CommonData = new LtDataSelCommon();
        ContextMenu m_TreeContextMenu;      // Context menu for this ctrl
        PriKey CurrentPrimaryKey = new PriKey();
        /// <summary>
        /// "-Local-" acts as a marker: InitParams replaces it with the server name reported by the
        /// connection.
        /// </summary>
        string ServerName = "-Local-";
        /// <summary>
        /// Default level order. The constructor overwrites it entry by entry from the registry, so
        /// a shorter stored order replaces only the leading entries and a longer one makes the copy
        /// throw IndexOutOfRangeException; SetPriKeyOrder replaces the whole array instead.
        /// </summary>
        PriKey.PrimaryKeyParts[] PrimaryKeyOrder = { 
                                            PriKey.PrimaryKeyParts.PartServer, 
                                            PriKey.PrimaryKeyParts.PartWell, 
                                            PriKey.PrimaryKeyParts.PartRun, 
                                            PriKey.PrimaryKeyParts.PartRecord, 
                                            PriKey.PrimaryKeyParts.PartDescription,
                                            PriKey.PrimaryKeyParts.PartSubRecord,
                                            PriKey.PrimaryKeyParts.PartVariable,
                                            PriKey.PrimaryKeyParts.PartActivity
                                        };
        /// <summary>
        /// Option list name passed to GetActivities when InitParams fills the activities
        /// collection.
        /// </summary>
        string OptionListName = "T/D Activity";
        /// <summary>
        /// 255 sets the low eight bits, so every part whose value lies within those bits passes the
        /// SetActivePriKeyOrder test until InitParams or DisplayFields supplies another mask.
        /// </summary>
        int CurrentDisplayFields = 255;
        /// <summary>
        /// Holds the find settings between searches; it seeds the dialog each time and is replaced
        /// only when the dialog closes with OK.
        /// </summary>
        FindVarData m_FindVarData = new FindVarData();
        #endregion

        #region "Member Functions"
        /// <summary>
        /// InitializeComponent must run first because it creates m_TreeContextMenu and the image
        /// lists; the menu items below would otherwise be added to a null menu.
        /// </summary>
        public LtTreeCtrl()
        {
            try
            {
                // This call is required by the Windows.Forms Designer.
                InitializeComponent();
                // A null result from the registry keeps the built-in order above.
                PriKey.PrimaryKeyParts[] priKeyOrder = RegistrySetting.GetPriKeyOrder();
                if (priKeyOrder != null)
                {
                    for (int i = 0; i < priKeyOrder.Length; i++)
                        PrimaryKeyOrder[i] = priKeyOrder[i];
                }

                // ALL_KEYFIELDS is a bit mask over the PrimaryKeyParts values. Each part whose
                // value bits are all present in the mask is kept, in PrimaryKeyOrder order (see
                // SetActivePriKeyOrder).
                SetActivePriKeyOrder((int)DataBaseConstants.KEYFIELDS.ALL_KEYFIELDS);

                // The control starts empty; InitData or InitTree(null) adds the server node later.
                Nodes.Clear();
                // The three items are shown by the private OnMouseUp handler on a right-button
                // release.
                MenuItem miTreeCollapse = new MenuItem(InsiteConstants.MenuStrCollapse);
                MenuItem miTreeExpand = new MenuItem(InsiteConstants.MenuStrExpand);
                MenuItem miFindKey = new MenuItem(InsiteConstants.MenuStrFindKey);
                miTreeCollapse.Click += new EventHandler(this.OnCollapseAll);
                miTreeExpand.Click += new EventHandler(this.OnExpandAll);
                miFindKey.Click += new EventHandler(this.OnFindKey);
                m_TreeContextMenu.MenuItems.Add(miTreeCollapse);
                m_TreeContextMenu.MenuItems.Add(miTreeExpand);
                m_TreeContextMenu.MenuItems.Add(miFindKey);
                // ResizeRedraw makes the whole control repaint on resize instead of only the newly
                // exposed area.
                SetStyle(ControlStyles.ResizeRedraw, true);
                // Keeps the selected node highlighted after focus leaves, which makes nodes picked
                // by SelectDefaultItem or a search visible while the user works elsewhere.
                this.HideSelection = false;
                // The control font becomes bold and m_NodeFont is a regular copy of the original.
                // Nodes without their own NodeFont draw bold, so only nodes given m_NodeFont, such
                // as inactive wells, appear in the regular weight.
                Font f = this.Font;
                Font bold = new Font(f, FontStyle.Bold);
                this.Font = bold;
                m_NodeFont = new Font(f, FontStyle.Regular);

                // Tree Server Down
                if (m_DelegateServerDown == null)
                {
                    // These delegates are created once and passed to Invoke so that OnServerDown
                    // and OnServerReconnect run on the control's thread.
                    m_DelegateServerDown = new MethodInvoker(OnServerDown);
                }

                if (m_DelegateReconnect == null)
                {
                    m_DelegateReconnect = new MethodInvoker(OnServerReconnect);
                }

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns at once on a second call. Other members check m_bDisposed and throw
        /// ObjectDisposedException, while the timer and notification paths return quietly instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_bDisposed)
                return;

            try
            {
                // Waits until no server-down or reconnect notification is running (see
                // bOkTodispose), handling messages meanwhile so that a notification waiting in
                // Invoke for this thread can finish.
                while (!bOkTodispose)
                    Application.DoEvents();
                // The connection is closed and released whether or not disposing is true, so a
                // finalizer call also shuts it down.
                if (AdiDatabaseConnection != null)
                {
                    AdiDatabaseConnection.CloseRtRecords();
                    AdiDatabaseConnection.Dispose();
                    AdiDatabaseConnection = null;
                }
                // The event handler is released after the connection it was attached to in
                // InitParams.
                if (adiEventHandler != null)
                {
                    adiEventHandler.Dispose();
                    adiEventHandler = null;
                }

                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                // Clean up timer resource
                if (m_timer != null)
                {
                    // The timer exists only after a server-down or reconnect notification has
                    // created it.
                    m_timer.Dispose();
                }

                // Clean up font object
                if (m_NodeFont != null)
                    m_NodeFont.Dispose();

                // Clean up string collection
                if (activities != null)
                {
                    // The activity list is emptied and dropped; InsertActivities after this point
                    // would fail, which the m_bDisposed guard prevents.
                    activities.Clear();
                    activities = null;
                }

                // m_bDisposed is set only after the base class finishes, so an exception in
                // base.Dispose leaves the control able to retry disposal.
                base.Dispose(disposing);
                m_bDisposed = true;
                GC.SuppressFinalize(this);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Order matters here: SetPriKeyOrder must replace PrimaryKeyOrder before
        /// SetActivePriKeyOrder filters it with displayFields, otherwise the active order would be
        /// built from the old level order. A null priKeyOrder keeps the current order.
        /// </summary>
        public void InitParams(string serverName, DSFilter dsFilter, int displayFields, PriKey.PrimaryKeyParts[] priKeyOrder, PriKey defaultKey)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            ServerName = serverName;
            DataFilter = dsFilter;
            DefaultPrimaryKey = defaultKey;
            SetPriKeyOrder(priKeyOrder);
            CurrentDisplayFields = displayFields;
            SetActivePriKeyOrder(CurrentDisplayFields);
            try
            {
                // A new connection is created on each call; a previous one is not closed here.
                AdiDatabaseConnection = new AdiDB(0, true);
                // The marker is resolved to the real server name so that the server node's text
                // and the Initialize call use it.
                if (ServerName == "-Local-")
                {
                    ServerName = AdiDatabaseConnection.Server;
                }
                // SilentMode is set before Initialize so that the connection attempt itself runs
                // with it.
                AdiDatabaseConnection.SilentMode = true;
                AdiDatabaseConnection.Initialize(ServerName, false);
                // If the connection is not up, adiConnectionStatus stays false and every Insert
                // method except InsertActivities returns false, leaving only the server node until
                // a reconnect notification rebuilds the tree.
                if ((AdiDatabaseConnection != null) && AdiDatabaseConnection.IsConnected())
                {
                    adiConnectionStatus = true;
                }

                // Subscribe to adi dll events
                adiEventHandler = new LtAdiEventHandler(AdiDatabaseConnection);
                AdiDatabaseConnection.EventHandler = adiEventHandler;

                LtAdiEventHandler.AdiDescChangeEventCallback descCB = new LtAdiEventHandler.AdiDescChangeEventCallback(OnActiveDescChangeNotification);
                LtAdiEventHandler.AdiWellChangeEventCallback wellCB = new LtAdiEventHandler.AdiWellChangeEventCallback(this.OnActiveWellChangeNotification);
                LtAdiEventHandler.AdiRunChangeEventCallback runCB = new LtAdiEventHandler.AdiRunChangeEventCallback(this.OnActiveRunChangeNotification);

                adiEventHandler.SetWellChangeCallback(wellCB);
                adiEventHandler.SetRunChangeCallback(runCB);
                adiEventHandler.SetDescChangeCallback(descCB);

                // These two events can arrive off the UI thread; the notification methods check
                // InvokeRequired before touching the tree.
                adiEventHandler.ServerDownEvent += new AdiEventHandler.OnServerDownHandler(OnServerDownNotification);
                adiEventHandler.ServerReconnectEvent += new AdiEventHandler.OnServerReconnectHandler(OnServerReconnectNotification);

                // Initialize string collection for TD activities
                DatabaseInformation.GetActivities(AdiDatabaseConnection, OptionListName, ref activities);
            }
            catch
            {
                // The fields set before the try block keep their new values, and the exception
                // still reaches the caller after the message is shown.
                MessageBox.Show(InsiteConstants.MSG_DATABASE_CONNECTION_NOTAVAILABLE);
                throw;
            }
        }
        /// <summary>
        /// Runs on the UI thread, since it is driven by a Windows Forms timer.
        /// </summary>
        private void OnTimerEvent(object sender, EventArgs args)
        {
            if (m_bDisposed)
                return;

            // The timer fires once per notification. OnServerDown and OnServerReconnect turn it
            // back on, and it stays on while a reconnect waits for the connection.
            m_timer.Enabled = false;

            // Server down: the tree is emptied and, if the connection reports it is not connected,
            // reconnection is started; the timer is not re-enabled on this path.
            if (m_bServerDown)
            {
                Nodes.Clear();
                if ((AdiDatabaseConnection != null) && !AdiDatabaseConnection.IsConnected())
                {
                    AdiDatabaseConnection.StartReconnection(true);
                }
            }
            else if (m_bServerReconnect)
            {
                // Reconnect: when the connection is up, the status flag is restored and the tree
                // rebuilt from the server node. Otherwise the timer is turned back on and checks
                // again a second later, so a connection that comes up three ticks after the notice
                // is rebuilt on the fourth tick, about four seconds in.
                if ((AdiDatabaseConnection != null) && (AdiDatabaseConnection.IsConnected() == true))
                {
                    adiConnectionStatus = true;
                    m_bServerDown = false;
                    InitData();
                }
                else
                {
                    m_timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Reached only through OnServerDownNotification, directly or through Invoke, so it runs on
        /// the UI thread.
        /// </summary>
        private void OnServerDown()
        {
            if (m_bDisposed)
                return;

            // Clearing the status flag first makes any expansion before the timer fires add no
            // children.
            adiConnectionStatus = false;
            // The timer is created on first use and shared with OnServerReconnect, so its single
            // Tick handler reads the two flags to decide what to do.
            if (m_timer == null)
            {
                m_timer = new System.Windows.Forms.Timer();
                m_timer.Tick += new EventHandler(this.OnTimerEvent);
                m_timer.Interval = 1000;
            }
            // The two flags are always set as a pair, one true and one false, so OnTimerEvent
            // follows only the most recent notification.
            m_bServerDown = true;
            m_bServerReconnect = false;
            m_timer.Enabled = true;
        }

        private void OnServerReconnect()
        {
            if (m_bDisposed)
                return;

            // A reconnect notice replaces a pending server-down notice; the next tick checks
            // IsConnected before rebuilding.
            m_bServerReconnect = true;
            m_bServerDown = false;
            if (m_timer == null)
            {
                m_timer = new System.Windows.Forms.Timer();
                m_timer.Tick += new EventHandler(this.OnTimerEvent);
                m_timer.Interval = 1000;
            }
            m_timer.Enabled = true;
        }
        /// <summary>
        /// With a null node only the server node is created. Otherwise CurrentPrimaryKey is rebuilt
        /// for the node, the next level is chosen, and the matching Insert method adds that level's
        /// children under the node. A level of -1, or one without a case, adds nothing, so the node
        /// ends up without children.
        /// </summary>
        public void InitTree(TreeNode treeNode)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                if (treeNode == null)	// Populate server nodes
                {
                    treeNode = InsertServerNode();
                    return;
                }

                // CurrentPrimaryKey now describes treeNode and is also the key each Insert method
                // receives below.
                SetPriKey(treeNode);

                // Get the next level of keyHierarchy based on the treeNode being passed in
                int currentLevel = GetNextLevel(treeNode);

                switch ((PriKey.PrimaryKeyParts)currentLevel)
                {
                    case PriKey.PrimaryKeyParts.PartWell:
                        InsertWells(treeNode, CurrentPrimaryKey);
                        break;
                    case PriKey.PrimaryKeyParts.PartRun:
                        InsertRuns(treeNode, CurrentPrimaryKey);
                        break;
                    case PriKey.PrimaryKeyParts.PartRecord:
                        InsertRecords(treeNode, CurrentPrimaryKey);
                        break;
                    case PriKey.PrimaryKeyParts.PartDescription:
                        InsertDescriptions(treeNode, CurrentPrimaryKey);
                        break;
                    case PriKey.PrimaryKeyParts.PartSubRecord:
                        InsertSubRecords(treeNode, CurrentPrimaryKey);
                        break;
                    case PriKey.PrimaryKeyParts.PartVariable:
                        InsertVariables(treeNode, CurrentPrimaryKey);
                        break;
                    case PriKey.PrimaryKeyParts.PartActivity:
                        // Activities are only added for non-descriptor keys, and only when the
                        // database reports a T/D activity for this key; otherwise the node keeps
                        // no children.
                        if (!CurrentPrimaryKey.IsDescriptor)
                        {
                            if (DatabaseInformation.IsTDActivityPresent(AdiDatabaseConnection, CurrentPrimaryKey))
                            {
                                InsertActivities(treeNode, CurrentPrimaryKey);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Also called by OnTimerEvent after a reconnect, which drops every loaded branch and
        /// starts again from the server node.
        /// </summary>
        public void InitData()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                Nodes.Clear();
                InitTree(null);  // Need to populate the 1st level.
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Creates the only root node. Its Tag is PartServer and its "Temp" child makes it
        /// expandable, so the first expansion calls InitTree, which loads ActivePrimaryKeyOrder[0]
        /// under it.
        /// </summary>
        public TreeNode InsertServerNode()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            TreeNode node = null;

            try
            {
                // Remove all nodes from tree
                Nodes.Clear();
                if (ServerName == null)
                {
                    // A null ServerName falls back to the same marker text the field starts with.
                    node = Nodes.Add("-Local-");
                }
                else
                {
                    node = Nodes.Add(ServerName);
                }
                // Tags hold boxed PrimaryKeyParts values that GetNextLevel and CompareKey unbox as
                // int, which requires the enum's underlying type to be int.
                node.Tag = PriKey.PrimaryKeyParts.PartServer;
                node.ImageIndex = 0;
                node.SelectedImageIndex = 1;
                // Placeholder child only; ExpandTree clears it before loading real children, and
                // SetPriKey must not be given it because its Tag is null.
                node.Nodes.Add("Temp");
            }
            catch
            {
                throw;
            }
            return node;
        }
        /// <summary>
        /// True only after InitParams or a reconnect finds the connection up, and cleared by
        /// OnServerDown; the Insert methods check it before anything else, so they return false
        /// even on a disposed control while it is false.
        /// </summary>
        bool adiConnectionStatus = false;

        /// <summary>
        /// Adds one node per well name returned for the key and filter, using images 2 and 3.
        /// </summary>
        public bool InsertWells(TreeNode treeNode, PriKey priKey)
        {
            if (adiConnectionStatus == false)
                return false;

            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool itemsAvailable = false;
            List<string> arrWells = null;

            try
            {
                // Get the list of wells based on the PriKey and Filter
                // Could have been distilled down based on the last level expansion
                arrWells = DatabaseInformation.GetWellNames(AdiDatabaseConnection, priKey, DataFilter);
                // GetWellNames must return a non-null list. itemsAvailable is never set, so this
                // method always returns false.
                for (int i = 0; i < arrWells.Count; i++)
                {
                    // Adding a node returns it, so Tag, images and font can be set before the next
                    // name.
                    TreeNode wellNode = treeNode.Nodes.Add(arrWells[i].ToString());
                    wellNode.Tag = PriKey.PrimaryKeyParts.PartWell;
                    wellNode.ImageIndex = 2;
                    wellNode.SelectedImageIndex = 3;
                    // Only inactive wells get the regular font; active wells keep the control's
                    // bold font.
                    if (DatabaseInformation.IsActiveWell(AdiDatabaseConnection, wellNode.Text) == false)
                    {
                        wellNode.NodeFont = m_NodeFont;
                        // Bypass borland bug
                        wellNode.Text = arrWells[i].ToString();
                    }
                    // Add a temp node to invoke the on expand
                    // tree event wich will do a complete and manual
                    // initialization of that branch of the tree
                    wellNode.Nodes.Add("Temp");
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The list came from GetWellNames and is only emptied here, not released.
                if (arrWells != null)
                    arrWells.Clear();
            }
            return itemsAvailable;
        }

        /// <summary>
        /// Returns the GetRunAliases status; when it is false no run nodes are added. The run names
        /// are node texts that SetPriKey later turns back into run numbers with
        /// getRunNumberForAlias.
        /// </summary>
        public bool InsertRuns(TreeNode treeNode, PriKey priKey)
        {
            if (adiConnectionStatus == false)
                return false;

            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            List<string> arrRunNames = null;
            bool bStatus = false;
            try
            {
                arrRunNames = new List<string>();
                bStatus = DatabaseInformation.GetRunAliases(AdiDatabaseConnection, priKey, DataFilter, ref arrRunNames);
                if (bStatus == true)
                {
                    for (int i = 0; i < arrRunNames.Count; i++)  // If > max items, Dialog box will take care of limiting search and paging through results.
                    {
                        TreeNode runNode = treeNode.Nodes.Add(arrRunNames[i].ToString());
                        runNode.Tag = PriKey.PrimaryKeyParts.PartRun;
                        runNode.ImageIndex = 4;
                        runNode.SelectedImageIndex = 5;
                        // When called from InitTree, priKey and CurrentPrimaryKey are the same
                        // object, and this call resets it for each run node, so after the loop it
                        // describes the last run added rather than the parent. The run list has
                        // already been fetched, so the query itself is not affected.
                        SetPriKey(runNode);
                        if (DatabaseInformation.IsActiveRun(AdiDatabaseConnection, CurrentPrimaryKey) == false)
                        {
                            runNode.NodeFont = m_NodeFont;
                        }
                        // Add a temp node to invoke the on expand
                        // tree event wich will do a complete and manual
                        // initialization of that branch of the tree
                        runNode.Nodes.Add("Temp");
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (arrRunNames != null)
                    arrRunNames.Clear();
            }
            return bStatus;
        }

        /// <summary>
        /// Unlike the other Insert methods, this one throws ArgumentNullException for a null node
        /// or key, but only after the connection-status check passes.
        /// </summary>
        public bool InsertRecords(TreeNode treeNode, PriKey priKey)
        {
            if (adiConnectionStatus == false)
                return false;

            if ((treeNode == null) || (priKey == null))
            {
                throw new ArgumentNullException();
            }

            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool bStatus = false;
            List<string> arrRecords = null;

            try
            {

                arrRecords = new List<string>();
                bStatus = DatabaseInformation.GetRecordNames(AdiDatabaseConnection, priKey, DataFilter, ref arrRecords);
                if (bStatus == true)
                {
                    for (int i = 0; i < arrRecords.Count; i++)  // If > max items, Dialog box will take care of limiting search and paging through results.
                    {
                        TreeNode recordNode = treeNode.Nodes.Add(arrRecords[i].ToString());
                        recordNode.Tag = PriKey.PrimaryKeyParts.PartRecord;
                        recordNode.ImageIndex = 6;
                        recordNode.SelectedImageIndex = 7;
                        // Every record node starts checked.
                        recordNode.Checked = true;  // Check all records by default
                        // Add a temp node to invoke the on expand
                        // tree event wich will do a complete and manual
                        // initialization of that branch of the tree
                        recordNode.Nodes.Add("Temp");
                        // All record nodes use the regular font, as no active state is looked up
                        // for records.
                        recordNode.NodeFont = m_NodeFont;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // arrRecords is assigned as the first step inside the try block.
                arrRecords.Clear();

            }
            return bStatus;
        }

        /// <summary>
        /// Descriptions use images 8 and 9 and are styled by active state like runs.
        /// </summary>
        public bool InsertDescriptions(TreeNode treeNode, PriKey priKey)
        {
            if (adiConnectionStatus == false)
                return false;

            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool bStatus = false;
            // Object that will be passed in and filled with a list of descriptions
            List<string> arrDescNames = null;

            try
            {
                // The current pass is read once; when it is null every description is shown in the
                // regular font without asking IsActiveDesc.
                string currentPass = AdiDatabaseConnection.GetCurrentPass();
                arrDescNames = new List<string>();
                // Rebuilds CurrentPrimaryKey for the parent node before the query; the loop below
                // then resets it for each description node.
                SetPriKey(treeNode);
                bStatus = DatabaseInformation.GetDescriptions(AdiDatabaseConnection, priKey, DataFilter, ref arrDescNames);
                if (bStatus == true)
                {
                    for (int i = 0; i < arrDescNames.Count; i++)  // If > max items, Dialog box will take care of limiting search and paging through results.
                    {
                        TreeNode descNode = treeNode.Nodes.Add(arrDescNames[i].ToString());
                        descNode.Tag = PriKey.PrimaryKeyParts.PartDescription;
                        descNode.ImageIndex = 8;
                        descNode.SelectedImageIndex = 9;
                        SetPriKey(descNode);

                        if (currentPass == null || DatabaseInformation.IsActiveDesc(AdiDatabaseConnection, CurrentPrimaryKey) == false)
                        {
                            descNode.NodeFont = m_NodeFont;
                        }
                        // Add a temp node to invoke the on expand
                        // tree event wich will do a complete and manual
                        // initialization of that branch of the tree
                        descNode.Nodes.Add("Temp");
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (arrDescNames != null)
                {
                    arrDescNames.Clear();
                }
            }
            return bStatus;
        }

        /// <summary>
        /// Sub-records come back in a StringCollection rather than a List; each one is added with
        /// images 10 and 11 in the regular font.
        /// </summary>
        public bool InsertSubRecords(TreeNode treeNode, PriKey priKey)
        {
            if (adiConnectionStatus == false)
                return false;

            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool bStatus = false;
            // Object that will be passed in and filled with a list of descriptors
            StringCollection arrSubRecordNames = null;

            try
            {
                arrSubRecordNames = new StringCollection();
                bStatus = DatabaseInformation.GetSubRecords(AdiDatabaseConnection, priKey, DataFilter, ref arrSubRecordNames);
                if (bStatus == true)
                {
                    for (int i = 0; i < arrSubRecordNames.Count; i++)  // If > max items, Dialog box will take care of limiting search and paging through results.
                    {
                        TreeNode subRecNode = treeNode.Nodes.Add(arrSubRecordNames[i].ToString());
                        subRecNode.Tag = PriKey.PrimaryKeyParts.PartSubRecord;
                        subRecNode.ImageIndex = 10;
                        subRecNode.SelectedImageIndex = 11;
                        // Add a temp node to invoke the on expand
                        // tree event wich will do a complete and manual
                        // initialization of that branch of the tree
                        subRecNode.Nodes.Add("Temp");
                        subRecNode.NodeFont = m_NodeFont;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (arrSubRecordNames != null)
                {
                    arrSubRecordNames.Clear();
                    arrSubRecordNames = null;
                }
            }
            return bStatus;
        }

        /// <summary>
        /// Variable nodes use images 12 and 13 in the regular font.
        /// </summary>
        public bool InsertVariables(TreeNode treeNode, PriKey priKey)
        {
            if (adiConnectionStatus == false)
                return false;

            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool bStatus = false;
            List<string> arrVariables = null;

            try
            {
                arrVariables = new List<string>();
                bStatus = DatabaseInformation.GetVariables(AdiDatabaseConnection, priKey, DataFilter, ref arrVariables);
                if (bStatus == true)
                {
                    for (int i = 0; i < arrVariables.Count; i++)  // If > max items, Dialog box will take care of limiting search and paging through results.
                    {
                        TreeNode varNode = treeNode.Nodes.Add(arrVariables[i].ToString());
                        varNode.Tag = PriKey.PrimaryKeyParts.PartVariable;
                        varNode.ImageIndex = 12;
                        varNode.SelectedImageIndex = 13;
                        // Add a temp node to invoke the on expand
                        // tree event wich will do a complete and manual
                        // initialization of that branch of the tree
                        varNode.Nodes.Add("Temp");
                        varNode.NodeFont = m_NodeFont;
                    }
                }
                else
                {
                    // A failed lookup shows a message box and leaves the branch empty; the method
                    // still returns the false status.
                    MessageBox.Show(InsiteConstants.MSG_ERROR_GETTING_VARS);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (arrVariables != null)
                {
                    arrVariables.Clear();
                    arrVariables = null;
                }
            }
            return bStatus;
        }

        /// <summary>
        /// Filled by InitParams from the option list and shared by all activity branches.
        /// </summary>
        StringCollection activities = new StringCollection();
        /// <summary>
        /// Uses the shared activities list and ignores priKey, so every activity branch lists the
        /// same names, and it returns true even when the list is empty. Each activity node still
        /// gets a "Temp" child; when PartActivity is the last active level, expanding one makes
        /// GetNextLevel return -1 and the node ends up empty.
        /// </summary>
        public bool InsertActivities(TreeNode treeNode, PriKey priKey)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool bStatus = true;

            try
            {
                for (int i = 0; i < activities.Count; i++)
                {
                    TreeNode varNode = treeNode.Nodes.Add(activities[i].ToString());
                    varNode.Tag = PriKey.PrimaryKeyParts.PartActivity;
                    varNode.ImageIndex = 14;
                    varNode.SelectedImageIndex = 15;
                    // Add a temp node to invoke the on expand
                    // tree event wich will do a complete and manual
                    // initialization of that branch of the tree
                    varNode.Nodes.Add("Temp");
                    varNode.NodeFont = m_NodeFont;
                }
            }
            catch
            {
                throw;
            }


            return bStatus;
        }

        /// <summary>
        /// Keeps each part whose value bits all appear in fields, in PrimaryKeyOrder order. For a
        /// part value 4, fields 5 gives 5 &amp; 4 = 4 and keeps it, while fields 3 gives 0 and
        /// drops it; a part whose value is 0 passes any mask. The tree is not rebuilt here.
        /// </summary>
        public void SetActivePriKeyOrder(int fields)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            ArrayList arrFilteredLevels = null;
            try
            {
                arrFilteredLevels = new ArrayList();
                for (int i = 0; i < PrimaryKeyOrder.Length; i++)
                {
                    if ((fields & (int)PrimaryKeyOrder[i]) == (int)PrimaryKeyOrder[i])
                    {
                        arrFilteredLevels.Add(PrimaryKeyOrder[i]);
                    }
                }
                // The filtered list is copied into a fresh typed array, so the previous
                // ActivePrimaryKeyOrder array is left as it was.
                ActivePrimaryKeyOrder = new PriKey.PrimaryKeyParts[arrFilteredLevels.Count];
                for (int i = 0; i < arrFilteredLevels.Count; i++)
                {
                    ActivePrimaryKeyOrder[i] = (PriKey.PrimaryKeyParts)arrFilteredLevels[i];
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (arrFilteredLevels != null)
                {
                    arrFilteredLevels.Clear();
                    arrFilteredLevels = null;
                }
            }
        }

        /// <summary>
        /// Returns the PrimaryKeyParts value of the level to load under treeNode, or -1 when it is
        /// already the last active level. The scan starts at the node's depth, counting ancestors
        /// but skipping server nodes, and searches forward from there for the node's own level.
        /// With an active order of Well, Run, Record, a run node below a well and the server gives
        /// depth 1; Run is found at index 1 and Record is returned.
        /// </summary>
        private int GetNextLevel(TreeNode treeNode)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            int retLevel = -1;

            try
            {
                if (treeNode == null)
                {
                    retLevel = (int)ActivePrimaryKeyOrder[0];
                    return retLevel;
                }
                else
                {
                    int nLastLevel = 0;
                    // A null Tag counts as level 0 here, but the ancestor walk below unboxes each
                    // parent's Tag directly.
                    if (treeNode.Tag != null)
                        nLastLevel = (int)treeNode.Tag;
                    if (nLastLevel == (int)PriKey.PrimaryKeyParts.PartServer)
                    {
                        retLevel = (int)ActivePrimaryKeyOrder[0];
                        return retLevel;
                    }
                    // Jump ahead to the current level in the key hierarchy minus the number of
                    // empty nodes (serverNode) before the Top node (server nodes are not considered
                    // in the pre-defined hierachy
                    int found = 0;
                    int index = 0;
                    TreeNode firstNonServerNode = treeNode;
                    while (firstNonServerNode.Parent != null)
                    {
                        firstNonServerNode = firstNonServerNode.Parent;
                        index++;
                        if ((int)firstNonServerNode.Tag == (int)PriKey.PrimaryKeyParts.PartServer)
                            index--;
                    }
                    found = index;
                    for (; found < ActivePrimaryKeyOrder.Length; found++)
                    {
                        if ((int)ActivePrimaryKeyOrder[found] == nLastLevel)
                        {
                            break;
                        }
                    }
                    // If the node's level is not found from its depth onward, found reaches Length
                    // and the result stays -1.
                    if (found < (ActivePrimaryKeyOrder.Length - 1))
                    {
                        retLevel = (int)ActivePrimaryKeyOrder[++found];
                    }
                    // The sub-record level is only kept when the current key is a run descriptor.
                    // Otherwise it is stepped over to the following level. CurrentPrimaryKey must
                    // already describe treeNode before this check, which is why InitTree calls
                    // SetPriKey straight before GetNextLevel.
                    if (retLevel == (int)PriKey.PrimaryKeyParts.PartSubRecord)
                    {
                        if (CurrentPrimaryKey.IsRunDescriptor == false)
                        {
                            // The level after the skipped sub-record level is used, or -1 when
                            // sub-record was the last active level.
                            retLevel = (found < (ActivePrimaryKeyOrder.Length - 1)) ? (int)ActivePrimaryKeyOrder[++found] : -1;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return retLevel;
        }

        /// <summary>
        /// Returns false only for a null node. Otherwise the key is reset, then filled from the
        /// node and each ancestor according to their Tags; a run node's text is converted back to a
        /// run number. Every node on the path needs a non-null Tag, since unboxing a null Tag
        /// throws NullReferenceException.
        /// </summary>
        public bool SetPriKey(TreeNode CurrentTreeNode)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                if (CurrentTreeNode == null)
                {
                    return false;
                }
                CurrentPrimaryKey.Initialize();
                for (TreeNode walkNode = CurrentTreeNode; (walkNode != null); walkNode = walkNode.Parent)
                {
                    string szval = walkNode.Text;
                    PriKey.PrimaryKeyParts nextType = (PriKey.PrimaryKeyParts)walkNode.Tag;
                    switch (nextType)
                    {
                        case PriKey.PrimaryKeyParts.PartWell:
                            {
                                CurrentPrimaryKey.Well = szval;
                                break;
                            }
                        case PriKey.PrimaryKeyParts.PartRun:
                            {
                                int val = DatabaseInformation.getRunNumberForAlias(AdiDatabaseConnection, szval);
                                CurrentPrimaryKey.Run = val;
                                break;
                            }
                        case PriKey.PrimaryKeyParts.PartRecord:
                            {
                                CurrentPrimaryKey.Record = szval;
                                break;
                            }
                        case PriKey.PrimaryKeyParts.PartDescription:
                            {
                                CurrentPrimaryKey.Description = szval;
                                break;
                            }
                        case PriKey.PrimaryKeyParts.PartVariable:
                            {
                                // Variables is a collection, so this adds rather than overwrites;
                                // one path holds at most one variable node when the tree is built
                                // by InitTree.
                                CurrentPrimaryKey.Variables.Add(szval);
                                break;
                            }
                        case PriKey.PrimaryKeyParts.PartSubRecord:
                            {
                                CurrentPrimaryKey.SubRecord = szval;
                                break;
                            }
                        case PriKey.PrimaryKeyParts.PartActivity:
                            {
                                CurrentPrimaryKey.Activity = szval;
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Only adds the disposed check; the handler wired in InitializeComponent still runs
        /// through base.OnMouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            base.OnMouseDown(e);
        }

        /// <summary>
        /// m_bInit makes this a one-time selection: the first VisibleChanged event with a default
        /// key present selects it, and later ones do nothing.
        /// </summary>
        private void OnVisibleChanged(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                if ((m_bInit) && (DefaultPrimaryKey != null))
                {
                    SelectDefaultItem(DefaultPrimaryKey);
                    m_bInit = false;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Shares m_bInit with OnVisibleChanged, so whichever runs first with a default key set
        /// uses up the one-time selection.
        /// </summary>
        private void OnParentChanged(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                if ((m_bInit) && (DefaultPrimaryKey != null))
                {
                    SelectDefaultItem(DefaultPrimaryKey);
                    m_bInit = false;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Shows the context menu at the pointer, in this control's client coordinates, after a
        /// right-button release.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (e.Button == MouseButtons.Right)
            {
                m_TreeContextMenu.Show(this, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Unlike the visibility handler, this reselects the default key on every Validated event.
        /// </summary>
        private void OnValidated(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (DefaultPrimaryKey != null)
            {
                SelectDefaultItem(DefaultPrimaryKey);
            }
        }

        private void OnEnter(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);
        }

        /// <summary>
        /// Only adds the disposed check before the base handling, which raises MouseUp for the
        /// private handler below.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                base.OnMouseUp(e);
            }
            catch
            {
                throw;
            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            base.OnMouseLeave(e);
        }
        #endregion

        #region Generated Code
        /// <summary>
        /// TreeImageList holds the images indexed by the Insert methods in pairs of normal and
        /// selected images: 0/1 for the server, 2/3 for wells, up to 14/15 for activities.
        /// BeforeExpand drives the level-by-level loading, and AfterSelect raises Changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node1");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Node0", new System.Windows.Forms.TreeNode[] {
            treeNode1});
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LtTreeCtrl));
            this.KeyDataTreeView = new System.Windows.Forms.TreeView();
            this.CheckStateImageList = new System.Windows.Forms.ImageList(this.components);
            this.TreeImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_TreeContextMenu = new System.Windows.Forms.ContextMenu();
            this.SuspendLayout();
            // 
            // KeyDataTreeView
            // 
            this.KeyDataTreeView.ImageIndex = 0;
            this.KeyDataTreeView.ImageList = this.CheckStateImageList;
            this.KeyDataTreeView.LineColor = System.Drawing.Color.Empty;
            this.KeyDataTreeView.Location = new System.Drawing.Point(140, 17);
            this.KeyDataTreeView.Name = "KeyDataTreeView";
            treeNode1.Name = "";
            treeNode1.Text = "Node1";
            treeNode2.Name = "";
            treeNode2.Text = "Node0";
            this.KeyDataTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2});
            this.KeyDataTreeView.SelectedImageIndex = 0;
            this.KeyDataTreeView.Size = new System.Drawing.Size(121, 97);
            this.KeyDataTreeView.TabIndex = 0;
            this.KeyDataTreeView.Enter += new System.EventHandler(this.OnEnter);
            this.KeyDataTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.KeyDataTreeView_AfterSelect);
            // 
            // CheckStateImageList
            // 
            this.CheckStateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("CheckStateImageList.ImageStream")));
            this.CheckStateImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.CheckStateImageList.Images.SetKeyName(0, "");
            this.CheckStateImageList.Images.SetKeyName(1, "");
            this.CheckStateImageList.Images.SetKeyName(2, "");
            // 
            // TreeImageList
            // 
            this.TreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TreeImageList.ImageStream")));
            this.TreeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.TreeImageList.Images.SetKeyName(0, "");
            this.TreeImageList.Images.SetKeyName(1, "");
            this.TreeImageList.Images.SetKeyName(2, "");
            this.TreeImageList.Images.SetKeyName(3, "");
            this.TreeImageList.Images.SetKeyName(4, "");
            this.TreeImageList.Images.SetKeyName(5, "");
            this.TreeImageList.Images.SetKeyName(6, "");
            this.TreeImageList.Images.SetKeyName(7, "");
            this.TreeImageList.Images.SetKeyName(8, "");
            this.TreeImageList.Images.SetKeyName(9, "");
            this.TreeImageList.Images.SetKeyName(10, "");
            this.TreeImageList.Images.SetKeyName(11, "");
            this.TreeImageList.Images.SetKeyName(12, "");
            this.TreeImageList.Images.SetKeyName(13, "");
            this.TreeImageList.Images.SetKeyName(14, "");
            this.TreeImageList.Images.SetKeyName(15, "");
            this.TreeImageList.Images.SetKeyName(16, "");
            this.TreeImageList.Images.SetKeyName(17, "");
            // 
            // LtTreeCtrl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ImageIndex = 0;
            this.ImageList = this.TreeImageList;
            this.SelectedImageIndex = 0;
            this.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnBeforeExpandTree);
            this.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.KeyDataTreeView_AfterSelect);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDrag);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Also wired to KeyDataTreeView's AfterSelect; either way this control raises Changed.
        /// </summary>
        private void KeyDataTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            LtTreeCtrl ctrl = (LtTreeCtrl)sender;
            this.OnItemSelectionChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Drops the node's current children, whether the placeholder or an earlier load, and asks
        /// InitTree to fetch them again, so each expansion of a collapsed node queries the server
        /// afresh.
        /// </summary>
        private void ExpandTree(TreeNode node)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                if (node == null)
                    return;

                node.Nodes.Clear();
                InitTree(node);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Checks every visible node, from TopNode down through NextVisibleNode, against the active
        /// well by its text. Matches get a new bold italic font; a non-matching node with its own
        /// bold font falls back to the control font; nodes without their own font are left
        /// unchanged.
        /// </summary>
        public void OnActiveWellChangeNotification()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                for (TreeNode walker = this.TopNode; (walker != null); walker = walker.NextVisibleNode)
                {
                    // Only well nodes can be active, so no need to set a custom
                    // key with an invalidated run
                    if (DatabaseInformation.IsActiveWell(AdiDatabaseConnection, walker.Text) == true)
                    {
                        walker.NodeFont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);
                    }
                    else if (walker.NodeFont != null && walker.NodeFont.Bold == true)
                    {
                        walker.NodeFont = this.Font;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds CurrentPrimaryKey for each visible node before asking whether it is the active
        /// run, so afterwards the shared key describes the last visible node.
        /// </summary>
        public void OnActiveRunChangeNotification()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                for (TreeNode walker = this.TopNode; (walker != null); walker = walker.NextVisibleNode)
                {
                    SetPriKey(walker);
                    if (DatabaseInformation.IsActiveRun(AdiDatabaseConnection, CurrentPrimaryKey) == true)
                    {
                        walker.NodeFont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);
                    }
                    else if (walker.NodeFont != null && walker.NodeFont.Bold == true)
                    {
                        walker.NodeFont = this.Font;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same walk as the run callback, but asks whether each visible node's key is the active
        /// description.
        /// </summary>
        public void OnActiveDescChangeNotification()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                for (TreeNode walker = this.TopNode; (walker != null); walker = walker.NextVisibleNode)
                {
                    SetPriKey(walker);
                    if (DatabaseInformation.IsActiveDesc(AdiDatabaseConnection, CurrentPrimaryKey) == true)
                    {
                        walker.NodeFont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);
                    }
                    else if (walker.NodeFont != null && walker.NodeFont.Bold == true)
                    {
                        walker.NodeFont = this.Font;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #region "Event Handlers"
        // Adi Event Callback
        bool bOkTodispose = true;
        /// <summary>
        /// Clears bOkTodispose for the duration, so Dispose keeps processing messages until this
        /// returns. From another thread, Invoke blocks until OnServerDown has run on the UI thread;
        /// on the UI thread it is called directly.
        /// </summary>
        public void OnServerDownNotification()
        {
            if (m_bDisposed)
            {
                return;
            }

            bOkTodispose = false;
            if (this.InvokeRequired == true && !m_bDisposed)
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
        /// Same pattern as the server-down notice, running OnServerReconnect on the UI thread while
        /// Dispose is held off.
        /// </summary>
        public void OnServerReconnectNotification()
        {
            if (m_bDisposed)
            {
                return;
            }
            
            bOkTodispose = false;

            if (this.InvokeRequired == true && !m_bDisposed)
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
        /// The drag data is the shared CurrentPrimaryKey instance, rebuilt for the dragged node
        /// just before DoDragDrop starts.
        /// </summary>
        private void OnItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            try
            {
                if (m_bDisposed)
                    throw new ObjectDisposedException(this.Name);

                SetPriKey((TreeNode)e.Item);
                this.DoDragDrop(CurrentPrimaryKey,
                    DragDropEffects.Copy | DragDropEffects.Move);

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Protected virtual so a derived control can override it, for example to add to or replace
        /// the Changed notification.
        /// </summary>
        protected virtual void OnItemSelectionChanged(EventArgs e)
        {
            try
            {
                if (m_bDisposed)
                    throw new ObjectDisposedException(this.Name);

                if (Changed != null)
                    Changed(this, e);
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Forwards the DoubleClick event to TreeDoubleClick subscribers with the same arguments.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (TreeDoubleClick != null)
                TreeDoubleClick(this, e);
        }

        /// <summary>
        /// Nodes[0] needs at least the server node; on an empty tree the indexer throws before
        /// CollapseAll runs.
        /// </summary>
        private void OnCollapseAll(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            TreeNode n = this.Nodes[0];
            this.CollapseAll();
        }

        /// <summary>
        /// Each node that ExpandAll opens while collapsed raises BeforeExpand, so those nodes are
        /// reloaded from the server through ExpandTree.
        /// </summary>
        private void OnExpandAll(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            this.ExpandAll();
        }

        /// <summary>
        /// The dialog starts from the last settings; on OK the new settings are stored and the
        /// search runs from the current selection. The dialog is disposed in every case.
        /// </summary>
        private void OnFindKey(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            FindVarDlg findVarDlg = null;
            try
            {
                findVarDlg = new FindVarDlg(m_FindVarData);
                DialogResult findDialogResult = findVarDlg.ShowDialog(this);
                if (findDialogResult == DialogResult.OK)
                {
                    m_FindVarData = findVarDlg.GetFindVarData();
                }
                if (findDialogResult == DialogResult.OK)
                {
                    SearchForVariable(m_FindVarData);
                }
                return;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (findVarDlg != null)
                    findVarDlg.Dispose();
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Expand raises BeforeExpand, so a collapsed node is loaded from the server first.
        /// </summary>
        private void ExpandNode(TreeNode node)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            node.Expand();
            return;
        }

        /// <summary>
        /// Walks from the root, scanning each level's siblings with CompareKey and collapsing
        /// expanded siblings that do not match. A match is selected and expanded, which loads its
        /// children, and the walk moves to its first child. It stops at the last active level or
        /// when a level has no match, leaving the deepest matched node selected.
        /// </summary>
        public void SelectDefaultItem(PriKey key)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                // An empty tree or a null key returns before BeginUpdate, so no update lock is
                // left behind.
                if (this.Nodes.Count < 1 || key == null)
                    return;
                this.BeginUpdate();
                TreeNode CurrentNode = this.Nodes[0];
                if (!CurrentNode.IsExpanded)
                    CurrentNode.Expand();
                while (CurrentNode != null)
                {
                    if (!(CompareKey(CurrentNode, key)))
                    {
                        if (CurrentNode.IsExpanded)
                            CurrentNode.Collapse();
                        CurrentNode = CurrentNode.NextNode;
                        continue;
                    }
                    // High five the key matches!
                    this.SelectedNode = CurrentNode;
                    this.Focus();
                    // The node is at the last active level, so it is selected, expanded if needed
                    // and the search ends.
                    if (CurrentNode.Tag != null && GetNextLevel(CurrentNode) == -1)
                    {
                        this.SelectedNode = CurrentNode;
                        this.Focus();
                        if (!(CurrentNode.IsExpanded))
                        {
                            CurrentNode.Expand();
                        }
                        break;
                    }

                    // Key was found but we still need to open the branch down to the end.
                    // We need to do this to enable the value balloon tips to be displayed
                    if (!CurrentNode.IsExpanded)
                    {
                        CurrentNode.Expand();
                    }
                    // FirstNode is the first child just loaded by Expand; a node with no children
                    // ends the walk.
                    CurrentNode = CurrentNode.FirstNode;
                }
                this.Focus();
                this.EndUpdate();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The server node matches any key. Other levels match only when the key's Status has that
        /// part's bit set and the node text equals the part's value. Runs compare against the alias
        /// of key.Run, variables against the first entry of key.Variables, and activities without a
        /// Status check.
        /// </summary>
        public bool CompareKey(TreeNode node, PriKey key)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (node == null || key == null)
                return false;

            bool retVal = false;
            try
            {
                // Switch on the tag property of the selected node
                int nodeLevel = -1;
                if (node.Tag != null)
                    nodeLevel = (int)node.Tag;
                string szval = node.Text;
                switch ((PriKey.PrimaryKeyParts)nodeLevel)
                {
                    case PriKey.PrimaryKeyParts.PartServer:
                        retVal = true;
                        break;
                    case PriKey.PrimaryKeyParts.PartWell:
                        if (((key.Status & (int)PriKey.StatusCodes.PartWell) == (int)PriKey.StatusCodes.PartWell) && (szval.CompareTo(key.Well) == 0))
                        {
                            retVal = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartRun:
                        if ((key.Status & (int)PriKey.StatusCodes.PartRun) == (int)PriKey.StatusCodes.PartRun && (szval.CompareTo(AdiDatabaseConnection.ConvertToRunAlias(key.Run)) == 0))
                        {
                            retVal = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartRecord:
                        if ((key.Status & (int)PriKey.StatusCodes.PartRecord) == (int)PriKey.StatusCodes.PartRecord && szval.CompareTo(key.Record) == 0)
                        {
                            retVal = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartDescription:
                        if ((key.Status & (int)PriKey.StatusCodes.PartDescription) == (int)PriKey.StatusCodes.PartDescription && szval.CompareTo(key.Description) == 0)
                        {
                            retVal = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartSubRecord:
                        if ((key.Status & (int)PriKey.StatusCodes.PartSubRecord) == (int)PriKey.StatusCodes.PartSubRecord && szval.CompareTo(key.SubRecord) == 0)
                        {
                            retVal = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartVariable:
                        if ((key.Status & (int)PriKey.StatusCodes.PartVariable) == (int)PriKey.StatusCodes.PartVariable && szval.CompareTo(key.Variables[0]) == 0)
                        {
                            retVal = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartActivity:
                        if (szval.CompareTo(key.Activity) == 0)
                        {
                            retVal = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// Setting the mask recomputes ActivePrimaryKeyOrder but leaves loaded nodes as they are;
        /// the new levels apply to later expansions or to a rebuild through InitData.
        /// </summary>
        public int DisplayFields
        {
            get
            {
                if (m_bDisposed)
                    throw new ObjectDisposedException(this.Name);

                return CurrentDisplayFields;
            }
            set
            {
                if (m_bDisposed)
                    throw new ObjectDisposedException(this.Name);

                CurrentDisplayFields = value;
                SetActivePriKeyOrder(CurrentDisplayFields);
            }
        }

        /// <summary>
        /// Keeps a reference to the caller's array instead of a copy, and ignores null.
        /// ActivePrimaryKeyOrder is not recomputed here; InitParams and the DisplayFields setter do
        /// that afterwards.
        /// </summary>
        public void SetPriKeyOrder(PriKey.PrimaryKeyParts[] priKeyOrder)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (priKeyOrder != null)
            {
                this.PrimaryKeyOrder = priKeyOrder;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected. Otherwise it returns the shared CurrentPrimaryKey
        /// itself, which the next SetPriKey call, from dragging, active-item callbacks or
        /// expanding, resets and refills.
        /// </summary>
        public PriKey GetSelectedPriKey()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            try
            {
                if (true == SetPriKey(this.SelectedNode))
                    return CurrentPrimaryKey;
                else
                    return null;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// BeforeExpand only fires for nodes that are about to open, so the IsExpanded test skips
        /// nodes that are already open.
        /// </summary>
        private void OnBeforeExpandTree(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // Populate tree
                // We get called in the middle of re-building the tree
                // so we need to make sure that we dont do it over again
                if (e.Node != null && e.Node.IsExpanded == false)
                    this.ExpandTree(e.Node);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Selects the node under the pointer for any mouse button, so the context menu and
        /// dragging act on it; clicking empty space sets SelectedNode to null.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            SelectedNode = GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// Setting the key does not select it; that happens on the first VisibleChanged, on
        /// Validated, or through an explicit SelectDefaultItem call.
        /// </summary>
        public PriKey DefaultKey
        {
            get
            {
                if (m_bDisposed)
                    throw new ObjectDisposedException(this.Name);
                return DefaultPrimaryKey;
            }
            set
            {
                if (m_bDisposed)
                    throw new ObjectDisposedException(this.Name);

                DefaultPrimaryKey = value;
            }
        }

        /// <summary>
        /// Searches on from the selected node, which is not matched again, or from the root when
        /// nothing is selected. Searching up with no selection reports no match straight away.
        /// Matching nodes are selected by the branch searches.
        /// </summary>
        public bool SearchForVariable(FindVarData findVarData)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool searched = false;

            try
            {
                TreeNode node = this.SelectedNode;

                // Searching down with no selection starts at the server node.
                if (node == null && Nodes != null && Nodes.Count > 0)
                {
                    node = Nodes[0];
                    if (findVarData.Direction == FindVarData.SearchDirection.UP)
                    {
                        MessageBox.Show(InsiteConstants.MSG_NO_MATCH_FOUND);
                        return searched;
                    }
                }

                if (node != null)
                {
                    if (findVarData.Direction == FindVarData.SearchDirection.UP)
                    {
                        searched = SearchUp(findVarData, node);
                    }
                    else
                    {
                        searched = SearchDown(findVarData, node);
                    }
                }
            }
            catch
            {
                throw;
            }

            return searched;
        }

        /// <summary>
        /// Depth-first, from the last child to the first, checking the node itself (unless it is
        /// the selected one) before its children. Expanding loads each child branch from the server.
        /// </summary>
        private bool SearchBranchUp(FindVarData findVarData, TreeNode startNode)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool found = false;
            try
            {
                if (startNode != this.SelectedNode && SearchItem(findVarData, startNode))
                {
                    this.SelectedNode = startNode;
                    this.Focus();
                    found = true;
                }
                else
                {
                    // Expanding loads the branch from the server, so the children loop sees real
                    // nodes rather than the placeholder.
                    startNode.Expand();

                    for (TreeNode childNode = startNode.LastNode; childNode != null; childNode = childNode.PrevNode)
                    {
                        if (SearchBranchUp(findVarData, childNode))
                            return (true);
                    }
                    found = false;
                }
            }
            catch
            {
                throw;
            }
            return found;
        }

        /// <summary>
        /// Checks the node itself, unless it is the selected one, and then each child from first to
        /// last, depth first. A match is selected and focused; a branch without a match is
        /// collapsed again on the way out, so the tree shows only the path to the result.
        /// </summary>
        private bool SearchBranchDown(FindVarData findVarData, TreeNode startNode)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (startNode == null)
                return false;

            try
            {
                if (startNode != this.SelectedNode && SearchItem(findVarData, startNode))
                {
                    this.SelectedNode = startNode;
                    this.Focus();
                    return (true);
                }

                startNode.Expand();
                TreeNode childNode;
                for (childNode = startNode.FirstNode; childNode != null; childNode = childNode.NextNode)
                {
                    if (SearchBranchDown(findVarData, childNode))
                        return (true);
                }
                startNode.Collapse();
            }
            catch
            {
                throw;
            }
            return (false);
        }

        /// <summary>
        /// Searches the start branch, then moves back to the previous sibling or, failing that, to
        /// the parent's previous sibling, and searches each in turn until it reaches the root. Each
        /// branch is searched from its last child backwards, so nodes come up in reverse order.
        /// </summary>
        private bool SearchUp(FindVarData findVarData, TreeNode startNode)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool found = false;
            try
            {
                if (SearchBranchUp(findVarData, startNode))
                {
                    return true;
                }

                TreeNode node = startNode;
                while (node != null && node != Nodes[0])
                {
                    if (node.PrevNode != null)
                        node = node.PrevNode;
                    else
                        node = node.Parent.PrevNode;

                    if (node != null && SearchUp(findVarData, node))
                    {
                        found = true;
                        break;
                    }
                }
            }
            catch
            {
                throw;
            }
            return found;
        }

        /// <summary>
        /// After the start branch, moves on to the next sibling, or to the next sibling of the
        /// nearest ancestor that has one, recursing until the tree runs out.
        /// </summary>
        private bool SearchDown(FindVarData findVarData, TreeNode node)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            if (node == null)
                return false;

            bool found = false;
            try
            {
                if (SearchBranchDown(findVarData, node))
                    return true;

                // A branch without a match is collapsed before the search moves on.
                node.Collapse();
                // Climbs until a node has a following sibling; if the climb reaches the root
                // without one, NextNode is null and the search ends unmatched.
                while (node.NextNode == null && node.Parent != null)
                    node = node.Parent;
                node = node.NextNode;

                if (node != null && SearchDown(findVarData, node))
                    found = true;
                else
                    found = false;
            }
            catch
            {
                throw;
            }
            return found;
        }

        /// <summary>
        /// The empty-string substitution writes back into findVarData, which is m_FindVarData
        /// itself, so the next dialog opens with an empty search text. An empty search matches
        /// nothing except description nodes: IndexOf("") returns 0, so without whole-string
        /// matching every description matches, and with it only empty ones do. Activity nodes match
        /// regardless of the per-level flags, and the server node never matches.
        /// </summary>
        private bool SearchItem(FindVarData findVarData, TreeNode node)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            bool found = false;
            try
            {
                //Handle the empty string special case. There's no way to enter an empty string
                //in the search text box. But we can give a hint to the user by substituting ""
                //for an actual empty string.
                if (findVarData.SearchStr == "\"\"")
                    findVarData.SearchStr = String.Empty;

                PriKey.PrimaryKeyParts nextType = (PriKey.PrimaryKeyParts)node.Tag;
                switch (nextType)
                {
                    case PriKey.PrimaryKeyParts.PartWell:
                        if (findVarData.SearchStr == String.Empty)
                        {
                            found = false;
                        }
                        else if (findVarData.IsWell)
                        {
                            if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                                found = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartRun:
                        if (findVarData.SearchStr == String.Empty)
                        {
                            found = false;
                        }
                        else if (findVarData.IsRun)
                        {
                            if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                                found = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartRecord:
                        if (findVarData.SearchStr == String.Empty)
                        {
                            found = false;
                        }
                        else if (findVarData.IsRecord)
                        {
                            if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                                found = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartDescription:
                        if (findVarData.IsDescription)
                        {
                            if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                                found = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartSubRecord:
                        if (findVarData.SearchStr == String.Empty)
                        {
                            found = false;
                        }
                        else if (findVarData.IsDescriptor)
                        {
                            if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                                found = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartVariable:
                        if (findVarData.SearchStr == String.Empty)
                        {
                            found = false;
                        }
                        else if (findVarData.IsVariable)
                        {
                            if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                                found = true;
                        }
                        break;
                    case PriKey.PrimaryKeyParts.PartActivity:
                        if (findVarData.SearchStr == String.Empty)
                        {
                            found = false;
                        }
                        else if (this.MatchStr(node.Text, findVarData.SearchStr, findVarData.IsMatchCase, findVarData.IsMatchWholeString, findVarData.IsUseWildcards))
                            found = true;
                        break;
                    case PriKey.PrimaryKeyParts.PartServer:
                        break;
                    default:
                        found = false;
                        break;
                }
            }
            catch
            {
                throw;
            }
            return found;
        }
        #endregion

        /// <summary>
        /// Without whole-string matching, "Gamma" searched for "amm" becomes "GAMMA" and "AMM";
        /// IndexOf returns 1, so it matches. With bMatchCase and bMatchWholeString, "gamma" against
        /// "Gamma" compares unequal and does not match.
        /// </summary>
        public bool MatchStr(String textNode, String searchText, bool bMatchCase, bool bMatchWholeString, bool bUseWildcards)
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(this.Name);

            // Both strings are upper-cased unless bMatchCase is true, so the match ignores case
            // unless asked to match it. bUseWildcards has no effect. Without whole-string
            // matching, a substring hit is enough.
            if (!bMatchCase)
            {
                textNode = textNode.ToUpper();
                searchText = searchText.ToUpper();
            }
            if (bMatchWholeString)
            {
                if (textNode.CompareTo(searchText) == 0)
                    return true;
                return false;
            }
            else
            {
                if (textNode.IndexOf(searchText, 0) != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #region Error Handling
        #endregion
        #region Data Members
        /// <summary>
        /// Regular-weight copy of the original font, shared by every node shown as inactive or
        /// plain, and disposed with the control.
        /// </summary>
        Font m_NodeFont = null;
        private bool m_bDisposed;
        /// <summary>
        /// True until the first VisibleChanged event that finds a default key selects it.
        /// </summary>
        private bool m_bInit = true;

        #endregion

        // Tree Server Down and Server Reconnect handling
        MethodInvoker m_DelegateReconnect;
        MethodInvoker m_DelegateServerDown;
        /// <summary>
        /// Set by OnServerDown, and cleared by OnServerReconnect or once a reconnect succeeds;
        /// OnTimerEvent reads it to choose its branch.
        /// </summary>
        bool m_bServerDown;
        /// <summary>
        /// Set by OnServerReconnect and cleared by OnServerDown; it keeps the timer polling until
        /// the connection is back.
        /// </summary>
        bool m_bServerReconnect;
        /// <summary>
        /// Created on the first server notification with a 1000 ms interval. Each tick turns it
        /// off; it is turned back on by the next notification, or while a reconnect still waits for
        /// the connection.
        /// </summary>
        System.Windows.Forms.Timer m_timer;
    }
}
