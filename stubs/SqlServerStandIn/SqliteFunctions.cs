// Stand-in for SQL Server: the built-in functions that SQL given to the stand-in calls and SQLite lacks.
using Mono.Data.Sqlite;
using System;

namespace SqlServerStandIn
{
    /// <summary>
    /// CHARINDEX(expressionToFind, expressionToSearch): the 1-based position of the first occurrence, 0 when absent.
    /// </summary>
    [SqliteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class CharIndexFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull)
            {
                return DBNull.Value;
            }
            return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.Ordinal) + 1;
        }
    }

    /// <summary>
    /// decryptbykey(openKeys, data), written by the command for decryptbykey(data): the stored data while a
    /// symmetric key is open on the connection, NULL while none is.
    /// </summary>
    [SqliteFunction(Name = "decryptbykey", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class DecryptByKeyFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Convert.ToInt64(args[0]) > 0 ? args[1] : DBNull.Value;
        }
    }
}
