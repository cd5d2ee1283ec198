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
    public class AuditDAO : BaseDAO<AuditDAO, Audit>
    {
        public int GetAuditCount(DBSession session, int auditCount)
        { throw new NotImplementedException(); }
        public int GetLicensedAuditCount(DBSession session, int licensedAuditCount)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, Audit audit)
        { throw new NotImplementedException(); }
        public Audit Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
