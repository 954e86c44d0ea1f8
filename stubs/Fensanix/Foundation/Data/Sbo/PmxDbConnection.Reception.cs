// Stand-in for the WMS database connection: its database tool and the culture of its values.
using System.Globalization;
using Fensanix.Foundation.Data.DbClient;

namespace Fensanix.Foundation.Data.Sbo
{
    public partial class PmxDbConnection
    {
        public DbTool DbTool
        {
            get { return new DbTool(); }
        }

        public CultureInfo DbCultureInfo
        {
            get { return DbTool.CultureInfo; }
        }
    }
}
