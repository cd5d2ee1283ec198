using System.Linq;
using System.Data;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Administration
{
    /// <summary>
    /// The users assets are associated with (TIUSER). A user's department carries the number the
    /// DEPARTMENT table gives it.
    /// </summary>
    public class UserDAO : BaseDAO<UserDAO>
    {
        /// <summary>The user's columns, for queries that join TIUSER as u and DEPARTMENT as ud.</summary>
        internal const string UserColumns = "u.USERID, u.FULLNAME, u.LOCATION, u.DEPARTMENT, ud.DEPARTMENTNUMBER, u.DEPARTMENTNUMBER";

        /// <summary>Joins a user's department onto TIUSER u.</summary>
        internal const string DepartmentJoin =
            " LEFT JOIN DEPARTMENT ud ON ud.DEPARTMENTID = (SELECT MIN(d.DEPARTMENTID) FROM DEPARTMENT d WHERE d.NAME = u.DEPARTMENT)";

        private const string SelectSQL = "SELECT " + UserColumns + " FROM TIUSER u" + DepartmentJoin;

        /// <summary>The first user with that full name; ObjectNotFoundException when there is none.</summary>
        public User GetByFullName(DBSession session, string fullName)
        {
            return Found(Query(session, SelectSQL + " WHERE u.FULLNAME = @fullName ORDER BY u.USERID",
                row => Map(row, 0), new DBParameter("fullName", fullName)).FirstOrDefault(), typeof(User).Name, fullName);
        }

        /// <summary>The user with that id; ObjectNotFoundException when there is none.</summary>
        public User Retrieve(DBSession session, object id)
        {
            return Found(Query(session, SelectSQL + " WHERE u.USERID = @id",
                row => Map(row, 0), new DBParameter("id", System.Convert.ToInt32(id))).FirstOrDefault(), typeof(User).Name, id);
        }

        /// <summary>The user whose columns (UserColumns) start at the offset; null when the id column is NULL.</summary>
        internal static User Map(IDataRecord row, int offset)
        {
            if (row.IsDBNull(offset))
            {
                return null;
            }
            string department = Text(row, offset + 3);
            string departmentNumber = Text(row, offset + 5);
            string location = Text(row, offset + 2);
            return new User
            {
                Id = row.GetInt32(offset),
                FullName = row.GetString(offset + 1),
                Location = location == null ? null : new LocationInfo(location),
                Department = department == null ? null : new DepartmentInfo(department, Text(row, offset + 4)),
                DepartmentNumber = departmentNumber == null ? null : new DepartmentNumberInfo(departmentNumber)
            };
        }

        /// <summary>The text column, with NULL and empty text as null.</summary>
        internal static string Text(IDataRecord row, int index)
        {
            return row.IsDBNull(index) || row.GetString(index).Length == 0 ? null : row.GetString(index);
        }
    }
}
