namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// The Test button of the dialogs.
	/// </summary>
	public class INSITEButtonTest : INSITEButton
	{
		public INSITEButtonTest()
		{
			this.Text = "Test";
		}
	}
}
