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
    public class AssetTypeDAO : BaseDAO<AssetTypeDAO, AssetType>
    {
        public AssetType Convert(DBSession session, AssetTypeInfo assetTypeInfo)
        { throw new NotImplementedException(); }
        public void Delete(DBSession session, AssetType assetType)
        { throw new NotImplementedException(); }
        public AssetTypeCollection FindByName(DBSession session, string name)
        { throw new NotImplementedException(); }
        public AssetTypeCollection FindByNameAndParent(DBSession session, string nameAndParent, object id)
        { throw new NotImplementedException(); }
        public AssetTypeCollection GetAll(DBSession session)
        { throw new NotImplementedException(); }
        public AssetTypeInfoCollection GetAllInfos(DBSession session)
        { throw new NotImplementedException(); }
        public AssetTypeCollection GetRoots(DBSession session)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, AssetType assetType)
        { throw new NotImplementedException(); }
        public AssetType Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
        public AssetTypeInfo RetrieveInfo(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
