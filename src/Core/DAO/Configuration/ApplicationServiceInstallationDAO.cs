using System;
using System.Data;
using System.Globalization;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Configuration
{
    /// <summary>Application service versions installed on assets (APPLICATIONSERVICEINSTALLATION).</summary>
    public class ApplicationServiceInstallationDAO : BaseDAO<ApplicationServiceInstallationDAO, ApplicationServiceInstallation>
    {
        private const string Select =
            "SELECT APPLICATIONSERVICEINSTALLATIONID, WS_NUM, APPLICATIONSERVICEVERSIONID, INSTALLATIONDATE FROM APPLICATIONSERVICEINSTALLATION";

        public void Delete(DBSession session, ApplicationServiceInstallation installation)
        {
            if (installation == null)
            {
                throw new ArgumentNullException("installation");
            }
            if (Execute(session, "DELETE FROM APPLICATIONSERVICEINSTALLATION WHERE APPLICATIONSERVICEINSTALLATIONID = @id", new DBParameter("id", installation.Id)) == 0)
            {
                throw new ObjectNotFoundException("ApplicationServiceInstallation", installation.Id);
            }
            session.Detach(installation);
            MarkStale();
        }

        /// <summary>All installations, by id.</summary>
        public ApplicationServiceInstallationCollection GetAll(DBSession session)
        {
            ApplicationServiceInstallationCollection installations = new ApplicationServiceInstallationCollection();
            installations.AddRange(Query(session, Select + " ORDER BY APPLICATIONSERVICEINSTALLATIONID", row => Map(session, row)));
            return installations;
        }

        /// <summary>The installations on one asset, by id.</summary>
        public ApplicationServiceInstallationCollection GetAllByAssetId(DBSession session, int assetId)
        {
            ApplicationServiceInstallationCollection installations = new ApplicationServiceInstallationCollection();
            installations.AddRange(Query(session, Select + " WHERE WS_NUM = @asset ORDER BY APPLICATIONSERVICEINSTALLATIONID",
                row => Map(session, row), new DBParameter("asset", assetId)));
            return installations;
        }

        /// <summary>Inserts a new installation (Id 0), which gets its id, or updates an existing one.</summary>
        public override void Persist(DBSession session, ApplicationServiceInstallation installation)
        {
            if (installation == null)
            {
                throw new ArgumentNullException("installation");
            }
            DBParameter[] values =
            {
                new DBParameter("asset", installation.AssetId),
                new DBParameter("version", installation.ApplicationServiceVersionId),
                new DBParameter("date", installation.InstallationDate),
                new DBParameter("id", installation.Id)
            };
            if (installation.Id == 0)
            {
                installation.Id = Convert.ToInt32(ExecuteScalar(session,
                    "INSERT INTO APPLICATIONSERVICEINSTALLATION (WS_NUM, APPLICATIONSERVICEVERSIONID, INSTALLATIONDATE) " +
                    "VALUES (@asset, @version, @date) RETURNING APPLICATIONSERVICEINSTALLATIONID", values.Take(3).ToArray()));
            }
            else if (Execute(session, "UPDATE APPLICATIONSERVICEINSTALLATION SET WS_NUM = @asset, APPLICATIONSERVICEVERSIONID = @version, " +
                "INSTALLATIONDATE = @date WHERE APPLICATIONSERVICEINSTALLATIONID = @id", values) == 0)
            {
                throw new ObjectNotFoundException("ApplicationServiceInstallation", installation.Id);
            }
            Track(session, installation);
            MarkStale();
        }

        public ApplicationServiceInstallation Retrieve(DBSession session, object id)
        {
            ApplicationServiceInstallation installation = Query(session, Select + " WHERE APPLICATIONSERVICEINSTALLATIONID = @id",
                row => Map(session, row), new DBParameter("id", Convert.ToInt32(id, CultureInfo.InvariantCulture))).FirstOrDefault();
            if (installation == null)
            {
                throw new ObjectNotFoundException("ApplicationServiceInstallation", id);
            }
            return installation;
        }

        private ApplicationServiceInstallation Map(DBSession session, IDataRecord row)
        {
            return Track(session, new ApplicationServiceInstallation
            {
                Id = row.GetInt32(0),
                AssetId = row.GetInt32(1),
                ApplicationServiceVersionId = row.GetInt32(2),
                InstallationDate = row.IsDBNull(3) ? (DateTime?)null : row.GetDateTime(3)
            });
        }
    }
}
