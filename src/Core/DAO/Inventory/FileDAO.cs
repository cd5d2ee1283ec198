using System;
using System.Data;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>The audited-file catalogue (SOFTWARE) and the authorization counts of its installations.</summary>
    public class FileDAO : BaseDAO<FileDAO, File>
    {
        private const string SelectSQL = "SELECT SoftwareId, FILENAME, VERSION, FILESIZE FROM SOFTWARE";

        /// <summary>Installations of a file on existing assets (WORKSTATION_SOFTWARE rows).</summary>
        internal const string InstallationsSQL =
            "SELECT COUNT(*) FROM WORKSTATION_SOFTWARE s JOIN WORKSTAT w ON w.WS_NUM = s.WS_NUM WHERE s.SoftwareId = @id";

        /// <summary>The files with these ids, by id; unknown ids are left out.</summary>
        public FileCollection Get(DBSession session, IdCollection ids)
        {
            return QueryInto(session, new FileCollection(), SelectSQL + " WHERE SoftwareId = ANY(@ids) ORDER BY SoftwareId", row => Track(session, Map(row)),
                new DBParameter("ids", ids.ToArray()));
        }

        /// <summary>The number of authorized installations of the file.</summary>
        public int GetLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            return Count(session, InstallationsSQL + " AND s.Authorized = 'Y'", new DBParameter("id", fileId));
        }

        /// <summary>The number of installations of the file that are not authorized.</summary>
        public int GetUnLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            return Count(session, InstallationsSQL + " AND s.Authorized <> 'Y'", new DBParameter("id", fileId));
        }

        public override void Persist(DBSession session, File file)
        {
            file.Id = InsertOrUpdate(session, file.Id,
                "INSERT INTO SOFTWARE (FILENAME, VERSION, FILESIZE) VALUES (@name, @version, @size) RETURNING SoftwareId",
                "UPDATE SOFTWARE SET FILENAME = @name, VERSION = @version, FILESIZE = @size WHERE SoftwareId = @id",
                new DBParameter("name", file.Name), new DBParameter("version", file.Version), new DBParameter("size", file.Size));
            Track(session, file);
        }

        public File Retrieve(DBSession session, object id)
        {
            return RetrieveOne(session, SelectSQL + " WHERE SoftwareId = @id", Map, id, new DBParameter("id", Convert.ToInt32(id)));
        }

        private static File Map(IDataRecord row)
        {
            return new File
            {
                Id = row.GetInt32(0),
                Name = row.GetString(1),
                Version = row.IsDBNull(2) ? null : row.GetString(2),
                Size = row.GetInt64(3)
            };
        }
    }
}
