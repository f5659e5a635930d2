using System;
using System.Windows.Forms;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Base of the library's dialogs: OK, Cancel and Help buttons that derived forms place.
	/// </summary>
	public class InsertBaseForm : INSITEBaseForm
	{
		protected INSITEButton OkButton;
		protected INSITEButtonCancel cancelButton;
		protected INSITEButtonHelp helpButton;

		public InsertBaseForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// OK accepts the dialog.
		/// </summary>
		protected virtual void OnOK(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Cancel closes the dialog; the button's own DialogResult closes it as well.
		/// </summary>
		protected virtual void OnCancel(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			GetHelp();
		}

		private void InitializeComponent()
		{
			this.OkButton = new INSITEButton();
			this.cancelButton = new INSITEButtonCancel();
			this.helpButton = new INSITEButtonHelp();
			this.SuspendLayout();
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(8, 8);
			this.OkButton.Name = "OkButton";
			this.OkButton.TabIndex = 0;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OnOK);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(96, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Click += new System.EventHandler(this.OnCancel);
			// 
			// helpButton
			// 
			this.helpButton.Location = new System.Drawing.Point(184, 8);
			this.helpButton.Name = "helpButton";
			this.helpButton.TabIndex = 2;
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// InsertBaseForm
			// 
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.helpButton);
			this.Name = "InsertBaseForm";
			this.ResumeLayout(false);
		}
	}
}
