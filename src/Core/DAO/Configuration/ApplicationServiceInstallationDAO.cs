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

namespace BrariVan.Core.DAO.Configuration
{
    public class ApplicationServiceInstallationDAO : BaseDAO<ApplicationServiceInstallationDAO, ApplicationServiceInstallation>
    {
        public void Delete(DBSession session, ApplicationServiceInstallation applicationServiceInstallation)
        { throw new NotImplementedException(); }
        public ApplicationServiceInstallationCollection GetAll(DBSession session)
        { throw new NotImplementedException(); }
        public ApplicationServiceInstallationCollection GetAllByAssetId(DBSession session, int assetId)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, ApplicationServiceInstallation applicationServiceInstallation)
        { throw new NotImplementedException(); }
        public ApplicationServiceInstallation Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
