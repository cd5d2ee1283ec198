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
    public class ProductTypeDAO : BaseDAO<ProductTypeDAO, ProductType>
    {
        public ProductType Convert(DBSession session, ProductTypeInfo productTypeInfo)
        { throw new NotImplementedException(); }
        public object Create(DBSession session, ProductType productType)
        { throw new NotImplementedException(); }
        public void Delete(DBSession session, ProductType productType)
        { throw new NotImplementedException(); }
        public ProductTypeInfoCollection FindByName(DBSession session, string name)
        { throw new NotImplementedException(); }
        public ProductType Get(DBSession session, string stringValue)
        { throw new NotImplementedException(); }
        public ProductTypeCollection GetAll(DBSession session)
        { throw new NotImplementedException(); }
        public ProductTypeInfoCollection GetAllInfos(DBSession session)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, ProductType productType)
        { throw new NotImplementedException(); }
        public ProductType Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
        public ProductTypeInfo RetrieveInfo(DBSession session, object id)
        { throw new NotImplementedException(); }
        public void Update(DBSession session, ProductType productType)
        { throw new NotImplementedException(); }
    }
}
