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
    /// <summary>The installed-program catalogue (IN_InstalledProgram).</summary>
    public class InstalledSoftwareDAO : BaseDAO<InstalledSoftwareDAO, InstalledSoftware>
    {
        private const string SelectSQL = "SELECT ID, NAME, VERSION, PUBLISHER FROM IN_InstalledProgram";

        /// <summary>The programs with these ids, by id; unknown ids are left out.</summary>
        public InstalledSoftwareCollection Get(DBSession session, IdCollection ids)
        {
            InstalledSoftwareCollection programs = new InstalledSoftwareCollection();
            programs.AddRange(Query(session, SelectSQL + " WHERE ID = ANY(@ids) ORDER BY ID", Map,
                new DBParameter("ids", ids.ToArray())).Select(program => Track(session, program)));
            return programs;
        }

        public override void Persist(DBSession session, InstalledSoftware program)
        {
            DBParameter[] values =
            {
                new DBParameter("id", program.Id), new DBParameter("name", program.Name),
                new DBParameter("version", program.Version), new DBParameter("publisher", program.Publisher)
            };
            if (program.Id == 0)
            {
                program.Id = Convert.ToInt32(ExecuteScalar(session,
                    "INSERT INTO IN_InstalledProgram (NAME, VERSION, PUBLISHER) VALUES (@name, @version, @publisher) RETURNING ID", values));
            }
            else if (Execute(session, "UPDATE IN_InstalledProgram SET NAME = @name, VERSION = @version, PUBLISHER = @publisher WHERE ID = @id", values) == 0)
            {
                throw new ObjectNotFoundException("InstalledSoftware", program.Id);
            }
            Track(session, program);
            MarkStale();
        }

        public InstalledSoftware Retrieve(DBSession session, object id)
        {
            InstalledSoftware program = Query(session, SelectSQL + " WHERE ID = @id", Map, new DBParameter("id", Convert.ToInt32(id))).FirstOrDefault();
            if (program == null)
            {
                throw new ObjectNotFoundException("InstalledSoftware", id);
            }
            return Track(session, program);
        }

        private static InstalledSoftware Map(IDataRecord row)
        {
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
