using System.Windows.Forms;

namespace Quabetro.INSITE.INSITEUtilities
{
	/// <summary>
	/// Base of the library's user controls.
	/// </summary>
	public class INSITEBaseControl : UserControl
	{
		public INSITEBaseControl()
		{
		}
	}
}
