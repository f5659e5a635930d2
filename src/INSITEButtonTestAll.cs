namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Test All button of the dialogs.
	/// </summary>
	public class INSITEButtonTestAll : INSITEButton
	{
		public INSITEButtonTestAll()
		{
			this.Text = "Test All";
		}
	}
}
