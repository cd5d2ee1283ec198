using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Npgsql;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// Runs SQL text on a session's connection. Results keep SQL Server's shapes: 64-bit integers
    /// that fit (COUNT(*), SUM) come back as Int32, and column and alias look-ups ignore case.
    /// </summary>
    public class DataAccess : IDisposable
    {
        private static readonly DataAccessConfigurationManager _configurationManager = new DataAccessConfigurationManager();
        private static readonly ConcurrentDictionary<Type, long> _changeVersions = new ConcurrentDictionary<Type, long>();

        public static DataAccessConfigurationManager ConfigurationManager
        {
            get { return _configurationManager; }
        }

        /// <summary>Runs an insert, update or delete; entityType names the entities whose cached copies it makes stale.</summary>
        public int BatchUpdate(DBSession session, string sql, Type entityType)
        {
            int rows = ExecuteSQLQuery(session, sql);
            MarkStale(entityType);
            return rows;
        }

        /// <summary>Runs a statement and returns the number of affected rows.</summary>
        public int ExecuteSQLQuery(DBSession session, string sql)
        {
            int rows = 0;
            foreach (string statement in DatabaseDialectHelper.TranslateStatements(sql))
            {
                using (NpgsqlCommand command = session.CreateCommand(statement))
                {
                    rows = command.ExecuteNonQuery();
                }
            }
            return rows;
        }

        /// <summary>Calls a procedure of the schema with named arguments.</summary>
        public void ExecuteProcedure(DBSession session, string procedureName, string schemaName, IList parameters, bool nonQuery)
        {
            List<DBParameter> arguments = parameters == null ? new List<DBParameter>() : parameters.Cast<DBParameter>().ToList();
            string sql = string.Format("CALL {0}{1}({2})",
                string.IsNullOrEmpty(schemaName) ? string.Empty : schemaName + ".",
                procedureName,
                string.Join(", ", arguments.Select((p, i) => p.Name + " => @p" + i)));
            using (NpgsqlCommand command = session.CreateCommand(sql))
            {
                for (int i = 0; i < arguments.Count; i++)
                {
                    command.Parameters.Add(CreateParameter("p" + i, arguments[i].Value));
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>One entry a row: the value itself for a one-column result, else an object[].</summary>
        public IList ExecuteSQLQueryAsCollection(DBSession session, string sql)
        {
            ArrayList result = new ArrayList();
            Read(session, sql, reader =>
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = Normalize(reader.GetValue(i));
                }
                result.Add(values.Length == 1 ? values[0] : values);
            });
            return result;
        }

        /// <summary>The first column of each row, converted to T.</summary>
        public IList<T> ExecuteSQLQueryAsCollection<T>(DBSession session, string sql)
        {
            return ExecuteSQLQueryAsCollection(session, sql).Cast<object>()
                .Select(value => value == null ? default(T) : (T)Convert.ChangeType(value is object[] ? ((object[])value)[0] : value, typeof(T), CultureInfo.InvariantCulture))
                .ToList();
        }

        /// <summary>One IDictionary a row, keyed by column name or alias, ignoring case.</summary>
        public IList ExecuteSQLQueryAsCollectionWithAliases(DBSession session, string sql)
        {
            ArrayList result = new ArrayList();
            Read(session, sql, reader =>
            {
                Hashtable row = new Hashtable(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    row[reader.GetName(i)] = Normalize(reader.GetValue(i));
                }
                result.Add(row);
            });
            return result;
        }

        /// <summary>The result as a DataSet holding one table of that name.</summary>
        public DataSet ExecuteSQLQueryAsDataSet(DBSession session, string sql, string tableName, bool caseSensitive)
        {
            DataSet dataSet = new DataSet { CaseSensitive = caseSensitive };
            DataTable table = new DataTable(tableName);
            dataSet.Tables.Add(table);
            Read(session, sql, reader =>
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = Normalize(reader.GetValue(i)) ?? DBNull.Value;
                }
                table.Rows.Add(values);
            }, reader =>
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = reader.GetFieldType(i);
                    table.Columns.Add(reader.GetName(i), type == typeof(long) ? typeof(int) : type);
                }
            });
            return dataSet;
        }

        public void Dispose()
        {
        }

        /// <summary>Records that entities of the type were written, so cached copies are dropped.</summary>
        internal static void MarkStale(Type entityType)
        {
            if (entityType != null)
            {
                _changeVersions.AddOrUpdate(entityType, 1, (type, version) => version + 1);
            }
        }

        /// <summary>Grows each time entities of the type are written.</summary>
        internal static long GetChangeVersion(Type entityType)
        {
            long version;
            return _changeVersions.TryGetValue(entityType, out version) ? version : 0;
        }

        internal static NpgsqlParameter CreateParameter(string name, object value)
        {
            if (value is Enum)
            {
                value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            return new NpgsqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>DBNull as null, and 64-bit integers that fit as Int32.</summary>
        internal static object Normalize(object value)
        {
            if (value is DBNull)
            {
                return null;
            }
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
            {
                return (int)(long)value;
            }
            return value;
        }

        /// <summary>Reads each row of the query; readShape, when given, first sees the columns, even of an empty result.</summary>
        private static void Read(DBSession session, string sql, Action<NpgsqlDataReader> readRow, Action<NpgsqlDataReader> readShape = null)
        {
            using (NpgsqlCommand command = session.CreateCommand(DatabaseDialectHelper.Translate(sql)))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                if (readShape != null)
                {
                    readShape(reader);
                }
                while (reader.Read())
                {
                    readRow(reader);
                }
            }
        }
    }
}
