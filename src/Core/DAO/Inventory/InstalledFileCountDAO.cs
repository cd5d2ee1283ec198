using System;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    public class InstalledFileCountDAO : BaseDAO<InstalledFileCountDAO>
    {
        /// <summary>The number of installations of the catalogue file with this id on existing assets.</summary>
        public InstalledFileCount Retrieve(DBSession session, object id)
        {
            int fileId = Convert.ToInt32(id);
            Found(ExecuteScalar(session, "SELECT SoftwareId FROM SOFTWARE WHERE SoftwareId = @id", new DBParameter("id", fileId)), "InstalledFileCount", id);
            return new InstalledFileCount { Id = fileId, Count = Count(session, FileDAO.InstallationsSQL, new DBParameter("id", fileId)) };
        }
    }
}
