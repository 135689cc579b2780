// Stands in for System.Data.SqlServerCe.SqlCeUpdatableRecord (SQL Server Compact): the values of a
// new row, set by column ordinal, that SqlCeResultSet.Insert stores. A column not set takes its
// default.
using System.Data.SqlTypes;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeUpdatableRecord
    {
        private readonly string[] names;
        private readonly object[] values;
        private readonly bool[] isDefault;

        internal SqlCeUpdatableRecord(string[] names)
        {
            this.names = names;
            values = new object[names.Length];
            isDefault = new bool[names.Length];
            for (int i = 0; i < names.Length; i++)
                SetDefault(i);
        }

        public int FieldCount
        {
            get { return names.Length; }
        }

        internal object GetValue(int ordinal)
        {
            return values[ordinal];
        }

        public bool IsDBNull(int ordinal)
        {
            return values[ordinal] == null || values[ordinal] is DBNull;
        }

        public bool IsSetAsDefault(int ordinal)
        {
            return isDefault[ordinal];
        }

        public void SetDefault(int ordinal)
        {
            values[ordinal] = DBNull.Value;
            isDefault[ordinal] = true;
        }

        public void SetValue(int ordinal, object value)
        {
            values[ordinal] = value ?? DBNull.Value;
            isDefault[ordinal] = false;
        }

        /// <summary>Sets the first columns from the array; returns how many were set.</summary>
        public int SetValues(object[] values)
        {
            int count = Math.Min(values.Length, names.Length);
            for (int i = 0; i < count; i++)
                SetValue(i, values[i]);
            return count;
        }

        public void SetObjectRef(int ordinal, object value) { SetValue(ordinal, value); }
        public void SetBoolean(int ordinal, bool value) { SetValue(ordinal, value); }
        public void SetByte(int ordinal, byte value) { SetValue(ordinal, value); }
        public void SetChar(int ordinal, char value) { SetValue(ordinal, value.ToString()); }
        public void SetDateTime(int ordinal, DateTime value) { SetValue(ordinal, value); }
        public void SetDecimal(int ordinal, decimal value) { SetValue(ordinal, value); }
        public void SetDouble(int ordinal, double value) { SetValue(ordinal, value); }
        public void SetFloat(int ordinal, float value) { SetValue(ordinal, value); }
        public void SetGuid(int ordinal, Guid value) { SetValue(ordinal, value); }
        public void SetInt16(int ordinal, short value) { SetValue(ordinal, value); }
        public void SetInt32(int ordinal, int value) { SetValue(ordinal, value); }
        public void SetInt64(int ordinal, long value) { SetValue(ordinal, value); }
        public void SetString(int ordinal, string value) { SetValue(ordinal, value); }

        /// <summary>Copies length bytes from buffer[bufferIndex] into the column at dataIndex.</summary>
        public void SetBytes(int ordinal, long dataIndex, byte[] buffer, int bufferIndex, int length)
        {
            byte[] current = values[ordinal] as byte[] ?? new byte[0];
            var bytes = new byte[Math.Max(current.Length, dataIndex + length)];
            Array.Copy(current, bytes, current.Length);
            Array.Copy(buffer, bufferIndex, bytes, dataIndex, length);
            SetValue(ordinal, bytes);
        }

        /// <summary>Copies length characters from buffer[bufferIndex] into the column at dataIndex.</summary>
        public void SetChars(int ordinal, long dataIndex, char[] buffer, int bufferIndex, int length)
        {
            char[] current = (values[ordinal] as string ?? string.Empty).ToCharArray();
            var chars = new char[Math.Max(current.Length, dataIndex + length)];
            Array.Copy(current, chars, current.Length);
            Array.Copy(buffer, bufferIndex, chars, dataIndex, length);
            SetValue(ordinal, new string(chars));
        }

        public void SetSqlBinary(int ordinal, SqlBinary value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlBoolean(int ordinal, SqlBoolean value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlByte(int ordinal, SqlByte value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlDateTime(int ordinal, SqlDateTime value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlDecimal(int ordinal, SqlDecimal value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlDouble(int ordinal, SqlDouble value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlGuid(int ordinal, SqlGuid value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlInt16(int ordinal, SqlInt16 value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlInt32(int ordinal, SqlInt32 value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlInt64(int ordinal, SqlInt64 value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlMoney(int ordinal, SqlMoney value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlSingle(int ordinal, SqlSingle value) { SetSql(ordinal, value, () => value.Value); }
        public void SetSqlString(int ordinal, SqlString value) { SetSql(ordinal, value, () => value.Value); }

        private void SetSql(int ordinal, INullable value, Func<object> get)
        {
            SetValue(ordinal, value.IsNull ? DBNull.Value : get());
        }
    }
}
