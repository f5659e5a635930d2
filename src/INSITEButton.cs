/*
 * Base skin button that is transparent, 80 by 30 and textless. Its MakeTransparent helper lets
 * subclasses turn a bitmap's white pixels transparent and use it as the button image.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Quabetro.INSITE.INSITEUtilities
{
	public class INSITEButton : DotNetSkin.SkinControls.SkinButton
	{
        private System.ComponentModel.IContainer components;
		public INSITEButton()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}

		/// <summary>
		/// Alters the passed bitmap in place before assigning it as the image.
		/// </summary>
		protected void MakeTransparent(Bitmap bm)
		{
			bm.MakeTransparent(System.Drawing.Color.White);
			base.Image = bm;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// INSITEButton
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Size = new System.Drawing.Size(80, 30);
			this.Text = "";
			this.UseVisualStyleBackColor = false;
			this.ResumeLayout(false);

		}			
	}
}
