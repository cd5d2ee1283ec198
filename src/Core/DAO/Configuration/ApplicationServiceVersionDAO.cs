using System;
using System.Globalization;
using System.Linq;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Configuration
{
    /// <summary>Versions of the application's services (APPLICATIONSERVICEVERSION).</summary>
    public class ApplicationServiceVersionDAO : BaseDAO<ApplicationServiceVersionDAO, ApplicationServiceVersion>
    {
        private const string Select = "SELECT APPLICATIONSERVICEVERSIONID, NAME, VERSION FROM APPLICATIONSERVICEVERSION";

        /// <summary>Deletes the version; one still installed on an asset cannot be deleted.</summary>
        public void Delete(DBSession session, ApplicationServiceVersion version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            if (Execute(session, "DELETE FROM APPLICATIONSERVICEVERSION WHERE APPLICATIONSERVICEVERSIONID = @id", new DBParameter("id", version.Id)) == 0)
            {
                throw new ObjectNotFoundException("ApplicationServiceVersion", version.Id);
            }
            session.Detach(version);
            MarkStale();
        }

        /// <summary>All versions, by id.</summary>
        public ApplicationServiceVersionCollection GetAll(DBSession session)
        {
            ApplicationServiceVersionCollection versions = new ApplicationServiceVersionCollection();
            versions.AddRange(Query(session, Select + " ORDER BY APPLICATIONSERVICEVERSIONID", row => Map(session, row)));
            return versions;
        }

        /// <summary>Inserts a new version (Id 0), which gets its id, or updates an existing one.</summary>
        public override void Persist(DBSession session, ApplicationServiceVersion version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            DBParameter name = new DBParameter("name", version.Name);
            DBParameter number = new DBParameter("version", version.Version);
            if (version.Id == 0)
            {
                version.Id = Convert.ToInt32(ExecuteScalar(session,
                    "INSERT INTO APPLICATIONSERVICEVERSION (NAME, VERSION) VALUES (@name, @version) RETURNING APPLICATIONSERVICEVERSIONID", name, number));
            }
            else if (Execute(session, "UPDATE APPLICATIONSERVICEVERSION SET NAME = @name, VERSION = @version WHERE APPLICATIONSERVICEVERSIONID = @id",
                name, number, new DBParameter("id", version.Id)) == 0)
            {
                throw new ObjectNotFoundException("ApplicationServiceVersion", version.Id);
            }
            Track(session, version);
            MarkStale();
        }

        public ApplicationServiceVersion Retrieve(DBSession session, object id)
        {
            ApplicationServiceVersion version = Query(session, Select + " WHERE APPLICATIONSERVICEVERSIONID = @id", row => Map(session, row),
                new DBParameter("id", Convert.ToInt32(id, CultureInfo.InvariantCulture))).FirstOrDefault();
            if (version == null)
            {
                throw new ObjectNotFoundException("ApplicationServiceVersion", id);
            }
            return version;
        }

        private ApplicationServiceVersion Map(DBSession session, System.Data.IDataRecord row)
        {
            return Track(session, new ApplicationServiceVersion { Id = row.GetInt32(0), Name = row.GetString(1), Version = row.GetString(2) });
        }
    }
}
