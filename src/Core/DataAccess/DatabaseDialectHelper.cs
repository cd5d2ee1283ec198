using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// The one place for the SQL dialect (PostgreSQL): literals formatted into given SQL, procedure
    /// and parameter names.
    /// </summary>
    public static class DatabaseDialectHelper
    {
        /// <summary>
        /// Formats the values into the SQL: text with its quotes doubled (the SQL supplies the
        /// surrounding quotes), dates as timestamp literals, numbers in the invariant culture.
        /// </summary>
        public static string BuildSqlString(string format, params object[] args)
        {
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                values[i] = ToSqlText(args[i]);
            }
            return string.Format(CultureInfo.InvariantCulture, format, values);
        }

        public static string GetSqlDateString(DateTime date)
        {
            return "TIMESTAMP '" + date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>PostgreSQL folds unquoted names to lower case.</summary>
        public static string NormalizeStoredProcedureOrFunctionName(string name)
        {
            return name.ToLowerInvariant();
        }

        public static string NormalizeStoredProcedureParameter(string name)
        {
            return name.ToLowerInvariant();
        }

        internal static string Translate(string sql)
        {
            return sql;
        }

        internal static IEnumerable<string> TranslateStatements(string sql)
        {
            return new[] { Translate(sql) };
        }

        private static string ToSqlText(object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            if (value is string)
            {
                return ((string)value).Replace("'", "''");
            }
            if (value is DateTime)
            {
                return GetSqlDateString((DateTime)value);
            }
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            if (value is Enum)
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString().Replace("'", "''");
        }
    }
}
