using System;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Raised when Apply accepts the selected key of the data set dialog.
	/// </summary>
	public delegate void DatasetDlgApplyEventHandler(object sender, EventArgs e);
}
