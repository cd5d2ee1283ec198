using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO.Administration;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;
using BrariVan.Utility.Common;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// Assets (WORKSTAT) with their audits and items, and their locks (ASSETLOCK). A lock belongs to
    /// a technician: the same technician gets it again, another one does not. Locks are written on
    /// a connection of their own, so they hold across the session's transactions until unlocked.
    /// </summary>
    public class AssetDAO : BaseDAO<AssetDAO, Asset>
    {
        private const int UnassignedAssetId = 999999;
        /// <summary>The file storage repository of the assets' attachment files, a folder per asset.</summary>
        private const string AssetRepository = "AssetRepository";
        private const int ComputerSystemAssetTypeId = 2;

        // The written columns, in the order of AssetDAO.Values; LOCATION and WORKSTAT_DEPT are
        // written only when the technician may write their values.
        private static readonly string[] Columns =
        {
            "COMPNAME", "ASSETTYPEID", "DESCRIPTION", "LOCATION", "USERID", "WORKSTAT_DEPT", "WORKSTAT_DEPT_NUM", "NETWORK",
            "MODEMNUMBER", "MODEMEXTENSION", "TEXT1", "TEXT2", "TEXT3", "TEXT4", "TEXT5", "TEXT6",
            "COMPANYASSETUNIQUEID", "COMPANYASSETUNIQUEIDSCANDATE"
        };
        private const int LocationColumn = 3;
        private const int DepartmentColumn = 5;

        private const string InfoSelectSQL =
            "SELECT w.WS_NUM, w.COMPNAME, w.ASSETTYPEID, t.NAME, t.SYSTEMASSETTYPEID FROM WORKSTAT w " +
            "LEFT JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID ";

        private const string AssetSelectSQL =
            "SELECT w.WS_NUM, w.COMPNAME, w.ASSETTYPEID, t.NAME, t.SYSTEMASSETTYPEID, w.DESCRIPTION, w.LOCATION, " +
            "w.WORKSTAT_DEPT, w.WORKSTAT_DEPT_NUM, w.NETWORK, w.MODEMNUMBER, w.MODEMEXTENSION, " +
            "w.TEXT1, w.TEXT2, w.TEXT3, w.TEXT4, w.TEXT5, w.TEXT6, w.COMPANYASSETUNIQUEID, w.COMPANYASSETUNIQUEIDSCANDATE, " +
            "l.LOCKEDBY, " + UserDAO.UserColumns + " FROM WORKSTAT w " +
            "LEFT JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID " +
            "LEFT JOIN ASSETLOCK l ON l.WS_NUM = w.WS_NUM " +
            "LEFT JOIN TIUSER u ON u.USERID = w.USERID" + UserDAO.DepartmentJoin + " ";

        private const string LockSQL =
            "INSERT INTO ASSETLOCK (WS_NUM, TECHNICIANID, LOCKEDBY, LOCKDATE) " +
            "SELECT id, @technician, @lockedBy, LOCALTIMESTAMP FROM unnest(@ids) AS id " +
            "ON CONFLICT (WS_NUM) DO UPDATE SET LOCKDATE = EXCLUDED.LOCKDATE WHERE ASSETLOCK.TECHNICIANID = EXCLUDED.TECHNICIANID " +
            "RETURNING WS_NUM";

        private readonly RowSnapshots<Asset> _snapshots = new RowSnapshots<Asset>();

        /// <summary>Locks the assets; the ids that failed (held by another technician, or no such asset) come out.</summary>
        public void BatchLock(DBSession session, IdCollection ids, out IdCollection failedIds)
        {
            failedIds = BatchLock(session, ids);
        }

        /// <summary>Locks the assets and returns the ids that failed; the others stay locked.</summary>
        public IdCollection BatchLock(DBSession session, IdCollection ids)
        {
            ValueUtility.AssertNotNullObject("ids", ids);
            IdCollection failed = new IdCollection(ids);
            if (ids.Count == 0)
            {
                return failed;
            }
            int[] existing = Query(session, "SELECT WS_NUM FROM WORKSTAT WHERE WS_NUM = ANY(@ids)",
                row => row.GetInt32(0), new DBParameter("ids", ids.ToArray())).ToArray();
            using (DBSession lockSession = DBSession.OpenNew(session.Credentials).Connect())
            {
                failed.Subtract(Query(lockSession, LockSQL, row => row.GetInt32(0),
                    new DBParameter("technician", TechnicianId(session)),
                    new DBParameter("lockedBy", SecurityCredentials.TechnicianName(session.Credentials)),
                    new DBParameter("ids", existing)));
            }
            return failed;
        }

        /// <summary>Unlocks the assets this technician holds; the ids another technician holds are added to failedIds.</summary>
        public void BatchUnlock(DBSession session, IdCollection ids, ref IdCollection failedIds)
        {
            IdCollection heldByOthers = Unlock(session, ids);
            if (failedIds == null)
            {
                failedIds = new IdCollection();
            }
            failedIds.AddRange(heldByOthers);
        }

        /// <summary>Unlocks the assets this technician holds, leaving the others' locks.</summary>
        public void BatchUnlock(DBSession session, IdCollection ids)
        {
            Unlock(session, ids);
        }

        /// <summary>The asset the info stands for.</summary>
        public Asset Convert(DBSession session, AssetInfo assetInfo)
        {
            ValueUtility.AssertNotNullObject("assetInfo", assetInfo);
            return Retrieve(session, assetInfo.Id);
        }

        /// <summary>
        /// The assets among the ids whose type belongs to another system type than systemTypeId
        /// (their system type would change); assets of no known type are not among them.
        /// </summary>
        public IdCollection FindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int systemTypeId)
        {
            ValueUtility.AssertNotNullObject("ids", ids);
            return QueryInto(session, new IdCollection(),
                "SELECT w.WS_NUM FROM WORKSTAT w JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID " +
                "WHERE w.WS_NUM = ANY(@ids) AND t.SYSTEMASSETTYPEID <> @systemType ORDER BY w.WS_NUM",
                row => row.GetInt32(0), new DBParameter("ids", ids.ToArray()), new DBParameter("systemType", systemTypeId));
        }

        /// <summary>The assets on which the file was audited, by id.</summary>
        public AssetCollection GetAllByFileId(DBSession session, int fileId)
        {
            return Assets(session, "WHERE w.WS_NUM IN (SELECT s.WS_NUM FROM WORKSTATION_SOFTWARE s WHERE s.SoftwareId = @id) ORDER BY w.WS_NUM",
                new DBParameter("id", fileId));
        }

        /// <summary>The ids of the assets whose type belongs to the Computer system type.</summary>
        public IList GetAllComputerAssetIds(DBSession session)
        {
            return Query(session,
                "SELECT w.WS_NUM FROM WORKSTAT w JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID " +
                "WHERE t.SYSTEMASSETTYPEID = @computer ORDER BY w.WS_NUM",
                row => row.GetInt32(0), new DBParameter("computer", ComputerSystemAssetTypeId));
        }

        public AssetInfoCollection GetAllInfos(DBSession session)
        {
            return QueryInfos(session, string.Empty);
        }

        /// <summary>The assets associated with the user (WORKSTAT.USERID).</summary>
        public AssetCollection GetAssociatedAssets(DBSession session, User user)
        {
            ValueUtility.AssertNotNullObject("user", user);
            return Assets(session, "WHERE w.USERID = @user ORDER BY w.WS_NUM", new DBParameter("user", user.Id));
        }

        public AuditedFileCollection GetFiles(DBSession session, int assetId, SoftwareStatusCategorization softwareStatusCategorization)
        {
            return AuditedFileDAO.Instance().GetByAsset(session, assetId, softwareStatusCategorization);
        }
        public AssetCollection GetIgnored(DBSession session)
        {
            // The assets network discovery ignores: AssetScanProcessingTypeId 1, as retiring sets it.
            return Assets(session, "WHERE w.AssetScanProcessingTypeId = 1 ORDER BY w.WS_NUM");
        }

        /// <summary>The infos of the assets with those ids; unknown ids are left out.</summary>
        public AssetInfoCollection GetInfos(DBSession session, AssetInfoIdCollection ids)
        {
            ValueUtility.AssertNotNullObject("ids", ids);
            return QueryInfos(session, "WHERE w.WS_NUM = ANY(@ids) ", new DBParameter("ids", ids.ToArray()));
        }

        /// <summary>The infos of the assets associated with the user.</summary>
        public AssetInfoCollection GetInfos(DBSession session, User user)
        {
            ValueUtility.AssertNotNullObject("user", user);
            return QueryInfos(session, "WHERE w.USERID = @user ", new DBParameter("user", user.Id));
        }

        public AssetCollection GetMissing(DBSession session, DateTime datetimeValue)
        {
            // The assets discovery watches that no scan found since the date, or ever.
            return Assets(session, "WHERE w.WS_NUM IN (SELECT WS_NUM FROM vScannedDevice$MissingAsset " +
                "WHERE DeviceAssetId IS NULL OR DeviceLastScanDate < @date) ORDER BY w.WS_NUM", new DBParameter("date", datetimeValue));
        }
        public int GetRemoteControlLicensedCount(DBSession session)
        {
            // Each asset with remote control enabled takes a licence.
            return Count(session, "SELECT COUNT(*) FROM WORKSTAT WHERE RCENABLED = 1");
        }

        /// <summary>The Unassigned asset (999999) that holds items of no asset.</summary>
        public Asset GetUnassigned(DBSession session)
        {
            return Retrieve(session, UnassignedAssetId);
        }

        /// <summary>Locks the asset for this technician; false when another technician holds it (LockedBy names them).</summary>
        public bool Lock(DBSession session, Asset asset)
        {
            ValueUtility.AssertNotNullObject("asset", asset);
            bool locked = BatchLock(session, new IdCollection { asset.Id }).Count == 0;
            asset.WasLocked = locked;
            asset.LockedBy = (string)ExecuteScalar(session, "SELECT LOCKEDBY FROM ASSETLOCK WHERE WS_NUM = @id", new DBParameter("id", asset.Id));
            return locked;
        }

        /// <summary>Releases this technician's lock on the asset; false when another technician holds it.</summary>
        public bool Unlock(DBSession session, Asset asset)
        {
            ValueUtility.AssertNotNullObject("asset", asset);
            bool unlocked = Unlock(session, new IdCollection { asset.Id }).Count == 0;
            if (unlocked)
            {
                asset.LockedBy = null;
                asset.WasLocked = false;
            }
            return unlocked;
        }

        /// <summary>
        /// Inserts (Id 0) or updates the asset, then writes its audits with their property values
        /// and its items, deleting the stored items removed from its Items. The location and
        /// department are written only when the technician may write those values (UserSecurity);
        /// otherwise the stored ones stay.
        /// </summary>
        public override void Persist(DBSession session, Asset asset)
        {
            object[] values = Values(asset);
            if (asset.Id == 0 || !_snapshots.IsUnchanged(asset, values))
            {
                bool[] writable = Columns.Select(column => true).ToArray();
                writable[LocationColumn] = MayWrite(session, SecureDataField.AssetLocation, asset.Location == null ? null : asset.Location.Name);
                writable[DepartmentColumn] = MayWrite(session, SecureDataField.AssetDepartment, asset.Department == null ? null : asset.Department.Name);
                List<DBParameter> parameters = values.Select((value, i) => new DBParameter("p" + i, value)).ToList();
                IEnumerable<int> written = Enumerable.Range(0, Columns.Length).Where(i => writable[i]);
                if (asset.Id == 0)
                {
                    asset.Id = (int)ExecuteScalar(session,
                        "INSERT INTO WORKSTAT (" + string.Join(", ", written.Select(i => Columns[i])) + ") VALUES (" +
                        string.Join(", ", written.Select(i => "@p" + i)) + ") RETURNING WS_NUM", parameters.ToArray());
                }
                else
                {
                    parameters.Add(new DBParameter("id", asset.Id));
                    Execute(session, "UPDATE WORKSTAT SET " + string.Join(", ", written.Select(i => Columns[i] + " = @p" + i)) +
                        " WHERE WS_NUM = @id", parameters.ToArray());
                }
                _snapshots.Remember(asset, values);
                MarkStale();
            }
            foreach (Audit audit in asset.Audits)
            {
                if (audit.Asset == null)
                {
                    audit.Asset = asset;
                }
                AuditDAO.Instance().Persist(session, audit);
            }
            foreach (Item item in asset.Items.TakeRemoved())
            {
                ItemDAO.Instance().Delete(session, item, asset);
            }
            foreach (Item item in asset.Items)
            {
                item.Asset = asset;
                ItemDAO.Instance().Persist(session, item);
            }
            Track(session, asset);
        }

        /// <summary>The asset with its audits and items; ObjectNotFoundException when there is none.</summary>
        public Asset Retrieve(DBSession session, object id)
        {
            return Found(QueryAssets(session, "WHERE w.WS_NUM = @id", new DBParameter("id", System.Convert.ToInt32(id))).FirstOrDefault(), typeof(Asset).Name, id);
        }

        /// <summary>The asset; with obtainLock, locked for this technician too (WasLocked tells whether that worked).</summary>
        public Asset Retrieve(DBSession session, object id, bool obtainLock)
        {
            Asset asset = Retrieve(session, id);
            if (obtainLock)
            {
                Lock(session, asset);
            }
            return asset;
        }

        public AssetInfo RetrieveInfo(DBSession session, object id)
        {
            return Found(QueryInfos(session, "WHERE w.WS_NUM = @id ", new DBParameter("id", System.Convert.ToInt32(id))).FirstOrDefault(), typeof(Asset).Name, id);
        }

        private static object[] Values(Asset asset)
        {
            UserDefinedFieldCollection fields;
            asset.UserDefinedFields.TryGetValue(UserDefinedFieldType.AssetProperty, out fields);
            IEnumerable<object> texts = Enumerable.Range(0, Asset.AssetPropertyFieldCount)
                .Select(i => (object)(fields != null && i < fields.Count ? fields[i].Value : null));
            return new object[]
            {
                asset.Identifier, asset.Type == null ? null : (object)asset.Type.Id, asset.Description,
                asset.Location == null ? null : Empty(asset.Location.Name), asset.User == null ? 0 : asset.User.Id,
                asset.Department == null ? null : Empty(asset.Department.Name),
                asset.DepartmentNumber == null ? null : Empty(asset.DepartmentNumber.Number),
                asset.Network == null ? null : Empty(asset.Network.Name), asset.ModemNumber, asset.ModemExtension
            }.Concat(texts).Concat(new object[] { asset.CompanyAssetUniqueId, asset.CompanyAssetUniqueIdScanDate }).ToArray();
        }

        /// <summary>Empty text (a "none" entry of a list) is stored as NULL.</summary>
        private static string Empty(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static bool MayWrite(DBSession session, SecureDataField field, string value)
        {
            return UserSecurity.IsAuthorized(session.Credentials, new SecurableData(field, value ?? string.Empty), SecurableDataPermission.Write);
        }

        private AssetCollection Assets(DBSession session, string where, params DBParameter[] parameters)
        {
            AssetCollection assets = new AssetCollection();
            assets.AddRange(QueryAssets(session, where, parameters));
            return assets;
        }

        private List<Asset> QueryAssets(DBSession session, string where, params DBParameter[] parameters)
        {
            List<Asset> assets = Query(session, AssetSelectSQL + where, MapAsset, parameters);
            ItemDAO.Instance().LoadItems(session, assets);
            foreach (Asset asset in assets)
            {
                asset.Audits.AddRange(AuditDAO.Instance().FindByAsset(session, asset));
                using (FileStorage.FileStorage fileStorage = FileStorage.FileStorageFactory.GetInstance(session.Credentials))
                {
                    asset.FileAttachments.AddRange(fileStorage.GetFileNames(AssetRepository, asset.Id.ToString())
                        .Select(name => new FileAttachment { Name = name }));
                }
                _snapshots.Remember(asset, Values(asset));
                Track(session, asset);
            }
            return assets;
        }

        private static Asset MapAsset(IDataRecord row)
        {
            Asset asset = new Asset
            {
                Id = row.GetInt32(0),
                Identifier = Text(row, 1),
                Type = MapType(row, 2),
                Description = Text(row, 5),
                Location = Text(row, 6) == null ? null : new LocationInfo(Text(row, 6)),
                Department = Text(row, 7) == null ? null : new DepartmentInfo(Text(row, 7)),
                DepartmentNumber = Text(row, 8) == null ? null : new DepartmentNumberInfo(Text(row, 8)),
                Network = Text(row, 9) == null ? null : new NetworkInfo(Text(row, 9)),
                ModemNumber = Text(row, 10),
                ModemExtension = Text(row, 11),
                CompanyAssetUniqueId = Text(row, 18),
                CompanyAssetUniqueIdScanDate = row.IsDBNull(19) ? (DateTime?)null : row.GetDateTime(19),
                LockedBy = Text(row, 20),
                User = UserDAO.Map(row, 21)
            };
            for (int i = 0; i < Asset.AssetPropertyFieldCount; i++)
            {
                asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][i].Value = Text(row, 12 + i);
            }
            return asset;
        }

        private static AssetInfoCollection QueryInfos(DBSession session, string where, params DBParameter[] parameters)
        {
            return QueryInto(session, new AssetInfoCollection(), InfoSelectSQL + where + "ORDER BY w.COMPNAME, w.WS_NUM",
                row => new AssetInfo { Id = row.GetInt32(0), Identifier = Text(row, 1), Type = MapType(row, 2) }, parameters);
        }

        /// <summary>The type from ASSETTYPEID, NAME and SYSTEMASSETTYPEID at the offset; null for none.</summary>
        private static AssetTypeInfo MapType(IDataRecord row, int offset)
        {
            if (row.IsDBNull(offset))
            {
                return null;
            }
            int systemAssetTypeId = row.IsDBNull(offset + 2) ? 0 : row.GetInt32(offset + 2);
            return new AssetTypeInfo
            {
                Id = row.GetInt32(offset),
                LocalizedName = Text(row, offset + 1),
                SystemAssetTypeId = systemAssetTypeId,
                IsComputer = systemAssetTypeId == ComputerSystemAssetTypeId
            };
        }

        private static string Text(IDataRecord row, int index)
        {
            return row.IsDBNull(index) ? null : row.GetString(index);
        }

        /// <summary>Deletes this technician's locks on the ids and returns the ids another technician holds.</summary>
        private static IdCollection Unlock(DBSession session, IdCollection ids)
        {
            ValueUtility.AssertNotNullObject("ids", ids);
            IdCollection heldByOthers = new IdCollection();
            if (ids.Count == 0)
            {
                return heldByOthers;
            }
            using (DBSession lockSession = DBSession.OpenNew(session.Credentials).Connect())
            {
                DBParameter technician = new DBParameter("technician", TechnicianId(session));
                DBParameter idArray = new DBParameter("ids", ids.ToArray());
                Execute(lockSession, "DELETE FROM ASSETLOCK WHERE WS_NUM = ANY(@ids) AND TECHNICIANID = @technician", idArray, technician);
                heldByOthers.AddRange(Query(lockSession, "SELECT WS_NUM FROM ASSETLOCK WHERE WS_NUM = ANY(@ids) ORDER BY WS_NUM",
                    row => row.GetInt32(0), idArray));
            }
            return heldByOthers;
        }

        private static int TechnicianId(DBSession session)
        {
            return session.Credentials == null ? 0 : session.Credentials.TechnicianId;
        }
    }
}
