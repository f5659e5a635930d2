namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Help button of the dialogs.
	/// </summary>
	public class INSITEButtonHelp : INSITEButton
	{
		public INSITEButtonHelp()
		{
			this.Text = "Help";
		}
	}
}
