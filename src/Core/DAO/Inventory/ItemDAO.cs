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
    public class ItemDAO : BaseDAO<ItemDAO, Item>
    {
        public void Create(DBSession session, Item item)
        { throw new NotImplementedException(); }
        public ItemCollection FindByProduct(DBSession session, string product)
        { throw new NotImplementedException(); }
        public ItemCollection FindBySerialNumber(DBSession session, string serialNumber)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, Item item)
        { throw new NotImplementedException(); }
        public Item Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
