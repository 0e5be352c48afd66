// Stand-in for SQL Server (System.Data.SqlClient and a database server, not to be had here): the ADO.NET
// provider factory, registered under the invariant name SqlServerStandIn in system.data/DbProviderFactories.
// Its connections run the statements on SQLite through Mono.Data.Sqlite.
using System.Data.Common;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerStandInConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlServerStandInCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SqlServerStandInParameter();
        }
    }
}
