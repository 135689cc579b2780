/*
 * Base for per-table data access on PostgreSQL through Npgsql. The constructor reads the table's
 * column metadata from information_schema into tableStructure. Derived classes then register which
 * database columns map to which DataObject property names. Load, Save and Exist build SQL text
 * from those registrations and from the table and key names. Every operation opens the shared
 * connection and closes it in a finally block, so helper calls that query on their own, such as
 * GetId and Exist, have to finish before the caller opens the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Npgsql;
using ZENBELIO.Tools.GClients.Data;

namespace ZENBELIO.Tools.GClients.Dao
{
    public abstract class DaoBase : IDisposable
    {
        /// <summary>
        /// Column metadata as read from information_schema.columns; MaximumLength stays null when
        /// the column has no character length.
        /// </summary>
        struct FieldInfo
        {
            public int OrdinalPosition;
            public string IsNullable;
            public string DataType;
            public int? MaximumLength;
        }

        /// <summary>
        /// Column and key names are wrapped in double quotes, so PostgreSQL matches them
        /// case-sensitively. The id is written into the text directly rather than bound as a
        /// parameter.
        /// </summary>
        private const string LoadQueryFormat = "SELECT {0} FROM {1} WHERE \"{2}\"={3}";
        private const string ExistFormat = "SELECT \"{0}\" FROM {1} WHERE \"{0}\"={2}";
        private const string CreateQueryFormat = "INSERT INTO {0} {1} VALUES {2}";
        private const string SaveQueryFormat = "UPDATE {0} SET {1} WHERE \"{2}\"={3}";

        protected abstract string TableName { get; }

        protected abstract string PrimaryKey { get; }
        
        private bool disposed = false;
        private NpgsqlConnection connection;

        /// <summary>
        /// Keyed by database column name, with the DataObject property name as value. The same key
        /// enumeration builds the column lists and the parameter names, so the two stay consistent.
        /// </summary>
        private readonly Dictionary<string, string> objectToDatabaseMap = new Dictionary<string, string>();

        /// <summary>
        /// Column name to metadata, used by ConvertToDbType. A mapped column absent from it makes
        /// that lookup throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, FieldInfo> tableStructure = new Dictionary<string, FieldInfo>();

        /// <summary>
        /// Table metadata is loaded right away, so the connection must be openable and TableName
        /// must be answerable while this base constructor runs.
        /// </summary>
        protected DaoBase(NpgsqlConnection connection)
        {
            this.connection = connection;

            ReadTableStructure();
        }

        /// <summary>
        /// Reads one row per column of TableName. A column name seen twice makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        private void ReadTableStructure()
        {
            try
            {
                connection.Open();

                using (var cmd = new NpgsqlCommand("SELECT * FROM information_schema.columns WHERE table_name=@tableName", connection))
                {
                    cmd.Parameters.AddWithValue("tableName", TableName);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            FieldInfo fieldInfos = new FieldInfo()
                                                       {
                                                           DataType = (string) reader["data_type"],
                                                           IsNullable = (string) reader["is_nullable"],
                                                           OrdinalPosition = (int) reader["ordinal_position"]
                                                       };

                            if (reader["character_maximum_length"] != DBNull.Value)
                            {
                                fieldInfos.MaximumLength = (int) reader["character_maximum_length"];
                            }

                            tableStructure.Add((string) reader["column_name"], fieldInfos);
                        }
                    }
                }
            }
            finally
            {
                connection.Close();
            }
        }

        protected IEnumerable<string> GetMappedFields()
        {
            return objectToDatabaseMap.Keys;
        }

        /// <summary>
        /// Registering the same database column twice throws ArgumentException.
        /// </summary>
        protected void RegisterDatabaseFieldMapping(string databaseFieldName, string propertyName)
        {
            objectToDatabaseMap.Add(databaseFieldName, propertyName);
        }

        /// <summary>
        /// Returns null for an unregistered column.
        /// </summary>
        protected string GetPropertyName(string fieldName)
        {
            if (objectToDatabaseMap.ContainsKey(fieldName))
            {
                return objectToDatabaseMap[fieldName];
            }

            return null;
        }

        /// <summary>
        /// True when a row with the object's Id exists, since ExecuteScalar yields null when the
        /// query returns no row.
        /// </summary>
        protected bool Exist(DataObject dataObject)
        {
            try
            {
                connection.Open();

                using (var cmd = new NpgsqlCommand(String.Format(ExistFormat, PrimaryKey, TableName, dataObject.Id), connection))
                {
                    return cmd.ExecuteScalar() != null;
                }
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// whereClause is appended verbatim after the table name and must include its own WHERE
        /// keyword. The key of the first matching row is looked up first. Then the mapped columns
        /// of that row are read and handed to dataObject.Load, keyed by property name. Null is
        /// returned when nothing matches.
        /// </summary>
        protected DataObject Load(DataObject dataObject, string whereClause)
        {
            try
            {
                // GetId opens and closes the connection itself, so it must run before the Open
                // below.
                int id = GetId(String.Format("SELECT \"{0}\" FROM {1} {2}", PrimaryKey, TableName, whereClause));

                if (id == -1)
                {
                    return null;
                }

                connection.Open();

                using (var cmd = new NpgsqlCommand(BuildLoadQuery(id), connection))
                using (var reader = cmd.ExecuteReader())
                {
                    Dictionary<string, object> properties = new Dictionary<string, object>();

                    if (!reader.HasRows)
                    {
                        return null;
                    }

                    while (reader.Read())
                    {
                        foreach (var field in GetMappedFields())
                        {
                            properties.Add(GetPropertyName(field), reader[field]);
                        }
                    }

                    dataObject.Load(properties);
                    return dataObject;
                }
            }
            finally
            {
                connection.Close();
            }
        }

        protected void Save(DataObject dataObject)
        {
            try
            {
                if (!dataObject.IsDirty)
                {
                    return;
                }

                string query;
                
                if (dataObject.IsNew)
                {
                    // Exist also opens and closes the connection, which is why the query is chosen
                    // before Open.
                    if (Exist(dataObject))
                        query = BuildSaveQuery(dataObject.Id);
                    else
                        query = BuildCreateQuery();
                }
                else
                {
                    query = BuildSaveQuery(dataObject.Id);
                }

                connection.Open();

                using (var cmd = new NpgsqlCommand(query, connection))
                {
                    Dictionary<string, object> properties = new Dictionary<string, object>();

                    dataObject.Save(properties);

                    foreach (var field in GetMappedFields())
                    {
                        var property = GetPropertyName(field);

                        // Only columns whose property is present in the saved values get a
                        // parameter.
                        if (!string.IsNullOrEmpty(property) && properties.ContainsKey(property))
                        {
                            cmd.Parameters.AddWithValue(field, ConvertToDbType(field, properties[GetPropertyName(field)]));
                        }
                    }

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                connection.Close();
            }
        }

        object ConvertToDbType(string field, object o)
        {
            FieldInfo info = tableStructure[field];

            // A boolean written to a one-bit bit column is sent as the text "1" or "0".
            if (o is bool && info.DataType == "bit" && info.MaximumLength == 1)
            {
                return ((bool)o) ? "1" : "0";
            }
            
            // A null property value is written as SQL NULL (Npgsql refuses a parameter whose
            // value is null).
            return o ?? DBNull.Value;
        }

        /// <summary>
        /// A second Dispose throws ObjectDisposedException instead of being ignored.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name + "_" + GetHashCode());
            }

            Disposing(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Disposing(bool disposing)
        {
            if (disposing)
            {
                connection.Dispose();
                connection = null;
                disposed = true;
            }
        }


        private string BuildCreateQuery()
        {
            int capacity = GetMappedFields().Count();
            StringBuilder properties = new StringBuilder(capacity);
            StringBuilder values = new StringBuilder(capacity);

            properties.Append("(");
            values.Append("(");

            foreach (var field in GetMappedFields())
            {
                properties.Append("\"" + field + "\"");
                values.Append("@" + field);

                if (capacity > 1)
                {
                    properties.Append(",");
                    values.Append(",");
                }

                capacity--;
            }

            properties.Append(")");
            values.Append(")");

            return string.Format(CreateQueryFormat, TableName, properties, values);
        }

        private string BuildSaveQuery(int id)
        {
            int capacity = GetMappedFields().Count();
            StringBuilder sb = new StringBuilder(capacity);

            foreach (var field in GetMappedFields())
            {
                sb.Append("\"" + field + "\" = @" + field);

                if (capacity > 1)
                {
                    sb.Append(", ");
                }

                capacity--;
            }

            return String.Format(SaveQueryFormat, TableName, sb, PrimaryKey, id);
        }

        /// <summary>
        /// Selects only the mapped columns, each quoted, for the row with the given key.
        /// </summary>
        private string BuildLoadQuery(int id)
        {
            int capacity = GetMappedFields().Count();
            StringBuilder sb = new StringBuilder(capacity);

            foreach (var mappedField in GetMappedFields())
            {
                sb.Append("\"" + mappedField + "\"");
                if (capacity > 1)
                {
                    sb.Append(",");
                }

                capacity--;
            }

            return String.Format(LoadQueryFormat, sb, TableName, PrimaryKey, id);
        }

        /// <summary>
        /// Returns the key of the first row, or -1 when the query returns no row; the key column
        /// must be readable as int.
        /// </summary>
        private int GetId(string query)
        {
            try
            {
                connection.Open();

                using (var cmd = new NpgsqlCommand(query, connection))
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.HasRows)
                        return -1;

                    reader.Read();

                    return (int)reader[PrimaryKey];
                }
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
