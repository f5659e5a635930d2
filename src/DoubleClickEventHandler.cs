using System;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Raised when a tree item is double-clicked.
	/// </summary>
	public delegate void DoubleClickEventHandler(object sender, EventArgs e);
}
