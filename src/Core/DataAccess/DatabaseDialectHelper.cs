using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// The one place for the SQL dialect (PostgreSQL): literals formatted into given SQL, procedure
    /// and parameter names, and the rewriting of the SQL Server constructs the given SQL uses.
    /// </summary>
    public static class DatabaseDialectHelper
    {
        private const RegexOptions Whole = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        // Each pattern matches a whole statement; SQL Server's temporary table #name becomes a
        // PostgreSQL temporary table name (it lives as long as the connection).
        private static readonly KeyValuePair<Regex, string>[] _rewrites =
        {
            // IF OBJECT_ID('tempdb.dbo.#t') IS NOT NULL DROP TABLE #t
            Rewrite(@"^\s*IF\s+OBJECT_ID\s*\(\s*'tempdb\.dbo\.#(\w+)'\s*\)\s+IS\s+NOT\s+NULL\s+DROP\s+TABLE\s+#\1\s*$",
                "DROP TABLE IF EXISTS $1"),
            // SELECT IDENTITY(INT,1,1) AS n, ... INTO #t FROM ... ORDER BY o: rows numbered in that order
            Rewrite(@"^\s*SELECT\s+IDENTITY\s*\(\s*INT\s*,\s*1\s*,\s*1\s*\)\s+AS\s+(\w+)\s*,(.*?)\bINTO\s+#(\w+)\s+(FROM\s.*\bORDER\s+BY\s+(.+?))\s*$",
                "SELECT row_number() OVER (ORDER BY $5) AS $1,$2INTO TEMPORARY TABLE $3 $4"),
            // ALTER TABLE #t ...
            Rewrite(@"^(\s*ALTER\s+TABLE\s+)#(\w+)\b", "$1$2"),
            // DELETE a FROM t a JOIN #j j ON c WHERE w
            Rewrite(@"^\s*DELETE\s+\w+\s+FROM\s+(\w+)\s+(\w+)\s+(?:INNER\s+)?JOIN\s+#?(\w+)\s+(\w+)\s+ON\s+(.+?)\s+WHERE\s+(.+?)\s*$",
                "DELETE FROM $1 $2 USING $3 $4 WHERE ($5) AND ($6)")
        };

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

        /// <summary>
        /// Rewrites the SQL Server constructs of the given SQL for PostgreSQL: the temporary table of
        /// the orphan clean-up (its drop, its IDENTITY-numbered SELECT INTO, ALTER TABLE on it, and
        /// DELETE alias FROM table JOIN). Any other statement stays as it is.
        /// </summary>
        internal static string Translate(string sql)
        {
            foreach (KeyValuePair<Regex, string> rewrite in _rewrites)
            {
                if (rewrite.Key.IsMatch(sql))
                {
                    return rewrite.Key.Replace(sql, rewrite.Value);
                }
            }
            return sql;
        }

        /// <summary>The statements that run for one given statement.</summary>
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

        private static KeyValuePair<Regex, string> Rewrite(string pattern, string replacement)
        {
            return new KeyValuePair<Regex, string>(new Regex(pattern, Whole), replacement);
        }
    }
}
