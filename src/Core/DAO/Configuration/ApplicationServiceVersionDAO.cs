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
    public class ApplicationServiceVersionDAO : BaseDAO<ApplicationServiceVersionDAO, ApplicationServiceVersion>
    {
        public void Delete(DBSession session, ApplicationServiceVersion applicationServiceVersion)
        { throw new NotImplementedException(); }
        public ApplicationServiceVersionCollection GetAll(DBSession session)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, ApplicationServiceVersion applicationServiceVersion)
        { throw new NotImplementedException(); }
        public ApplicationServiceVersion Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
