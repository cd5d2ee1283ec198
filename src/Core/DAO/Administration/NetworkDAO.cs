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

namespace BrariVan.Core.DAO.Administration
{
    public class NetworkDAO : BaseDAO<NetworkDAO>
    {
        public NetworkCollection FindByName(DBSession session, string name)
        { throw new NotImplementedException(); }
    }
}
