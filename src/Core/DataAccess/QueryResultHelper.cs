using System;
using System.Collections;
using System.Globalization;

namespace BrariVan.Core.DataAccess
{
    /// <summary>Reads the rows that DataAccess.ExecuteSQLQueryAsCollectionWithAliases returns.</summary>
    public static class QueryResultHelper
    {
        /// <summary>The named value of the first row; default(T) when there is no row.</summary>
        public static T GetValue<T>(IList rows, string name)
        {
            return rows.Count == 0 ? default(T) : GetValue<T>((IDictionary)rows[0], name);
        }

        /// <summary>The named value of the row (name case-insensitive) converted to T; null gives default(T).</summary>
        public static T GetValue<T>(IDictionary row, string name)
        {
            object value = row[name];
            if (value == null || value is DBNull)
            {
                return default(T);
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.ToObject(type, value);
            }
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static void ProcessResult(IList rows, Action<IDictionary> processRow)
        {
            foreach (IDictionary row in rows)
            {
                processRow(row);
            }
        }
    }
}
