/*
 * Runs bulk operations on assets: changing their type, choosing a user's primary asset, and
 * deleting or retiring many assets along with their tracked items. Each batch operation locks the
 * requested ids first, works only on the ids that locked, and unlocks them in a catch or finally
 * block; a failed unlock raises MultipleEntityUnlockError with any earlier error chained as its
 * cause. A type change splits the ids in two. Assets keeping their system type get one SQL update,
 * and the rest go one by one through ChangeAssetType, which moves audit values into the categories
 * of the new system type. Delete and retire run inside a session transaction, then request an
 * AssetMonitor cycle once the transaction commits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using BrariVan.Core.DataAccess;
using BrariVan.Core.SystemLog;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.SystemHealth;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.DAO.Administration;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Utility.Encryption;
using BrariVan.Core.DAO;
using BrariVan.Core.ServiceManagement;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Framework.Component;
using System.Resources;
using BrariVan.Core.Localization;
using BrariVan.Core.BOM;
using BrariVan.Core.Credential;
using BrariVan.Business.SoftwareLicensing;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    internal sealed partial class InventoryImpl : Inventory, IServiceImpl, IFrameworkComponent
    {
        /// <summary>
        /// Changes the type of the assets with the given ids. The assets are locked during the update and unlocked afterwards.
        /// Assets whose system type cannot be changed are returned in assetTypesNotChangeable.
        /// </summary>
        public override void ChangeAssetTypeInBatch(DBSession session, IdCollection assetIds, AssetType newAssetType, out IdCollection failedToLockIds, out IdCollection assetTypesNotChangeable)
        {
            // Set before any early return, so the caller always receives a non-null collection,
            // even when nothing locks.
            assetTypesNotChangeable = new IdCollection();
            // Work on a copy, so the Subtract calls below never change the caller's assetIds.
            IdCollection lockedIds = new IdCollection();
            lockedIds.AddRange(assetIds);

            // The ids BatchLock could not lock are handed back to the caller unchanged through
            // failedToLockIds.
            AssetDAO.Instance().BatchLock(session, lockedIds, out failedToLockIds);

            //update in batch the assets locked successfully
            lockedIds.Subtract(failedToLockIds);

            // Returning here, before the try block, means no unlock is attempted when nothing was
            // locked.
            if (lockedIds.Count == 0)
                return;

            // A snapshot of every locked id, taken before lockedIds is narrowed further, so the
            // finally block also unlocks the assets that are handled one at a time.
            IdCollection successfullyLockedIds = new IdCollection();
            successfullyLockedIds.AddRange(lockedIds);

            Exception criticalException = null;
            try
            {
                // The ids returned here are dropped from the SQL batch and handled one by one
                // further down.
                IdCollection assetsWithSystemTypeChange = FindAssetsWithSystemTypeToChangeForAssetList(session, lockedIds, newAssetType.SystemAssetType.Id );
                lockedIds.Subtract(assetsWithSystemTypeChange);

                //update in batch the assets with same system type
                if (lockedIds.Count > 0)
                {
                    // lockedIds goes into the SQL template through its string form, next to the
                    // new type id.
                    string query = String.Format(ChangeAssetTypeInBatchSQL, newAssetType.Id, lockedIds);

                    using (DataAccess dataAccess = DataAccessFactory.GetInstance())
                    {
                        // The row count is only logged and never checked against lockedIds.Count.
                        int rowCount = dataAccess.BatchUpdate(session, query, typeof(Asset));
                        if (Log.IsDebugLoggingEnabled)
                            Log.Debug(rowCount + " row(s) modified during Batch User Update");
                    }
                }

                //update every asset with system type change individually
                if (assetsWithSystemTypeChange.Count > 0)
                {
                    // Ids found here are reported back and skipped. For example, 5 ids needing a
                    // system type change and 2 returned by the query leave 3 to process
                    // individually.
                    assetTypesNotChangeable = FindNotSystemTypeChangeableAssetsForAssetList(session, assetsWithSystemTypeChange);
                    assetsWithSystemTypeChange.Subtract(assetTypesNotChangeable);

                    if (assetsWithSystemTypeChange.Count > 0)
                    {
                        foreach (int id in assetsWithSystemTypeChange)
                        {
                            Asset asset = GetAsset(session, id);
                            // The old type is loaded by the current type's SystemAssetTypeId, and
                            // ChangeAssetType compares its SystemAssetType.Id with the new type's.
                            AssetType oldAssetType = GetAssetType(session, asset.Type.SystemAssetTypeId);

                            try
                            {
                                ChangeAssetType(session, asset, oldAssetType, newAssetType);
                                PersistAsset(session, asset);
                            }
                            catch (InventoryException ex)
                            {
                                // ChangeAssetType throws this code when CanChangeSystemAssetType
                                // refuses. The id is collected and the loop goes on, while any
                                // other error ends the whole batch.
                                if (ex.ErrorCode == InventoryErrorCode.SystemAssetTypeIsNotChangeable)
                                {
                                    assetTypesNotChangeable.Add(id);
                                }
                                else throw;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                criticalException = ex;

                // Every failure, including rethrown per-asset errors, leaves as
                // BatchUpdateAssetError. Assets persisted earlier in the loop are not undone by
                // this method.
                throw new InventoryException(ex, InventoryErrorCode.BatchUpdateAssetError, "Type", newAssetType);
            }
            finally
            {
                IdCollection failedToUnlock = new IdCollection();
                // Runs on every path after a successful lock. An exception thrown from finally
                // replaces the one already in flight, so criticalException is chained in to keep
                // the original cause.
                AssetDAO.Instance().BatchUnlock(session, successfullyLockedIds, ref failedToUnlock);
                if (failedToUnlock.Count > 0)
                {
                    if (criticalException != null)
                    {
                        throw new InventoryException(criticalException, DataAccessErrorCode.MultipleEntityUnlockError, failedToUnlock);
                    }
                    else
                    {
                        throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, failedToUnlock);
                    }
                }
            }
        }

        /// <summary>
        /// Tries to find a computer that is assigned to a user. If there isn't one, returns the first accessible asset assigned to the user.
        /// </summary>
        public override bool TryGetPrimaryAsset(DBSession session, User user, out Asset asset)
        {
            bool foundAsset = false;
            asset = null;

            // When the user has no associated assets, the method returns false and asset stays
            // null.
            AssetCollection assets = AssetDAO.Instance().GetAssociatedAssets(session, user);

            if (assets.Count == 0)
                return foundAsset;

            AssetCollection computers = new AssetCollection();
            // Computers take priority. For example, from a printer, a laptop and a desktop, only
            // the laptop and desktop are candidates.
            foreach (Asset item in assets)
            {
                if (item.Type.IsComputer)
                {
                    computers.Add(item);
                }
            }

            // With no computer, every associated asset is a candidate. Both branches sort
            // ascending by AssetSortProperty and take index 0, so any non-empty list yields true.
            if (computers.Count == 0)
            {
                assets.ApplySort(AssetSortProperty, ListSortDirection.Ascending);
                asset = assets[0];
                foundAsset = true;
            }
            else
            {
                computers.ApplySort(AssetSortProperty, ListSortDirection.Ascending);
                asset = computers[0];
                foundAsset = true;
            }

            return foundAsset;
        }

        /// <summary>
        /// Find all the assets which do not have a system type that can be changed.
        /// </summary>
        public override IdCollection FindNotSystemTypeChangeableAssetsForAssetList(DBSession session, IdCollection assetIds)
        {
            IdCollection idCollection = new IdCollection();

            try
            {
                // An empty input skips the query and returns an empty collection.
                if (assetIds.Count > 0)
                {
                    string sql = String.Format(FindNotSystemTypeChangeableAssetsForAssetListSQL, assetIds);
                    using (DataAccess dataAccess = DataAccessFactory.GetInstance())
                    {
                        IList assetIdRows = dataAccess.ExecuteSQLQueryAsCollection(session, sql);
                        // Each returned row is converted to an Int32 id through
                        // DialectIndependentObject.
                        idCollection.AddRange( from item in assetIdRows.Cast<object>() select (Int32)new DialectIndependentObject(item) );
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Any failure, including a database error, reaches the caller as
                // SystemAssetTypeIsNotChangeable, with the original exception inside it.
                throw new InventoryException(ex, InventoryErrorCode.SystemAssetTypeIsNotChangeable);
            }

            return idCollection;
        }

        /// <summary>
        /// Change the type of an existing asset. The provided assetType must belong to the current customer.
        /// </summary>
        /// <param name="newAssetType">The new asset type. If this item is null, no changes are made to the asset type property.</param>
        public override void ChangeAssetType(DBSession dbSession, Asset lockedAsset, AssetType oldAssetType, AssetType newAssetType)
        {
            bool systemAssetTypeChanges = false;
            // The changeability check runs only when the system type differs. Switching between
            // two types that share a system type replaces the type info without any check.
            if (newAssetType.SystemAssetType.Id != oldAssetType.SystemAssetType.Id)
            {
                systemAssetTypeChanges = true;
                //don't change the system type if the asset locked 
                //or has an audit or checkout history with other system types
                if (!CanChangeSystemAssetType(dbSession, lockedAsset))
                {
                    throw new InventoryException(InventoryErrorCode.SystemAssetTypeIsNotChangeable);
                }
            }
            // The type is set before CopyAuditProperties runs, because SetAuditProperty only
            // writes values whose SystemAssetTypeId matches the asset's current type.
            lockedAsset.Type = GetAssetTypeInfo(dbSession, newAssetType.Id);

            if (systemAssetTypeChanges)
            {
                // Audit values move only on a system type change, from the old system type's
                // category name to the new one's.
                CopyAuditProperties(dbSession, lockedAsset, oldAssetType.SystemAssetType, newAssetType.SystemAssetType);
            }
        }

        public override void HandleUserChanged(DBSession dbSession, Asset asset, User user)
        {
            // A null user leaves the asset untouched.
            if (user == null)
                return;
            //if the asset has a location set, else use the location from the user
            if (asset.Location == null && asset.Department == null)
            {
                asset.Location = user.Location;
                asset.Department = user.Department;
                asset.DepartmentNumber = user.DepartmentNumber;
            }
        }

        private void CopyAuditProperties(DBSession dbSession, Asset lockedAsset, AssetType oldSystemType, AssetType newSystemType)
        {
            //save old properties for audit
            Properties[] ensureValueProperties =
                new Properties[] { Properties.Hostname, Properties.CurrentUser, Properties.CurrentDepartment, 
                    Properties.ModelNumber, Properties.AquisitionCost, Properties.SerialNumber, Properties.CurrentLocation, Properties.TransferLocation };

            var savedProperties = new Dictionary<Properties, string>();

            foreach (Properties property in ensureValueProperties)
            {
                // The first lookup is in the category named after the old system type.
                string propertyValue = GetAuditProperty(lockedAsset, oldSystemType.Name, property);
                if (String.IsNullOrEmpty(propertyValue))
                {
                    // For these two properties, the second lookup is in the category whose name is
                    // the property name, checking the Properties value 0 instead of the property
                    // itself.
                    if (property == Properties.Hostname || property == Properties.CurrentUser)
                    {
                        //property is not audited, we take the value from the category named after the property
                        propertyValue = GetAuditProperty(lockedAsset, property.ToString(), 0);
                    }

                    // A null category name lifts the category filter, so the first non-empty value
                    // in any category is used.
                    if (String.IsNullOrEmpty(propertyValue))
                    {
                        //the property has no category anymore, it was modified from the console
                        propertyValue = GetAuditProperty(lockedAsset, null, property);
                    }
                }

                // Only non-empty values are saved, so properties without a value are not written
                // to the new audit.
                if (!String.IsNullOrEmpty(propertyValue))
                {
                    savedProperties[property] = propertyValue;   
                }
            }

            // These two calls make each location stand in for the other. If only CurrentLocation
            // was found, TransferLocation gets its value, and the reverse also holds; when both
            // were found, neither changes.
            CopyPropertyValue(savedProperties, Properties.TransferLocation, Properties.CurrentLocation);
            CopyPropertyValue(savedProperties, Properties.CurrentLocation, Properties.TransferLocation);

            // All values are read before CreateEmptyAudit is called and written after it.
            CreateEmptyAudit(dbSession, lockedAsset);

            foreach (var pair in savedProperties)
            {
                // Writes follow the same fallback order as the reads: the new system type's
                // category, then the category named after the property for Hostname and
                // CurrentUser, then any category.
                bool isSet = SetAuditProperty(lockedAsset, newSystemType.Name, pair.Key, pair.Value);
                if (!isSet)
                {
                    bool isSetInOwnCategory = false;
                    if (pair.Key == Properties.Hostname || pair.Key == Properties.CurrentUser)
                    {
                        //property is not audited
                        isSetInOwnCategory = SetAuditProperty(lockedAsset, pair.Key.ToString(), 0, pair.Value);
                    }

                    if (!isSetInOwnCategory)
                    {
                        SetAuditProperty(lockedAsset, null, pair.Key, pair.Value);
                    }
                }
            }
        }

        private void CopyPropertyValue(Dictionary<Properties, string> savedProperties, Properties fromProperty, Properties toProperty)
        {
            // Copies only when the source exists and the target does not, so an existing value is
            // never overwritten.
            if (savedProperties.ContainsKey(fromProperty) && !savedProperties.ContainsKey(toProperty))
            {
                savedProperties[toProperty] = savedProperties[fromProperty];
            }
        }

        private bool SetAuditProperty(Asset lockedAsset, string categoryName, Properties propertyName, string value)
        {
            try
            {
                // Works on the snapshot of the first audit, Audits[0].
                PropertySnapShot snapShot = GetCurrentPropertySnapShot(lockedAsset);
                if (snapShot != null)
                {
                    foreach (PropertyCategory category in snapShot)
                    {
                        // A null or empty categoryName means every category is searched.
                        if (!String.IsNullOrEmpty(categoryName) && !category.Name.Equals(categoryName))
                            continue;

                        // The PrimaryAudit and SecondaryAudit categories are never written, even
                        // when categoryName names them.
                        if (category.Name == Category.PrimaryAudit.ToString() || category.Name == Category.SecondaryAudit.ToString())
                            continue;

                        foreach (PropertyCategoryItem item in category)
                        {
                            if (item.ContainsProperty(propertyName))
                            {
                                //before assigning this property value, make sure the item is for the correct asset type
                                PropertyValue auditValue = item[propertyName];
                                // Only a value tagged with the asset's current system type id is
                                // written. The first match wins and returns true.
                                if (auditValue.SystemAssetTypeId == lockedAsset.Type.SystemAssetTypeId)
                                {
                                    auditValue.Value = value;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any error is logged at debug level and reported as false, which sends the caller
                // on to its next fallback.
                Log.Debug("Could no store the property {0} in category {1} for asset {2}", propertyName, categoryName, lockedAsset.Id);
            }

            return false;
        }

        private PropertySnapShot GetCurrentPropertySnapShot(Asset asset)
        {
            PropertySnapShot snapShot = null;
            // An asset without audits has no snapshot, so readers get null and writers get false.
            if (asset.Audits.Count > 0)
            {
                // The snapshot already attached to the first audit is used when present. Otherwise
                // it is loaded through a separate session opened with the component's credentials,
                // not the caller's session.
                if (asset.Audits[0].PropertySnapShot != null)
                {
                    snapShot = asset.Audits[0].PropertySnapShot;
                }
                else
                {
                    DBSession session = DBSession.OpenNew(GetComponentCredentials());

                    try
                    {
                        // session is reassigned to the connected object, so the finally block
                        // closes whichever session the variable holds at that point.
                        using (session = session.Connect())
                        {
                            snapShot = GetPropertySnapShot(session, asset.Audits[0]);
                        }
                    }
                    finally
                    {
                        if (session != null)
                        {
                            session.Close();
                        }
                    }
                }
            }

            return snapShot;
        }

        private string GetAuditProperty(Asset lockedAsset, string categoryName, Properties propertyName)
        {
            PropertySnapShot snapShot = GetCurrentPropertySnapShot(lockedAsset);
            if (snapShot != null)
            {
                foreach (PropertyCategory category in snapShot)
                {
                    foreach (PropertyCategoryItem item in category)
                    {
                        // The category filter is checked per item, and a null or empty name
                        // matches every category.
                        if (!String.IsNullOrEmpty(categoryName) && !category.Name.Equals(categoryName))
                            continue;

                        string newValue = null;
                        if (item.ContainsProperty(propertyName))
                        {
                            newValue = item[propertyName].Value;
                        }

                        // The first non-empty value wins. Items holding the property with an empty
                        // value are passed over, and unlike SetAuditProperty there is no audit
                        // category skip or system type check.
                        if (!String.IsNullOrEmpty(newValue))
                        {
                            return newValue;
                        }
                    }
                }
            }

            return null;
        }

        public override DeleteAssetsResult DeleteAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, bool transferItemsToUnassignedEquipment)
        {
            // Filter unassigned asset, { Id = 999999, Identifier = Unassigned }, can not be delete under any circumstance.
            assetIds.Remove(UnassignedAssetId);

            // Stays 0 in the result when no asset is left to delete.
            int itemTransferCount = 0;

            IdCollection assetsAllowedToDelete;
            IdCollection assetsNotAllowedToDelete;
            // Rights are checked before the transaction opens. Denied ids are returned in the
            // result, and ids missing from the permission records appear in neither list.
            CheckDeleteRights(session, assetIds, out assetsAllowedToDelete, out assetsNotAllowedToDelete);

            try
            {
                session.BeginTransaction();

                IdCollection failedToLockAssetIds;
                // Ids that LockAssets could not lock are removed from the allowed set and reported
                // separately.
                LockAssets(session, assetsAllowedToDelete, out failedToLockAssetIds);

                foreach (int failedId in failedToLockAssetIds)
                {
                    assetsAllowedToDelete.Remove(failedId);
                }

                if (assetsAllowedToDelete.Count == 0)
                {
                    // Nothing is deleted here and the transaction is not committed.
                    return new DeleteAssetsResult(new IdCollection(), failedToLockAssetIds, new IdCollection(), assetsNotAllowedToDelete, itemTransferCount);
                }

                if (transferItemsToUnassignedEquipment)
                {
                    // Either the items are moved and counted as they move, or they are only
                    // counted for the result.
                    TransferAllItemsToUnassignedInBatch(session, assetsAllowedToDelete, out itemTransferCount);
                }
                else
                {
                    itemTransferCount = GetItemCountForAssets(session, assetsAllowedToDelete);
                }

                IdCollection failedToLockIds;
                IdCollection failedToLockSoftwareTitleAssetIds;
                // Passing false for acquireLockFirst makes DeleteAssetsInBatch delete whichever
                // assets it did lock instead of giving up when any lock fails.
                DeleteAssetsInBatch(session, assetsAllowedToDelete, false, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);

                // Deleted ids are the allowed ids minus both failure sets. For example, allowed
                // {1,2,3,4} with lock failure {2} and title failure {3} gives {1,4}.
                IdCollection deletedAssetIds = new IdCollection(assetsAllowedToDelete);
                foreach (int failedId in failedToLockIds)
                {
                    deletedAssetIds.Remove(failedId);
                }
                foreach (int failedId in failedToLockSoftwareTitleAssetIds)
                {
                    deletedAssetIds.Remove(failedId);
                }

                session.SaveChanges();
                session.CommitTransaction();

                // Requested only after the commit; its failures are logged and never reach the
                // caller.
                RequestAssetMonitorCycle(session.Credentials);

                // Lock failures from both lock attempts are reported together in one list.
                failedToLockIds.AddRange(failedToLockAssetIds);

                return new DeleteAssetsResult(deletedAssetIds, failedToLockIds, failedToLockSoftwareTitleAssetIds, assetsNotAllowedToDelete, itemTransferCount);
            }
            catch (Exception)
            {
                // Rolls back only when a transaction is open, then rethrows the original exception
                // unchanged.
                if (session.CurrentTransaction != null)
                {
                    session.RollbackTransaction();
                }
                throw;
            }
        }

        public override RetireAssetsResult RetireAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, bool transferItemsToUnassignedEquipment)
        {
            // Filter unassigned asset, { Id = 999999, Identifier = Unassigned }, can not be modified, moved, retired, or deleted, or have it tracked items
            assetIds.Remove(UnassignedAssetId);

            int itemTransferCount = 0;

            IdCollection assetsAllowedToModify;
            IdCollection assetsNotAllowedToModify;
            // Retiring needs modify rights (CanBeModified), not delete rights.
            CheckModifyRights(session, assetIds, out assetsAllowedToModify, out assetsNotAllowedToModify);

            try
            {
                session.BeginTransaction();

                IdCollection failedToLockAssetIds;
                LockAssets(session, assetsAllowedToModify, out failedToLockAssetIds);

                foreach (int failedId in failedToLockAssetIds)
                {
                    assetsAllowedToModify.Remove(failedId);
                }

                if (assetsAllowedToModify.Count == 0)
                {
                    return new RetireAssetsResult(new IdCollection(), failedToLockAssetIds, new IdCollection(), assetsNotAllowedToModify, itemTransferCount);
                }

                if (transferItemsToUnassignedEquipment)
                {
                    TransferAllItemsToUnassignedInBatch(session, assetsAllowedToModify, out itemTransferCount);
                }
                else
                {
                    itemTransferCount = GetItemCountForAssets(session, assetsAllowedToModify);
                }

                IdCollection failedToLockIds;
                IdCollection failedToLockSoftwareTitleAssetIds;
                // Retiring follows the same pattern as deleting: a partial lock failure still
                // retires the assets that did lock.
                RetireAssetsInBatch(session, assetsAllowedToModify, retireDateTime, false, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);

                // Retired ids are the allowed ids minus both failure sets, worked out as in the
                // delete path.
                IdCollection retiredAssetIds = new IdCollection(assetsAllowedToModify);
                foreach (int failedId in failedToLockIds)
                {
                    retiredAssetIds.Remove(failedId);
                }
                foreach (int failedId in failedToLockSoftwareTitleAssetIds)
                {
                    retiredAssetIds.Remove(failedId);
                }

                session.SaveChanges();
                session.CommitTransaction();

                RequestAssetMonitorCycle(session.Credentials);

                failedToLockIds.AddRange(failedToLockAssetIds);

                return new RetireAssetsResult(retiredAssetIds, failedToLockIds, failedToLockSoftwareTitleAssetIds, assetsNotAllowedToModify, itemTransferCount);
            }
            catch (Exception)
            {
                if (session.CurrentTransaction != null)
                {
                    session.RollbackTransaction();
                }
                throw;
            }
        }

        private static void RequestAssetMonitorCycle(SecurityCredentials credentials)
        {
            try
            {
                using (var serviceManagement = ServiceManagementFactory.GetInstance(credentials))
                {
                    var requestStatus = serviceManagement.BeginMonitoringCycle(ServicesNames.AssetMonitor);
                    // A request that does not start is only logged as a warning.
                    if (requestStatus != MonitorCycleBeginStatus.Success)
                    {
                        Log.WarnForce("AssetMonitor cycle was requested but failed to start. Reason: {0}", requestStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed so that an operation already committed is not reported
                // as failed.
                Log.WarnForce((LoggingCategory)null, ex, "AssetMonitor cycle request failed!");
            }
        }

        public void CheckDeleteRights(DBSession dbSession, IdCollection assetIds, out IdCollection assetsAllowedToDelete, out IdCollection assetsNotAllowedToDelete)
        {
            // The ids in both outputs come from the permission records, split by CanBeDeleted.
            AssetPermissionCollection assetPermissions = GetAssetPermissions(dbSession, assetIds);

            assetsAllowedToDelete = new IdCollection();
            assetsNotAllowedToDelete = new IdCollection();
            foreach (AssetPermission perm in assetPermissions)
            {
                if (perm.CanBeDeleted)
                {
                    assetsAllowedToDelete.Add(perm.Id);
                }
                else
                {
                    assetsNotAllowedToDelete.Add(perm.Id);
                }
            }
        }

        public void CheckModifyRights(DBSession dbSession, IdCollection assetIds, out IdCollection assetsAllowedToModify, out IdCollection assetsNotAllowedToModify)
        {
            // The ids are split by CanBeModified in the same way as in CheckDeleteRights.
            AssetPermissionCollection assetPermissions = GetAssetPermissions(dbSession, assetIds);

            assetsAllowedToModify = new IdCollection();
            assetsNotAllowedToModify = new IdCollection();
            foreach (AssetPermission perm in assetPermissions)
            {
                if (perm.CanBeModified)
                {
                    assetsAllowedToModify.Add(perm.Id);
                }
                else
                {
                    assetsNotAllowedToModify.Add(perm.Id);
                }
            }

        }

        public override void DeleteAssetsInBatch(DBSession session, IdCollection assetIds, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            IdCollection failedIds = new IdCollection();
            IdCollection idsToDelete = new IdCollection();
            IdCollection lockedSoftwareTitles = new IdCollection();
            // The out collections are assigned up front, so they hold empty collections if a
            // failure happens before they are filled.
            failedToLockSoftwareTitleAssetIds = new IdCollection();
            IdCollection lockedSoftwareTitleOut = new IdCollection();
            // given any asset ids, the asset ids are successfully locked,
            // but the software title, the asset belongs to any of them, (after move to unassigned) gets failed to lock.
            failedToLockIds = new IdCollection();
            Exception criticalException = null;

            // 1) Get software titles that the asset ids are associated with.
            // 2) Lock those software titles.
            // 3) Find asset ids 1) minus 2)
            // 4) find asset ids, that all software titles that the asset belongs to are locked.
            // 5) lock those asset in AssetDAO
            // 6) delete those 5
            // 7) and, unlock all of them.
            try
            {
                using (var softwareLicensing = SoftwareLicensingFactory.GetInstance(session.Credentials))
                {
                    // 1) Get software titles that the asset ids are associated with.
                    lockedSoftwareTitleOut = softwareLicensing.GetSoftwareTitleIdsAssociatedWithAssets(session, assetIds);
                    // 2) Lock those software titles.
                    IdCollection softwareTitleNotLockedYet = new IdCollection();
                    // Titles that could not be locked are collected in softwareTitleNotLockedYet.
                    softwareLicensing.BatchLockSoftwareTitles(session, lockedSoftwareTitleOut, ref softwareTitleNotLockedYet);
                    // 3) Find asset ids 1) minus 2) and remove them.
                    if (softwareTitleNotLockedYet.Count > 0)
                    {
                        // Every asset linked to an unlockable title is removed from the caller's
                        // assetIds and reported as a software title lock failure.
                        IdCollection consequentAssetIdCollection = softwareLicensing.GetAssetIdsAssociatedWithSoftwareTitles(session, softwareTitleNotLockedYet);
                        foreach (int id in consequentAssetIdCollection)
                        {
                            assetIds.Remove(id);
                        }
                        failedToLockSoftwareTitleAssetIds = consequentAssetIdCollection;

                        // remove these titles from the lockedSoftwareTitles
                        foreach (int id in softwareTitleNotLockedYet)
                        {
                            // Unlocked titles are dropped here, so the finally block releases only
                            // the titles this call actually locked.
                            lockedSoftwareTitleOut.Remove(id);
                        }                        
                    }

                    // Set after the title work ends; it stays empty if an error occurs inside the
                    // using block.
                    lockedSoftwareTitles = lockedSoftwareTitleOut;
                }

                // 4) find asset ids, that all software titles that the asset belongs to are locked.
                AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
                failedToLockIds = failedIds;
                // When every asset locks, all of them are queued for deletion.
                if (failedIds.Count == 0)
                {
                    idsToDelete.AddRange(assetIds);
                }
                else
                {
                    // With acquireLockFirst, a single failure cancels the whole batch: the assets
                    // that did lock are released and nothing is deleted, while titles are still
                    // released in finally.
                    if (acquireLockFirst)
                    {
                        IdCollection failedToUnlock = new IdCollection();
                        AssetDAO.Instance().BatchUnlock(session, new IdCollection(assetIds.Where(id => !failedIds.Contains(id))), ref failedToUnlock);
                        if (failedToUnlock.Count > 0)
                        {
                            throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, string.Format("Assets ids: {0}", failedToUnlock));
                        }
                        return;
                    }
                    // Without acquireLockFirst, the assets that locked are deleted and the others
                    // are reported through failedToLockIds.
                    idsToDelete.AddRange(from id in assetIds where !failedIds.Contains(id) select id);
                }

                // Even with nothing to delete, the finally block still releases the locked titles.
                if (idsToDelete.Count == 0) return;

                // The assets are deleted through the overload that also takes the locked title
                // ids.
                DeleteAssetsInBatch(session, idsToDelete, lockedSoftwareTitleOut);
            }
            catch (Exception ex)
            {
                criticalException = ex;
                IdCollection failedToUnlock = new IdCollection();
                // The assets queued for deletion are unlocked and the error is rethrown. A failure
                // to unlock is raised as MultipleEntityUnlockError with the original error chained.
                AssetDAO.Instance().BatchUnlock(session, idsToDelete, ref failedToUnlock);
                if (failedToUnlock.Count > 0)
                {
                    criticalException = new InventoryException(ex, DataAccessErrorCode.MultipleEntityUnlockError, string.Format("Assets ids: {0}", failedToUnlock));
                    throw criticalException;
                }
                throw;
            }
            finally
            {
                // Titles are released on every path. A failure here replaces any exception in
                // flight, so the earlier error's stack trace is put into the new message.
                if (lockedSoftwareTitles.Count > 0)
                {
                    IdCollection failedToUnlock = new IdCollection();
                    try
                    {
                        using (var sw = SoftwareLicensingFactory.GetInstance(session.Credentials))
                        {
                            sw.BatchUnLockSoftwareTitles(session, lockedSoftwareTitles, ref failedToUnlock);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (criticalException != null)
                        {
                            throw new InventoryException(ex, DataAccessErrorCode.MultipleEntityUnlockError,
                                string.Format("Software Titles ids: {0} - Initial operation error trace: {1}", failedToUnlock, criticalException.StackTrace));
                        }
                        throw new InventoryException(ex, DataAccessErrorCode.MultipleEntityUnlockError, string.Format("Software Titles ids: {0}", failedToUnlock));
                    }
                }
            }
        }
    }
}
