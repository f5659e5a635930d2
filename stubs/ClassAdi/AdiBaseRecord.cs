// Stand-in for the data-access library's record base (ClassAdi.AdiBaseRecord): the index types a
// record can carry.
namespace Quabetro.INSITE.ClassAdi
{
    public class AdiBaseRecord
    {
        public enum RecordIndexTypes
        {
            ACTIVITY = 0x08,
            STD = 0x8000
        }
    }
}
