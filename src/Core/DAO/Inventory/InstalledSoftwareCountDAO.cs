using System;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    public class InstalledSoftwareCountDAO : BaseDAO<InstalledSoftwareCountDAO>
    {
        /// <summary>The number of installations of the catalogue program with this id on existing assets.</summary>
        public InstalledSoftwareCount Retrieve(DBSession session, object id)
        {
            int programId = Convert.ToInt32(id);
            Found(ExecuteScalar(session, "SELECT ID FROM IN_InstalledProgram WHERE ID = @id", new DBParameter("id", programId)), "InstalledSoftwareCount", id);
            return new InstalledSoftwareCount { Id = programId, Count = AuditedSoftwareDAO.CountInstallations(session, programId) };
        }
    }
}
