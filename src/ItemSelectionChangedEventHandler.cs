using System;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Raised when the selected item of a selector changes.
	/// </summary>
	public delegate void ItemSelectionChangedEventHandler(object sender, EventArgs e);
}
