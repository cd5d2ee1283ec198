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

namespace BrariVan.Core.DAO.Barcode
{
    public class AssetTagLinkDAO : BaseDAO<AssetTagLinkDAO>
    {
        public AssetTagLink GetByCaptureLogId(DBSession session, int captureLogId)
        { throw new NotImplementedException(); }
        public AssetTagLink Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
