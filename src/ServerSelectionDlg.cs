/*
 * A dialog for choosing a database server, either typed by hand or picked from the servers that
 * network browsing finds in a domain. Network lookups and connection tests run on worker threads,
 * and every control change goes back to the dialog's thread through Invoke. A background thread
 * started by the constructor fills the domain combo box and the server list. Picking another
 * domain starts a fresh lookup. The Test and Test All buttons try connections and mark each list
 * item with an image that shows the result. OK is enabled only for a server whose test passed, and
 * the DomainName and ServerName properties report the final choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Summary description for ServerSelectionDlg.
	/// </summary>
	public class ServerSelectionDlg : InsertBaseForm
	{
        private RadioButton rbManual;
        private TextBox tbManual;
        private RadioButton rbBrowse;
        private ComboBox cbBrowse;
        private Label label1;
        private ImageList imageListMain;
        private IContainer components;
        private ListView lvServers;
        private ColumnHeader columnHeader1;
        private PictureBox pbBrowse;
        /// <summary>
        /// Created by InitDlg and reused by every later lookup on the domain thread, so a domain
        /// change before InitDlg has created it has nothing to call.
        /// </summary>
        private NetworkResources _netR;
        private string _userDomain;
        private string _domainName;
        /// <summary>
        /// Stays false until InitDlg has filled the server list, so that the combo box events
        /// raised while it is being filled do not start a lookup.
        /// </summary>
        private bool _domainsListed;
        /// <summary>
        /// Only the newest domain lookup thread is kept here, and it is the one OnCancel aborts.
        /// </summary>
        private System.Threading.Thread _domainThread;
        private System.Threading.Thread _mainThread;
        private System.Threading.Thread _testThread;
        /// <summary>
        /// The animated image painted in pbBrowse; null means no animation and no painting.
        /// </summary>
        private System.Drawing.Image _gif;
        /// <summary>
        /// Set true by TestAllServerConnections once its loop ends, or by CallEndInvoke on failure,
        /// to tell UpdateListView to give the controls back.
        /// </summary>
        private bool _testAllStatus;
        private INSITEButtonTest buttonTest;
        private INSITEButtonTestAll buttonTestAll;
        private INSITEButtonAbort buttonAbort;
        /// <summary>
        /// Guards Test All: Pending allows a new run, Working means one is running, and Aborted
        /// asks the running loop to stop at its next update.
        /// </summary>
        private ThreadState _state;
        private static SolidBrush _textBrush = new SolidBrush(SystemColors.WindowText);


		/// <summary>
		/// Default constructor.
		/// </summary>
		public ServerSelectionDlg()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The handle is made now, so that the worker threads can hand their control updates to
            // this thread with Invoke before the dialog is shown.
            CreateHandle();
            // InitDlg runs here while the dialog is still being constructed and shown, so the
            // dialog appears before the network lookups finish.
            _mainThread = new System.Threading.Thread( new System.Threading.ThreadStart(InitDlg) );
            _mainThread.Start();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerSelectionDlg));
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.tbManual = new System.Windows.Forms.TextBox();
            this.rbBrowse = new System.Windows.Forms.RadioButton();
            this.cbBrowse = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.imageListMain = new System.Windows.Forms.ImageList(this.components);
            this.lvServers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.pbBrowse = new System.Windows.Forms.PictureBox();
            this.buttonTest = new INSITEButtonTest();
            this.buttonTestAll = new INSITEButtonTestAll();
            this.buttonAbort = new INSITEButtonAbort();
            ((System.ComponentModel.ISupportInitialize)(this.pbBrowse)).BeginInit();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128))))); 
            this.OkButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128))))); 
            this.OkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128))))); 
            this.OkButton.Location = new System.Drawing.Point(212, 16);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(212, 59);
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpButton.Location = new System.Drawing.Point(212, 231);
            // 
            // rbManual
            // 
            this.rbManual.BackColor = System.Drawing.Color.Transparent;
            this.rbManual.Location = new System.Drawing.Point(8, 16);
            this.rbManual.Name = "rbManual";
            this.rbManual.Size = new System.Drawing.Size(104, 24);
            this.rbManual.TabIndex = 0;
            this.rbManual.Text = "Manual";
            this.rbManual.UseVisualStyleBackColor = false;
            this.rbManual.CheckedChanged += new System.EventHandler(this.HandleRBChange);
            // 
            // tbManual
            // 
            this.tbManual.Enabled = false;
            this.tbManual.Location = new System.Drawing.Point(24, 48);
            this.tbManual.Name = "tbManual";
            this.tbManual.Size = new System.Drawing.Size(168, 20);
            this.tbManual.TabIndex = 1;
            // 
            // rbBrowse
            // 
            this.rbBrowse.BackColor = System.Drawing.Color.Transparent;
            this.rbBrowse.Checked = true;
            this.rbBrowse.Location = new System.Drawing.Point(8, 88);
            this.rbBrowse.Name = "rbBrowse";
            this.rbBrowse.Size = new System.Drawing.Size(104, 24);
            this.rbBrowse.TabIndex = 2;
            this.rbBrowse.TabStop = true;
            this.rbBrowse.Text = "Browse";
            this.rbBrowse.UseVisualStyleBackColor = false;
            this.rbBrowse.CheckedChanged += new System.EventHandler(this.HandleRBChange);
            // 
            // cbBrowse
            // 
            this.cbBrowse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBrowse.Location = new System.Drawing.Point(24, 120);
            this.cbBrowse.Name = "cbBrowse";
            this.cbBrowse.Size = new System.Drawing.Size(168, 21);
            this.cbBrowse.TabIndex = 3;
            this.cbBrowse.SelectedIndexChanged += new System.EventHandler(this.cbBrowse_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(24, 152);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Server:";
            // 
            // imageListMain
            // 
            this.imageListMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMain.ImageStream")));
            this.imageListMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMain.Images.SetKeyName(0, "");
            this.imageListMain.Images.SetKeyName(1, "");
            this.imageListMain.Images.SetKeyName(2, "");
            // 
            // lvServers
            // 
            this.lvServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvServers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvServers.Location = new System.Drawing.Point(24, 176);
            this.lvServers.MultiSelect = false;
            this.lvServers.Name = "lvServers";
            this.lvServers.Size = new System.Drawing.Size(168, 176);
            this.lvServers.SmallImageList = this.imageListMain;
            this.lvServers.TabIndex = 12;
            this.lvServers.UseCompatibleStateImageBehavior = false;
            this.lvServers.View = System.Windows.Forms.View.Details;
            this.lvServers.SelectedIndexChanged += new System.EventHandler(this.lvServers_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 140;
            // 
            // pbBrowse
            // 
            this.pbBrowse.ErrorImage = null;
            this.pbBrowse.Location = new System.Drawing.Point(208, 280);
            this.pbBrowse.Name = "pbBrowse";
            this.pbBrowse.Size = new System.Drawing.Size(72, 64);
            this.pbBrowse.TabIndex = 13;
            this.pbBrowse.TabStop = false;
            this.pbBrowse.Paint += new System.Windows.Forms.PaintEventHandler(this.pbBrowse_Paint);
            // 
            // buttonTest
            // 
            this.buttonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTest.BackColor = System.Drawing.Color.Transparent;
            this.buttonTest.Location = new System.Drawing.Point(212, 102);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(80, 30);
            this.buttonTest.TabIndex = 14;
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // buttonTestAll
            // 
            this.buttonTestAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTestAll.BackColor = System.Drawing.Color.Transparent;
            this.buttonTestAll.Location = new System.Drawing.Point(212, 145);
            this.buttonTestAll.Name = "buttonTestAll";
            this.buttonTestAll.Size = new System.Drawing.Size(80, 30);
            this.buttonTestAll.TabIndex = 15;
            this.buttonTestAll.UseVisualStyleBackColor = true;
            this.buttonTestAll.Click += new System.EventHandler(this.buttonTestAll_Click);
            // 
            // buttonAbort
            // 
            this.buttonAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAbort.BackColor = System.Drawing.Color.Transparent;
            this.buttonAbort.Location = new System.Drawing.Point(212, 188);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size(80, 30);
            this.buttonAbort.TabIndex = 16;
            this.buttonAbort.UseVisualStyleBackColor = true;
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // ServerSelectionDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(304, 374);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.buttonTestAll);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.pbBrowse);
            this.Controls.Add(this.lvServers);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbBrowse);
            this.Controls.Add(this.rbBrowse);
            this.Controls.Add(this.tbManual);
            this.Controls.Add(this.rbManual);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ServerSelectionDlg";
            this.ShowIcon = true;
            this.Text = "Browse Database Server";
            this.Controls.SetChildIndex(this.rbManual, 0);
            this.Controls.SetChildIndex(this.tbManual, 0);
            this.Controls.SetChildIndex(this.rbBrowse, 0);
            this.Controls.SetChildIndex(this.cbBrowse, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.lvServers, 0);
            this.Controls.SetChildIndex(this.pbBrowse, 0);
            this.Controls.SetChildIndex(this.buttonTest, 0);
            this.Controls.SetChildIndex(this.buttonTestAll, 0);
            this.Controls.SetChildIndex(this.buttonAbort, 0);
            this.Controls.SetChildIndex(this.OkButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.helpButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbBrowse)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Called thru a thread. Initialize the dialog window.
        /// </summary>
        private void InitDlg()
        {
            try
            {
                // The network is asked on this thread; the controls and the animation, which the
                // dialog paints, are changed on the dialog's.
                this.Invoke( (MethodInvoker)delegate
                {
                    SetAnimationFile();
                    PlayAnimation();

                    lvServers.Items.Clear();
                    cbBrowse.Items.Clear();
                } );
                // GetDomains and GetServerNames may block on the network, which is why they are
                // called outside the Invoke blocks.
                _netR = new NetworkResources();
                string[]    domains = _netR.GetDomains();
                if( domains != null )
                {
                    // The server list is first filled for the domain of the logged-on user, not
                    // for whatever the combo box ends up showing.
                    _userDomain = Environment.UserDomainName;                
                    int     i = 0;
                    this.Invoke( (MethodInvoker)delegate
                    {
                        cbBrowse.BeginUpdate();
                        // _domainsListed is still false here, so the SelectedIndexChanged events
                        // raised by binding and selecting do not start a second server lookup.
                        cbBrowse.DataSource = domains;
                        // FindStringExact returns -1 when the user's domain is not listed, and
                        // setting SelectedIndex to -1 leaves nothing selected.
                        i = cbBrowse.FindStringExact( _userDomain, 0 );
                        if( cbBrowse.Items.Count > 0 )
                        {
                            cbBrowse.SelectedIndex = i;
                        }
                        cbBrowse.EndUpdate();
                        // BeginUpdate is called here and EndUpdate in the next Invoke, so the list
                        // stays frozen while the server names are fetched in between.
                        lvServers.BeginUpdate();
                    } );
                    string[]    servers = _netR.GetServerNames( _userDomain );
                    this.Invoke( (MethodInvoker)delegate
                    {
                        if( servers != null )
                        {
                            ListViewItem    lvi;
                            foreach( String name in servers )
                            {
                                lvi = new ListViewItem();
                                lvi.Text = name;
                                // Every new item starts as untested, which is what Test All looks
                                // for.
                                lvi.ImageIndex = (int)IMAGE_TYPE.CONNECTION_UNKNOWN;
                                lvServers.Items.Add(lvi);
                            }
                            buttonTestAll.Enabled = true;
                        }
                        lvServers.EndUpdate();
                        // From here on, choosing a domain in the combo box triggers
                        // cbBrowse_SelectedIndexChanged's lookup.
                        _domainsListed = true;
                    } );
                    servers = null;
                }
                domains = null;
                // StopAnimation is also reached when GetDomains returns null, so the animation
                // never runs on with an empty combo box.
                this.Invoke( (MethodInvoker)StopAnimation );
            }
            catch( System.Threading.ThreadAbortException )
            {
                // This is reached when OnCancel aborts the thread. The animation is not stopped
                // here: OnCancel stops it and clears _gif afterwards.
                return;
            }
            catch( System.InvalidOperationException )
            {
                // Invoke fails once the dialog has closed.
                return;
            }
        }

        /// <summary>
        /// Private event handler that will handle changes to the Domain names comboBox
        /// </summary>
        /// <param name="sender">ComboBox</param>
        /// <param name="e">EventArgs</param>
        private void cbBrowse_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if( _domainsListed )
            {
                lvServers.Items.Clear();
                buttonTestAll.Enabled = false;
                buttonTest.Enabled = false;
                OkButton.Enabled = false;
                // Written here on the dialog's thread and read by GetServerNames on the worker
                // thread, both to choose what to look up and to spot a stale result.
                _domainName = cbBrowse.Text;
                UpdateServerNames();
            }
        }

        /// <summary>
        /// Update the list of valid servers within the specified domain.
        /// </summary>
        private void UpdateServerNames()
        {
            // Each domain change starts a thread of its own, and earlier ones are not stopped; the
            // check in GetServerNames drops their results.
            _domainThread = new System.Threading.Thread( new System.Threading.ThreadStart(GetServerNames) );
            _domainThread.Start();
        }

        private void GetServerNames()
        {
            try
            {
                this.Invoke( (MethodInvoker)PlayAnimation );
                // The domain is copied before the lookup. If the user picks A and then B, A's
                // lookup finishes with domain "A" while _domainName is "B", and its list is thrown
                // away.
                string      domain = _domainName;
                string[]    servers = _netR.GetServerNames( domain );
                // The list is filled on the dialog's thread, and only with the servers of the
                // domain chosen last: a lookup overtaken by another change of domain is dropped.
                this.Invoke( (MethodInvoker)delegate
                {
                    if( domain != _domainName )
                    {
                        return;
                    }
                    lvServers.Items.Clear();
                    if( servers != null )
                    {
                        ListViewItem    lvi;
                        foreach( String name in servers )
                        {
                            lvi = new ListViewItem();
                            lvi.Text = name;
                            lvi.ImageIndex = (int)IMAGE_TYPE.CONNECTION_UNKNOWN;
                            lvServers.Items.Add(lvi);
                        }
                        buttonTestAll.Enabled = true;
                        // Test stays disabled because the list was just refilled and nothing in it
                        // is selected.
                        buttonTest.Enabled = false;
                    }
                    StopAnimation();
                } );
                servers = null;
            }
            catch( System.InvalidOperationException )
            {
                // Invoke fails once the dialog has closed.
                return;
            }
        }

        /// <summary>
        /// Private event handler that will enable the controls belonging to the checked radio button
        /// </summary>
        /// <param name="sender">RadioButton</param>
        /// <param name="e">EventArgs</param>
        private void HandleRBChange(object sender, System.EventArgs e)
        {
            // CheckedChanged fires for both radio buttons on one switch, so this runs twice; each
            // run only copies the radio states, so the result is the same.
            tbManual.Enabled = rbManual.Checked;
            tbManual.Text = "";
            cbBrowse.Enabled = rbBrowse.Checked;
            lvServers.Enabled = rbBrowse.Checked;
            buttonTest.Enabled = rbManual.Checked;
            buttonTestAll.Enabled = rbBrowse.Checked;
            // A switch of mode always withdraws OK until a server is tested again.
            OkButton.Enabled = false;
        }

        private void buttonAbort_Click(object sender, System.EventArgs e)
        {
            // Abort only sets a flag. The Test All loop sees it only after the test in progress
            // returns and UpdateListView reports it.
            if( _state == ThreadState.Working )
            {
                _state = ThreadState.Aborted;
            }
        }

        /// <summary>
        /// Determine if it should be enabled or disabled
        /// </summary>
        /// <param name="sender">ListView</param>
        /// <param name="e">EventArgs</param>
        private void lvServers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if( lvServers.SelectedItems.Count > 0 )
            {
                buttonTest.Enabled = true;
                // OK is allowed only for a server whose last test passed (CONNECTION_ON), never
                // for an untested or failed one.
                if( lvServers.SelectedItems[0].ImageIndex == (int)IMAGE_TYPE.CONNECTION_ON )
                {
                    OkButton.Enabled = true;
                    return;
                }
                OkButton.Enabled = false;
            }
            else
            {
                // With nothing selected there is no server to test or to confirm.
                buttonTest.Enabled = false;
                OkButton.Enabled = false;
            }
        }
		
		/// <summary>
        /// Abort the running worker threads.
		/// </summary>
		protected override void OnCancel(object sender, EventArgs e)
        {
            // Each worker is aborted and then given up to one second to end, one after another, so
            // cancelling can take up to three seconds.
            if( _mainThread != null )
            {
                if( _mainThread.IsAlive )
                {
                    _mainThread.Abort();
                    _mainThread.Join(1000);
                    _mainThread = null;
                }
            }

            if( _domainThread != null )
            {
                if( _domainThread.IsAlive )
                {
                    _domainThread.Abort();
                    _domainThread.Join(1000);
                    _domainThread = null;
                }
            }

            if( _testThread != null )
            {
                if( _testThread.IsAlive )
                {
                    _testThread.Abort();
                    _testThread.Join(1000);
                    _testThread = null;
                }
            }

            // The animation is stopped first; with _gif null, PlayAnimation, StopAnimation and the
            // Paint handler do nothing.
            StopAnimation();
            _gif = null;
		}

        /// <summary>
        /// Test the ADI database server connection.
        /// </summary>
        private bool TestADIConnection( string serverName, bool warnDlg )
        {
            ClassAdi.AdiDB      db = new ClassAdi.AdiDB( 0, false );
            // Test All passes false here so that a failed server gives no message box; a single
            // Test passes true.
            if( !warnDlg )
            {
                db.SilentMode = true;
            }
            // The result of Initialize is the whole test. The connection is closed and disposed
            // whatever the outcome.
            bool    b = db.Initialize( serverName, false );
            db.Disconnect();
            db.Dispose();
            db = null;
            return( b );
        }

        private void buttonTest_Click(object sender, System.EventArgs e)
        {
            // Each click starts a new test thread, and the field keeps only the newest one for
            // OnCancel.
            _testThread = new System.Threading.Thread( new System.Threading.ThreadStart(TestServerConnection) );
            _testThread.Start();
        }

        private void TestServerConnection()
        {
            try
            {
                // The controls and the animation are read and set on the dialog's thread; only the
                // connection is tried on this one.
                bool            manual = false;
                // serverName stays null when browsing with nothing selected, and then no
                // connection is tried.
                string          serverName = null;
                ListViewItem    lvi = null;
                this.Invoke( (MethodInvoker)delegate
                {
                    PlayAnimation();

                    buttonTest.Enabled = false;
                    buttonTestAll.Enabled = false;
                    cbBrowse.Enabled = false;
                    lvServers.Enabled = false;
                    rbManual.Enabled = false;
                    tbManual.Enabled = false;
                    manual = rbManual.Checked;
                    if( manual )
                    {
                        serverName = tbManual.Text;
                    }
                    else if( rbBrowse.Checked && lvServers.SelectedItems.Count > 0 )
                    {
                        lvi = lvServers.SelectedItems[0];
                        serverName = lvi.Text;
                    }
                } );
                // The && skips the test for a null name, so passed is false without touching the
                // server.
                bool    passed = ( serverName != null ) && TestADIConnection( serverName, true );
                this.Invoke( (MethodInvoker)delegate
                {
                    if( manual )
                    {
                        // A manual server has no list item to mark, so OK is its only sign of a
                        // result.
                        OkButton.Enabled = passed;
                    }
                    else if( lvi != null )
                    {
                        lvi.ImageIndex = passed ? (int)IMAGE_TYPE.CONNECTION_ON : (int)IMAGE_TYPE.CONNECTION_OFF;
                        OkButton.Enabled = passed;
                    }
                    // Test is disabled even after a pass. The list is disabled during the test and
                    // its selection event is not raised again, so selecting another item is what
                    // enables it.
                    buttonTest.Enabled = false;
                    buttonTestAll.Enabled = rbBrowse.Checked;
                    cbBrowse.Enabled = rbBrowse.Checked;
                    lvServers.Enabled = rbBrowse.Checked;
                    rbManual.Enabled = true;
                    tbManual.Enabled = rbManual.Checked;

                    StopAnimation();
                } );
            }
            catch( System.InvalidOperationException )
            {
                // Invoke fails once the dialog has closed.
                return;
            }
        }

        private void buttonTestAll_Click(object sender, System.EventArgs e)
        {
            // An empty list has nothing to test, so the click does nothing and the controls stay
            // as they are.
            if( lvServers.Items.Count <= 0 )
            {
                return;
            }
            
            // A second click while a run is Working is ignored, so only one Test All run is in
            // flight.
            if( _state == ThreadState.Pending )
            {
                _state = ThreadState.Working;
                PlayAnimation();
                OkButton.Enabled = false;
                buttonTest.Enabled = false;
                buttonTestAll.Enabled = false;
                cbBrowse.Enabled = false;
                lvServers.Enabled = false;
                rbManual.Enabled = false;
                tbManual.Enabled = false;                
                buttonAbort.Enabled = true;
                // Cancel is disabled for the whole run, leaving Abort as the only way to stop it;
                // UpdateListView enables Cancel again.
                cancelButton.Enabled = false;

                // Must be false before the run starts, or the first UpdateListView would end the
                // run at once.
                _testAllStatus = false;
                TestAllDelegate     rt = new TestAllDelegate(TestAllServerConnections);
                // The delegate runs on a thread-pool thread. CallEndInvoke completes the call, and
                // gives the controls back if it throws.
                rt.BeginInvoke(new AsyncCallback(CallEndInvoke), rt);
            }
        }

        private void TestAllServerConnections()
        {            
            object              userToken = System.Threading.Thread.CurrentThread;
            // One args object is reused across the whole loop, and UpdateListView writes Abort
            // back into it for the loop to read.
            ListViewArgs        args = new ListViewArgs((int)IMAGE_TYPE.CONNECTION_UNKNOWN,0);

            // Test all items in the server list
            for( int nIndex=0; nIndex < lvServers.Items.Count; nIndex++)
            {
                ListViewItem    lvi = lvServers.Items[nIndex];
                args.LVIndex = nIndex;
                // Only untested items are tried. With icons ON, UNKNOWN, OFF, only index 1 is
                // tested, and items marked by an earlier run keep their marks.
                if( lvi.ImageIndex == (int)IMAGE_TYPE.CONNECTION_UNKNOWN )
                {
                    if( TestADIConnection(lvi.Text, false) )
                        args.ImageIndex = (int)IMAGE_TYPE.CONNECTION_ON;
                    else
                        args.ImageIndex = (int)IMAGE_TYPE.CONNECTION_OFF;
                
                    UpdateListView(userToken, args);
                }
                // Abort can only have become true through an UpdateListView call, so skipped items
                // never end the loop early.
                if( args.Abort )
                    break;
            }
            _testAllStatus = true;
            // After a full loop LVIndex is Count-1. For 4 items, item 3 gets its own icon back,
            // and because _testAllStatus is now true, this call runs the cleanup that re-enables
            // the controls.
            if( !args.Abort && args.LVIndex < lvServers.Items.Count )
            {
                args.ImageIndex = lvServers.Items[args.LVIndex].ImageIndex;
                UpdateListView(userToken, args);
            }
        }

        private void UpdateListView( object sender, ListViewArgs e)
        {
            // On a worker thread the method calls itself through Invoke, so its body always runs
            // on the dialog's thread.
            if (!this.InvokeRequired)
            {
                // determine if aborted; no item is updated for an index of -1
                if( e.LVIndex >= 0 )
                {
                    ListViewItem    lvi = lvServers.Items[e.LVIndex];
                    lvi.ImageIndex = e.ImageIndex;
                    lvi.EnsureVisible();
                }
                // Invoke waits for this to finish, so the worker reads the updated Abort flag as
                // soon as its UpdateListView call returns.
                e.Abort = (_state == ThreadState.Aborted);       

                // cleanup GUI
                if( e.Abort || _testAllStatus )
                {
                    // Returning to Pending lets the next Test All click start a new run.
                    _state = ThreadState.Pending;
                    _testAllStatus = false;
                    buttonTest.Enabled = false;
                    buttonTestAll.Enabled = rbBrowse.Checked;
                    cbBrowse.Enabled = rbBrowse.Checked;
                    lvServers.Enabled = rbBrowse.Checked;
                    rbManual.Enabled = true;
                    tbManual.Enabled = rbManual.Checked;
                    buttonAbort.Enabled = false;
                    cancelButton.Enabled = true;
                    StopAnimation();
                }
            }
            else
            {
                ListViewHandler     handler = new ListViewHandler(UpdateListView);
                this.Invoke( handler, new object[] {sender, e} );
            }
        }

        private void CallEndInvoke(IAsyncResult result)
        {
            // EndInvoke rethrows any exception raised inside TestAllServerConnections, so a failed
            // run lands in the catch.
            try
            {
                ((TestAllDelegate) result.AsyncState).EndInvoke(result);
            }
            catch
            {
                // A run that failed part way gives the controls back as a finished run does,
                // while the dialog is still there.
                if( IsHandleCreated )
                {
                    _testAllStatus = true;
                    // An index of -1 updates no item; with _testAllStatus set, the call only
                    // restores the controls and stops the animation.
                    UpdateListView( this, new ListViewArgs( (int)IMAGE_TYPE.CONNECTION_UNKNOWN, -1 ) );
                }
            }
        }

        private void SetAnimationFile()
        {
            try
            {
                // If the resource cannot be loaded, _gif is null and all animation calls do
                // nothing.
                _gif = INSITEResources.Net.Properties.Resources.Browse;
            }
            catch
            {
                _gif = null;
            }
        }

        private void gif_FrameChanged(object sender, EventArgs e)
        {
            if( this.InvokeRequired )
            {
                // FrameChanged is raised on the animator's own thread; BeginInvoke queues the
                // repaint without making that thread wait.
                this.BeginInvoke(new EventHandler(gif_FrameChanged), new object[] {sender, e});
                return;
            }
            // Update the next frame
            pbBrowse.Invalidate();
        }

        private void PlayAnimation()
        {
            if( _gif != null )
            {
                // A single-frame image cannot be animated and is drawn as it is.
                if (ImageAnimator.CanAnimate(_gif))
                {
                    ImageAnimator.Animate(_gif, new EventHandler(this.gif_FrameChanged));
                }
            }
        }

        private void StopAnimation()
        {
            if( _gif != null )
            {
                ImageAnimator.StopAnimate(_gif, new EventHandler(this.gif_FrameChanged));
                // Rewinding to the first frame makes the stopped picture always show the same
                // frame.
                _gif.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Time, 0);
                pbBrowse.Invalidate();
            }
        }

        private void pbBrowse_Paint(object sender, PaintEventArgs e)
        {
            if( _gif != null )
            {
                // UpdateFrames moves the image on to the frame due now before it is drawn.
                ImageAnimator.UpdateFrames(_gif);
                e.Graphics.DrawImage(_gif, pbBrowse.ClientRectangle);
            }
        }

		/// <summary>
		/// DomainName propety get only
		/// </summary>
		public string DomainName
		{
			get 
			{ 
				// An empty string comes back in manual mode, or when no domains were found.
				if( rbBrowse.Checked )
				{
					if( cbBrowse.Items.Count > 0 )
					{
						return cbBrowse.Text;
					}
				}
				return "";
			}
		}
		/// <summary>
		/// ServerName property get only
		/// </summary>
		public string ServerName
		{
			get 
			{ 
				// In browse mode with no selected item the result is an empty string; in manual
				// mode it is the typed text, which may also be empty.
				if( rbBrowse.Checked )
				{
					if( lvServers.SelectedItems.Count > 0 )
					{
						return lvServers.SelectedItems[0].Text;
					}
					return "";
				}
				return tbManual.Text;
			}
		}

        /// <summary>
        /// Event handler that will call the GetHelp method
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">EventArgs</param>
		private void OnHelp(object sender, System.EventArgs e)
		{
            GetHelp();
        }

        /// <summary>
        /// The values are indexes into imageListMain's three small images, and they are stored in
        /// ListViewItem.ImageIndex as the test result.
        /// </summary>
        private enum IMAGE_TYPE
        {
            CONNECTION_ON = 0,
            CONNECTION_UNKNOWN = 1,
            CONNECTION_OFF = 2
        };

        /// <summary>
        /// A private nested enum, so inside this class the name means this type and not
        /// System.Threading.ThreadState. It runs Pending to Working on a Test All click, Working to
        /// Aborted on an Abort click, and back to Pending in UpdateListView's cleanup.
        /// </summary>
        private enum ThreadState
        {
            Pending = 0,
            Working = 1,
            Aborted = 2
        }
        
        /// <summary>
        /// Carries one update from the Test All worker to the dialog thread, and Abort back the
        /// other way.
        /// </summary>
        private class ListViewArgs : EventArgs
        {
            public int     ImageIndex;
            public int     LVIndex;
            public bool    Abort;

            public ListViewArgs(int index, int lvIndex)
            {
                ImageIndex = index;
                LVIndex = lvIndex;
            }
        }

        private delegate void ListViewHandler( object sender, ListViewArgs e);

	    /// <summary>
	    /// The Test All loop runs asynchronously through this delegate's BeginInvoke and EndInvoke.
	    /// </summary>
	    private delegate void TestAllDelegate();
    }
}
