// Stand-in for the data-access library's database key (ClassAdi.AdiBasePrimaryKey): the well, run
// alias, record and description of one data set on the server.
namespace Quabetro.INSITE.ClassAdi
{
    public class AdiBasePrimaryKey
    {
        public string Well { get; set; }

        public string Run { get; set; }

        public string RecordName { get; set; }

        public string Description { get; set; }

        public void Dispose()
        {
        }
    }
}
