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
    public class ProductDAO : BaseDAO<ProductDAO, Product>
    {
        public Product Convert(DBSession session, ProductInfo productInfo)
        { throw new NotImplementedException(); }
        public void Create(DBSession session, Product product)
        { throw new NotImplementedException(); }
        public void Delete(DBSession session, Product product)
        { throw new NotImplementedException(); }
        public ProductCollection FindByName(DBSession session, string name)
        { throw new NotImplementedException(); }
        public Product Get(DBSession session, string stringValue, string stringValue2)
        { throw new NotImplementedException(); }
        public ProductCollection GetAll(DBSession session)
        { throw new NotImplementedException(); }
        public ProductInfoCollection GetAllInfos(DBSession session)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, Product product)
        { throw new NotImplementedException(); }
        public Product Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
        public ProductInfo RetrieveInfo(DBSession session, object id)
        { throw new NotImplementedException(); }
        public void Update(DBSession session, Product product)
        { throw new NotImplementedException(); }
    }
}
