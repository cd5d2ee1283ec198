/*
 * Reads departments from the DEPARTMENT table by exact name or by exact number. Both lookups share
 * one select and one row mapping, and each returns every match ordered by DEPARTMENTID.
 */
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Administration
{
    /// <summary>The departments (DEPARTMENT): a name and the department's number.</summary>
    public class DepartmentDAO : BaseDAO<DepartmentDAO>
    {
        /// <summary>
        /// The trailing space is needed because the WHERE clause is appended directly after it.
        /// </summary>
        private const string SelectSQL = "SELECT NAME, DEPARTMENTNUMBER FROM DEPARTMENT ";

        public DepartmentCollection GetDepartmentsByName(DBSession session, string name)
        {
            return Find(session, "WHERE NAME = @value", name);
        }

        public DepartmentCollection GetDepartmentsByNumber(DBSession session, string number)
        {
            return Find(session, "WHERE DEPARTMENTNUMBER = @value", number);
        }

        private static DepartmentCollection Find(DBSession session, string where, string value)
        {
            return QueryInto(session, new DepartmentCollection(), SelectSQL + where + " ORDER BY DEPARTMENTID",
                row => new Department { Name = row.GetString(0), Number = row.IsDBNull(1) ? null : row.GetString(1) },
                new DBParameter("value", value));
        }
    }
}
