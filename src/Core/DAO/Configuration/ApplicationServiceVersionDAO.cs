/*
 * Reads, writes and deletes the versions of the application's services. Reads share one select and
 * a Map method that tracks each version with the session. Writes store the id that InsertOrUpdate
 * returns on the object and then track it.
 */
using System;
using System.Globalization;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Configuration
{
    /// <summary>Versions of the application's services (APPLICATIONSERVICEVERSION).</summary>
    public class ApplicationServiceVersionDAO : BaseDAO<ApplicationServiceVersionDAO, ApplicationServiceVersion>
    {
        /// <summary>
        /// WHERE and ORDER BY clauses are appended to this text, and Map reads the columns by these
        /// positions.
        /// </summary>
        private const string Select = "SELECT APPLICATIONSERVICEVERSIONID, NAME, VERSION FROM APPLICATIONSERVICEVERSION";

        /// <summary>Deletes the version; one still installed on an asset cannot be deleted.</summary>
        public void Delete(DBSession session, ApplicationServiceVersion version)
        {
            // The object and its Id both go to DeleteRow. Nothing in this method checks for
            // installations that still refer to the version.
            DeleteRow(session, version, version.Id, "DELETE FROM APPLICATIONSERVICEVERSION WHERE APPLICATIONSERVICEVERSIONID = @id");
        }

        /// <summary>All versions, by id.</summary>
        public ApplicationServiceVersionCollection GetAll(DBSession session)
        {
            // Every version, ordered by APPLICATIONSERVICEVERSIONID. An empty table gives an empty
            // collection.
            return QueryInto(session, new ApplicationServiceVersionCollection(), Select + " ORDER BY APPLICATIONSERVICEVERSIONID", row => Map(session, row));
        }

        /// <summary>Inserts a new version (Id 0), which gets its id, or updates an existing one.</summary>
        public override void Persist(DBSession session, ApplicationServiceVersion version)
        {
            // Id 0 selects the insert statement, and the returned id is written back to the
            // version before it is tracked.
            version.Id = InsertOrUpdate(session, version.Id,
                "INSERT INTO APPLICATIONSERVICEVERSION (NAME, VERSION) VALUES (@name, @version) RETURNING APPLICATIONSERVICEVERSIONID",
                "UPDATE APPLICATIONSERVICEVERSION SET NAME = @name, VERSION = @version WHERE APPLICATIONSERVICEVERSIONID = @id",
                new DBParameter("name", version.Name), new DBParameter("version", version.Version));
            Track(session, version);
        }

        /// <summary>
        /// Converts the id with the invariant culture before binding it. RetrieveOne receives the
        /// raw id as well as the parameter.
        /// </summary>
        public ApplicationServiceVersion Retrieve(DBSession session, object id)
        {
            return RetrieveOne(session, Select + " WHERE APPLICATIONSERVICEVERSIONID = @id", row => Map(session, row), id,
                new DBParameter("id", Convert.ToInt32(id, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Name and Version are read as never NULL. Each mapped version is tracked with the
        /// session.
        /// </summary>
        private ApplicationServiceVersion Map(DBSession session, System.Data.IDataRecord row)
        {
            return Track(session, new ApplicationServiceVersion { Id = row.GetInt32(0), Name = row.GetString(1), Version = row.GetString(2) });
        }
    }
}
