using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.Licensing;
using BrariVan.Core.Security;
using BrariVan.Core.ServiceManagement;
using BrariVan.Core.SystemLog;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Encryption;
using BrariVan.Business.Cache;
using BrariVan.Business.SoftwareLicensing;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    /// <summary>
    /// This class implements <see cref="Inventory">Inventory</see> interface,
    /// and also extends the functionality by providing lower access level functions
    /// which are used in package scope.
    /// </summary>
    sealed internal partial class InventoryImpl : Inventory, IServiceImpl
    {
        #region General
        public override AssetPropertyDefinition GetPropertyDefinition(DBSession dbSession, Int32 id, string description)
        {
            AssetPropertyDefinitionCollection definitions = AssetPropertyDefinitionDAO.Instance().FindPropertyDefinitions(dbSession, id, description);
            // Zero matches and more than one match both return null, so a null result does not
            // mean the definition is absent.
            if (definitions.Count == 1)
            {
                AssetPropertyDefinition definition = definitions[0];
                return definition;
            }
            return null;
        }
        #endregion

        #region Bar-code Interface

        /// <summary>
        /// See <see cref="Inventory.MatchBarCodeAssets"/>
        /// </summary>
        public override void MatchBarCodeAssets(Int32 technicianId)
        {
            string populateLogSPName = DatabaseDialectHelper.NormalizeStoredProcedureOrFunctionName("spAssetTag$PopulateCaptureLog");
            string matchAllSPName = DatabaseDialectHelper.NormalizeStoredProcedureOrFunctionName("spAssetTag$MatchAll");

            DataAccess dataAccess = DataAccessFactory.GetInstance();
            DBSession session = DBSession.OpenNew(GetComponentCredentials());

            try
            {
                using (session = session.Connect())
                {
                    // Scan the barcode scan table and return the result.
                    dataAccess.ExecuteProcedure(session, populateLogSPName, string.Empty, null, true);

                    IList storedProcedureParameters = new ArrayList(2);
                    storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("StaffID"), technicianId, DBParameterType.In));
                    // CurrentDateUTC is passed as NULL in this call.
                    storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("CurrentDateUTC"), System.DBNull.Value, DBParameterType.In));

                    // And then call the stored procedure to update the results.
                    dataAccess.ExecuteProcedure(session, matchAllSPName, string.Empty, storedProcedureParameters, true);
                }
            }
            finally
            {
                // The session is closed even when a procedure throws.
                session.Close();
                dataAccess.Dispose();
            }
        }
        /// <summary>
        /// See <see cref="Inventory.ApplyBarCodeChanges"/>
        /// </summary>
        public override void ApplyBarCodeChanges(Int32 technicianId)
        {
            string applyChangesSPName = DatabaseDialectHelper.NormalizeStoredProcedureOrFunctionName("spAssetTag$ApplyChangesAll");
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                DBSession session = DBSession.OpenNew(GetComponentCredentials());
                try
                {
                    using (session = session.Connect())
                    {
                        IList parameters = new ArrayList(2);
                        // CurrentDateUTC is passed as NULL in this call.
                        parameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("CURRENTDATEUTC"), System.DBNull.Value, DBParameterType.In));
                        parameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("STAFFID"), technicianId, DBParameterType.In));
                        // And then call the stored procedure to update the results.
                        dataAccess.ExecuteProcedure(session, applyChangesSPName, string.Empty, parameters, true);
                    }
                }
                finally
                {
                    // The session is closed even when the procedure throws.
                    session.Close();
                }
            }
        }

        /// <summary>
        /// See <see cref="Inventory.CreateEmptyAudit"/>
        /// </summary>
        public override DateTime CreateEmptyAudit(DBSession dbSession, Asset lockedAsset)
        {
            // Create an audit entry
            Audit audit = lockedAsset.Audits.AddNew();
            audit.AuditDate     = DateTime.Now;
            audit.AuditDataType = AuditDataStorage.ValuesPlusFiles;
            audit.License       = 0;

            // Populate the property values if an asset type has
            // been specified for the asset.
            if (lockedAsset.Type != null)
            {
                AssetType type = GetAssetType(dbSession, lockedAsset.Type.Id);
                AssetComponentDefinitionCollection components = GetComponentsBySystemAssetTypeId(dbSession, type.SystemAssetType.Id);

                // This is a read-only operation
                dbSession.Detach(type);
                dbSession.Detach(components);

                // Each component gets its own group id, starting at 1. For example, two components
                // with three and two properties give groups 1,1,1 and 2,2.
                int     groupId   = 1;
                audit.PropertyValues = new PropertyValueCollection();
                foreach (AssetComponentDefinition component in components)
                {
                    foreach (AssetPropertyDefinition propertyDef in component.AssetPropertyDefinitions)
                    {
                        PropertyValue propertyValue                      = new PropertyValue();
                        propertyValue.AssetPropertyDefinition            = propertyDef;
                        propertyValue.Asset                              = lockedAsset;
                        propertyValue.GroupId                            = groupId;
                        // Every property starts with an empty value, so the new audit holds one
                        // blank row per defined property.
                        propertyValue.Value                              = String.Empty;
                        audit.PropertyValues.Add(propertyValue);
                    }
                    groupId++;
                }
            }

            // Keep the audits sorted
            lockedAsset.Audits.ApplySort(AuditSortProperty, ListSortDirection.Descending);

            // The returned date is local time from DateTime.Now, and it identifies the new audit.
            return audit.AuditDate;
        }

        #endregion

        #region Bar-code Interface (Crash #0000143)
        /// <summary>
        /// Determines if the number of bar code devices used exceeds the current licensed amount.
        /// </summary>
        /// <returns>true if more devices are in use than allowed by the licensed amount.</returns>
        public override bool BarCodeDeviceLicensesAreExceeded()
        {
            int bcDeviceCountInUse = GetBarCodeDeviceIdsInUse().Count;
            int bcDeviceAmountLicensed = GetLicensedBarCodeDevicesCount();

            // Being exactly at the licensed count is not exceeded; only a strictly greater count
            // is.
            return (bcDeviceCountInUse > bcDeviceAmountLicensed);
        }

        /// <summary>
        /// Gets the Valid Barcode Devices based on the current barcodedevice license
        /// </summary>
        /// <returns>List of read Barcode Device ids (up to limit licensed).</returns>
        public override IList<string> GetValidBarCodeDeviceIds()
        {
            IList<string> barCodeDeviceIds = GetBarCodeDeviceIdsInUse();
            IList<string> validBCDeviceIds = new List<string>();

            int count = GetLicensedBarCodeDevicesCount();
            for (int i = 0; i < barCodeDeviceIds.Count; i++)
            {
                // Only the first "count" ids in the order returned are valid. For example, with 5
                // devices in use and 3 licensed, the first 3 are returned. A licensed count of 0
                // returns an empty list.
                if (i == count)
                {
                    break;
                }
                validBCDeviceIds.Add(barCodeDeviceIds[i]); 
            }
            return validBCDeviceIds;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// See <see cref="Inventory.GetComponentsBySystemAssetTypeId"/>
        /// </summary>
        public override AssetComponentDefinitionCollection GetComponentsBySystemAssetTypeId(DBSession dbSession, Int32 systemAssetTypeId)
        {
            AssetComponentDefinitionCollection assetComponents = FindComponentsByAssetType(dbSession, systemAssetTypeId);

            // Create a child session to circumvent the IsDirty issue appropriately
            DBSession dbSessionChild = dbSession.OpenChild();
            dbSession.Detach(assetComponents);
            dbSessionChild.Attach(assetComponents);

            SortAssetComponents(assetComponents);
            dbSessionChild.SaveChanges();
            dbSessionChild.Detach(assetComponents);
            dbSessionChild.Close();

            dbSession.Attach(assetComponents);
            return assetComponents;
        }

        public override void LoadAllAssetComponents(DBSession dbSession)
        {
            ValueUtility.AssertNotNullObject(DBSessionParamName, dbSession);

            AssetTypeCollection rootAssetTypes = GetRootAssetTypes(dbSession);

            foreach (AssetType root in rootAssetTypes)
            {
                if (root.IsSystemType)
                {
                    // Only system root types are processed. The result is discarded; the call is
                    // made for its sort-and-save side effect.
                    GetComponentsBySystemAssetTypeId(dbSession, root.Id);
                }
            }
        }

        #endregion

        #region Licensing

        /// <summary>
        /// See <see cref="Inventory.LicenseAssetsForFile(DBSession, IdCollection, Int32, Boolean, Boolean, out IdCollection)"/>
        /// </summary>
        public override int LicenseAssetsForFile(DBSession session, IdCollection assetIds, int fileId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("assetIds", assetIds);

            //assetDAO.BatchLock will attempt to fetch all lockableIds in a single atomic operation
            // It is therefore more 'correct' than the default impl, but might be more expensive
            // In addition, it lets us figure out exactly which ids were locked, making the implementation much easier.
            IdCollection failedIds = new IdCollection();

            //Obtain lockable Ids
            //the default IdCollection isn't spec'd as being a set, so create a local strongly typed collection to use instead
            //passing assetIds was proving touchy since IdCollection is not spec'd as being truly unique 
            IdCollection lockableIds= new IdCollection();
            // All assets are locked in one call, and the ids that could not be locked come back in
            // failedIds. Those ids are also handed to the caller through failedToLockIds.
            AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
            failedToLockIds = failedIds;

            if (failedIds.Count == 0)
            {
                //out of the set of candidate ids, if we didn't have any failures, assume we've locked everything
                lockableIds.AddRange(assetIds);
            }
            else
            {
                // In all-or-nothing mode, a single failed lock means nothing is licensed. The
                // locks that did succeed are released and 0 is returned, and the caller reads
                // failedToLockIds to see why.
                if (acquireLockFirst)
                {
                    //out of the set of candidate ids, return failure messages only for failed ids, instead of all 'acquireLockFirst' ids, so we can keeping deleting from the list.
                    lockableIds.AddRange(assetIds.Where(id => !failedIds.Contains(id)));

                    //save the state.
                    IdCollection unlockIds = new IdCollection();

                    //unlock what we've locked.
                    // Unlock the assets
                    AssetDAO.Instance().BatchUnlock(session, lockableIds, ref unlockIds);

                    //for sanity check in case of change in behavior in batchL/U for third party version
                    if (unlockIds.Count > 0)
                    {
                        // Any id that could not be unlocked is reported as an error rather than
                        // left locked silently.
                        throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, unlockIds);
                    }

                    //return early, no licensing was actually performed to do as we didn't acquire lock on all related assets, indicated by failedToLockIds.
                    return 0;
                }
                else
                {
                    //out of the set of candidate ids, return only those not in failure list providing partial benefit of lockable assets remaining lockable
                    foreach (var id in assetIds)
                    {
                        if (!failedIds.Contains(id))
                            lockableIds.Add(id);
                    }
                } 
            }

            // The id list is formatted straight into the SQL text, so it must hold only the ids
            // that are locked here.
            string updateLicenseForAssetAndFileSQL = string.Format(LicenseAssetsForFileSQL, GetYNString(shouldLicense), fileId, lockableIds);

            try
            {
                int result = PerformLicensing(session, updateLicenseForAssetAndFileSQL, typeof(AuditedFile));

                IdCollection unlockIds = new IdCollection();

                // Unlock the assets
                AssetDAO.Instance().BatchUnlock(session, lockableIds, ref unlockIds);

                //for sanity check in case of change in behavior in batchL/U for third party version
                if (unlockIds.Count > 0)
                {
                    throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, unlockIds);
                }

                return result;
            }
            catch (Exception e)
            {
                // The assets locked for the update are unlocked before the error goes on.
                AssetDAO.Instance().BatchUnlock(session, lockableIds);
                throw new InventoryException(e, InventoryErrorCode.LicenseAssetsForFile);
            }
        }


        /// <summary>
        /// See <see cref="Inventory.LicenseAssetsForFile(DBSession, IdCollection, Int32, Boolean)"/>
        /// </summary>
        public override int LicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense)
        {
            ValueUtility.AssertNotNullObject("session", dbSession);
            ValueUtility.AssertNotNullObject("assetIds", assetIds);

            // In this overload the assets are locked before the update, and every id in assetIds
            // is used in the SQL.
            TryLockAssets(dbSession, assetIds);

            string updateLicenseForAssetAndFileSQL = string.Format(LicenseAssetsForFileSQL, GetYNString(shouldLicense), fileId, assetIds);
            
            try
            {
                int result = PerformLicensing(dbSession, updateLicenseForAssetAndFileSQL, typeof(AuditedFile));

                // Unlock the assets
                AssetDAO.Instance().BatchUnlock(dbSession, assetIds);

                return result;
            }
            catch (Exception e)
            {
                // The assets locked for the update are unlocked before the error goes on.
                AssetDAO.Instance().BatchUnlock(dbSession, assetIds);
                throw new InventoryException(e, InventoryErrorCode.LicenseAssetsForFile);
            }
        }

        /// <summary>
        /// See <see cref="Inventory.LicenseAssetsForProgram(DBSession, IdCollection, Int32, Boolean, Boolean, out IdCollection)"/>
        /// </summary>
        public override int LicenseAssetsForProgram(DBSession session, IdCollection assetIds, int programId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("assetIds", assetIds);

            //assetDAO.BatchLock will attempt to fetch all lockableIds in a single atomic operation
            // It is therefore more 'correct' than the default impl, but might be more expensive
            // In addition, it lets us figure out exactly which ids were locked, and therefore easier to figure out which ones were locked, so we can pass it to BatchUnlock.
            IdCollection failedIds = new IdCollection();

            //Obtain lockable Ids
            //the default IdCollection isn't spec'd as being a set, so create a local strongly typed collection to use instead
            //passing assetIds was proving touchy since IdCollection is not spec'd as being truly unique 
            IdCollection lockableIds = new IdCollection();
            AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
            failedToLockIds = failedIds;

            if (failedIds.Count == 0)
            {
                lockableIds.AddRange(assetIds);
            }
            else
            {
                // This follows the same all-or-nothing rule as the file version: with any failed
                // lock, the held locks are released and no licensing is done.
                if (acquireLockFirst)
                {
                    //out of the set of candidate ids, return failure messages only for failed ids, instead of all 'acquireLockFirst' ids, so we can keeping deleting from the list.
                    lockableIds.AddRange(assetIds.Where(id => !failedIds.Contains(id)));

                    //save the state.
                    IdCollection unlockIds = new IdCollection();

                    //unlock what we've locked.
                    // Unlock the assets
                    AssetDAO.Instance().BatchUnlock(session, lockableIds, ref unlockIds);

                    //for sanity check in case of change in behavior in batchL/U for third party version
                    if (unlockIds.Count > 0)
                    {
                        throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, unlockIds);
                    }

                    //return early, no licensing was actually performed to do as we didn't acquire lock on all related assets, indicated by failedToLockIds.
                    return 0;
                }
                else
                {
                    //out of the set of candidate ids, return only those not in failure list providing partial benefit of lockable assets remaining lockable
                    lockableIds.AddRange(assetIds.Where(id => !failedIds.Contains(id)));
                }
            }

            string updateLicenseForAssetAndProgramSQL = string.Format(LicenseAssetsForProgramSQL, GetYNString(shouldLicense), programId, lockableIds);

            try
            {
                int result = PerformLicensing(session, updateLicenseForAssetAndProgramSQL, typeof(AuditedSoftware));

                IdCollection unlockIds = new IdCollection();

                // Unlock the assets
                AssetDAO.Instance().BatchUnlock(session, lockableIds, ref unlockIds);

                //for sanity check in case of change in behavior in batchL/U for third party version
                if (unlockIds.Count > 0)
                {
                    throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, unlockIds);
                }

                return result;

            }
            catch (Exception e)
            {
                // The assets locked for the update are unlocked before the error goes on.
                AssetDAO.Instance().BatchUnlock(session, lockableIds);
                throw new InventoryException(e, InventoryErrorCode.LicenseAssetsForProgram);
            }
        }

        /// <summary>
        /// See <see cref="Inventory.LicenseAssetsForProgram(DBSession, IdCollection, Int32, Boolean)"/>
        /// </summary>
        public override int LicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense)
        {
            ValueUtility.AssertNotNullObject("session", dbSession);
            ValueUtility.AssertNotNullObject("assetIds", assetIds);

            // In this overload the assets are locked before the update, and every id in assetIds
            // is used in the SQL.
            TryLockAssets(dbSession, assetIds);

            string updateLicenseForAssetAndProgramSQL = string.Format(LicenseAssetsForProgramSQL, GetYNString(shouldLicense), programId, assetIds);

            try
            {
                int result = PerformLicensing(dbSession, updateLicenseForAssetAndProgramSQL, typeof(AuditedSoftware));

                // Unlock the assets
                AssetDAO.Instance().BatchUnlock(dbSession, assetIds);

                return result;

            }
            catch (Exception e)
            {
                // The assets locked for the update are unlocked before the error goes on.
                AssetDAO.Instance().BatchUnlock(dbSession, assetIds);
                throw new InventoryException(e, InventoryErrorCode.LicenseAssetsForProgram);
            }
        }

        /// <summary>
        /// See <see cref="Inventory.LicenseFilesForAsset(DBSession, IdCollection, Int32, Boolean)"/>
        /// </summary>
        public override int LicenseFilesForAsset(DBSession dbSession, IdCollection fileIds, int assetId, bool shouldLicense)
        {
            ValueUtility.AssertNotNullObject("session", dbSession);
            ValueUtility.AssertNotNullObject("fileIds", fileIds);
      
            // No asset locks are taken here; only the one asset's file rows are updated.
            string updateLicenseForFileSQL = string.Format(LicenseFilesForAssetSQL, GetYNString(shouldLicense), assetId, fileIds);

            try
            {
                return PerformLicensing(dbSession, updateLicenseForFileSQL, typeof(AuditedFile));
            }
            catch (Exception e)
            {
                throw new InventoryException(e, InventoryErrorCode.LicenseFilesForAsset);
            }
        }

        /// <summary>
        /// See <see cref="Inventory.LicenseProgramsForAsset(DBSession, IdCollection, Int32, Boolean)"/>
        /// </summary>
        public override int LicenseProgramsForAsset(DBSession dbSession, IdCollection programIds, int assetId, bool shouldLicense)
        {
            ValueUtility.AssertNotNullObject("session", dbSession);
            ValueUtility.AssertNotNullObject("programIds", programIds);

            // No asset locks are taken here; only the one asset's program rows are updated.
            string updateLicenseForProgramSQL = string.Format(LicenseProgramsForAssetSQL, GetYNString(shouldLicense), assetId, programIds);

            try
            {
                return PerformLicensing(dbSession, updateLicenseForProgramSQL, typeof(AuditedSoftware));
            }
            catch (Exception e)
            {
                throw new InventoryException(e, InventoryErrorCode.LicenseProgramsForAsset);
            }
        }
        #endregion

        #region Merge Scanned Device
        /// <summary>
        /// See <see cref="Inventory.MergeScannedDevice"/>
        /// </summary>
        public override void MergeScannedDevice(DBSession dbSession, Int32 scannedDeviceID, Int32 assetID, Int32 assetTypeID)
        {
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                IList storedProcedureParameters = new ArrayList(4);
                storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("ScannedDeviceID"), scannedDeviceID, DBParameterType.In));
                // An assetID of 0 is sent as NULL for WS_NUM rather than as the number 0.
                if (assetID == 0)
                {
                    storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("WS_NUM"), System.DBNull.Value, DBParameterType.In));
                }
                else
                {
                    storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("WS_NUM"), assetID, DBParameterType.In));
                }
                
                storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("AssetTypeId"), assetTypeID, DBParameterType.In));
                // CurrentDateUTC is passed as NULL in this call.
                storedProcedureParameters.Add(new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("CurrentDateUTC"), System.DBNull.Value, DBParameterType.In));

                try
                {
                    dataAccess.ExecuteProcedure(dbSession, "spMergeScannedDevice", string.Empty, storedProcedureParameters, true);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Failed to merge scanned device.");
                    throw new InventoryException(e, InventoryErrorCode.MergeScannedDeviceFailed);
                }
            }
        }

        #endregion

        #region Retrieve Property Snapshot/Value LazyLoad
        /// <summary>
        /// See <see cref="Inventory.GetPropertySnapShot"/>
        /// </summary>
        public override PropertySnapShot GetPropertySnapShot(DBSession dbSession, Audit audit)
        {
            ValueUtility.AssertNotNullObject(DBSessionParamName, dbSession);
            ValueUtility.AssertNotNullObject("audit", audit);

            // This is for lazy load only purpose, when Audit.PropertyValues is null and Audit.PropertySnapShot is called
            // - Audit.PropertySnapShot must be the snapshot of Audit.PropertyValues before the Audit may have been edited.
            if (audit.PropertyValues == null)
            {
                audit.PropertyValues = GetPropertyValues(dbSession, audit);
            }
            return audit.PropertySnapShot;

        }

        /// <summary>
        /// See <see cref="Inventory.GetPropertyValueForEdit"/>
        /// </summary>
        public override PropertyValue GetPropertyValueForEdit(DBSession dbSession, Audit audit, Int32 propertyValueId)
        {
            ValueUtility.AssertNotNullObject(DBSessionParamName, dbSession);
            ValueUtility.AssertNotNullObject("audit", audit);

            // A value already being edited is reused, so repeated calls for the same id return the
            // same instance and keep earlier edits.
            PropertyValue propertyValue = audit.EditedPropertyValues.Find(propertyValueId);
            if (propertyValue == null)
            {
                propertyValue = PropertyValueDAO.Instance().Retrieve(dbSession, propertyValueId);
                // The retrieved value is cached in EditedPropertyValues, so the next call for this
                // id finds it there.
                audit.EditedPropertyValues.Add(propertyValue);
            }
            return propertyValue;
        }

        /// <summary>
        /// See <see cref="Inventory.CheckIfAssetsDeleted(DBSession, Int32, out Int32)"/>
        /// </summary>
        public override bool CheckIfAssetsDeleted(DBSession dbSession, int previousCheckedVersion, out int currentCheckedVersion)
        {
            bool isDeleted = false;
            // The output defaults to the previous version, so it is defined even if the query
            // throws.
            currentCheckedVersion = previousCheckedVersion;

            // NOTE: MaxTableDbVersion is null if there is no record of VDbChangeLogPr (when no Asset table is deleted).
            // The queries intentionally get MaxDbVersion even if MaxTableDbVersion is null, to update CurrentCheckedDbVersion to a current version, since changelog after that version is irrelevant.
            // Field aliasing (AS X) is necessary for Oracle as Hibernate always tries to convert column names to upper-case which Oracle is one of the DBs:
            // http://stackoverflow.com/questions/1516392/preventing-the-generation-of-upper-case-column-values-in-hibernate
            string sqlString = string.Format(
                "SELECT EntireDBChangelog.MaxDBVersion as MaxDBVersion, max(dbchangelogid) as MaxTableDBVersion " +
                "FROM ( " +
                    "SELECT MAX(DBChangeLogId) AS MaxDBVersion " +
                    "FROM DBChangeLog " +
                    "WHERE DbChangeLogId >= {0} " + // Fetch even when no new row has been added since the previous check to update CurrentCheckedDbVersion.
                ") EntireDBChangelog " +
                "LEFT JOIN VDBChangeLogPk v ON v.dbchangelogid > {0} AND v.PkTableName = 'WORKSTAT' AND v.InsertUpdateDeleteCode = 'D' " +
                "GROUP BY EntireDBChangelog.MaxDBVersion, v.PkTableName",
                previousCheckedVersion);

            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                IList result = dataAccess.ExecuteSQLQueryAsCollectionWithAliases(dbSession, sqlString);
                // MaxDBVersion becomes the new checkpoint. A later call passes it back, so only
                // changelog rows after it are checked.
                currentCheckedVersion = QueryResultHelper.GetValue<int>(result, "MaxDBVersion");
                // A non-null MaxTableDBVersion means at least one WORKSTAT row was deleted after
                // the previous version. With no such delete, the LEFT JOIN leaves it null and the
                // result is false.
                isDeleted = QueryResultHelper.GetValue<int?>(result, "MaxTableDBVersion").HasValue;
            }

            return isDeleted;
        }
        #endregion

        public override AssetTypeInfoCollection GetHierarchicalAssetTypeInfos(DBSession dbSession, Asset asset)
        {
            ValueUtility.AssertNotNullObject("asset", asset);
            // The full type tree is returned only when the asset's system type may be changed;
            // otherwise only the asset's own subtree is returned.
            bool includeRoot = (asset != null) && CanChangeSystemAssetType(dbSession, asset);
            AssetTypeInfoCollection ati = (includeRoot) ? GetAllAssetTypeInfoTree() : GetAssetTypeInfoTree(asset);
            return ati;
        }
        public override AssetTypeInfoCollection GetComputerHierarchicalAssetTypeInfos(DBSession dbSession)
        {
            AssetType computer = CachedAssetTypes.FindAssetTypeById(ComputerAssetTypeId);
            return GetAssetTypeInfoTree(computer);
        }
        public override AssetTypeInfoCollection GetAllHierarchicalAssetTypeInfos(DBSession dbSession)
        {
            return GetAllAssetTypeInfoTree();
        }

        #region Bulk Delete
        private int DeleteFromTable(DBSession session, string tableName, string primaryKeyName, string foreignKeyName, string condition, int deleteBatchSize)
        {
            int rowsAffected = 0;
            int totalRowsAffected = 0;
            int row_id = 1;
            int max_id = deleteBatchSize;
            int commandTimeout = session.NonProviderCommandTimeout;

            string tempTableName = "#cleanup_deleted_assets";
            // The temp table is dropped first, because SELECT INTO fails when a table of that name
            // is left over on the same connection.
            string dropScript = string.Format("IF OBJECT_ID('tempdb.dbo.{0}') IS NOT NULL DROP TABLE {0}", tempTableName);
            // The temp table numbers the orphaned rows 1..N in primary key order through IDENTITY,
            // so each batch can be picked by a row_id range instead of re-running the orphan join.
            // A row counts as orphaned when its foreign key is set but has no WORKSTAT row; the
            // extra condition is only appended when one is given.
            string populateTempRowIdTable = string.Format("SELECT IDENTITY(INT,1,1) AS row_id, t.{0} AS id INTO {1} FROM {2} t LEFT JOIN WORKSTAT w ON w.WS_NUM = t.{3} WHERE w.WS_NUM IS NULL AND t.{3} IS NOT NULL " + (!string.IsNullOrEmpty(condition) ? "AND {4} " : string.Empty) + "ORDER BY t.{0}",
                                                    primaryKeyName, tempTableName, tableName, foreignKeyName, condition);
            // A primary key on row_id supports the range join used by each delete batch.
            string alterTableScript = string.Format("ALTER TABLE {0} ADD PRIMARY KEY (row_id)", tempTableName);
            string deleteData = string.Format("DELETE {0} FROM {0} t JOIN {1} ids ON t.{2} = ids.id WHERE ids.row_id >= {{0}} AND ids.row_id <= {{1}}", tableName, tempTableName, primaryKeyName);
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // Drop the temporary table if it already exists and create a new one
                dataAccess.BatchUpdate(session, dropScript, null);
                dataAccess.BatchUpdate(session, populateTempRowIdTable, null);
                if (!string.IsNullOrEmpty(alterTableScript))
                {
                    dataAccess.BatchUpdate(session, alterTableScript, null);
                }

                try
                {
                    // Batch deletes run with a 300 second timeout. The finally block always
                    // restores the session's previous timeout, so later commands on this session
                    // are unaffected.
                    session.NonProviderCommandTimeout = 300;
                    while (true)
                    {
                        string deleteScript = string.Format(deleteData, row_id, max_id);
                        // Each batch commits in its own transaction. Batches already deleted stay
                        // deleted if a later batch fails.
                        rowsAffected = BatchUpdateInTransaction(dataAccess, session, deleteScript);
                        totalRowsAffected += rowsAffected;
                        // A batch that deletes fewer rows than the batch size is taken as the last
                        // one. For example, with a batch size of 1000 and 2500 orphans, the ranges
                        // are 1-1000, 1001-2000 and 2001-3000, and the third deletes 500 rows and
                        // ends the loop. With zero orphans the first batch deletes 0 rows and the
                        // loop stops at once.
                        if (rowsAffected != deleteBatchSize)
                        {
                            break;
                        }
                        // Both ends of the window move by the batch size, so the ranges stay
                        // inclusive and never overlap.
                        row_id = row_id + deleteBatchSize;
                        max_id = max_id + deleteBatchSize;
                    }
                }
                finally
                {
                    // The temp table is dropped even when a batch throws, so the next call on this
                    // session starts clean.
                    session.NonProviderCommandTimeout = commandTimeout;
                    // Drop the temporary table after delete is finished
                    BatchUpdateInTransaction(dataAccess, session, dropScript);
                }
            }
            if (Log.IsDebugLoggingEnabled)
            {
                Log.Debug("{0} records deleted from {1}", totalRowsAffected, tableName);
            }
            return totalRowsAffected;
        }

        /// <summary>
        /// This runs one statement in its own transaction and returns the affected row count. On
        /// failure it rolls back only if a transaction is still open, then rethrows the original
        /// exception.
        /// </summary>
        private int BatchUpdateInTransaction(DataAccess dataAccess, DBSession session, string sqlString)
        {
            int rowsAffected = 0;
            session.BeginTransaction();
            try
            {
                rowsAffected = dataAccess.BatchUpdate(session, sqlString, null);
                session.CommitTransaction();
            }
            catch
            {
                if (session.CurrentTransaction != null)
                {
                    session.RollbackTransaction();
                }

                throw;
            }
            return rowsAffected;
        }
        #endregion
    }
}
