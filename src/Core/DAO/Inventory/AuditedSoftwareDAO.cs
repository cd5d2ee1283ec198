using System;
using System.Collections;
using System.Collections.Generic;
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
    public class AuditedSoftwareDAO : BaseDAO<AuditedSoftwareDAO, AuditedSoftware>
    {
        public override void Persist(DBSession session, AuditedSoftware auditedSoftware)
        { throw new NotImplementedException(); }
        public int GetLicensedProgramInstallationsCount(DBSession session, int licensedProgramInstallationsCount)
        { throw new NotImplementedException(); }
        public int GetUnLicensedProgramInstallationsCount(DBSession session, int unLicensedProgramInstallationsCount)
        { throw new NotImplementedException(); }
    }
}
