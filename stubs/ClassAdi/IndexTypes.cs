// Stand-in for the data-access library's record kinds (ClassAdi.IndexTypes) that a data filter
// can ask for.
namespace Quabetro.INSITE.ClassAdi
{
    public enum IndexTypes
    {
        REMARK = 1,
        SURVEY = 2
    }
}
