/*
 * Reads, writes and deletes the rows that record an application service version installed on an
 * asset. All reads share the Select column list and the Map method. Map tracks each object with
 * the session, and Persist assigns the id that InsertOrUpdate returns and then tracks the object,
 * so every object reached through this DAO is registered with the session it was read or written
 * through. WS_NUM is the column that holds the asset id.
 */
using System;
using System.Data;
using System.Globalization;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Configuration
{
    /// <summary>Application service versions installed on assets (APPLICATIONSERVICEINSTALLATION).</summary>
    public class ApplicationServiceInstallationDAO : BaseDAO<ApplicationServiceInstallationDAO, ApplicationServiceInstallation>
    {
        /// <summary>
        /// The WHERE and ORDER BY clauses are appended to this text, so the column order must match
        /// the positions Map reads.
        /// </summary>
        private const string Select =
            "SELECT APPLICATIONSERVICEINSTALLATIONID, WS_NUM, APPLICATIONSERVICEVERSIONID, INSTALLATIONDATE FROM APPLICATIONSERVICEINSTALLATION";

        /// <summary>
        /// Deletes by the object's Id. The object itself is passed as well so DeleteRow can act on
        /// what the session tracks for it.
        /// </summary>
        public void Delete(DBSession session, ApplicationServiceInstallation installation)
        {
            DeleteRow(session, installation, installation.Id, "DELETE FROM APPLICATIONSERVICEINSTALLATION WHERE APPLICATIONSERVICEINSTALLATIONID = @id");
        }

        /// <summary>All installations, by id.</summary>
        public ApplicationServiceInstallationCollection GetAll(DBSession session)
        {
            // Every installation on every asset, ordered by APPLICATIONSERVICEINSTALLATIONID. An
            // empty table gives an empty collection.
            return QueryInto(session, new ApplicationServiceInstallationCollection(), Select + " ORDER BY APPLICATIONSERVICEINSTALLATIONID",
                row => Map(session, row));
        }

        /// <summary>The installations on one asset, by id.</summary>
        public ApplicationServiceInstallationCollection GetAllByAssetId(DBSession session, int assetId)
        {
            // Filters on WS_NUM, the asset id column. An asset with no installations gives an
            // empty collection.
            return QueryInto(session, new ApplicationServiceInstallationCollection(), Select + " WHERE WS_NUM = @asset ORDER BY APPLICATIONSERVICEINSTALLATIONID",
                row => Map(session, row), new DBParameter("asset", assetId));
        }

        /// <summary>Inserts a new installation (Id 0), which gets its id, or updates an existing one.</summary>
        public override void Persist(DBSession session, ApplicationServiceInstallation installation)
        {
            // A new row is inserted when Id is 0 and an existing one is updated otherwise. The
            // returned id is stored back on the object. A null InstallationDate is passed as a
            // null parameter value.
            installation.Id = InsertOrUpdate(session, installation.Id,
                "INSERT INTO APPLICATIONSERVICEINSTALLATION (WS_NUM, APPLICATIONSERVICEVERSIONID, INSTALLATIONDATE) " +
                "VALUES (@asset, @version, @date) RETURNING APPLICATIONSERVICEINSTALLATIONID",
                "UPDATE APPLICATIONSERVICEINSTALLATION SET WS_NUM = @asset, APPLICATIONSERVICEVERSIONID = @version, " +
                "INSTALLATIONDATE = @date WHERE APPLICATIONSERVICEINSTALLATIONID = @id",
                new DBParameter("asset", installation.AssetId),
                new DBParameter("version", installation.ApplicationServiceVersionId),
                new DBParameter("date", installation.InstallationDate));
            // Runs after the id is assigned, so a newly inserted installation is tracked under its
            // new id.
            Track(session, installation);
        }

        /// <summary>
        /// The id is converted with the invariant culture, so a string id parses the same way on
        /// any machine. The SQL, the mapping, the raw id and the parameter all go to RetrieveOne.
        /// </summary>
        public ApplicationServiceInstallation Retrieve(DBSession session, object id)
        {
            return RetrieveOne(session, Select + " WHERE APPLICATIONSERVICEINSTALLATIONID = @id", row => Map(session, row), id,
                new DBParameter("id", Convert.ToInt32(id, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Reads by position in the order of Select, and a NULL install date becomes null. Every
        /// mapped row is tracked with the session before it is returned.
        /// </summary>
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
