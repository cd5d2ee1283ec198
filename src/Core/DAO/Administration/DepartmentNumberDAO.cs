/*
 * Looks up department numbers by exact value and returns every matching row in id order, or an
 * empty collection when none match.
 */
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Administration
{
    /// <summary>The department numbers (DEPARTMENTNUMBER).</summary>
    public class DepartmentNumberDAO : BaseDAO<DepartmentNumberDAO>
    {
        /// <summary>
        /// Duplicates are all returned, ordered by DEPARTMENTNUMBERID. The number is bound as a
        /// parameter, not concatenated into the SQL.
        /// </summary>
        public DepartmentNumberCollection FindByNumber(DBSession session, string number)
        {
            return QueryInto(session, new DepartmentNumberCollection(),
                "SELECT DEPARTMENTNUMBER FROM DEPARTMENTNUMBER WHERE DEPARTMENTNUMBER = @number ORDER BY DEPARTMENTNUMBERID",
                row => new DepartmentNumber { Number = row.GetString(0) },
                new DBParameter("number", number));
        }
    }
}
