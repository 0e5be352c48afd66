/*
 * Gives each test a new, empty database built from the solution's schema script, and runs raw SQL
 * on it. CreateFresh points DataDirectory at a new folder, so every connection string naming
 * |DataDirectory| reaches that database until the next call. DataDirectory and MemoryCache.Default
 * belong to the whole process. That is why the assembly turns off parallel test runs: tests
 * running side by side would switch each other's database.
 */
using SqlServerStandIn;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CustomerAccess.Tests
{
    /// <summary>
    /// A database made from the schema script, in a folder of its own that DataDirectory points at, so the
    /// GenericDbContext connection string opens it.
    /// </summary>
    public static class TestDatabase
    {
        public static string CreateFresh()
        {
            var folder = Path.Combine(Path.GetTempPath(), "CustomerAccess.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "CustomerAccess.db"), new byte[0]);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            // Clears every cache entry so nothing cached while an earlier database was current is
            // read against this one.
            foreach (var item in MemoryCache.Default.ToList())
            {
                MemoryCache.Default.Remove(item.Key);
            }
            Execute(File.ReadAllText(Path.Combine(SolutionFolder(), "002_CustomerAccessRepository", "Database", "CustomerAccess.sql")));
            return folder;
        }

        /// <summary>
        /// Runs SQL on the current database with the values as parameters @p0, @p1…
        /// </summary>
        public static void Execute(string sql, params object[] values)
        {
            // Each call opens and closes its own connection, and one call may run several
            // statements.
            using (var connection = SqlServerStandInFactory.Instance.CreateConnection())
            {
                connection.ConnectionString = "Data Source=|DataDirectory|CustomerAccess.db";
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (var i = 0; i < values.Length; i++)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        // A null value is sent as DBNull.Value, which ADO.NET takes as SQL NULL.
                        parameter.Value = values[i] ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Walks up from the test binaries' folder to the first one that holds the solution file.
        /// </summary>
        private static string SolutionFolder()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "CustomerAccess.slnx")))
            {
                folder = folder.Parent;
            }
            return folder.FullName;
        }
    }
}
