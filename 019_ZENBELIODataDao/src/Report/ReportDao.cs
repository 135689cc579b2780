/*
 * Persists report cell values and row page breaks in the database. Cell values are split by their
 * .NET type into one table per type, and ReportDataTableIndex records which type each table holds,
 * so Load can read every table back and restore the stored values to their original types. The
 * in-memory table-to-type mapping is loaded once under a lock and cleared whenever the provider
 * raises ConnectionReset. Page breaks go to a single table as pairs of etat id and row id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Commons;
using Commons.Serialization.Database;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Data.Dao.Report
{
    public class ReportDao : IReportDao
    {
        private const string SELECT_DATA = @"
            SELECT
                report,cell,value,converted
            FROM {0};
        ";

        private const string INSERT_DATA = @"
            INSERT INTO {0}(
                report, cell, value, converted)
            VALUES(
                @report, @cell, @value, @converted);
        ";

        /// <summary>
        /// {1} is filled by columnDataType, so value and converted always share one SQL type within
        /// a table.
        /// </summary>
        private const string CREATE_DATA_TABLE = @"
            CREATE TABLE {0}(
                report NVARCHAR(100),
                cell NVARCHAR(100),
                value {1},
                converted {1}
            )
        ";

        private const string INSERT_INDEX = @"
            INSERT INTO ReportDataTableIndex(
                tableName, dataType)
            VALUES(
                @tableName, @dataType)
        ";

        private const string SELECT_INDEX = @"
            SELECT tableName, dataType
            FROM ReportDataTableIndex
        ";

        private const string InsertPageBreakString = @"
            INSERT INTO EtatsRowPageBreak(
                etatId, rowId)
            VALUES(
                @etatId, @rowId)
        ";

        private const string SelectPageBreakString = @"
            SELECT etatId, rowId
            FROM EtatsRowPageBreak
        ";

        private readonly IDatabaseManagerProvider databaseManagerProvider;

        /// <summary>
        /// dataMapping goes from table name to stored .NET type and reverseDataMapping the other
        /// way; Reset clears both together.
        /// </summary>
        private readonly Dictionary<string, Type> dataMapping;
        private readonly Dictionary<Type, string> reverseDataMapping;

        /// <summary>
        /// Read without the lock in loadDataMapping as a fast path, then checked again inside the
        /// lock.
        /// </summary>
        private bool dataMappingLoaded;

        private readonly object loadLock = new object();

        public ReportDao(IDatabaseManagerProvider databaseManagerProvider)
        {
            this.databaseManagerProvider = databaseManagerProvider;
            dataMapping = new Dictionary<string, Type>();
            reverseDataMapping = new Dictionary<Type, string>();
            dataMappingLoaded = false;
            // After a connection reset the cached mapping may not match the database, so it is
            // dropped and reloaded on the next Load.
            databaseManagerProvider.ConnectionReset += (sender, e) => Reset();
        }

        public void Reset()
        {
            dataMapping.Clear();
            reverseDataMapping.Clear();
            dataMappingLoaded = false;
        }

        /// <summary>
        /// Every indexed table is read; each row's value and converted columns are turned back into
        /// the table's type, and only the non-null ones go into the heap, so a row with both null
        /// changes nothing.
        /// </summary>
        public void Load(IDataHeap dataHeap)
        {
            loadDataMapping();

            foreach (var dataTableName in dataMapping)
            {
                using (var command = databaseManagerProvider.CreateCommand(SelectString(dataTableName.Key)))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var report = ObjectUtils.Cast<string>(reader["report"]);
                        var cell = ObjectUtils.Cast<string>(reader["cell"]);
                        // In a Montant table the column comes back as double, so a stored 12.5
                        // becomes a Montant through the cast in Convert.
                        var value = Convert(reader["value"], dataTableName.Value);
                        var converted = Convert(reader["converted"], dataTableName.Value);
                        if (value != null)
                        {
                            dataHeap.Set(report, cell, value);
                        }
                        if (converted != null)
                        {
                            dataHeap.SetConverted(report, cell, converted);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locks the dao and the heap's value collection while writing; the table is looked up in
        /// the in-memory reverse mapping that Load fills from the index.
        /// </summary>
        public void Save(IDataHeap dataHeap)
        {
            lock (this)
            {
                lock (dataHeap.Values)
                {
                    foreach (var value in dataHeap.Values)
                    {
                        // Whichever of Value and ConvertedValue is set picks the table, so each
                        // heap value needs at least one of them non-null for GetType to succeed.
                        var originalType = (value.Value ?? value.ConvertedValue).GetType();
                        // Montant, Pourcentage and enums are reduced to plain values before
                        // binding, e.g. an int-based enum value becomes its int.
                        var replacedValue = Convert(value.Value);
                        var replacedConvertedValue = Convert(value.ConvertedValue);

                        string tableName;
                        if (!reverseDataMapping.TryGetValue(originalType, out tableName))
                        {
                            // The converted value gives the type when the value is null, and the
                            // column type is taken from the first value of that type that is
                            // saved.
                            tableName = createDataTable(originalType, (replacedValue ?? replacedConvertedValue).GetType());
                        }

                        // One row is inserted per heap value, with null values bound as DBNull.
                        using (var command = databaseManagerProvider.CreateCommand(InsertString(tableName)))
                        {
                            command
                                .AddParameter("@report", value.ReportIdentifier)
                                .AddParameter("@cell", value.CellIdentifier)
                                .AddParameter("@value", replacedValue ?? DBNull.Value)
                                .AddParameter("@converted", replacedConvertedValue ?? DBNull.Value)
                                .ExecuteNonQuery();
                        }
                    }
                }
                // Runs after every save, so the index lists any table created during this call.
                saveDataMapping();
            }
        }

        /// <summary>
        /// Inserts one EtatsRowPageBreak row per page break, under the same dao lock as data saves
        /// plus a lock on the page break collection.
        /// </summary>
        public void Save(IRowPageBreakManager rowPageBreakManager)
        {
            lock (this)
            {
                lock (rowPageBreakManager.PageBreaks)
                {
                    foreach (var pageBreak in rowPageBreakManager.PageBreaks)
                    {
                        using (var command = databaseManagerProvider.CreateCommand(InsertPageBreakString))
                        {
                            command
                                .AddParameter("@etatId", pageBreak.DocumentId)
                                .AddParameter("@rowId", pageBreak.RowId)
                                .ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every stored pair is restored as an active page break; nothing is cleared first.
        /// </summary>
        public void Load(IRowPageBreakManager rowPageBreakManager)
        {
            using (var command = databaseManagerProvider.CreateCommand(SelectPageBreakString))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var etatId = ObjectUtils.Cast<string>(reader["etatId"]);
                    var rowId = ObjectUtils.Cast<string>(reader["rowId"]);
                    rowPageBreakManager.SetPageBreak(etatId, rowId, true);
                }
            }
        }

        private string SelectString(string table)
        {
            return string.Format(SELECT_DATA, table);
        }

        private string InsertString(string table)
        {
            return string.Format(INSERT_DATA, table);
        }

        private string CreateString(string table, string dataType)
        {
            return string.Format(CREATE_DATA_TABLE, table, dataType);
        }

        /// <summary>
        /// The first test skips the lock once loaded; the second stops a thread that waited on the
        /// lock from reading the index again. The flag is set only after both dictionaries are
        /// filled.
        /// </summary>
        private void loadDataMapping()
        {
            if (dataMappingLoaded)
            {
                return;
            }

            lock (loadLock)
            {
                if (dataMappingLoaded)
                {
                    return;
                }

                using (var command = databaseManagerProvider.CreateCommand(SELECT_INDEX))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var mappedTableName = ObjectUtils.Cast<string>(reader["tableName"]);
                        // The stored name is the assembly-qualified name written by
                        // saveDataMapping, which lets Type.GetType find types outside the core
                        // library.
                        var mappedType = Type.GetType(ObjectUtils.Cast<string>(reader["dataType"]));
                        if (mappedType != null && !dataMapping.ContainsKey(mappedTableName))
                        {
                            // Type.GetType returns null when a stored type name no longer
                            // resolves; such a table is skipped, as its values cannot be
                            // converted back.
                            dataMapping.Add(mappedTableName, mappedType);
                            // A type listed under two table names keeps the last one for saving,
                            // while both tables stay in dataMapping and are read by Load.
                            reverseDataMapping[mappedType] = mappedTableName;
                        }
                    }
                }

                dataMappingLoaded = true;
            }
        }

        /// <summary>
        /// Every mapping held in memory is inserted on each call, including ones already indexed;
        /// loadDataMapping keeps the first row per table name, so repeats do not change what is
        /// loaded.
        /// </summary>
        private void saveDataMapping()
        {
            foreach (var mapping in dataMapping)
            {
                using (var command = databaseManagerProvider.CreateCommand(INSERT_INDEX))
                {
                    command.AddParameter("@tableName", mapping.Key)
                        .AddParameter("@dataType", mapping.Value.AssemblyQualifiedName)
                        .ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// originalType names the table and dataType sets its column type: an int-based enum
        /// MyApp.Kind gives ReportData_MyApp_Kind with INTEGER columns. Adding to both dictionaries
        /// throws if the name or type is already mapped.
        /// </summary>
        private string createDataTable(Type originalType, Type dataType)
        {
            var tableName = "ReportData_" + originalType.FullName.Replace(".", "_");

            using (var command = databaseManagerProvider.CreateCommand(CreateString(tableName, columnDataType(dataType))))
            {
                command.ExecuteNonQuery();
            }

            dataMapping.Add(tableName, originalType);
            reverseDataMapping.Add(originalType, tableName);

            return tableName;
        }

        /// <summary>
        /// Enums are first reduced to their underlying type; int, string, double, bool and DateTime
        /// map to INTEGER, NTEXT, FLOAT, BIT and DATETIME, and any other type throws, byte, short
        /// or long values from enum conversion included.
        /// </summary>
        private string columnDataType(Type dataType)
        {
            if (typeof(Enum).IsAssignableFrom(dataType))
            {
                dataType = Enum.GetUnderlyingType(dataType);
            }


            if (typeof(int).Equals(dataType))
            {
                return "INTEGER";
            }

            if (typeof(string).Equals(dataType))
            {
                return "NTEXT";
            }

            if (typeof(double).Equals(dataType))
            {
                return "FLOAT";
            }

            if (typeof(bool).Equals(dataType))
            {
                return "BIT";
            }

            if (typeof(DateTime).Equals(dataType))
            {
                return "DATETIME";
            }

            throw new ArgumentException("unsupported dataType");
        }

        /// <summary>
        /// Prepares a value for storage: null stays null, Montant becomes its Value, Pourcentage
        /// its double, and an enum its underlying int, byte, short or long (other bases throw);
        /// anything else is returned unchanged.
        /// </summary>
        private object Convert(object p)
        {
            if (p == null)
            {
                return p;
            }

            var type = p.GetType();
            if (typeof(Montant).Equals(type))
            {
                return ObjectUtils.Cast<Montant>(p).Value;
            }
            if (typeof(Pourcentage).Equals(type))
            {
                return (double)ObjectUtils.Cast<Pourcentage>(p);
            }

            if (typeof(Enum).IsAssignableFrom(type))
            {
                var underlyingType = Enum.GetUnderlyingType(type);
                if (typeof(int).Equals(underlyingType))
                {
                    return (int)p;
                }
                if (typeof(byte).Equals(underlyingType))
                {
                    return (byte)p;
                }
                if (typeof(short).Equals(underlyingType))
                {
                    return (short)p;
                }
                if (typeof(long).Equals(underlyingType))
                {
                    return (long)p;
                }
                throw new ArgumentException("unsupported dataType");
            }

            return p;
        }

        /// <summary>
        /// Turns a column value back into the table's type: DBNull and null give null, a value
        /// already of that type is kept, a number becomes a Montant or Pourcentage through double,
        /// and an integer becomes the enum member with that value, e.g. 2 gives the member whose
        /// value is 2. Any other mismatch throws.
        /// </summary>
        private object Convert(object p, Type type)
        {
            if (p == null || DBNull.Value.Equals(p))
            {
                return null;
            }

            if (type.Equals(p.GetType()))
            {
                return p;
            }

            if (typeof(Montant).Equals(type))
            {
                return (Montant)ObjectUtils.Cast<double>(p);
            }
            if (typeof(Pourcentage).Equals(type))
            {
                return (Pourcentage)ObjectUtils.Cast<double>(p);
            }

            if (typeof(Enum).IsAssignableFrom(type))
            {
                return Enum.ToObject(type, p);
            }

            throw new ArgumentException("unsupported type");
        }
    }
}
