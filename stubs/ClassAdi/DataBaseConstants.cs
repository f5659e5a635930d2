// Stand-in for the data-access library's constants (ClassAdi.DataBaseConstants): the key fields a
// selector can show, as bits shared with PriKey's parts.
namespace Quabetro.INSITE.ClassAdi
{
    public class DataBaseConstants
    {
        public enum KEYFIELDS
        {
            WELL = 0x02,
            RUN = 0x04,
            RECORD = 0x08,
            DESCRIPTION = 0x10,
            SUBRECORD = 0x20,
            VARIABLE = 0x40,
            ACTIVITY = 0x80,
            ALL_KEYFIELDS = 254
        }
    }
}
