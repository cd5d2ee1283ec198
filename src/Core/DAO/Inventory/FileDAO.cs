using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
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
            FileCollection files = new FileCollection();
            files.AddRange(Query(session, SelectSQL + " WHERE SoftwareId = ANY(@ids) ORDER BY SoftwareId", Map,
                new DBParameter("ids", ids.ToArray())).Select(file => Track(session, file)));
            return files;
        }

        /// <summary>The number of authorized installations of the file.</summary>
        public int GetLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            return Convert.ToInt32(ExecuteScalar(session, InstallationsSQL + " AND s.Authorized = 'Y'", new DBParameter("id", fileId)));
        }

        /// <summary>The number of installations of the file that are not authorized.</summary>
        public int GetUnLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            return Convert.ToInt32(ExecuteScalar(session, InstallationsSQL + " AND s.Authorized <> 'Y'", new DBParameter("id", fileId)));
        }

        public override void Persist(DBSession session, File file)
        {
            DBParameter[] values =
            {
                new DBParameter("id", file.Id), new DBParameter("name", file.Name),
                new DBParameter("version", file.Version), new DBParameter("size", file.Size)
            };
            if (file.Id == 0)
            {
                file.Id = Convert.ToInt32(ExecuteScalar(session,
                    "INSERT INTO SOFTWARE (FILENAME, VERSION, FILESIZE) VALUES (@name, @version, @size) RETURNING SoftwareId", values));
            }
            else if (Execute(session, "UPDATE SOFTWARE SET FILENAME = @name, VERSION = @version, FILESIZE = @size WHERE SoftwareId = @id", values) == 0)
            {
                throw new ObjectNotFoundException("File", file.Id);
            }
            Track(session, file);
            MarkStale();
        }

        public File Retrieve(DBSession session, object id)
        {
            File file = Query(session, SelectSQL + " WHERE SoftwareId = @id", Map, new DBParameter("id", Convert.ToInt32(id))).FirstOrDefault();
            if (file == null)
            {
                throw new ObjectNotFoundException("File", id);
            }
            return Track(session, file);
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
