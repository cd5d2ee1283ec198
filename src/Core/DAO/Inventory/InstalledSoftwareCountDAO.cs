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
