/*
 * Runs a modal find dialog over a FindVarData value held in m_FindVarData. The constructor loads
 * each flag, the search direction and the saved search list from that value into the controls.
 * After that, every check-box and radio-button handler writes its control's new state straight
 * back, so m_FindVarData follows the controls as they change, whether the dialog later ends with
 * Find or Cancel. Find checks the typed text, commits it as SearchStr, adds it to the find list
 * when it is new, and closes with OK. Callers read the result through GetFindVarData, which must
 * come before Dispose, because every handler and that getter throw ObjectDisposedException once
 * m_bDisposed is set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Summary description for FindVarDlg.
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust"), PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
	public class FindVarDlg : INSITEBaseForm
	{
		#region Members

		#region Private Members

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox m_MatchWholeStringXB;
		private System.Windows.Forms.CheckBox m_MatchWildCardsXB;
		private System.Windows.Forms.CheckBox m_MatchCaseXB;

		private System.Windows.Forms.RadioButton m_UpRB;
		private System.Windows.Forms.RadioButton m_DownRB;
		private System.Windows.Forms.CheckBox m_MatchWellXB;
		private System.Windows.Forms.CheckBox m_MatchRunXB;
		private System.Windows.Forms.CheckBox m_MatchDescriptorXB;
		private System.Windows.Forms.CheckBox m_MatchDescriptionXB;
		private System.Windows.Forms.CheckBox m_MatchVariableXB;
		private System.Windows.Forms.CheckBox m_Mnemonics;
		private System.Windows.Forms.CheckBox m_DisplayNameXB;
		private System.Windows.Forms.CheckBox m_OnlyActiveWellRunXB;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.CheckBox m_RecordXB;

		// Help file and topic for this dialog
		private const string HelpFilePath = "GeneralEditor.chm";
		private const string topic = "Find_Variable_dlg.htm";

		// We need to call this to support localization,
		// and therefore must not use const or readonly.
		private static readonly String Str_EMPTYSEARCHSTRING = "Please specify a search string.";
        #endregion //Private Members
        
		#region Protected Members

		/// <summary>
		/// The instance created by this initializer is overwritten in the constructor before any
		/// control is loaded, and this class's code does not otherwise use it.
		/// </summary>
		private FindVarData m_FindVarData = new FindVarData();
		private System.Windows.Forms.ComboBox m_FindCB;
		private INSITEButtonFind m_FindKeyPB;
		private INSITEButtonCancel m_CancelPB;
		private INSITEButtonHelp m_HelpPB;
		
         #endregion //Protected Members

        #region Dispose Members
		/// <summary>
		/// Set only after base.Dispose returns normally, so if that call throws, the flag stays
		/// false and a later Dispose runs the cleanup again.
		/// </summary>
		private bool m_bDisposed;

		#endregion //Dispose Members

	#endregion //Members

	#region Construction/Destruction

		#region Construction

		#region Public Member Fucntions
		public FindVarDlg(FindVarData VarData)
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				// Must come before the control updates below. They read from m_FindVarData, and
				// each Checked assignment that changes a box raises its CheckedChanged handler,
				// which writes the same value back into m_FindVarData.
				m_FindVarData = VarData;

				//update all controls
				m_MatchCaseXB.Checked = m_FindVarData.IsMatchCase;
				m_MatchDescriptionXB.Checked = m_FindVarData.IsDescription;
				m_MatchDescriptorXB.Checked = m_FindVarData.IsDescriptor;
				m_MatchRunXB.Checked = m_FindVarData.IsRun;
				m_MatchVariableXB.Checked = m_FindVarData.IsVariable;
				m_MatchWellXB.Checked = m_FindVarData.IsWell;
				m_MatchWholeStringXB.Checked = m_FindVarData.IsMatchWholeString;
				m_RecordXB.Checked = m_FindVarData.IsRecord;
				m_MatchWildCardsXB.Checked = m_FindVarData.IsUseWildcards;
				m_Mnemonics.Checked = m_FindVarData.IsMnemonic;
				m_OnlyActiveWellRunXB.Checked = m_FindVarData.IsOnlyActiveWellRun;
				m_DisplayNameXB.Checked = m_FindVarData.IsDisplayName;
				
				//fill up strings
				foreach(string str in m_FindVarData.GetFindList())
				{
					m_FindCB.Items.Add(str);
				}
				// When SearchStr equals one of the list entries, this selection raises
				// SelectedIndexChanged, and m_findCB_SelectedIndexChanged writes that entry's text
				// back into SearchStr.
				m_FindCB.SelectedItem = m_FindVarData.SearchStr;

				//set the up down button
				if (m_FindVarData.Direction == FindVarData.SearchDirection.UP)
				{
					m_DownRB.Checked = false;
					m_UpRB.Checked = true;
				}
				else
				{
					m_DownRB.Checked = true;
					m_UpRB.Checked = false;
				}

				//add help topic
				SetHelpInfo( HelpFilePath, topic );
			}
			catch
			{
				throw;
			}
		}
		#endregion //Public Member Functions
		#endregion //Construction
    
		#region Destruction
		
		#region Protected Member Functions
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// A second Dispose call is ignored.
			if( m_bDisposed )
			{
				return;
			}

			try
			{
				// Child components are released only when disposing is true, not on a finalizer
				// pass.
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
				m_bDisposed = true;
				GC.SuppressFinalize(this);
			}
			catch
			{
				throw;
			}
		}
		#endregion // Protected Member Functions

	#endregion //Destruction
	#endregion //Member Functions

	#region BackEnd Code

	#region Private Functions

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindVarDlg));
            this.m_FindCB = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_MatchWholeStringXB = new System.Windows.Forms.CheckBox();
            this.m_MatchWildCardsXB = new System.Windows.Forms.CheckBox();
            this.m_MatchCaseXB = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_OnlyActiveWellRunXB = new System.Windows.Forms.CheckBox();
            this.m_DisplayNameXB = new System.Windows.Forms.CheckBox();
            this.m_Mnemonics = new System.Windows.Forms.CheckBox();
            this.m_MatchVariableXB = new System.Windows.Forms.CheckBox();
            this.m_MatchDescriptionXB = new System.Windows.Forms.CheckBox();
            this.m_MatchDescriptorXB = new System.Windows.Forms.CheckBox();
            this.m_RecordXB = new System.Windows.Forms.CheckBox();
            this.m_MatchRunXB = new System.Windows.Forms.CheckBox();
            this.m_MatchWellXB = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_DownRB = new System.Windows.Forms.RadioButton();
            this.m_UpRB = new System.Windows.Forms.RadioButton();
            this.m_FindKeyPB = new Quabetro.INSITE.INSITEUtilities.INSITEButtonFind();
            this.m_CancelPB = new Quabetro.INSITE.INSITEUtilities.INSITEButtonCancel();
            this.m_HelpPB = new Quabetro.INSITE.INSITEUtilities.INSITEButtonHelp();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_findCB
            // 
            this.m_FindCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_FindCB.Location = new System.Drawing.Point(128, 8);
            this.m_FindCB.Name = "m_FindCB";
            this.m_FindCB.Size = new System.Drawing.Size(233, 21);
            this.m_FindCB.TabIndex = 1;
            this.m_FindCB.Leave += new System.EventHandler(this.m_FindCBLeave);
            this.m_FindCB.SelectedIndexChanged += new System.EventHandler(this.m_findCB_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Find What";
            // 
            // m_MatchWholeStringXB
            // 
            this.m_MatchWholeStringXB.BackColor = System.Drawing.Color.Transparent;
            this.m_MatchWholeStringXB.Location = new System.Drawing.Point(24, 40);
            this.m_MatchWholeStringXB.Name = "m_MatchWholeStringXB";
            this.m_MatchWholeStringXB.Size = new System.Drawing.Size(168, 24);
            this.m_MatchWholeStringXB.TabIndex = 2;
            this.m_MatchWholeStringXB.Text = "Match Whole &String";
            this.m_MatchWholeStringXB.UseVisualStyleBackColor = false;
            this.m_MatchWholeStringXB.CheckedChanged += new System.EventHandler(this.m_MatchWholeStringXB_CheckedChanged);
            // 
            // m_MatchWildCardsXB
            // 
            this.m_MatchWildCardsXB.BackColor = System.Drawing.Color.Transparent;
            this.m_MatchWildCardsXB.Location = new System.Drawing.Point(256, 40);
            this.m_MatchWildCardsXB.Name = "m_MatchWildCardsXB";
            this.m_MatchWildCardsXB.Size = new System.Drawing.Size(120, 24);
            this.m_MatchWildCardsXB.TabIndex = 3;
            this.m_MatchWildCardsXB.Text = "Match W&ild Cards";
            this.m_MatchWildCardsXB.UseVisualStyleBackColor = false;
            this.m_MatchWildCardsXB.CheckedChanged += new System.EventHandler(this.m_MatchWildCardsXB_CheckedChanged);
            // 
            // m_MatchCaseXB
            // 
            this.m_MatchCaseXB.BackColor = System.Drawing.Color.Transparent;
            this.m_MatchCaseXB.Location = new System.Drawing.Point(24, 72);
            this.m_MatchCaseXB.Name = "m_MatchCaseXB";
            this.m_MatchCaseXB.Size = new System.Drawing.Size(104, 24);
            this.m_MatchCaseXB.TabIndex = 4;
            this.m_MatchCaseXB.Text = "Match &Case";
            this.m_MatchCaseXB.UseVisualStyleBackColor = false;
            this.m_MatchCaseXB.CheckedChanged += new System.EventHandler(this.m_MatchCaseXB_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.m_OnlyActiveWellRunXB);
            this.groupBox1.Controls.Add(this.m_DisplayNameXB);
            this.groupBox1.Controls.Add(this.m_Mnemonics);
            this.groupBox1.Controls.Add(this.m_MatchVariableXB);
            this.groupBox1.Controls.Add(this.m_MatchDescriptionXB);
            this.groupBox1.Controls.Add(this.m_MatchDescriptorXB);
            this.groupBox1.Controls.Add(this.m_RecordXB);
            this.groupBox1.Controls.Add(this.m_MatchRunXB);
            this.groupBox1.Controls.Add(this.m_MatchWellXB);
            this.groupBox1.Location = new System.Drawing.Point(11, 133);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(384, 128);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Look At:";
            // 
            // m_OnlyActiveWellRunXB
            // 
            this.m_OnlyActiveWellRunXB.Location = new System.Drawing.Point(240, 88);
            this.m_OnlyActiveWellRunXB.Name = "m_OnlyActiveWellRunXB";
            this.m_OnlyActiveWellRunXB.Size = new System.Drawing.Size(136, 24);
            this.m_OnlyActiveWellRunXB.TabIndex = 8;
            this.m_OnlyActiveWellRunXB.Text = "Only &ActiveWell/Run";
            this.m_OnlyActiveWellRunXB.CheckedChanged += new System.EventHandler(this.m_OnlyActiveWellRunXB_CheckedChanged);
            // 
            // m_DisplayNameXB
            // 
            this.m_DisplayNameXB.Location = new System.Drawing.Point(240, 56);
            this.m_DisplayNameXB.Name = "m_DisplayNameXB";
            this.m_DisplayNameXB.Size = new System.Drawing.Size(120, 24);
            this.m_DisplayNameXB.TabIndex = 7;
            this.m_DisplayNameXB.Text = "Display &Name";
            this.m_DisplayNameXB.CheckedChanged += new System.EventHandler(this.m_DisplayNameXB_CheckedChanged);
            // 
            // m_Mnemonics
            // 
            this.m_Mnemonics.Location = new System.Drawing.Point(240, 24);
            this.m_Mnemonics.Name = "m_Mnemonics";
            this.m_Mnemonics.Size = new System.Drawing.Size(128, 24);
            this.m_Mnemonics.TabIndex = 6;
            this.m_Mnemonics.Text = "&Mnemonics";
            this.m_Mnemonics.CheckedChanged += new System.EventHandler(this.m_Mnemonics_CheckedChanged);
            // 
            // m_MatchVariableXB
            // 
            this.m_MatchVariableXB.Location = new System.Drawing.Point(112, 88);
            this.m_MatchVariableXB.Name = "m_MatchVariableXB";
            this.m_MatchVariableXB.Size = new System.Drawing.Size(112, 24);
            this.m_MatchVariableXB.TabIndex = 5;
            this.m_MatchVariableXB.Text = "&Variable Names";
            this.m_MatchVariableXB.CheckedChanged += new System.EventHandler(this.m_MatchVariableXB_CheckedChanged);
            // 
            // m_MatchDescriptionXB
            // 
            this.m_MatchDescriptionXB.Location = new System.Drawing.Point(112, 56);
            this.m_MatchDescriptionXB.Name = "m_MatchDescriptionXB";
            this.m_MatchDescriptionXB.Size = new System.Drawing.Size(112, 24);
            this.m_MatchDescriptionXB.TabIndex = 4;
            this.m_MatchDescriptionXB.Text = "De&scription";
            this.m_MatchDescriptionXB.CheckedChanged += new System.EventHandler(this.m_MatchDescriptionXB_CheckedChanged);
            // 
            // m_MatchDescriptorXB
            // 
            this.m_MatchDescriptorXB.Location = new System.Drawing.Point(112, 24);
            this.m_MatchDescriptorXB.Name = "m_MatchDescriptorXB";
            this.m_MatchDescriptorXB.Size = new System.Drawing.Size(112, 24);
            this.m_MatchDescriptorXB.TabIndex = 3;
            this.m_MatchDescriptorXB.Text = "&Descriptor";
            this.m_MatchDescriptorXB.CheckedChanged += new System.EventHandler(this.m_DescriptorXB_CheckedChanged);
            // 
            // m_RecordXB
            // 
            this.m_RecordXB.Location = new System.Drawing.Point(8, 88);
            this.m_RecordXB.Name = "m_RecordXB";
            this.m_RecordXB.Size = new System.Drawing.Size(64, 24);
            this.m_RecordXB.TabIndex = 2;
            this.m_RecordXB.Text = "R&ecord";
            this.m_RecordXB.CheckedChanged += new System.EventHandler(this.m_RecordXB_CheckedChanged);
            // 
            // m_MatchRunXB
            // 
            this.m_MatchRunXB.Location = new System.Drawing.Point(8, 56);
            this.m_MatchRunXB.Name = "m_MatchRunXB";
            this.m_MatchRunXB.Size = new System.Drawing.Size(64, 24);
            this.m_MatchRunXB.TabIndex = 1;
            this.m_MatchRunXB.Text = "&Run";
            this.m_MatchRunXB.CheckedChanged += new System.EventHandler(this.m_MatchRunXB_CheckedChanged);
            // 
            // m_MatchWellXB
            // 
            this.m_MatchWellXB.Location = new System.Drawing.Point(8, 24);
            this.m_MatchWellXB.Name = "m_MatchWellXB";
            this.m_MatchWellXB.Size = new System.Drawing.Size(64, 24);
            this.m_MatchWellXB.TabIndex = 0;
            this.m_MatchWellXB.Text = "&Well";
            this.m_MatchWellXB.CheckedChanged += new System.EventHandler(this.m_MatchWellXB_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.m_DownRB);
            this.groupBox2.Controls.Add(this.m_UpRB);
            this.groupBox2.Location = new System.Drawing.Point(401, 133);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(128, 128);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Direction";
            // 
            // m_DownRB
            // 
            this.m_DownRB.Location = new System.Drawing.Point(16, 72);
            this.m_DownRB.Name = "m_DownRB";
            this.m_DownRB.Size = new System.Drawing.Size(104, 24);
            this.m_DownRB.TabIndex = 1;
            this.m_DownRB.Text = "&Down";
            this.m_DownRB.CheckedChanged += new System.EventHandler(this.m_DownRB_CheckedChanged);
            // 
            // m_UpRB
            // 
            this.m_UpRB.Location = new System.Drawing.Point(16, 32);
            this.m_UpRB.Name = "m_UpRB";
            this.m_UpRB.Size = new System.Drawing.Size(104, 24);
            this.m_UpRB.TabIndex = 0;
            this.m_UpRB.Text = "&Up";
            this.m_UpRB.CheckedChanged += new System.EventHandler(this.m_UpRB_CheckedChanged);
            // 
            // m_FindKeyPB
            // 
            this.m_FindKeyPB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_FindKeyPB.BackColor = System.Drawing.Color.Transparent;
            this.m_FindKeyPB.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_FindKeyPB.Image = ((System.Drawing.Image)(resources.GetObject("m_FindKeyPB.Image")));
            this.m_FindKeyPB.Location = new System.Drawing.Point(449, 20);
            this.m_FindKeyPB.Name = "m_FindKeyPB";
            this.m_FindKeyPB.Size = new System.Drawing.Size(80, 30);
            this.m_FindKeyPB.TabIndex = 7;
            this.m_FindKeyPB.UseVisualStyleBackColor = true;
            this.m_FindKeyPB.Click += new System.EventHandler(this.m_FindKeyPB_Click);
            // 
            // m_CancelPB
            // 
            this.m_CancelPB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CancelPB.BackColor = System.Drawing.Color.Transparent;
            this.m_CancelPB.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelPB.Image = ((System.Drawing.Image)(resources.GetObject("m_CancelPB.Image")));
            this.m_CancelPB.Location = new System.Drawing.Point(449, 56);
            this.m_CancelPB.Name = "m_CancelPB";
            this.m_CancelPB.Size = new System.Drawing.Size(80, 30);
            this.m_CancelPB.TabIndex = 8;
            this.m_CancelPB.UseVisualStyleBackColor = true;
            this.m_CancelPB.Click += new System.EventHandler(this.m_CancelPB_Click);
            // 
            // m_HelpPB
            // 
            this.m_HelpPB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpPB.BackColor = System.Drawing.Color.Transparent;
            this.m_HelpPB.Image = ((System.Drawing.Image)(resources.GetObject("m_HelpPB.Image")));
            this.m_HelpPB.Location = new System.Drawing.Point(449, 92);
            this.m_HelpPB.Name = "m_HelpPB";
            this.m_HelpPB.Size = new System.Drawing.Size(80, 30);
            this.m_HelpPB.TabIndex = 9;
            this.m_HelpPB.UseVisualStyleBackColor = true;
            this.m_HelpPB.Click += new System.EventHandler(this.m_HelpPB_Click);
            // 
            // FindVarDlg
            // 
            this.AcceptButton = this.m_FindKeyPB;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.m_CancelPB;
            this.ClientSize = new System.Drawing.Size(544, 273);
            this.Controls.Add(this.m_HelpPB);
            this.Controls.Add(this.m_CancelPB);
            this.Controls.Add(this.m_FindKeyPB);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_MatchCaseXB);
            this.Controls.Add(this.m_MatchWildCardsXB);
            this.Controls.Add(this.m_MatchWholeStringXB);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_FindCB);
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(552, 307);
            this.Name = "FindVarDlg";
            this.ShowInTaskbar = false;
            this.Text = "Find Variable";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion	// #Windows Form Designer generated code

		//
		// This method handles the focus was changed in the 'Descriptor' check box
		//
		private void m_DescriptorXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			// Each check-box handler copies one control into one matching FindVarData flag, and
			// none of them reads or changes another control.
			m_FindVarData.IsDescriptor = m_MatchDescriptorXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Only ActiveWell&Run' check box
		//		
		private void m_OnlyActiveWellRunXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsOnlyActiveWellRun = m_OnlyActiveWellRunXB.Checked;
		}

		//
		// Button on click event handler: Help 
		//
		private void m_HelpPB_Click(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			GetHelp();
		}

		//
		// Button on click event handler: Cancel 
		//
		private void m_CancelPB_Click(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			//Close the Dialog
			DialogResult = DialogResult.Cancel;
			// Escape also ends up here, since the form's CancelButton is this button. Flag changes
			// made before cancelling stay in m_FindVarData.
			Close();
		}

		//
		// Button on click event handler: Find 
		//
		private void m_FindKeyPB_Click(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			// Three texts count as empty: null, the empty string, and a text made of exactly two
			// double-quote characters. The raw text is compared, so a text of only spaces passes.
			if (m_FindCB.Text == null || m_FindCB.Text == "\"\"" || m_FindCB.Text == string.Empty)
			{
				// Setting DialogResult to None undoes the OK that the button's own DialogResult
				// assigns on click, so the form stays open for another try.
				if(!m_FindVarData.IsDescription)//if searching for description don't show this error
				{
					//display an error & disable close of this dlg
					DialogResult = DialogResult.None;
					MessageBox.Show( this,  Str_EMPTYSEARCHSTRING, "Open", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					return;
				}
			}
			
			// The flags and direction are already written into m_FindVarData by the control
			// handlers; the typed text is committed here too, since Enter or a click that leaves
			// the focus in the combo box never raises its Leave handler.
			m_FindCBLeave( m_FindCB, EventArgs.Empty );
			DialogResult = DialogResult.OK;
			//if Find & dlg is not cancled, close the dlg
			Close();
		}

		//
		// This method handles the focus was changed in the Up Radio button
		//
		private void m_UpRB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			try
			{
				// Both direction handlers decide from m_DownRB alone, not from the sender. When
				// one click unchecks one button and checks the other, the two events therefore
				// agree, and the order they fire in does not matter. Example: clicking Up leaves
				// m_DownRB unchecked, so each event stores UP.
				if (m_DownRB.Checked)
				{
					m_FindVarData.Direction = FindVarData.SearchDirection.DOWN;
				}
				else
				{
					m_FindVarData.Direction = FindVarData.SearchDirection.UP;
				}
			}
			catch
			{
			}
		}

		//
		// This method handles the focus was changed in the 'Down' Radio button
		//
		private void m_DownRB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			// Same rule as m_UpRB_CheckedChanged, but here an exception from the Direction setter
			// propagates instead of being discarded.
			if (m_DownRB.Checked)
			{
				m_FindVarData.Direction = FindVarData.SearchDirection.DOWN;
			}
			else
			{
				m_FindVarData.Direction = FindVarData.SearchDirection.UP;
			}
		}

		//
		// This method handles the selected index was changed in the Find combo box
		//
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.SearchStr = m_FindCB.SelectedText;
		}

		//
		// This method handles the focus was changed in the 'Match Whole String' check box
		//		
		private void m_MatchWholeStringXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsMatchWholeString = m_MatchWholeStringXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Match Case' check box
		//		
		private void m_MatchCaseXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			// Stored for the caller only; the duplicate test in m_FindCBLeave compares
			// case-sensitively whatever this flag says.
			m_FindVarData.IsMatchCase = m_MatchCaseXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Match Wild Cards' check box
		//		
		private void m_MatchWildCardsXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsUseWildcards = m_MatchWildCardsXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Match Well' check box
		//		
		private void m_MatchWellXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsWell = m_MatchWellXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Match Run' check box
		//		
		private void m_MatchRunXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsRun = m_MatchRunXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Match Description' check box
		//		
		private void m_MatchDescriptionXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			// IsDescription also decides, in m_FindKeyPB_Click, whether an empty search text is
			// accepted.
			m_FindVarData.IsDescription = m_MatchDescriptionXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Variable Names' check box
		//		
		private void m_MatchVariableXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsVariable = m_MatchVariableXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Mnemonics' check box
		//		
		private void m_Mnemonics_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsMnemonic = m_Mnemonics.Checked;
		}

		//
		// This method handles the focus was changed in the 'Display Name' check box
		//		
		private void m_DisplayNameXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsDisplayName = m_DisplayNameXB.Checked;
		}

		//
		// This method handles the get find variable data
		//
		public FindVarData GetFindVarData()
		{
			// Returns m_FindVarData as edited by the handlers.
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			return m_FindVarData;
		}

		//
		// This method handles the focus was changed in the 'Record' check box
		//		
		private void m_RecordXB_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			m_FindVarData.IsRecord = m_RecordXB.Checked;
		}

		//
		// This method handles the focus was changed in the 'Find' combo box
		//		
		private void m_findCB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
            // The chosen entry itself, not the highlighted part of the edit text.
            m_FindVarData.SearchStr = m_FindCB.GetItemText( m_FindCB.SelectedItem );
		}

		private void m_FindCBLeave(object sender, EventArgs e)
		{
			if( m_bDisposed )
			{
				throw new ObjectDisposedException( Name ); 
			}
			try
			{
				// Runs on every Leave of the combo box and once more from m_FindKeyPB_Click, so
				// one search can reach here twice. The duplicate test keeps the list from growing
				// on the second pass.
				string sStr = m_FindCB.Text;
				//Fill up the variable for the next time
				if (sStr != null)
				{
					m_FindVarData.SearchStr = sStr;
					//find this string & if it is in the list then don't save it
					bool bFound = false;
					ArrayList ar = m_FindVarData.GetFindList();
					foreach(object o in ar)
					{
						// A list entry that is not a string makes this cast throw. The catch below
						// then drops the exception, leaving SearchStr updated but the list
						// unchanged.
						string s = (string)o;
						// String.CompareTo compares with the current culture and is
						// case-sensitive. With a list of "GR" and "RHOB", typing "rhob" finds no
						// match and is appended as a third entry.
						if (s.CompareTo(sStr) == 0)
						{
							bFound = true;
							break;
						}
					}
					if (!bFound)
					{
						// The new text goes at the end of the list returned by GetFindList, and
						// that list is handed back through SetFindList.
						ar.Add(sStr);
						m_FindVarData.SetFindList(ar);
					}
				}
			}
			catch
			{
			}
		}
    }
    #endregion	// #Private Function

    #endregion //Backend Code
}
