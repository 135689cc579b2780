/*
 * Abstract, provider-neutral view of a single row being built or edited. It offers one setter per
 * CLR type and System.Data.SqlTypes type, each addressing a column by ordinal. The SQL Server
 * Compact manager's nested wrapper implements it by forwarding every call unchanged to a
 * SqlCeUpdatableRecord. Instances come from ResultSet.CreateRecord and go back through
 * ResultSet.Insert, which accepts only the record type its own CreateRecord produced.
 */
using System;
using System.Data.SqlTypes;

namespace Commons.Serialization.Database
{
    public abstract class UpdatableRecord
    {
    #region Methods and Properties
        /// <summary>
        /// Reports whether the column at the ordinal currently holds a database null.
        /// </summary>
        public abstract bool IsDBNull(int ordinal);

        /// <summary>
        /// Reports whether the column is marked to take its default value, which is the state
        /// SetDefault puts it in.
        /// </summary>
        public abstract bool IsSetAsDefault(int ordinal);

        public abstract void SetBoolean(int ordinal, bool value);

        public abstract void SetByte(int ordinal, byte value);

        /// <summary>
        /// dataIndex is the offset inside the field where writing starts, and length bytes are
        /// taken from buffer beginning at bufferIndex. For example, dataIndex 0, bufferIndex 4 and
        /// length 8 write buffer[4] to buffer[11] into the field's first eight bytes.
        /// </summary>
        public abstract void SetBytes(
            int ordinal, 
            long dataIndex,
            Byte[] buffer,
            int bufferIndex,
            int length);

        public abstract void SetChar(
            int ordinal,
            Char value);

        /// <summary>
        /// Works like SetBytes but counts in characters. dataIndex is the offset inside the field,
        /// and length characters come from buffer starting at bufferIndex.
        /// </summary>
        public abstract void SetChars(
            int ordinal,
            long dataIndex, 
            Char[] buffer,
            int bufferIndex,
            int length);

        public abstract void SetDateTime(
            int ordinal,
            DateTime value);

        public abstract void SetDecimal(
            int ordinal,
            Decimal value);

        /// <summary>
        /// Marks the column to receive its default instead of an explicit value. IsSetAsDefault
        /// then reports true for it.
        /// </summary>
        public abstract void SetDefault(
            int ordinal);

        public abstract void SetDouble(
            int ordinal,
            Double value);

        public abstract void SetFloat(
            int ordinal,
            Single value);

        public abstract void SetGuid(
            int ordinal,
            Guid value);

        public abstract void SetInt16(
            int ordinal,
            Int16 value);

        public abstract void SetInt32(
            int ordinal,
            Int32 value);

        public abstract void SetInt64(
            int ordinal,
            Int64 value);

        public abstract void SetObjectRef(
            int ordinal,
            object value);

        public abstract void SetSqlBinary(
            int ordinal,
            SqlBinary value);

        public abstract void SetSqlBoolean(
            int ordinal,
            SqlBoolean value);

        public abstract void SetSqlByte(
            int ordinal,
            SqlByte value);

        public abstract void SetSqlDateTime(
            int ordinal,
            SqlDateTime value);

        public abstract void SetSqlDecimal(
            int ordinal,
            SqlDecimal value);

        public abstract void SetSqlDouble(
            int ordinal,
            SqlDouble value);

        public abstract void SetSqlGuid(
            int ordinal,
            SqlGuid value);

        public abstract void SetSqlInt16(
            int ordinal,
            SqlInt16 value);

        public abstract void SetSqlInt32(
            int ordinal,
            SqlInt32 value);

        public abstract void SetSqlInt64(
            int ordinal,
            SqlInt64 value);

        public abstract void SetSqlMoney(
            int ordinal,
            SqlMoney value);

        public abstract void SetSqlSingle(
            int ordinal,
            SqlSingle value);

        public abstract void SetSqlString(
            int ordinal,
            SqlString value);

        public abstract void SetString(
            int ordinal,
            string value);

        /// <summary>
        /// Accepts any object for the column, while the typed setters above fix the value's type at
        /// compile time.
        /// </summary>
        public abstract void SetValue(
            int ordinal,
            object value);

        /// <summary>
        /// Fills columns in order from the array and returns the count that the underlying record
        /// reports as set.
        /// </summary>
        public abstract int SetValues(object[] values);
    #endregion
    }
}
