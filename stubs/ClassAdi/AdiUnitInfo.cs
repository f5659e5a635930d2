// Stand-in for the data-access library's unit description (ClassAdi.AdiUnitInfo); callers only
// create it.
namespace Quabetro.INSITE.ClassAdi
{
    public class AdiUnitInfo
    {
        public AdiUnitInfo(string unit)
        {
        }
    }
}
