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
        { throw new NotImplementedException(); }
        public IList GetAllComputerAssetIds(DBSession session)
        { throw new NotImplementedException(); }
        public AssetInfoCollection GetAllInfos(DBSession session)
        { throw new NotImplementedException(); }
        public AssetCollection GetAssociatedAssets(DBSession session, User user)
        { throw new NotImplementedException(); }
        public AuditedFileCollection GetFiles(DBSession session, int files, SoftwareStatusCategorization softwareStatusCategorization)
        { throw new NotImplementedException(); }
        public AssetCollection GetIgnored(DBSession session)
        {
            // The assets network discovery ignores: AssetScanProcessingTypeId 1, as retiring sets it.
            AssetCollection assets = new AssetCollection();
            foreach (int id in Query(session, "SELECT WS_NUM FROM WORKSTAT WHERE AssetScanProcessingTypeId = 1 ORDER BY WS_NUM", r => r.GetInt32(0)))
            {
                assets.Add(Retrieve(session, id));
            }
            return assets;
        }
        public AssetInfoCollection GetInfos(DBSession session, AssetInfoIdCollection ids)
        { throw new NotImplementedException(); }
        public AssetInfoCollection GetInfos(DBSession session, User user)
        { throw new NotImplementedException(); }
        public AssetCollection GetMissing(DBSession session, DateTime datetimeValue)
        {
            // The assets discovery watches that no scan found since the date, or ever.
            AssetCollection assets = new AssetCollection();
            foreach (int id in Query(session,
                "SELECT WS_NUM FROM vScannedDevice$MissingAsset WHERE DeviceAssetId IS NULL OR DeviceLastScanDate < @date ORDER BY WS_NUM",
                r => r.GetInt32(0), new DBParameter("date", datetimeValue)))
            {
                assets.Add(Retrieve(session, id));
            }
            return assets;
        }
        public int GetRemoteControlLicensedCount(DBSession session)
        {
            // Each asset with remote control enabled takes a licence.
            return System.Convert.ToInt32(ExecuteScalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE RCENABLED = 1"));
        }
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
