/*
 * Searches a fixed set of tables per search name and groups the ids of matching rows by table.
 * SearchHandler takes the table list from SearchName and splits SearchTerms into words. It then
 * opens one session for all tables and asks the nested DAO for each table's ids. Results is
 * cleared first, and IsCompleted is set only after every table was searched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO;

namespace BrariVan.Core.Search
{
    /// <summary>The ids, as text, of the rows of one table that a search found.</summary>
    public class IdentifierCollection : List<string>
    {
    }

    public class SearchResult
    {
        public SearchResult()
        {
            Identifiers = new IdentifierCollection();
        }

        public IdentifierCollection Identifiers { get; private set; }
    }

    /// <summary>
    /// A text search over the tables its SearchName covers. Search() finds the rows in which every
    /// term occurs in one of the table's text columns (ignoring case), fills Results by table name
    /// with their ids and sets IsCompleted.
    /// </summary>
    public class SearchHandler
    {
        /// <summary>Per search name: table, id column and text columns.</summary>
        private static readonly Dictionary<string, string[][]> _searches = new Dictionary<string, string[][]>
        {
            { "Inventory", new[]
                {
                    new[] { "WORKSTAT", "WS_NUM", "COMPNAME", "DESCRIPTION", "LOCATION", "WORKSTAT_DEPT", "WORKSTAT_DEPT_NUM" },
                    new[] { "TIUSER", "USERID", "FULLNAME" },
                    new[] { "ITEM", "ITEM_ID", "SERIALNUMBER", "PRODUCT", "PRODUCTTYPE", "MANUFACTURER", "PARTNUMBER" }
                }
            },
            { "Product", new[]
                {
                    new[] { "PRODUCT", "PRODUCT_ID", "NAME", "MANUFACTURER", "PARTNUMBER", "VENDOR", "MAINTENANCEVENDOR" }
                }
            }
        };

        private readonly SecurityCredentials _credentials;

        public SearchHandler(SecurityCredentials credentials)
        {
            _credentials = credentials;
            Results = new Dictionary<string, SearchResult>();
        }

        public string SearchName { get; set; }

        public string SearchTerms { get; set; }

        public bool IsCompleted { get; private set; }

        public Dictionary<string, SearchResult> Results { get; private set; }

        /// <summary>Runs the search.</summary>
        public void Search()
        {
            // A null separator array splits on whitespace and drops empty entries, so "disk  hp"
            // gives two terms; null or blank SearchTerms gives none.
            string[] terms = (SearchTerms ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Results.Clear();
            using (DBSession session = DBSession.OpenNew(_credentials).Connect())
            {
                // An unknown SearchName throws KeyNotFoundException here, after Results was
                // cleared, so IsCompleted stays unchanged.
                foreach (string[] table in _searches[SearchName])
                {
                    SearchResult result = new SearchResult();
                    // Each entry holds the table, then the id column, then the text columns
                    // searched.
                    result.Identifiers.AddRange(SearchDAO.Instance().Find(session, table[0], table[1], table.Skip(2).ToArray(), terms));
                    Results[table[0]] = result;
                }
            }
            IsCompleted = true;
        }

        private class SearchDAO : BaseDAO<SearchDAO>
        {
            public List<string> Find(DBSession session, string table, string idColumn, string[] textColumns, string[] terms)
            {
                // Terms are joined by AND, each an OR over all text columns: two terms over
                // columns A and B give (A ILIKE @t0 OR B ILIKE @t0) AND (A ILIKE @t1 OR B ILIKE
                // @t1). With no terms the condition is FALSE, so no row matches.
                string condition = terms.Length == 0 ? "FALSE" : string.Join(" AND ", terms.Select((term, i) =>
                    "(" + string.Join(" OR ", textColumns.Select(column => column + " ILIKE @t" + i)) + ")"));
                // Parameter ti carries term i wrapped in % so it matches anywhere in the column,
                // and the first column of each row comes back as text.
                return Query(session, "SELECT " + idColumn + " FROM " + table + " WHERE " + condition + " ORDER BY " + idColumn,
                    row => row.GetValue(0).ToString(),
                    terms.Select((term, i) => new DBParameter("t" + i, "%" + EscapeLike(term) + "%")).ToArray());
            }

            /// <summary>The term with LIKE's wildcards and escape character matched literally.</summary>
            private static string EscapeLike(string term)
            {
                // The backslash is doubled first so the backslashes added before % and _ are not
                // doubled again: 50%_x becomes 50\%\_x.
                return term.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
            }
        }
    }

    public class SearchFactory : IDisposable
    {
        private SearchFactory()
        {
        }

        public static SearchFactory GetInstance(SecurityCredentials credentials)
        {
            return new SearchFactory();
        }

        public void Dispose()
        {
        }
    }
}
