/*
 * Reads the software titles linked to a file through SL_SoftwareTitle_File. FindTitles supplies
 * only the join clause and the id, and the shared FindTitlesJoined runs the query and maps each
 * title, so other association tables can use it the same way.
 */
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    public class AssociatedFileDAO : BaseDAO<AssociatedFileDAO>
    {
        /// <summary>The software titles the file belongs to (SL_SoftwareTitle_File), by title id.</summary>
        public SoftwareTitleCollection FindTitles(DBSession session, int fileId)
        {
            // The file id is bound as @id inside the join condition, so only titles with an
            // association row for that file come back.
            return FindTitlesJoined(session, "SL_SoftwareTitle_File a ON a.TitleID = t.TitleID AND a.SoftwareId = @id", fileId);
        }

        /// <summary>Software titles (SL_SoftwareTitle) joined to an association table, by title id.</summary>
        internal static SoftwareTitleCollection FindTitlesJoined(DBSession session, string join, int id)
        {
            // The join text is appended to the SQL as given and must use @id, while the id itself
            // goes in as a parameter. Type and status ids may be null; the three counts are read
            // as non-null integers.
            return QueryInto(session, new SoftwareTitleCollection(),
                "SELECT t.TitleID, t.NAME, t.SoftwareTypeId, t.SoftwareStatusTypeId, t.LICENSEUSED, t.AUTHORIZEDCOUNT, t.AUTHORIZEDWITHLICENSE " +
                "FROM SL_SoftwareTitle t JOIN " + join + " ORDER BY t.TitleID",
                row => new SoftwareTitle
                {
                    Id = row.GetInt32(0),
                    Name = row.GetString(1),
                    SoftwareTypeId = row.IsDBNull(2) ? (int?)null : row.GetInt32(2),
                    SoftwareStatusTypeId = row.IsDBNull(3) ? (int?)null : row.GetInt32(3),
                    LicenseUsed = row.GetInt32(4),
                    AuthorizedCount = row.GetInt32(5),
                    AuthorizedWithLicense = row.GetInt32(6)
                }, new DBParameter("id", id));
        }
    }
}
