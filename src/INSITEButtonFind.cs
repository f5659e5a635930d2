namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Find button of the dialogs.
	/// </summary>
	public class INSITEButtonFind : INSITEButton
	{
		public INSITEButtonFind()
		{
			this.Text = "Find";
		}
	}
}
