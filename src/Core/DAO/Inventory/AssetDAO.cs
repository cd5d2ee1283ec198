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
    public class AssetDAO : BaseDAO<AssetDAO, Asset>
    {
        public void BatchLock(DBSession session, IdCollection ids, out IdCollection ids2)
        { throw new NotImplementedException(); }
        public IdCollection BatchLock(DBSession session, IdCollection ids)
        { throw new NotImplementedException(); }
        public void BatchUnlock(DBSession session, IdCollection ids, ref IdCollection ids2)
        { throw new NotImplementedException(); }
        public void BatchUnlock(DBSession session, IdCollection ids)
        { throw new NotImplementedException(); }
        public Asset Convert(DBSession session, AssetInfo assetInfo)
        { throw new NotImplementedException(); }
        public IdCollection FindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int assetsWithSystemTypeToChangeForAssetList)
        { throw new NotImplementedException(); }
        public AssetCollection GetAllByFileId(DBSession session, int fileId)
        {
            // The assets on which the file was audited, by id.
            AssetCollection assets = new AssetCollection();
            foreach (int id in Query(session, "SELECT DISTINCT s.WS_NUM FROM WORKSTATION_SOFTWARE s JOIN WORKSTAT w ON w.WS_NUM = s.WS_NUM WHERE s.SoftwareId = @id ORDER BY s.WS_NUM",
                row => row.GetInt32(0), new DBParameter("id", fileId)))
            {
                assets.Add(Retrieve(session, id));
            }
            return assets;
        }
        public IList GetAllComputerAssetIds(DBSession session)
        { throw new NotImplementedException(); }
        public AssetInfoCollection GetAllInfos(DBSession session)
        { throw new NotImplementedException(); }
        public AssetCollection GetAssociatedAssets(DBSession session, User user)
        { throw new NotImplementedException(); }
        public AuditedFileCollection GetFiles(DBSession session, int files, SoftwareStatusCategorization softwareStatusCategorization)
        {
            // files is the asset's id.
            return AuditedFileDAO.Instance().GetByAsset(session, files, softwareStatusCategorization);
        }
        public AssetCollection GetIgnored(DBSession session)
        { throw new NotImplementedException(); }
        public AssetInfoCollection GetInfos(DBSession session, AssetInfoIdCollection ids)
        { throw new NotImplementedException(); }
        public AssetInfoCollection GetInfos(DBSession session, User user)
        { throw new NotImplementedException(); }
        public AssetCollection GetMissing(DBSession session, DateTime datetimeValue)
        { throw new NotImplementedException(); }
        public int GetRemoteControlLicensedCount(DBSession session)
        { throw new NotImplementedException(); }
        public Asset GetUnassigned(DBSession session)
        { throw new NotImplementedException(); }
        public bool Lock(DBSession session, Asset asset)
        { throw new NotImplementedException(); }
        public bool Unlock(DBSession session, Asset asset)
        { throw new NotImplementedException(); }
        public override void Persist(DBSession session, Asset asset)
        { throw new NotImplementedException(); }
        public Asset Retrieve(DBSession session, object id)
        { throw new NotImplementedException(); }
        public Asset Retrieve(DBSession session, object id, bool boolValue)
        { throw new NotImplementedException(); }
        public AssetInfo RetrieveInfo(DBSession session, object id)
        { throw new NotImplementedException(); }
    }
}
