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
    public class FileDAO : BaseDAO<FileDAO, File>
    {
        public FileCollection Get(DBSession session, IdCollection ids)
        { throw new NotImplementedException(); }
        public int GetLicensedFileInstallationsCount(DBSession session, int licensedFileInstallationsCount)
        { throw new NotImplementedException(); }
        public int GetUnLicensedFileInstallationsCount(DBSession session, int unLicensedFileInstallationsCount)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, File file)
        { throw new NotImplementedException(); }
        public File Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
