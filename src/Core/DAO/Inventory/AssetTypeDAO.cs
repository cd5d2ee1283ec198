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

        // Minimal stand-in for issue 5 (assets) until issue 4 lands: Retrieve and RetrieveInfo
        // without parent, children or tracking.
        public AssetType Retrieve(DBSession session, object id)
        {
            AssetType type = Query(session, "SELECT ASSETTYPEID, NAME, SYSTEMASSETTYPEID, ISSYSTEMTYPE FROM ASSETTYPE WHERE ASSETTYPEID = @id",
                row => new AssetType { Id = row.GetInt32(0), Name = row.GetString(1), LocalizedName = row.GetString(1),
                    SystemAssetType = new AssetType { Id = row.GetInt32(2) }, IsSystemType = row.GetInt32(3) == 1 },
                new DBParameter("id", System.Convert.ToInt32(id))).Find(t => true);
            if (type == null)
            {
                throw new ObjectNotFoundException(typeof(AssetType).Name, id);
            }
            type.SystemAssetType = type.SystemAssetType.Id == type.Id ? type : Retrieve(session, type.SystemAssetType.Id);
            return type;
        }

        public AssetTypeInfo RetrieveInfo(DBSession session, object id)
        {
            AssetType type = Retrieve(session, id);
            return new AssetTypeInfo { Id = type.Id, LocalizedName = type.LocalizedName, SystemAssetTypeId = type.SystemAssetType.Id, IsComputer = type.SystemAssetType.Id == 2 };
        }
    }
}
