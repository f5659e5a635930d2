// Stand-in for the data-access library's registry helper (ClassAdi.RegistryUtil): the key under
// which the suite keeps its settings.
namespace Quabetro.INSITE.ClassAdi
{
    public class RegistryUtil
    {
        public static string GetBaseKey()
        {
            return @"SOFTWARE\Quabetro\INSITE";
        }
    }
}
