namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Cancel button of the dialogs.
	/// </summary>
	public class INSITEButtonCancel : INSITEButton
	{
		public INSITEButtonCancel()
		{
			this.Text = "Cancel";
		}
	}
}
