using System;
using System.Windows.Forms;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// A text box that lets only digits be typed or pasted in.
	/// </summary>
	public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Win32 message ids: 256 is WM_KEYDOWN and 770 is WM_PASTE.
        /// </summary>
        private int WM_KEYDOWN = 256;
        private int WM_PASTE = 770;

        // Intercept key presses so that only digits get in
		public override bool PreProcessMessage(ref Message msg)
		{
			// Detect key presses
			if (msg.Msg == WM_KEYDOWN)	
			{
				// Get the key that was pressed
				Keys keyPressed = (Keys) msg.WParam.ToInt32();

                // Digits typed while Shift alone is held are refused, which blocks the symbols on
                // the top-row digit keys.
                bool isDigit = (((keyPressed >= Keys.D0) && (keyPressed <= Keys.D9)) ||
                    ((keyPressed >= Keys.NumPad0) && (keyPressed <= Keys.NumPad9))) && (ModifierKeys != Keys.Shift);
				bool isControl = ((keyPressed == Keys.ControlKey));
				bool isUndo = ((keyPressed == Keys.Z) && (ModifierKeys == Keys.Control));
				bool isCut = ((keyPressed == Keys.X) && (ModifierKeys == Keys.Control));
				bool isCopy = ((keyPressed == Keys.C) && (ModifierKeys == Keys.Control));
				bool isPaste = ((keyPressed == Keys.V) && (ModifierKeys == Keys.Control));
				bool isDelete = ((keyPressed == Keys.Delete));
				bool isBackspace = ((keyPressed == Keys.Back));
				bool isArrows = ((keyPressed == Keys.Up) | (keyPressed == Keys.Down) | 
					(keyPressed == Keys.Left) | (keyPressed == Keys.Right));
				bool isNavigation = ((keyPressed == Keys.Tab) | (keyPressed == Keys.Enter) | (keyPressed == Keys.Escape) |
					(keyPressed == Keys.Home) | (keyPressed == Keys.End));

				// If the key was a digit key, a control key (for select all),
				// a cut/copy/undo, a delete or backspace or arrow key,
				// let it go in
				if (isDigit | isControl | isDelete | isBackspace | isArrows | isCopy | isCut | isUndo)
				{
					// Returning false lets the key reach the control as usual; returning true
					// marks it handled, so it is dropped.
					return false;
				}

				// Tab, Enter, Escape, Home and End insert nothing: the base class handles them
				if (isNavigation)
				{
					return base.PreProcessMessage (ref msg);
				}

				// Special case for Paste
				if (isPaste)
				{
                    // Ctrl+V is refused if the clipboard text holds any non-digit; no text at all
                    // lets the paste through.
                    string formatInfo = (string)System.Windows.Forms.Clipboard.GetDataObject().GetData(typeof(System.String));
                    for (int i = 0; formatInfo != null && i < formatInfo.Length; i++)
                    {
                        if (!char.IsDigit(formatInfo[i]))
                        {
                            return true;
                        }
                    }
					return false;
				}

				// Otherwise, swallow the key
				else
				{
					return true;
				}
			}

			else
			{
				return base.PreProcessMessage (ref msg);
			}
		}

		protected override void WndProc(ref Message m)
		{
			// A paste from the context menu arrives as WM_PASTE without any key press, so the same
			// check runs here. Returning before base.WndProc drops the paste.
			if (m.Msg == WM_PASTE)
			{
                string formatInfo = (string)System.Windows.Forms.Clipboard.GetDataObject().GetData(typeof(System.String));
                for (int i = 0; formatInfo != null && i < formatInfo.Length; i++)
                {
                    if (!char.IsDigit(formatInfo[i]))
                    {
                        m.Result = System.IntPtr.Zero;
                        return;
                    }
                }
			}

			base.WndProc(ref m);
		}
    }
}
