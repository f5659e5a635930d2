namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Apply button of the dialogs.
	/// </summary>
	public class INSITEButtonApply : INSITEButton
	{
		public INSITEButtonApply()
		{
			this.Text = "Apply";
		}
	}
}
