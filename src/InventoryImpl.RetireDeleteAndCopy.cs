/*
 * Retires, deletes and copies inventory assets and manages item soft-delete flags. The public
 * batch retire first locks the software titles linked to the assets, drops assets tied to titles
 * it could not lock, then locks the assets and hands the locked ids to the private retire step,
 * which runs its SQL statements in a fixed order in one data access scope. Asset locks are
 * released in the catch path, and title locks are released in the finally block. Copying needs a
 * locked asset: the id overload locks, delegates to the asset overload and unlocks, while
 * CleanUpDeletedAssets purges rows left behind by removed assets table by table.
 */
namespace BrariVan.Business.Inventory.InventoryImpl
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;

    using BrariVan.Business.Administration;
    using BrariVan.Business.SoftwareLicensing;

    using BrariVan.Core.BOM;
    using BrariVan.Core.BOM.Common;
    using BrariVan.Core.BOM.Configuration;
    using BrariVan.Core.BOM.Inventory;
    using BrariVan.Core.BOM.SoftwareLicensing;
    using BrariVan.Core.Configuration;
    using BrariVan.Core.DAO;
    using BrariVan.Core.DAO.Common;
    using BrariVan.Core.DAO.Inventory;
    using BrariVan.Core.DataAccess;
    using BrariVan.Core.Localization;
    using BrariVan.Core.Security;
    using BrariVan.Core.ServiceManagement;
    using BrariVan.Core.Search;

    using BrariVan.Framework.Component;
    using BrariVan.Framework.ErrorHandling;

    using BrariVan.Utility.Common;
    using BrariVan.Utility.Common.Logging;
    using BrariVan.Utility.Encryption;

    internal sealed partial class InventoryImpl : Inventory, IServiceImpl
    {
        #region Method implementations

        /// <summary>
        /// Example: assets {1,2,3}. If BatchLock fails only on 2 and acquireLockFirst is true, 1
        /// and 3 are unlocked again and nothing is retired. If acquireLockFirst is false, 1 and 3
        /// are retired. In both cases failedToLockIds is {2}. Assets dropped because of software
        /// title locks are reported in failedToLockSoftwareTitleAssetIds, not in failedToLockIds.
        /// </summary>
        public override void RetireAssetsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            // These collections are created before the try so that the catch and finally blocks
            // can read them wherever a failure happens.
            var failedIds = new IdCollection();
            var idsSuccessfulLocked = new IdCollection();
            var lockedSoftwareTitleIds = new IdCollection();
            failedToLockSoftwareTitleAssetIds = new IdCollection();
            var softwareTitleIds = new IdCollection();
            failedToLockIds = new IdCollection();
            // Kept so that a failure while unlocking titles in the finally block can add the stack
            // trace of the first error to its message.
            Exception originalException = null;

            try
            {
                using (var softwareLicensingService = SoftwareLicensingFactory.GetInstance(session.Credentials))
                {
                    softwareTitleIds = softwareLicensingService.GetSoftwareTitleIdsAssociatedWithAssets(session, assetIds);

                    var failedToLockSoftwareTitleIds = new IdCollection();

                    // failedToLockSoftwareTitleIds is filled with the titles that this call could
                    // not lock; the rest are held locked until the finally block.
                    softwareLicensingService.BatchLockSoftwareTitles(session, softwareTitleIds, ref failedToLockSoftwareTitleIds);

                    //leave out any assets that are associated with SW Titles that could not be locked
                    if (failedToLockSoftwareTitleIds.Count > 0)
                    {
                        // Example: titles {10,11} and 11 fails to lock. The assets linked to 11,
                        // say {2,5}, are removed from the caller's assetIds, which is changed in
                        // place. The reported set is the whole query result, so it can include ids
                        // such as 5 that were never passed in.
                        var impactedAssetIds = softwareLicensingService.GetAssetIdsAssociatedWithSoftwareTitles(session, failedToLockSoftwareTitleIds);

                        foreach (int impactedAssetId in impactedAssetIds)
                        {
                            assetIds.Remove(impactedAssetId);
                        }

                        // This replaces the empty collection set at the top, so the out value
                        // holds exactly the assets linked to titles that could not be locked.
                        failedToLockSoftwareTitleAssetIds = impactedAssetIds;

                        foreach (int softwareTitleId in failedToLockSoftwareTitleIds)
                        {
                            // Failed titles are removed here so that only titles this call
                            // actually locked are unlocked later and passed on to the retire SQL.
                            softwareTitleIds.Remove(softwareTitleId);
                        }
                    }

                    // Same collection instance as softwareTitleIds, so both show the removals
                    // above.
                    lockedSoftwareTitleIds = softwareTitleIds;
                }

                //Lock the assets
                AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
                // Exposed at once, so the caller sees the asset lock failures even on the early
                // return paths below.
                failedToLockIds = failedIds;

                if (failedIds.Count == 0)
                {
                    idsSuccessfulLocked.AddRange(assetIds);
                }
                else if (acquireLockFirst)
                {
                    // Any exception thrown inside the try, including the one below, reaches the
                    // catch. That catch only unlocks idsSuccessfulLocked, which is still empty on
                    // this path.
                    var failedToUnLockIds = new IdCollection();

                    //nobody's work should be affected if the lock fails (the ids this call did lock are unlocked with this clase)
                    AssetDAO.Instance().BatchUnlock(session, new IdCollection(assetIds.Where(id => !failedIds.Contains(id))), ref failedToUnLockIds);

                    if (failedToUnLockIds.Count > 0)
                    {
                        throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, $"Assets ids: {failedToUnLockIds}");
                    }
                    // All-or-nothing mode: this returns without retiring anything. The finally
                    // block still releases the title locks.
                    return;
                }
                else
                {
                    // Partial mode: assets that locked are retired even though some others failed.
                    idsSuccessfulLocked.AddRange(assetIds.Where(id => !failedIds.Contains(id)));
                }

                if (idsSuccessfulLocked.Count == 0)
                {
                    return; //nothing more to do, we are done
                }

                // Passes the reduced title set, which the private overload uses when it builds the
                // title count update.
                RetireAssetsInBatch(session, idsSuccessfulLocked, retireDateTime, softwareTitleIds);
            }
            catch (Exception exception)
            {
                // Recorded before the unlock attempt so the finally block can refer to the first
                // failure.
                originalException = exception;

                //an exception occurring at this point will likely leave our on-os in a non-recoverable state. so we will blindly try to unlock
                var failedToUnlockIds = new IdCollection();
                // Once unlocking succeeds, the original exception is rethrown.
                AssetDAO.Instance().BatchUnlock(session, idsSuccessfulLocked, ref failedToUnlockIds);

                // If unlocking also fails, the original exception is wrapped as the inner
                // exception and the message lists the ids still locked. Otherwise the original is
                // rethrown unchanged.
                if (failedToUnlockIds.Count > 0)
                {
                    //the unlock failed, so we throw with the ids that are still locked
                    originalException = new InventoryException(exception, DataAccessErrorCode.MultipleEntityUnlockError, $"Assets ids: {failedToUnlockIds}");
                    throw originalException;
                }
                throw;
            }
            finally
            {
                // Lastly unlock all software titles involved
                if (lockedSoftwareTitleIds.Count > 0)
                {
                    // Filled by the unlock call; it is only used in the exception messages below.
                    var failedToUnlockSoftwareTitleIds = new IdCollection();

                    try
                    {
                        using (var softwareLicensingService = SoftwareLicensingFactory.GetInstance(session.Credentials))
                        {
                            softwareLicensingService.BatchUnLockSoftwareTitles(session, lockedSoftwareTitleIds, ref failedToUnlockSoftwareTitleIds);
                        }
                    }
                    catch (Exception exception)
                    {
                        // An exception thrown from a finally block replaces any exception already
                        // propagating, so the earlier error survives only as the stack trace text
                        // in this message.
                        if (originalException != null)
                        {
                            throw new InventoryException(exception, DataAccessErrorCode.MultipleEntityUnlockError, $"Software Titles ids: {failedToUnlockSoftwareTitleIds} - Initial operation error trace: {originalException.StackTrace}");
                        }
                        throw new InventoryException(exception, DataAccessErrorCode.MultipleEntityUnlockError, $"Software Titles ids: {failedToUnlockSoftwareTitleIds}");
                    }
                }
            }
        }

        /// <summary>
        /// Statements run in this order: remove title–asset links, update title counts, delete some
        /// associated scanned devices, reset the others to new devices, mark the assets retired,
        /// remove audit licenses. The row count check sits between the last two steps, so a
        /// mismatch throws before audit licenses are touched.
        /// </summary>
        private void RetireAssetsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, IdCollection softwareTitleIds)
        {
            ValueUtility.AssertNotNullObject(nameof(session), session);
            ValueUtility.AssertNotNullObject(nameof(assetIds), assetIds);

            // Permission is checked against the client credentials from the context, not
            // session.Credentials. An empty id list returns only after this check passes.
            UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.DeleteAsset);

            if (assetIds.Count == 0)
            {
                return;
            }


            using (var dataAccess = DataAccessFactory.GetInstance())
            {
                var deleteSoftwareTitleAssetAssociationsSQL = string.Format(CultureInfo.InvariantCulture, DeleteSoftwareTitleAssetAssociationsSQL, assetIds);

                // Both SQL strings are formatted before any statement runs. Adding 0 to a copy of
                // the title ids means the list formatted into the statement always has at least
                // one entry, even when no titles are linked, and the caller's collection is left
                // untouched.
                var updateSoftwareTitleCountsSQL = string.Format(CultureInfo.InvariantCulture, UpdateSoftwareTitleCountsSQL, assetIds, new IdCollection(softwareTitleIds) { 0 });

                var countOfSwAssetAssociationsRemoved = dataAccess.BatchUpdate(session, deleteSoftwareTitleAssetAssociationsSQL, typeof(AssociatedAsset));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfSwAssetAssociationsRemoved} software title associations deleted as part of Asset Retire batch.");
                }

                // Runs after the association delete in the same session and data access scope.
                var countOfSwTitlesUpdated = dataAccess.BatchUpdate(session, updateSoftwareTitleCountsSQL, typeof(SoftwareTitle));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfSwTitlesUpdated} software title counts where updated to reflect the retired assets.");
                }

                var deleteAssociatedScannedDevicesSQL = string.Format(CultureInfo.InvariantCulture, DeleteAssociatedScannedDevicesInAssetDeletionBatchSQL, assetIds);

                var countOfDeletedAssociatedDevices = dataAccess.BatchUpdate(session, deleteAssociatedScannedDevicesSQL, typeof(ScannedDevice));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfDeletedAssociatedDevices} associated ScannedDevice(s) deleted as part of Asset Retire batch.");
                }

                var changeAssociatedScannedDevicesToNewDevicesSQL = string.Format(CultureInfo.InvariantCulture, ChangeAssociatedScannedDevicesToNewDevicesInAssetDeletionBatchSQL, assetIds);

                var countOfConvertedAssociatedDevices =
                    dataAccess.BatchUpdate(session, changeAssociatedScannedDevicesToNewDevicesSQL, typeof(ScannedDevice));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfConvertedAssociatedDevices} associated ScannedDevice(s) reset to New devices as part of Asset Retire batch.");
                }

                // Unlike the other statements, this one is built with DatabaseDialectHelper. It
                // gets the constant 1, the retire time, the ids and the session user's full name.
                var retireAssetsInBatchSQL = DatabaseDialectHelper.BuildSqlString(RetireAssetsInBatchSQL, 1, retireDateTime, assetIds, session.Credentials.FullName);

                var countOfRetiredAssets = dataAccess.BatchUpdate(session, retireAssetsInBatchSQL, typeof(Asset));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfRetiredAssets} asset(s) retired as part of Retire Asset(s) batch.");
                }

                // Example: 3 ids but only 2 rows updated throws AssetRetireException with "3" and
                // "2". The statements already run are not undone in this method.
                if (countOfRetiredAssets != assetIds.Count)
                {
                    throw new AssetRetireException(InventoryErrorCode.UnexpectedBatchAssetRetireRowCount, assetIds.Count.ToString(), countOfRetiredAssets.ToString());
                }

                var removeAuditLicensesInBatchSQL = string.Format(CultureInfo.InvariantCulture, RemoveAuditLicensesInBatchSQL, assetIds);

                var countRemoveAuditLicensesInBatchSQL =
                    dataAccess.BatchUpdate(session, removeAuditLicensesInBatchSQL, typeof(Asset));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countRemoveAuditLicensesInBatchSQL} audit licenses removed as part of Retire Asset(s) batch.");
                }
            }
        }

        /// <summary>
        /// Runs the work order clean-up first, then one DeleteFromTable pass per dependent table,
        /// ending with ItemTable. The attachment pass is narrowed by the AttachmentOwnerTypeId = 4
        /// condition. Audit history uses deleteAuditsBatchSize; every other table uses
        /// deleteBatchSize.
        /// </summary>
        public override void CleanUpDeletedAssets(DBSession session, int deleteBatchSize, int deleteAuditsBatchSize)
        {
            ValueUtility.AssertNotNullObject(nameof(session), session);

            DeleteWorkOrderAssociationsForDeletedAssets(session);

            DeleteFromTable(session, "WORKSTATION_SOFTWARE", "WSSOFTWARE_ID", "WS_NUM", null, deleteBatchSize);

            DeleteFromTable(session, "IN_WorkstationInstalledProgram", "ID", "WorkstationId", null, deleteBatchSize);

            DeleteFromTable(session, "ATTACHMENT", "AttachmentId", "AttachmentOwnerId", "AttachmentOwnerTypeId = 4", deleteBatchSize);

            DeleteFromTable(session, "WORKSTATION_STICKY_COMPONENTS", "WORKSTATIONCOMPONENTID", "WS_NUM", null, deleteBatchSize);

            DeleteFromTable(session, "WORKSTATION_AUDIT_HISTORY", "WorkstationAuditId", "WS_NUM", null, deleteAuditsBatchSize);

            DeleteFromTable(session, ItemTable, "ITEM_ID", "WS_NUM", null, deleteBatchSize);
        }

        private static void DeleteWorkOrderAssociationsForDeletedAssets(DBSession session)
        {
            using (var dataAccess = DataAccessFactory.GetInstance())
            {
                // The subquery finds tasks whose WS_NUM is set and nonzero but has no matching
                // WORKSTAT row. The update then clears WS_NUM on every TASKS row that shares one
                // of those WOIDs.
                var sql = @"UPDATE TASKS
                    SET WS_NUM = NULL
                    WHERE WOID IN
                        (SELECT t.WOID FROM TASKS t
                         LEFT JOIN WORKSTAT WS ON WS.WS_NUM = t.WS_NUM
                         WHERE 
                             WS.WS_NUM IS NULL
                             AND t.WS_NUM IS NOT NULL
                             AND t.WS_NUM <> 0)";

                // A null type is passed because this statement is not tied to any entity class.
                var count = dataAccess.BatchUpdate(session, sql, (Type)null);

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug("{0} Work Order associations removed.", count);
                }
            }
        }

        /// <summary>
        /// Follows the same statement order as the retire batch, but deletes the asset rows instead
        /// of marking them retired. It then removes audit baselines and file attachments for the
        /// deleted ids.
        /// </summary>
        private void DeleteAssetsInBatch(DBSession session, IdCollection assetIds, IdCollection softwareTitleIds)
        {
            ValueUtility.AssertNotNullObject(nameof(session), session);
            ValueUtility.AssertNotNullObject(nameof(assetIds), assetIds);

            UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.DeleteAsset);

            if (assetIds.Count == 0)
            {
                return;
            }

            using (var dataAccess = DataAccessFactory.GetInstance())
            {
                var deleteSoftwareTitleAssetAssociationsSQL = string.Format(CultureInfo.InvariantCulture, DeleteSoftwareTitleAssetAssociationsSQL, assetIds);

                var updateSoftwareTitleCountsSQL = string.Format(CultureInfo.InvariantCulture, UpdateSoftwareTitleCountsSQL, assetIds, new IdCollection(softwareTitleIds) { 0 });

                var sql = string.Format(CultureInfo.InvariantCulture, GetAssetsToDeleteBaseLinesSQL, assetIds);

                // The baseline names are read before any rows are deleted, while the asset rows
                // they come from still exist.
                var baseLines = dataAccess.ExecuteSQLQueryAsCollection(session, sql);

                var countOfSwAssetAssociationsRemoved = dataAccess.BatchUpdate(session, deleteSoftwareTitleAssetAssociationsSQL, typeof(AssociatedAsset));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfSwAssetAssociationsRemoved} software title associations deleted as part of Asset deletion batch.");
                }

                var countOfSwTitlesUpdated = dataAccess.BatchUpdate(session, updateSoftwareTitleCountsSQL, typeof(SoftwareTitle));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfSwTitlesUpdated}software title counts where updated to reflect the deleted assets.");
                }

                var deleteAssociatedScannedDevicesSQL = string.Format(CultureInfo.InvariantCulture, DeleteAssociatedScannedDevicesInAssetDeletionBatchSQL, assetIds);

                var countOfDeletedAssociatedDevices = dataAccess.BatchUpdate(session, deleteAssociatedScannedDevicesSQL, typeof(ScannedDevice));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfDeletedAssociatedDevices} associated ScannedDevice(s) deleted as part of Asset deletion batch.");
                }

                var changeAssociatedScannedDevicesToNewDevicesSQL = string.Format(CultureInfo.InvariantCulture, ChangeAssociatedScannedDevicesToNewDevicesInAssetDeletionBatchSQL, assetIds);

                var countOfConvertedAssociatedDevices =
                        dataAccess.BatchUpdate(session, changeAssociatedScannedDevicesToNewDevicesSQL, typeof(ScannedDevice));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfConvertedAssociatedDevices} associated ScannedDevice(s) reset to New devices as part of Asset deletion batch.");
                }

                var deleteAssetsInBatchSQL = string.Format(CultureInfo.InvariantCulture, DeleteAssetsInBatchSQL, assetIds);

                var countOfDeletedAssets = dataAccess.BatchUpdate(session, deleteAssetsInBatchSQL, typeof(Asset));

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug($"{countOfDeletedAssets} Asset(s) deleted as part of Asset deletion batch.");
                }

                // A mismatch throws before the baselines and file attachments are removed, so
                // those are only cleaned up after a full delete.
                if (countOfDeletedAssets != assetIds.Count)
                {
                    throw new AssetDeleteException(InventoryErrorCode.UnexpectedBatchAssetDeleteRowCount, assetIds.Count.ToString(), countOfDeletedAssets.ToString());
                }

                // Each returned value is turned into a file name by adding ".xml". Example: a
                // baseline value of 42 becomes "42.xml".
                var baseLinesToDelete = baseLines.Cast<object>().Select(baseLine => $"{baseLine}.xml").ToList();

                // Delete the baseline from the audit service
                if (baseLinesToDelete.Count > 0)
                {
                    var svcMgr = ServiceManagementFactory.GetInstance(session.Credentials);
                    try
                    {
                        var progress = svcMgr.RequestDeleteAuditBaseLines(baseLinesToDelete);
                        // A failure reported by the audit service is only logged. The asset delete
                        // still counts as successful and goes on to attachments.
                        if (progress.Exception != null)
                        {
                            Log.Error(new AssetDeleteException(progress.Exception), "Could not delete Audit base lines.");
                        }
                    }
                    finally
                    {
                        svcMgr?.Dispose();
                    }
                }

                // DeleteFileAttachments takes an AssetIdCollection, so the ids are copied into
                // one.
                var collection = new AssetIdCollection();
                collection.AddRange(assetIds);
                DeleteFileAttachments(collection);
            }
        }

        /// <summary>
        /// Deletes depth-first: each child type, and its own children, are deleted before the
        /// parent. The child list is then cleared so that the parent delete does not see the
        /// removed children. Because every recursion level has its own catch, a failure deep in the
        /// tree is logged and wrapped once per level on its way out.
        /// </summary>
        public override void DeleteAssetType(DBSession dbSession, AssetType assetType)
        {
            ValueUtility.AssertNotNullObject(DBSessionParamName, dbSession);
            ValueUtility.AssertNotNullObject(AssetTypeParamName, assetType);
            UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), AdministrationSecurableOperations.AdministratorSecurity);
            try
            {
                foreach (AssetType subAssetType in assetType.AssetTypes)
                {
                    DeleteAssetType(dbSession, subAssetType);
                }

                assetType.AssetTypes.Clear();

                AssetTypeDAO.Instance().Delete(dbSession, assetType);

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new AdministrationException(ex, InventoryErrorCode.DeleteAssetType);
            }
        }

        /// <summary>
        /// Example: if the asset is already held by another user, WasLocked is false and the error
        /// carries LockedBy. Nothing is copied and no unlock is attempted.
        /// </summary>
        public override IdCollection CopyAsset(DBSession session, int assetId, int numberOfCopies, bool copyItems)
        {
            var asset = AssetDAO.Instance().Retrieve(session, assetId, true);

            if (!asset.WasLocked)
            {
                throw new InventoryException(DataAccessErrorCode.EntityLockError, nameof(Asset), asset.Id, asset.LockedBy);
            }

            IdCollection result;
            try
            {
                result = CopyAsset(session, asset, numberOfCopies, copyItems);
            }
            catch
            {
                // An exception thrown while copying unlocks the asset before it goes on.
                AssetDAO.Instance().Unlock(session, asset);
                // The result of the Unlock call in this path is ignored, so the original copy
                // exception is what propagates.
                throw;
            }

            // The unlock runs only after every copy has been persisted. If it fails, the copies
            // remain and this throws EntityUnlockError instead of returning their ids.
            if (!AssetDAO.Instance().Unlock(session, asset))
            {
                throw new InventoryException(DataAccessErrorCode.EntityUnlockError, nameof(Asset), asset.Id);
            }
            return result;
        }

        /// <summary>
        /// Each iteration deep-clones the locked asset, keeps at most its first audit, strips
        /// scanned devices, the lock owner and possibly items, and persists the clone. Attachments
        /// are copied once per attachment to all new ids after the loop. The add permission is
        /// checked against session.Credentials.
        /// </summary>
        public override IdCollection CopyAsset(DBSession session, Asset lockedAsset, int numberOfCopies, bool copyItems)
        {
            ValueUtility.AssertNotNullObject(nameof(session), session);
            ValueUtility.AssertNotNullObject(nameof(lockedAsset), lockedAsset);
            ValueUtility.AssertValueIsInRange(numberOfCopies, AssetCopyRangeMin, AssetCopyRangeMax);

            UserSecurity.AssertSecurableOperation(session.Credentials, InventorySecurableOperations.AddAsset);

            if (!CanAssetBeCopied(session, lockedAsset))
                throw new InvalidAssetException(InventoryErrorCode.AssetCannotBeCopied);

            var copies = new IdCollection();
            for (var i = 1; i <= numberOfCopies; i++)
            {
                // Scanned devices are cleared from every clone, so copies never carry the source's
                // devices.
                var newAsset = (Asset)lockedAsset.Clone(true, true);
                newAsset.ScannedDevices.Clear();

                if (lockedAsset.Audits.Count > 0)
                {
                    var newAudit = newAsset.Audits[0];
                    // Setting License to 0 also means a copy passes CanAssetBeCopied, even when
                    // the source itself would not.
                    newAudit.License = 0; //disable audit license

                    // Property values are read through GetPropertyValues for the source's first
                    // audit and cloned, not taken from the cloned audit. Each value and its sticky
                    // properties are then pointed at the new asset.
                    var pvs = GetPropertyValues(session, lockedAsset.Audits[0]);
                    newAudit.PropertyValues = pvs.Clone(true, true);
                    
                    foreach (var pv in newAudit.PropertyValues)
                    {
                        pv.Asset = newAsset;
                        foreach (var stickyProperty in pv.StickyProperties)
                        {
                            stickyProperty.Asset = newAsset;
                        }
                    }

                    // Only the first audit is added back, so a source with several audits yields
                    // copies with exactly one.
                    newAsset.Audits.Clear();
                    newAsset.Audits.Add(newAudit);
                }

                newAsset.LockedBy = null;

                if (!copyItems)
                {
                    newAsset.Items.Clear();
                }
                else
                {
                    foreach (var item in newAsset.Items)
                    {
                        // When items are kept, their serial numbers are cleared so no two assets
                        // share them.
                        item.SerialNumber = null;
                    }
                }

                PersistAsset(session, newAsset);

                //Remove IP/MAC/or Address Property
                if (newAsset.Audits.Count > 0)
                {
                    // These edits happen after PersistAsset has returned. Only values whose
                    // definition description matches one of the three address property names are
                    // cleared, but every value is pointed at newAsset again.
                    foreach (var pv in newAsset.Audits[0].PropertyValues)
                    {
                        if (pv.AssetPropertyDefinition.Description.Equals(IPAddressPropertyName)
                            || pv.AssetPropertyDefinition.Description.Equals(MACAddressPropertyName)
                            || pv.AssetPropertyDefinition.Description.Equals(EitherAddressPropertyName))
                        {
                            pv.Value = null;
                            pv.StickyProperties.Clear();
                        }
                        pv.Asset = newAsset;
                    }
                }

                copies.Add(newAsset.Id);
                // The identifier is set from the new Id, which exists only after PersistAsset,
                // using the current culture.
                newAsset.Identifier = newAsset.Id.ToString(CultureInfo.CurrentCulture);
            }

            foreach (var fileAttachment in lockedAsset.FileAttachments)
            {
                CopyAttachment(lockedAsset, fileAttachment.Name, copies);
            }

            // Copy all datastore attachments
            foreach (var dsAttachment in lockedAsset.Attachments)
            {
                CopyAttachment(lockedAsset, dsAttachment.Name, copies);
            }

            return copies;
        }

        /// <summary>
        /// Returns false as soon as any audit has License equal to 1. Example: audits with licenses
        /// {0,1} give false. An asset with no audits gives true.
        /// </summary>
        public override bool CanAssetBeCopied(DBSession session, Asset asset)
        {
            var canBeCopied = true;

            ValueUtility.AssertNotNullObject(nameof(session), session);
            ValueUtility.AssertNotNullObject(nameof(asset), asset);

            foreach (var audit in asset.Audits)
            {
                if (audit.License == 1)
                {
                    canBeCopied = false;
                    break;
                }
            }

            return canBeCopied;
        }

        /// <summary>
        /// Passes straight to the DAO. The ids it could not lock come back in failedToLockIds, and
        /// no unlocking is done here.
        /// </summary>
        public override void LockAssets(DBSession session, IdCollection assetIds, out IdCollection failedToLockIds)
        {
            AssetDAO.Instance().BatchLock(session, assetIds, out failedToLockIds);
        }

        /// <summary>
        /// Only changes the in-memory Source flag to DeletedByUser. Nothing is written to the
        /// database here.
        /// </summary>
        public override void SoftDeleteItem(Item item)
        {
            ValueUtility.AssertNotNullObject("item", item);
            item.Source = ItemSource.DeletedByUser;
        }

        public override void SoftDeleteItems(ItemCollection items)
        {
            ValueUtility.AssertNotNullObject(nameof(items), items);

            // A null entry in the collection makes SoftDeleteItem's assertion throw partway
            // through, after earlier items have already been marked.
            foreach (var item in items)
            {
                SoftDeleteItem(item);
            }
        }

        /// <summary>
        /// Undoes SoftDeleteItem by resetting Source to Undefined, again only in memory.
        /// </summary>
        public override void RestoreDeletedItem(Item item)
        {
            ValueUtility.AssertNotNullObject(nameof(item), item);
            item.Source = ItemSource.Undefined;
        }

        /// <summary>
        /// For a property that is not a computer component, the raw value is returned. Otherwise
        /// this looks up the current key value's group and returns the manufacturer name. When that
        /// is null or empty it returns the model name instead, which may itself be empty.
        /// </summary>
        public override string GetProductNameForComponent(PropertyValue pv)
        {
            ValueUtility.AssertNotNullObject(nameof(pv), pv);
            var result = pv.Value;
            var asset = pv.Asset;
            var apDef = pv.AssetPropertyDefinition;
            if (IsComputerComponent(apDef))
            {
                var key = GetCurrentKeyPropertyValue(asset, apDef, pv.Value);
                var key_groupid = key.GroupId.Value;
                var pc = GetPropertyCategoryItemForGroupId(asset, apDef, key, key_groupid);
                var manufacturerName = GetValue(pc, Properties.Manufacturer);
                var modelName = GetValue(pc, Properties.ModelName);
                if (string.IsNullOrEmpty(manufacturerName))
                {
                    result = modelName;
                }
                else
                    result = manufacturerName;
            }
            return result;
        }

        #endregion
    }
}
