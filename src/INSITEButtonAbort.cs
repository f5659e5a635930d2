namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Abort button of the dialogs.
	/// </summary>
	public class INSITEButtonAbort : INSITEButton
	{
		public INSITEButtonAbort()
		{
			this.Text = "Abort";
		}
	}
}
