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

namespace BrariVan.Core.DAO.Common
{
    public class ImageDAO : BaseDAO<ImageDAO, Image>
    {
        public ImageCollection GetAll(DBSession session)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, Image image)
        { throw new NotImplementedException(); }
    }
}
