/*
 * A dialog that hosts an LtDataSelector tree in a panel and lets the user pick a primary key. It
 * accepts a key only when its Status carries all four of these flags: well run record,
 * description, rigid sonde surrogate and presentation name. The constructors build the designer
 * controls first and then push the selection mode and key settings into the selector. Initialize
 * then hands the server, filter, display mask and key order to the selector and wires up its
 * double-click. OK and a tree double-click close the form with DialogResult.OK on a valid key,
 * while Apply and Ctrl+A raise OnApplyHandler and leave the form open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Security.Permissions;

using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Both inheriting from this form and linking to it demand full trust from the caller.
	/// </summary>
	[PermissionSet(SecurityAction.InheritanceDemand, Name="FullTrust")]
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public class DataSetOpenDialog : InsertBaseForm
	{
        #region Private Fields

        private System.Windows.Forms.Panel panel2;
        private System.ComponentModel.Container components = null;
        private DSFilter DataFilter;
        private LtDataSelector m_DataSelector = null;
        private bool m_bDisposed;

        private INSITEButtonApply applyButton;
        
        #endregion

        #region Public Events

        /// <summary>
        /// Raised by OnApply only when the selected key passes the four-flag check, with this
        /// dialog as sender.
        /// </summary>
        public event DatasetDlgApplyEventHandler OnApplyHandler;

        #endregion

        #region Public Properties

        /// <summary>
        /// Forwards to the hosted selector, so before InitializeComponent creates it the getter
        /// returns null and the setter drops the value.
        /// </summary>
        public ClassAdi.PriKey DefaultKey
        {
            get
            {
                if (m_bDisposed)
                    throw new System.ObjectDisposedException(this.Name);
                if(m_DataSelector != null)
                    return m_DataSelector.DefaultKey;

                return null;
            }
            set
            {
                if (m_bDisposed)
                    throw new System.ObjectDisposedException(this.Name);
                if(m_DataSelector != null)
                    m_DataSelector.DefaultKey = value;
                
            }
        }

        /// <summary>
        /// Also forwards to the selector and reads STRICT when no selector exists, so a mode set
        /// before the selector is created is lost.
        /// </summary>
        public LtDataSelector.DataSelectionMode SelectionMode
        {
            get
            {
                if (m_bDisposed)
                    throw new System.ObjectDisposedException(this.Name);
                if(m_DataSelector != null)
                    return m_DataSelector.SelectionMode;
                return LtDataSelector.DataSelectionMode.STRICT;
            }
            set
            {
                if (m_bDisposed)
                    throw new System.ObjectDisposedException(this.Name);
                if(m_DataSelector != null)
                    m_DataSelector.SelectionMode = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Relies on the field defaults, so the selector is initialised against the -Local- server
        /// with a null filter and the default display mask and key order.
        /// </summary>
        public DataSetOpenDialog(LtDataSelector.DataSelectionMode Mode)
        {
            try
            {
                InitializeComponent();
                this.SelectionMode = Mode;
                Initialize();
            }
            catch (Exception )
            {
                throw;
            }
        }

        /// <summary>
        /// Must run after the selector settings are in place, because InitControl receives
        /// DefaultKey and SelectionMode as read back from the selector. RELAXED mode titles the
        /// form New and any other mode titles it Open. Any exception here closes the form instead
        /// of reaching the caller.
        /// </summary>
        private void Initialize()
        {
            try
            {
                this.Icon = INSITEResources.Net.Properties.Resources.TREE;
                if(m_DataSelector != null)
                {
                    m_DataSelector.InitControl(m_Server, this.DataFilter, DisplayFields, PrimaryKeyOrder,
                        this.DefaultKey, this.SelectionMode);
                    this.m_DataSelector.TreeDoubleClick +=
                        new DoubleClickEventHandler(this.OnTreeDoubleClick);
                }					
                if(this.SelectionMode == LtDataSelector.DataSelectionMode.RELAXED)
                {
                    this.Text = "New";	
                }
                else
                {
                    this.Text = "Open";
                }

                // Decides later, in GetSelectedPriKey, whether returned keys are made read-only.
                installOption = RegistrySetting.GetInstallationOption();

            }
            catch(Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// InitializeComponent has to come first because SelectionMode and DefaultKey are stored in
        /// the selector it creates. The fields assigned next must be set before Initialize passes
        /// them to InitControl.
        /// </summary>
        public DataSetOpenDialog(string Server, DSFilter dsFilter, int displayFields,
            PriKey.PrimaryKeyParts[] PriKeyOrder, PriKey defaultKey,
            LtDataSelector.DataSelectionMode Mode)
        {
            InitializeComponent();
            this.SelectionMode = Mode;

            m_Server = Server;
            DataFilter = dsFilter;
            DisplayFields = displayFields;
            DefaultKey = defaultKey;
            PrimaryKeyOrder = PriKeyOrder;

            Initialize();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Guarded by bDisposed, so a second call returns at once. After the base disposal it
        /// clears the culture's cached data and drops the reference.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(bDisposed)
                return;
            try
            {
                if(disposing) 
                {
                    if(components != null) 
                    {
                        components.Dispose();
                    }
                }
                base.Dispose( disposing );
                
                if(ci != null)
                {
                    ci.ClearCachedData();
                    ci = null;
                }
                GC.SuppressFinalize(this);
                bDisposed = true;
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the selector and apply button and lays out the buttons along the bottom. The
        /// STRICT mode set here is overwritten by each constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSetOpenDialog));
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_DataSelector = new Quabetro.INSITE.INSITEUtilities.LtDataSelector();
            this.applyButton = new Quabetro.INSITE.INSITEUtilities.INSITEButtonApply();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.OkButton.AutoSize = true;
            this.OkButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((128)), ((255)), ((128)));
            this.OkButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((128)), ((255)), ((128)));
            this.OkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((128)), ((255)), ((128)));
            this.OkButton.Location = new System.Drawing.Point(4, 286);
            this.OkButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.OkButton.RightToLeft = RightToLeft.Yes;
            this.OkButton.Size = new System.Drawing.Size(85, 31);
            this.OkButton.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.cancelButton.AutoSize = true;
            this.cancelButton.Location = new System.Drawing.Point(99, 286);
            this.cancelButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.cancelButton.RightToLeft = RightToLeft.Yes;
            this.cancelButton.Size = new System.Drawing.Size(85, 31);
            this.cancelButton.TabIndex = 3;
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.helpButton.AutoSize = true;
            this.helpButton.Location = new System.Drawing.Point(281, 286);
            this.helpButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.helpButton.RightToLeft = RightToLeft.Yes;
            this.helpButton.Size = new System.Drawing.Size(93, 31);
            this.helpButton.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.panel2.Controls.Add(this.m_DataSelector);
            this.panel2.Location = new System.Drawing.Point(4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(370, 266);
            this.panel2.TabIndex = 1;
            // 
            // m_DataSelector
            // 
            this.m_DataSelector.BackColor = System.Drawing.Color.Transparent;
            this.m_DataSelector.DefaultKey = null;
            this.m_DataSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataSelector.Location = new System.Drawing.Point(0, 0);
            this.m_DataSelector.Name = "m_DataSelector";
            this.m_DataSelector.SelectionMode = Quabetro.INSITE.INSITEUtilities.LtDataSelector.DataSelectionMode.STRICT;
            this.m_DataSelector.Size = new System.Drawing.Size(370, 266);
            this.m_DataSelector.TabIndex = 0;
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.applyButton.AutoSize = true;
            this.applyButton.BackColor = System.Drawing.Color.Transparent;
            this.applyButton.Image = ((System.Drawing.Image)(resources.GetObject("applyButton.Image")));
            this.applyButton.Location = new System.Drawing.Point(192, 286);
            this.applyButton.Name = "applyButton";
            this.applyButton.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.applyButton.RightToLeft = RightToLeft.Yes;
            this.applyButton.Size = new System.Drawing.Size(85, 31);
            this.applyButton.TabIndex = 4;
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.OnApply);
            // 
            // DataSetOpenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.ClientSize = new System.Drawing.Size(377, 326);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.panel2);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(375, 345);
            this.Name = "DataSetOpenDialog";
            this.ShowInTaskbar = false;
            this.Text = "Open Data Set";
            this.Load += new System.EventHandler(this.DataSetOpenDialog_Load);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.OkButton, 0);
            this.Controls.SetChildIndex(this.helpButton, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.applyButton, 0);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
				/// <summary>
				/// Server passed to InitControl unless the second constructor supplies another.
				/// </summary>
				private string m_Server = "-Local-";
        /// <summary>
        /// Reached from the apply button or Ctrl+A. It validates the key as OnOK does but raises
        /// OnApplyHandler and keeps the dialog open, while a null or incomplete key only shows the
        /// error box.
        /// </summary>
        private void OnApply(object sender, EventArgs e)
        {
            PriKey key = GetSelectedPriKey();
            if(key == null)
            {
                System.Windows.Forms.MessageBox.Show(this, STR_Message_UndefinedKey, "Error");
                return;
            }
            // All four flags must be set, so a key with well run record, description and rigid
            // sonde surrogate but no presentation name fails.
            if( ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_WELL_RUN_RECORD) == ClassAdi.PriKey.KeyStatus.STATUS_WELL_RUN_RECORD) &&
                ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_DESCRIPTION) == ClassAdi.PriKey.KeyStatus.STATUS_DESCRIPTION) && 
                ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE) == ClassAdi.PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE) &&
                ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_PRESENTATION_NAME) == ClassAdi.PriKey.KeyStatus.STATUS_PRESENTATION_NAME) )
            {   
                if(OnApplyHandler != null)
                    OnApplyHandler(this, e);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this, STR_Message_UndefinedKey, "Error");
                return;                
            }

        }


        private const string STR_Message_UndefinedKey = "Need to define Well Run Record and Description elements of the key";

		/// <summary>
		/// Bit mask of eight Status flags naming the key elements the selector displays, passed to
		/// InitControl.
		/// </summary>
		private int DisplayFields = ( (int)PriKey.KeyStatus.STATUS_WELL_RUN_RECORD | (int)PriKey.KeyStatus.STATUS_JOB |  (int)PriKey.KeyStatus.STATUS_RUN | (int)PriKey.KeyStatus.STATUS_PRESENTATION_NAME | (int)PriKey.KeyStatus.STATUS_DESCRIPTION | (int)PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE | (int)PriKey.KeyStatus.STATUS_PASS | (int)PriKey.KeyStatus.STATUS_REPEAT_COUNTER );
        private int installOption;
        /// <summary>
        /// Order of the seven key parts passed to InitControl.
        /// </summary>
        private PriKey.PrimaryKeyParts[] PrimaryKeyOrder = new PriKey.PrimaryKeyParts[] {
            PriKey.PrimaryKeyParts.field,
            PriKey.PrimaryKeyParts.job,
            PriKey.PrimaryKeyParts.Run,
            PriKey.PrimaryKeyParts.description,
            PriKey.PrimaryKeyParts.RigSonSur,
            PriKey.PrimaryKeyParts.presentation,
            PriKey.PrimaryKeyParts.pass};

        /// <summary>
        /// Returns the selector's current key, which may be null. When installOption exceeds 1 (for
        /// example 2), the key is marked read-only, and 0 or 1 leaves it unchanged.
        /// </summary>
        public PriKey GetSelectedPriKey()
        {
            if(m_bDisposed)
                throw new System.ObjectDisposedException(this.Name);
            try
            {
                PriKey key = m_DataSelector.GetSelectedPriKey();
                if(key != null)
                    if(installOption > 1)
                    {
                        key.ReadOnly = true;
                    }
                return key;
            }
            catch(Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Closes with OK when the double-clicked selection passes the four-flag check. It reads
        /// the key straight from the selector, so the read-only marking is not applied, and any
        /// exception, such as one from a null key, is swallowed so the dialog stays open.
        /// </summary>
        private void OnTreeDoubleClick(object sender, EventArgs e)
        {
            try
            {
                LtDataSelector theSelector = (LtDataSelector)sender;
                PriKey key = theSelector.GetSelectedPriKey();
                if( ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_WELL_RUN_RECORD) == ClassAdi.PriKey.KeyStatus.STATUS_WELL_RUN_RECORD) &&
                    ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_DESCRIPTION) == ClassAdi.PriKey.KeyStatus.STATUS_DESCRIPTION) && 
                    ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE) == ClassAdi.PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE) &&
                    ((key.Status & ClassAdi.PriKey.KeyStatus.STATUS_PRESENTATION_NAME) == ClassAdi.PriKey.KeyStatus.STATUS_PRESENTATION_NAME) )
                {                    
                    DialogResult=DialogResult.OK;
                    Close();
                }
            }
            catch
            {
            }
        }
        #region ChildFormClosing

        /// <summary>
        /// Culture built from the current UI culture name, whose cached data Dispose clears.
        /// </summary>
        private CultureInfo ci = new CultureInfo(CultureInfo.CurrentUICulture.Name);		

        private bool bDisposed = false;

        #endregion

        /// <summary>
        /// On a null or incomplete key, DialogResult is set to None so the form stays open and the
        /// error box is shown.
        /// </summary>
        protected override	 void OnOK(object sender, EventArgs e)
		{
            PriKey key = GetSelectedPriKey();
            if(key == null)
            {
                DialogResult=DialogResult.None;
                System.Windows.Forms.MessageBox.Show(this, STR_Message_UndefinedKey, this.Text);
                return;
            }
            if( ((key.Status & PriKey.KeyStatus.STATUS_WELL_RUN_RECORD) == PriKey.KeyStatus.STATUS_WELL_RUN_RECORD) &&
                ((key.Status & PriKey.KeyStatus.STATUS_DESCRIPTION) == PriKey.KeyStatus.STATUS_DESCRIPTION) && 
                ((key.Status & PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE) == PriKey.KeyStatus.STATUS_RIGID_SONDE_SURROGATE) &&
                ((key.Status & PriKey.KeyStatus.STATUS_PRESENTATION_NAME) == PriKey.KeyStatus.STATUS_PRESENTATION_NAME) )
            {
                    DialogResult=DialogResult.OK;
                Close();
            }
            else
            {
                this.DialogResult = DialogResult.None;
                System.Windows.Forms.MessageBox.Show(this, STR_Message_UndefinedKey, "Error");
                return; 
            }
            key = null;

		}

        /// <summary>
        /// KeyPreview is enabled, so Ctrl+A reaches the form even while a child control has focus
        /// and takes the apply path.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if ( ( e.KeyCode == Keys.A ) && ( e.Control ))
            {
                OnApply(this, e);
            }		
        }

        private void DataSetOpenDialog_Load(object sender, EventArgs e)
        {
        }

    }
}
