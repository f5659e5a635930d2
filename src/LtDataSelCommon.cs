/*
 * Declares a public class with only an empty parameterless constructor and no state; code that
 * links to it or derives from it must have full trust.
 */
using System.Windows.Forms;

using Quabetro.INSITE.INSITEResources;
using Quabetro.INSITE.ClassAdi;
using DotNetSkin.SkinControls;

namespace Quabetro.INSITE.INSITEUtilities
{
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
	public class LtDataSelCommon
	{
		public LtDataSelCommon()
		{
		}
	}
}
