/*
 * Reads and writes catalogue entries for installed programs. The reads share one column list and
 * Map, and both the reads and Persist hand each object to Track.
 */
using System;
using System.Data;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>The installed-program catalogue (IN_InstalledProgram).</summary>
    public class InstalledSoftwareDAO : BaseDAO<InstalledSoftwareDAO, InstalledSoftware>
    {
        /// <summary>
        /// Column order matches Map: id, name, version, publisher.
        /// </summary>
        private const string SelectSQL = "SELECT ID, NAME, VERSION, PUBLISHER FROM IN_InstalledProgram";

        /// <summary>The programs with these ids, by id; unknown ids are left out.</summary>
        public InstalledSoftwareCollection Get(DBSession session, IdCollection ids)
        {
            // The ids go in as one array parameter matched with = ANY, so one query serves any
            // number of them. An empty collection gives an empty result, and ids with no row
            // return nothing.
            return QueryInto(session, new InstalledSoftwareCollection(), SelectSQL + " WHERE ID = ANY(@ids) ORDER BY ID", row => Track(session, Map(row)),
                new DBParameter("ids", ids.ToArray()));
        }

        public override void Persist(DBSession session, InstalledSoftware program)
        {
            // InsertOrUpdate chooses the statement from the current Id and returns the id that
            // becomes the program's.
            program.Id = InsertOrUpdate(session, program.Id,
                "INSERT INTO IN_InstalledProgram (NAME, VERSION, PUBLISHER) VALUES (@name, @version, @publisher) RETURNING ID",
                "UPDATE IN_InstalledProgram SET NAME = @name, VERSION = @version, PUBLISHER = @publisher WHERE ID = @id",
                new DBParameter("name", program.Name), new DBParameter("version", program.Version), new DBParameter("publisher", program.Publisher));
            Track(session, program);
        }

        public InstalledSoftware Retrieve(DBSession session, object id)
        {
            // RetrieveOne gets the statement, Map, the id as given and the parameter converted
            // with Convert.ToInt32.
            return RetrieveOne(session, SelectSQL + " WHERE ID = @id", Map, id, new DBParameter("id", Convert.ToInt32(id)));
        }

        private static InstalledSoftware Map(IDataRecord row)
        {
            // Version and publisher may be null; the name is read as non-null.
            return new InstalledSoftware
            {
                Id = row.GetInt32(0),
                Name = row.GetString(1),
                Version = row.IsDBNull(2) ? null : row.GetString(2),
                Publisher = row.IsDBNull(3) ? null : row.GetString(3)
            };
        }
    }
}
