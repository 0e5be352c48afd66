// Stand-in for SQL Server: a command that gives the T-SQL the program sends the meaning SQL Server gives it and
// runs everything else on SQLite as it is, after these rewrites:
// - OPEN SYMMETRIC KEY k DECRYPTION BY CERTIFICATE c opens key k on the connection (a row in sys.openkeys) and
//   CLOSE SYMMETRIC KEY k closes it; IF (condition) statement runs the statement when the condition holds;
// - decryptbykey(x) yields x while a key is open on the connection and NULL while none is (the stored data is
//   kept as it is);
// - exec [dbo.]Name @a, @b… runs the body of that stored procedure, kept in the database's StoredProcedures
//   table (Name, Parameters, Body), with the given values bound to the procedure's parameters in order
//   (or by name, as @parameter = @value);
// - ISNULL(a, b) is SQLite's IFNULL, and last_rows_affected() is SQLite's changes().
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInCommand : DbCommand, ICloneable
    {
        private static readonly Regex OpenKey = new Regex(@"^\s*OPEN\s+SYMMETRIC\s+KEY\s+\[?(\w+)\]?\s+DECRYPTION\s+BY\s+CERTIFICATE\s+\[?\w+\]?\s*;?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex CloseKey = new Regex(@"^\s*CLOSE\s+SYMMETRIC\s+KEY\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex If = new Regex(@"^\s*IF\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex Exec = new Regex(@"^\s*EXEC(?:UTE)?\s+(?:\[?\w+\]?\.)?\[?(\w+)\]?\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Argument = new Regex(@"^(?:@(\w+)\s*=\s*)?@(\w+)$");
        private static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex DecryptByKey = new Regex(@"\bdecryptbykey\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex LastRowsAffected = new Regex(@"\blast_rows_affected\s*\(\s*\)", RegexOptions.IgnoreCase);

        private readonly SqlServerStandInParameterCollection parameters = new SqlServerStandInParameterCollection();

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlServerStandInParameter();
        }

        public object Clone()
        {
            var clone = new SqlServerStandInCommand
            {
                CommandText = CommandText,
                CommandTimeout = CommandTimeout,
                CommandType = CommandType,
                Connection = Connection,
                Transaction = Transaction
            };
            foreach (var parameter in parameters.Items)
            {
                clone.Parameters.Add(parameter is ICloneable ? ((ICloneable)parameter).Clone() : parameter);
            }
            return clone;
        }

        public override int ExecuteNonQuery()
        {
            return ExecuteStatement(CommandText);
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var text = CommandText;
            var exec = Exec.Match(text);
            if (exec.Success)
            {
                return ExecuteProcedure(exec.Groups[1].Value, exec.Groups[2].Value).ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
            }
            if (OpenKey.IsMatch(text) || CloseKey.IsMatch(text) || If.IsMatch(text))
            {
                ExecuteStatement(text);
                return SqliteCommandFor("SELECT 1 WHERE 0", new DbParameter[0]).ExecuteReader();
            }
            return SqliteCommandFor(text, parameters.Items).ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
        }

        private int ExecuteStatement(string text)
        {
            var openKey = OpenKey.Match(text);
            if (openKey.Success)
            {
                SqliteCommandFor("INSERT INTO sys.openkeys (key_name, status) SELECT @key_name, 1 WHERE NOT EXISTS (SELECT 1 FROM sys.openkeys WHERE key_name = @key_name)", KeyName(openKey)).ExecuteNonQuery();
                return -1;
            }
            var closeKey = CloseKey.Match(text);
            if (closeKey.Success)
            {
                SqliteCommandFor("DELETE FROM sys.openkeys WHERE key_name = @key_name", KeyName(closeKey)).ExecuteNonQuery();
                return -1;
            }
            if (If.IsMatch(text))
            {
                var start = text.IndexOf('(');
                var end = ClosingParenthesis(text, start);
                var condition = text.Substring(start, end - start + 1);
                var holds = Convert.ToInt64(SqliteCommandFor("SELECT CASE WHEN " + condition + " THEN 1 ELSE 0 END", parameters.Items).ExecuteScalar()) == 1;
                if (holds)
                {
                    ExecuteStatement(text.Substring(end + 1));
                }
                return -1;
            }
            return SqliteCommandFor(text, parameters.Items).ExecuteNonQuery();
        }

        /// <summary>
        /// The command that runs a stored procedure's body with the exec statement's arguments: parameter references,
        /// in the procedure's order or as @parameter = @value.
        /// </summary>
        private SqliteCommand ExecuteProcedure(string name, string arguments)
        {
            string procedureParameters;
            string body;
            using (var reader = SqliteCommandFor("SELECT Parameters, Body FROM StoredProcedures WHERE Name = @name", new[] { Parameter("name", name) }).ExecuteReader())
            {
                if (!reader.Read())
                {
                    throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
                }
                procedureParameters = reader.IsDBNull(0) ? "" : reader.GetString(0);
                body = reader.GetString(1);
            }
            var names = procedureParameters.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => SqlServerStandInParameterCollection.Name(p.Trim())).ToList();
            var values = new List<DbParameter>();
            var position = 0;
            foreach (var argument in arguments.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()))
            {
                var match = Argument.Match(argument);
                if (!match.Success)
                {
                    throw new NotSupportedException("Argument '" + argument + "' of stored procedure '" + name + "' is not a parameter.");
                }
                var target = match.Groups[1].Success ? match.Groups[1].Value : names[position++];
                var index = parameters.IndexOf(match.Groups[2].Value);
                if (index < 0)
                {
                    throw new InvalidOperationException("Must declare the scalar variable \"@" + match.Groups[2].Value + "\".");
                }
                values.Add(Parameter(target, parameters[index].Value, parameters[index].DbType));
            }
            return SqliteCommandFor(body, values);
        }

        private SqliteCommand SqliteCommandFor(string text, IEnumerable<DbParameter> values)
        {
            var connection = (SqlServerStandInConnection)Connection;
            if (connection == null || connection.Inner == null)
            {
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            }
            text = IsNull.Replace(text, "IFNULL(");
            text = DecryptByKey.Replace(text, "decryptbykey((SELECT COUNT(*) FROM sys.openkeys WHERE status = 1), ");
            text = LastRowsAffected.Replace(text, "changes()");
            var command = new SqliteCommand(text, connection.Inner);
            // Mono's SqliteCommand takes its transaction only once it has its connection.
            if (connection.CurrentTransaction != null)
            {
                command.Transaction = connection.CurrentTransaction.Inner;
            }
            command.CommandTimeout = CommandTimeout;
            foreach (var value in values)
            {
                var parameter = new SqliteParameter("@" + SqlServerStandInParameterCollection.Name(value.ParameterName), value.DbType);
                parameter.Value = value.Value ?? DBNull.Value;
                // A Guid is bound as a Guid whatever type it is handed over as, so it is stored and compared one way.
                if (value.Value is Guid)
                {
                    parameter.DbType = DbType.Guid;
                }
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private static DbParameter[] KeyName(Match match)
        {
            return new[] { Parameter("key_name", match.Groups[1].Value) };
        }

        private static DbParameter Parameter(string name, object value, DbType type = DbType.String)
        {
            return new SqlServerStandInParameter { ParameterName = name, Value = value, DbType = type };
        }

        private static int ClosingParenthesis(string text, int start)
        {
            var depth = 0;
            for (var i = start; i < text.Length; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')' && --depth == 0)
                {
                    return i;
                }
            }
            throw new InvalidOperationException("Incorrect syntax near '" + text.Substring(start) + "'.");
        }
    }
}
