// Stand-in for SQL Server's EF6 provider (EntityFramework.SqlServer): provider services for the stand-in
// connections. The provider manifest and the SQL generation are System.Data.SQLite.EF6's; its commands are
// handed over as stand-in commands, so they run through Mono.Data.Sqlite (System.Data.SQLite's own connection,
// which needs a native library, is never made).
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite.EF6;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInServices : DbProviderServices
    {
        public static readonly SqlServerStandInServices Instance = new SqlServerStandInServices();

        private static readonly DbProviderServices Sqlite = (DbProviderServices)((System.IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return connection.ConnectionString;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return Sqlite.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var prototype = Sqlite.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            var command = new SqlServerStandInCommand { CommandText = prototype.CommandText, CommandType = prototype.CommandType };
            foreach (DbParameter parameter in prototype.Parameters)
            {
                command.Parameters.Add(new SqlServerStandInParameter
                {
                    ParameterName = parameter.ParameterName,
                    DbType = parameter.DbType,
                    Direction = parameter.Direction,
                    IsNullable = parameter.IsNullable,
                    Size = parameter.Size,
                    Value = parameter.Value
                });
            }
            return CreateCommandDefinition(command);
        }
    }
}
