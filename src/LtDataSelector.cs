/*
 * A user control that stacks two child selectors over the same area: a tree control for strict
 * mode and a relaxed-mode selector. It shows only one at a time, chosen by the selection mode. The
 * parameterized constructor stores the server and default key, then calls InitControl, which
 * applies the mode and loads only that mode's selector. GetSelectedPriKey and DefaultKey pass
 * through to whichever child the current mode picks. Double-clicks on the tree are raised again as
 * TreeDoubleClick, with this control as sender. The public properties and methods throw
 * ObjectDisposedException once Dispose has finished.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quabetro.INSITE.ClassAdi;
using Quabetro.INSITE.INSITEResources;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Summary description for LtDataSelector.
	/// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class LtDataSelector : INSITEBaseControl
    {
        /// <summary>
        /// Every check in this class compares against STRICT only, so RELAXED and any other cast
        /// value all select the relaxed selector.
        /// </summary>
        public enum DataSelectionMode
        {
            STRICT = 0,
            RELAXED
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Backing field for DefaultKey; the parameterized constructor sets it directly, without
        /// asking a child selector to select it.
        /// </summary>
        private ClassAdi.PriKey DefaultPrimaryKey;

        /// <summary>
        /// Raised only from double-clicks on the strict tree, never from the relaxed selector.
        /// </summary>
        public event DoubleClickEventHandler TreeDoubleClick;

        /// <summary>
        /// Replaced by the server argument of the parameterized constructor; the parameterless
        /// constructor keeps this value.
        /// </summary>
        private string Server = "-Local-";
        /// <summary>
        /// Starts as STRICT, the enum's zero value; the parameterless constructor never runs the
        /// SelectionMode setter, so both children keep the visibility InitializeComponent gave
        /// them.
        /// </summary>
        DataSelectionMode m_Mode;

        LtTreeCtrl StrictSelector;
        RelaxedModeSelector RelaxedSelector;
        /// <summary>
        /// Set only at the end of a successful Dispose and checked at the start of the public
        /// members.
        /// </summary>
        private bool m_bDisposed = false;
		#region LtDataSelector Constructor
		public LtDataSelector()
		{
            try
            {
                InitializeComponent();

                // Must follow InitializeComponent, because StrictSelector is null until that
                // method creates it.
                StrictSelector.TreeDoubleClick += new DoubleClickEventHandler(this.OnTreeDoubleClick);
            }
            catch
            {
                throw;  //Rethrow whatever we caught above to preserve the original call stack
            }
        }

        public LtDataSelector(string server, DSFilter dsFilter, int displayFields, ClassAdi.PriKey.PrimaryKeyParts[] priKeyOrder, ClassAdi.PriKey defaultKey, LtDataSelector.DataSelectionMode mode)
        {
            try
            {
                // InitializeComponent must run before InitControl, which calls into the child
                // selectors it creates.
                InitializeComponent();

                Server = server;
                DefaultPrimaryKey = defaultKey;

                InitControl(server, dsFilter, displayFields, priKeyOrder, defaultKey, mode);

                StrictSelector.TreeDoubleClick += new DoubleClickEventHandler(this.OnTreeDoubleClick);
            }
            catch
            {
                throw;  //Rethrow whatever we caught above to preserve the original call stack
            }
        }

        public DataSelectionMode SelectionMode
        {
            get
            {
                if (m_bDisposed)
                    throw (new ObjectDisposedException(Name));

                return (m_Mode);
            }
            set
            {
                if (m_bDisposed)
                    throw (new ObjectDisposedException(Name));

                m_Mode = value;

                if (DataSelectionMode.STRICT == m_Mode)
                {
                    StrictSelector.Show();
                    StrictSelector.Visible = true;

                    RelaxedSelector.Hide();
                    RelaxedSelector.Visible = false;
                }
                else
                {
                    StrictSelector.Hide();
                    StrictSelector.Visible = false;

                    RelaxedSelector.Show();
                    RelaxedSelector.Visible = true;
                }
            }
        }

        /// <summary>
        /// Only the selector for the given mode gets InitParams and InitData. Switching mode later
        /// shows the other child without loading it, unless InitControl is called again with that
        /// mode. Neither Server nor the DefaultKey backing field is updated here.
        /// </summary>
        public void InitControl(string server, DSFilter dsFilter, int displayFields, ClassAdi.PriKey.PrimaryKeyParts[] priKeyOrder, ClassAdi.PriKey defaultKey, LtDataSelector.DataSelectionMode mode)
        {
            try
            {
                if (m_bDisposed)
                    throw (new ObjectDisposedException(Name));

                // The mode is applied before loading, so the selector that is then initialized is
                // the visible one.
                SelectionMode = mode;

                if (mode == DataSelectionMode.STRICT)
                {
                    // Parameters are set first, and InitData then loads data using them.
                    StrictSelector.InitParams(server, dsFilter, displayFields, priKeyOrder, defaultKey);
                    StrictSelector.InitData();
                }
                else
                {
                    RelaxedSelector.InitParams(server, dsFilter, displayFields, priKeyOrder, defaultKey);
                    RelaxedSelector.InitData();
                }
            }
            catch
            {
                throw;  //Rethrow whatever we caught above to preserve the original call stack
            }
        }

        /// <summary>
        /// Assigning SelectionMode already shows and hides the children, and the branch below
        /// repeats the same calls, so the result equals setting the property.
        /// </summary>
        public void SetSelectionMode(LtDataSelector.DataSelectionMode mode)
        {
            try
            {
                if (m_bDisposed)
                    throw (new ObjectDisposedException(Name));

                SelectionMode = mode;

                if (mode == DataSelectionMode.STRICT)
                {
                    StrictSelector.Show();
                    StrictSelector.Visible = true;

                    RelaxedSelector.Hide();
                    RelaxedSelector.Visible = false;
                }
                else
                {
                    StrictSelector.Hide();
                    StrictSelector.Visible = false;

                    RelaxedSelector.Show();
                    RelaxedSelector.Visible = true;
                }
            }
            catch
            {
                throw;  //Rethrow whatever we caught above to preserve the original call stack
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose returns at once.
            if (this.m_bDisposed)
                return;

            try
            {
                // The child selectors sit in Controls, and base.Dispose handles them; components
                // is disposed only on an explicit Dispose.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose(disposing);

                // The flag is set only after base.Dispose returns, so if that throws, a later
                // Dispose call runs the cleanup again.
                this.m_bDisposed = true;
                GC.SuppressFinalize(this);
            }
            catch
            {
                throw;
            }
            finally
            {
                GC.SuppressFinalize(this);
            }
        }
       #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.StrictSelector = new Quabetro.INSITE.INSITEUtilities.LtTreeCtrl();
            this.RelaxedSelector = new Quabetro.INSITE.INSITEUtilities.RelaxedModeSelector();
            this.SuspendLayout();
            // 
            // StrictSelector
            // 
            this.StrictSelector.BackColor = System.Drawing.SystemColors.Window;
            this.StrictSelector.DefaultKey = null;
            this.StrictSelector.DisplayFields = 255;
            this.StrictSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StrictSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.StrictSelector.HideSelection = false;
            this.StrictSelector.ImageIndex = 0;
            this.StrictSelector.Location = new System.Drawing.Point(0, 0);
            this.StrictSelector.Name = "StrictSelector";
            this.StrictSelector.SelectedImageIndex = 0;
            this.StrictSelector.Size = new System.Drawing.Size(263, 293);
            this.StrictSelector.TabIndex = 0;
            // 
            // RelaxedSelector
            // 
            this.RelaxedSelector.BackColor = System.Drawing.Color.Transparent;
            this.RelaxedSelector.DefaultKey = null;
            this.RelaxedSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RelaxedSelector.EditableDescription = true;
            this.RelaxedSelector.EditableRun = true;
            this.RelaxedSelector.EditableWell = true;
            this.RelaxedSelector.Location = new System.Drawing.Point(0, 0);
            this.RelaxedSelector.Name = "RelaxedSelector";
            this.RelaxedSelector.Size = new System.Drawing.Size(263, 293);
            this.RelaxedSelector.TabIndex = 1;
            this.RelaxedSelector.Load += new System.EventHandler(this.RelaxedSelector_Load);
            // 
            // LtDataSelector
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.StrictSelector);
            this.Controls.Add(this.RelaxedSelector);
            this.Name = "LtDataSelector";
            this.Size = new System.Drawing.Size(263, 293);
            this.Load += new System.EventHandler(this.LtDataSelector_Load);
            this.ResumeLayout(false);

        }
        #endregion
        private void LtDataSelector_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Returns the key from the child that matches the current mode, or null if that child
        /// field is null. The disposed check sits outside the try, so its exception is thrown
        /// directly.
        /// </summary>
        public ClassAdi.PriKey GetSelectedPriKey()
        {
            if (m_bDisposed)
                throw (new ObjectDisposedException(Name));

            try
            {
                if (SelectionMode == DataSelectionMode.STRICT)
                {
                    if (null != StrictSelector)
                        return (StrictSelector.GetSelectedPriKey());
                    else
                        return (null);
                }
                else
                {
                    if (RelaxedSelector != null)
                        return (RelaxedSelector.GetSelectedPriKey());
                    else
                        return (null);
                }
            }
            catch
            {
                throw;  //Rethrow whatever we caught above to preserve the original call stack
            }
        }


        /// <summary>
        /// sender must be an LtTreeCtrl, or the cast throws InvalidCastException. The key read from
        /// it is not kept. Subscribers get this control as sender and the original event args.
        /// </summary>
        private void OnTreeDoubleClick(object sender, System.EventArgs e)
        {
            if (m_bDisposed)
                throw (new ObjectDisposedException(Name));

            try
            {
                LtTreeCtrl s;
                s = (LtTreeCtrl)sender;
                s.GetSelectedPriKey();

                // With no subscribers the double-click is ignored after the key is read.
                if (TreeDoubleClick != null)
                {
                    TreeDoubleClick(this, e);
                }
            }
            catch
            {
                throw;  //Rethrow whatever we caught above to preserve the original call stack
            }
        }

        /// <summary>
        /// The getter returns the stored key, not the key the child currently has selected. The
        /// setter stores the key first, then asks the child for the current mode to select it.
        /// </summary>
        public ClassAdi.PriKey DefaultKey
        {
            get
            {
                if (m_bDisposed)
                    throw (new ObjectDisposedException(Name));

                return (DefaultPrimaryKey);
            }
            set
            {
                if (m_bDisposed)
                    throw (new ObjectDisposedException(Name));

                DefaultPrimaryKey = value;
                // Only the visible child is updated; the hidden one keeps its previous default.
                if (SelectionMode == DataSelectionMode.STRICT)
                {
                    if (StrictSelector != null)
                    {
                        StrictSelector.SelectDefaultItem(DefaultPrimaryKey);
                    }
                }
                else
                {
                    if (RelaxedSelector != null)
                    {
                        RelaxedSelector.SelectDefaultKey(DefaultPrimaryKey);
                    }
                }
            }
        }

        private void RelaxedSelector_Load(object sender, System.EventArgs e)
        {

        }
    }
}
