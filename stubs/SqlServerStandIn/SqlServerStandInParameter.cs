// Stand-in for SQL Server: a command parameter, and the parameter collection, which takes any DbParameter
// (System.Data.SqlClient.SqlParameter included) by its name, type and value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace SqlServerStandIn
{
    /// <summary>
    /// A parameter that infers its DbType from Value until one is set, and a parameter list
    /// searched by name.
    /// </summary>
    public sealed class SqlServerStandInParameter : DbParameter, ICloneable
    {
        private DbType? dbType;

        /// <summary>
        /// The type set, else the one the value's type gives, as with SqlParameter.
        /// </summary>
        public override DbType DbType
        {
            // TimeSpan and DateTimeOffset values fall to DbType.String here, unlike SqlParameter,
            // which infers Time and DateTimeOffset.
            get { return dbType ?? TypeOf(Value); }
            // Any DbType is kept here, unlike SqlParameter, which throws for types it cannot map,
            // such as the unsigned integers.
            set { dbType = value; }
        }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override int Size { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            dbType = null;
        }

        private static DbType TypeOf(object value)
        {
            if (value is Guid) return DbType.Guid;
            if (value is byte[]) return DbType.Binary;
            if (value is DateTime) return DbType.DateTime;
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                default: return DbType.String;
            }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public sealed class SqlServerStandInParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> items = new List<DbParameter>();

        public override int Count
        {
            get { return items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public override int Add(object value)
        {
            items.Add((DbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return items.Contains(value as DbParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            // A name that is not found gives index -1 and an ArgumentOutOfRangeException, unlike
            // SqlParameterCollection, which throws IndexOutOfRangeException.
            return items[IndexOf(parameterName)];
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as DbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            // Names are compared case-sensitively here, unlike SqlParameterCollection, which also
            // matches names that differ only in case.
            return items.FindIndex(p => Name(p.ParameterName) == Name(parameterName));
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (DbParameter)value);
        }

        public override void Remove(object value)
        {
            items.Remove(value as DbParameter);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            items.RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[IndexOf(parameterName)] = value;
        }

        /// <summary>
        /// A parameter's name without its prefix: "@Guid", ":Guid" and "Guid" name the same parameter.
        /// </summary>
        internal static string Name(string parameterName)
        {
            return (parameterName ?? "").TrimStart('@', ':', '$');
        }

        internal IEnumerable<DbParameter> Items
        {
            get { return items; }
        }
    }
}
