using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using BrariVan.Framework.ErrorHandling;
using BrariVan.Core.Localization;

using BrariVan.Framework.Component;

using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.Configuration;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Credential;

using BrariVan.Core.Search;

using BrariVan.Core.Security;
using BrariVan.Core.SystemLog;

using BrariVan.Utility.Encryption;
using BrariVan.Business.Administration;

using BrariVan.Business.SoftwareLicensing;

using BrariVan.Core.FileStorage;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    /// <summary>
    /// This class provides a mechanism to invoke the application logic of a system component inside a security context.
    /// </summary>
    /// <remarks>
    /// This class implements the interface that a component exposes to other components.
    /// Components invoke the methods of this interface to make <tt>remote service calls</tt> on this service interface.
    /// </remarks>
    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class InventorySecure : IInventorySecureDelegator, IDisposable
    {
        /// <summary>
        /// The logic object every call is forwarded to. It is set once by the constructor and
        /// cleared only by Dispose. After that, every forwarding method below throws
        /// NullReferenceException when it reaches impl.
        /// </summary>
        private InventoryImpl impl;

        /// <summary>
        /// The instance passed in is not checked for null. A null here only surfaces on the first
        /// forwarded call.
        /// </summary>
        internal InventorySecure(InventoryImpl impl)
        {
            this.impl = impl;
        }

        #region IInventorySecureDelegator Members

        /// <summary>
        /// Every method in this class follows the same pattern: set the caller's credentials on
        /// impl, forward the call, and clear the credentials in a finally block. Keep that shape
        /// when adding members, so a failing call never leaves one technician's credentials in
        /// place for the next call on the same impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset BuildAsset(SecurityCredentials credentials, DBSession session, AssetTypeInfo assetTypeInfo)
        {
            // The credentials are set inside the try. If SetClientCredentialsInContext itself
            // throws part way through, the finally still runs the removal, so the context is
            // cleared whatever state it reached.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                // The return value is computed before the finally runs. The credentials are
                // therefore still in context for the whole of BuildAsset and are removed before
                // the caller receives the asset.
                return this.impl.BuildAsset(session, assetTypeInfo);
            }
            finally
            {
                // This removal runs on success, on exception and on early return alike. It is the
                // only place the credentials set above are cleared for this call.
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This overload forwards useMetadataDefaultValues unchanged. The two-argument BuildAsset
        /// passes no such flag, so whatever impl does without it is what callers of that overload
        /// get.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset BuildAsset(SecurityCredentials credentials, DBSession session, BrariVan.Core.BOM.Inventory.AssetTypeInfo assetTypeInfo, bool useMetadataDefaultValues)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.BuildAsset(session, assetTypeInfo, useMetadataDefaultValues);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This forwards the asset as given. The count comes entirely from impl, and this wrapper
        /// adds no caching, so each call is a fresh request under the supplied credentials.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetAuditCount(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session, Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAuditCount(session, asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This is the licensed counterpart of GetAuditCount. Both take the same session and asset
        /// and differ only in the impl member they call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetLicensedAuditCount(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session, Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetLicensedAuditCount(session, asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A read-only check that is evaluated under the caller's credentials. Its answer can
        /// therefore differ between technicians for the same asset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool CanChangeSystemAssetType(SecurityCredentials credentials, DBSession session, Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CanChangeSystemAssetType(session, asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The parameter name says the asset is expected to be locked already. This wrapper does
        /// not lock it. Use LockAsset or GetAsset with obtainLock first.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistAsset(SecurityCredentials credentials, DBSession session, Asset lockedAsset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistAsset(session, lockedAsset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Both batch sizes go to impl untouched. Zero, negative or very large values are not
        /// checked here, so any limit on them lives in impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void CleanUpDeletedAssets(SecurityCredentials credentials, DBSession session, int deleteBatchSize, int deleteAuditsBatchSize)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.CleanUpDeletedAssets(session, deleteBatchSize, deleteAuditsBatchSize);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// currentCheckedVersion is an out value. If impl throws, the exception propagates and the
        /// caller never sees a value. On success, pass the returned version back as
        /// previousCheckedVersion on the next call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool CheckIfAssetsDeleted(SecurityCredentials credentials, DBSession dbSession, int previousCheckedVersion, out int currentCheckedVersion)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                // Because this is an out parameter, C# requires impl to assign it on every normal
                // return, so a successful call always yields a version.
                return this.impl.CheckIfAssetsDeleted(dbSession, previousCheckedVersion, out currentCheckedVersion);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// acquireLockFirst and both out collections pass straight through. On failure the out
        /// collections are never handed back, so callers must not rely on them after an exception.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteAssetsInBatch(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteAssetsInBatch(dbSession, assetIds, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns a result object rather than out collections, unlike DeleteAssetsInBatch.
        /// transferItemsToUnassignedEquipment is forwarded as given.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public DeleteAssetsResult DeleteAssetsAndHandleAllTrackedItemsInBatch(SecurityCredentials credentials, DBSession session, IdCollection assetIds, bool transferItemsToUnassignedEquipment)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.DeleteAssetsAndHandleAllTrackedItemsInBatch(session, assetIds, transferItemsToUnassignedEquipment);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// retireDateTime is forwarded as supplied. No time zone conversion or range check happens
        /// here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public RetireAssetsResult RetireAssetsAndHandleAllTrackedItemsInBatch(SecurityCredentials credentials, DBSession session, IdCollection assetIds, DateTime retireDateTime, bool transferItemsToUnassignedEquipment)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.RetireAssetsAndHandleAllTrackedItemsInBatch(session, assetIds, retireDateTime, transferItemsToUnassignedEquipment);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The new location and the lock flag are passed unchanged. Any ids that could not be
        /// locked come back through failedToLockIds only when impl returns normally.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ChangeAssetLocationInBatch(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, LocationInfo newLocationInfo, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ChangeAssetLocationInBatch(dbSession, assetIds, newLocationInfo, acquireLockFirst, out failedToLockIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This follows the TryGet pattern: the bool result tells the caller whether the out asset
        /// is meaningful. The out value is assigned by impl, not by this wrapper.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool TryGetPrimaryAsset(SecurityCredentials credentials, DBSession session, User user, out Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.TryGetPrimaryAsset(session, user, out asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The new scheduled-audit state applies to every id in assetIds. Ids that could not be
        /// locked are reported back through failedToLockIds.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ChangeAssetScheduledAuditEligibleInBatch(SecurityCredentials credentials, DBSession session, IdCollection assetIds, bool newScheduledAuditEligibleState, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ChangeAssetScheduledAuditEligibleInBatch(session, assetIds, newScheduledAuditEligibleState, acquireLockFirst, out failedToLockIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The user object is passed through as given. Locking behaviour follows acquireLockFirst
        /// exactly as in the other batch changes.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ChangeAssetUserInBatch(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, User user, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ChangeAssetUserInBatch(dbSession, assetIds, user, acquireLockFirst, out failedToLockIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This batch change takes no acquireLockFirst flag, unlike the location and user batch
        /// changes. Both out collections come from impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ChangeAssetTypeInBatch(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, AssetType newAssetType, out IdCollection failedToLockIds, out IdCollection assetTypesNotChangeable)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ChangeAssetTypeInBatch(dbSession, assetIds, newAssetType, out failedToLockIds, out assetTypesNotChangeable);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Both the old and the new asset type are supplied by the caller. This wrapper does not
        /// read the old type from the asset, so the caller must pass values that match.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ChangeAssetType(SecurityCredentials credentials, DBSession dbSession, Asset lockedAsset, AssetType oldAssetType, AssetType newAssetType)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ChangeAssetType(dbSession, lockedAsset, oldAssetType, newAssetType);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The asset and user are forwarded together. The credentials are in place for the full
        /// duration of HandleUserChanged.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void HandleUserChanged(SecurityCredentials credentials, DBSession dbSession, BrariVan.Core.BOM.Inventory.Asset asset, User user)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.HandleUserChanged(dbSession, asset, user);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the subset of assetIds that impl reports. The id collection is passed
        /// straight through and is not copied first.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IdCollection FindNotSystemTypeChangeableAssetsForAssetList(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindNotSystemTypeChangeableAssetsForAssetList(dbSession, assetIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The asset type is forwarded directly. Any checks on whether it is in use belong to impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteAssetType(SecurityCredentials credentials, DBSession dbSession, AssetType assetType)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteAssetType(dbSession, assetType);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This overload takes an id, while the next one takes an already-locked asset. Both
        /// forward numberOfCopies and copyItems unchanged, including zero or negative counts.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IdCollection CopyAsset(SecurityCredentials credentials, DBSession session, Int32 assetId, int numberOfCopies, bool copyItems)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CopyAsset(session, assetId, numberOfCopies, copyItems);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This overload expects the caller to hold the lock on the asset, as the parameter name
        /// says. It returns the ids produced by impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IdCollection CopyAsset(SecurityCredentials credentials, DBSession session, Asset lockedAsset, int numberOfCopies, bool copyItems)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CopyAsset(session, lockedAsset, numberOfCopies, copyItems);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A read-only check that runs under the caller's credentials. A true result here does not
        /// hold any lock for a later CopyAsset call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool CanAssetBeCopied(SecurityCredentials credentials, DBSession session, Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CanAssetBeCopied(session, asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Ids that could not be locked are returned through the out collection, and only when impl
        /// completes normally.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void LockAssets(SecurityCredentials credentials, DBSession session, IdCollection assetIds, out IdCollection failedToLockIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.LockAssets(session, assetIds, out failedToLockIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This takes no DBSession, unlike most members. Whatever session impl uses for it is not
        /// supplied by the caller.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void SoftDeleteItem(SecurityCredentials credentials, Item item)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.SoftDeleteItem(item);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This is the collection form of SoftDeleteItem and likewise takes no DBSession.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void SoftDeleteItems(SecurityCredentials credentials, ItemCollection items)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.SoftDeleteItems(items);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This reverses SoftDeleteItem and, like it, takes no session.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void RestoreDeletedItem(SecurityCredentials credentials, Item item)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.RestoreDeletedItem(item);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The only input is the property value. The returned name comes directly from impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public string GetProductNameForComponent(SecurityCredentials credentials, PropertyValue pv)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProductNameForComponent(pv);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A check that takes no session. Its result depends on the value string exactly as passed,
        /// with no trimming here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool CanHardwareBeTransferedToItem(SecurityCredentials credentials, Asset asset, AssetPropertyDefinition propertyDefinition, string value)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CanHardwareBeTransferedToItem(asset, propertyDefinition, value);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This moves hardware from the locked asset into an item. The two-asset overload below
        /// names an explicit destination asset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Item TransferHardwareToItem(SecurityCredentials credentials, DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.TransferHardwareToItem(session, lockedAsset, propertyDefinition, value);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Both the source and destination assets are expected to be locked, as their parameter
        /// names say. This wrapper locks neither.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Item TransferHardwareToItem(SecurityCredentials credentials, DBSession session, Asset lockedAsset, Asset lockedDestinationAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.TransferHardwareToItem(session, lockedAsset, lockedDestinationAsset, propertyDefinition, value);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// assetTypeOfNewAsset is forwarded unchanged and decides the type of the asset impl
        /// returns.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset PromoteHardwareToAsset(SecurityCredentials credentials, DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value, AssetType assetTypeOfNewAsset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.PromoteHardwareToAsset(session, lockedAsset, propertyDefinition, value, assetTypeOfNewAsset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This creates a new asset of the given type from an item and returns it as built by impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset PromoteItemToAsset(SecurityCredentials credentials, DBSession session, Item item, AssetType assetTypeOfNewAsset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.PromoteItemToAsset(session, item, assetTypeOfNewAsset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The target asset is expected to be locked by the caller. The item itself is passed as
        /// given.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void TransferItemToAsset(SecurityCredentials credentials, DBSession session, Item item, Asset lockedAsset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.TransferItemToAsset(session, item, lockedAsset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A single-item move that takes a session, unlike SoftDeleteItem.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void TransferItemToUnassigned(SecurityCredentials credentials, DBSession session, Item item)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.TransferItemToUnassigned(session, item);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This is the collection form of TransferItemToUnassigned. The batched variant follows.
        /// Both pass itemIds straight through.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void TransferItemsToUnassigned(SecurityCredentials credentials, DBSession dbSession, ItemIdCollection itemIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.TransferItemsToUnassigned(dbSession, itemIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The batched counterpart of TransferItemsToUnassigned. The choice between the two is made
        /// by the caller, not here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void TransferItemsToUnassignedInBatch(SecurityCredentials credentials, DBSession session, ItemIdCollection itemIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.TransferItemsToUnassignedInBatch(session, itemIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The whole scanned-device collection is handed to impl in one call under one set of
        /// credentials.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void TransferScannedDevicesToInventory(SecurityCredentials credentials, DBSession session, ScannedDeviceCollection scannedDevices)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.TransferScannedDevicesToInventory(session, scannedDevices);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This builds an item on the locked asset from the product and returns what impl creates.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Item CreateItemFromProduct(SecurityCredentials credentials, DBSession session, Asset lockedAsset, Product product)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CreateItemFromProduct(session, lockedAsset, product);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns a SearchHandler, not results. Pass it to GetInventorySearchResults to
        /// obtain the DataSet, using the same credentials so the results match the caller's rights.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SearchHandler SearchInventory(SecurityCredentials credentials, DBSession session, string searchTerms)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                // The search terms string is forwarded as typed. Empty or null handling belongs to
                // impl.
                return this.impl.SearchInventory(session, searchTerms);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This consumes a handler produced by SearchInventory and returns a DataSet, the standard
        /// ADO.NET in-memory result container.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public DataSet GetInventorySearchResults(SecurityCredentials credentials, DBSession session, SearchHandler searchHandler)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetInventorySearchResults(session, searchHandler);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This creates a product. The overloads of PersistProduct further down save an existing
        /// one, and only the overload here offers cascadeToAllItems.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void CreateProduct(SecurityCredentials credentials, DBSession session, Product product)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.CreateProduct(session, product);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// cascadeToAllItems is forwarded as given and controls whether impl pushes the change
        /// further, which can make this call much larger than a single save.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistProduct(SecurityCredentials credentials, DBSession session, Product product, bool cascadeToAllItems)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistProduct(session, product, cascadeToAllItems);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This copies product information onto the item. The item is not saved by this wrapper.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void CopyProductInformation(SecurityCredentials credentials, DBSession session, Product product, Item item)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.CopyProductInformation(session, product, item);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Attachment access takes no DBSession. The name is passed as given, so matching is
        /// decided by impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public byte[] GetFileAttachment(SecurityCredentials credentials, Asset asset, string attachmentName)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetFileAttachment(asset, attachmentName);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This removes one named attachment. The next two members remove all attachments for one
        /// asset or for a set of assets.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteFileAttachment(SecurityCredentials credentials, Asset asset, string attachmentName)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteFileAttachment(asset, attachmentName);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This removes every attachment on the single asset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteFileAttachments(SecurityCredentials credentials, Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteFileAttachments(asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This is the id-collection form of DeleteFileAttachments and works on many assets in one
        /// call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteFileAttachments(SecurityCredentials credentials, AssetIdCollection assetIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteFileAttachments(assetIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The byte array is passed by reference and not copied, so changing it during the call
        /// affects what impl sees.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void CreateFileAttachment(SecurityCredentials credentials, byte[] fileContent, Asset asset, string attachmentName)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.CreateFileAttachment(fileContent, asset, attachmentName);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the DateTime that impl reports for the new audit. The asset is expected to
        /// be locked already.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public DateTime CreateEmptyAudit(SecurityCredentials credentials, DBSession dbSession, Asset lockedAsset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CreateEmptyAudit(dbSession, lockedAsset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The technician id is forwarded as an int. It comes as a separate argument and is not
        /// taken from the credentials by this wrapper.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void MatchBarCodeAssets(SecurityCredentials credentials, int techncianId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.MatchBarCodeAssets(techncianId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This is paired with MatchBarCodeAssets and also receives the technician id directly.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ApplyBarCodeChanges(SecurityCredentials credentials, int technicianId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ApplyBarCodeChanges(technicianId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A licence check that takes only credentials, with no session or other input.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool BarCodeDeviceLicensesAreExceeded(SecurityCredentials credentials)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.BarCodeDeviceLicensesAreExceeded();
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the list of device ids built by impl. The wrapper adds no copy of it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IList<string> GetValidBarCodeDeviceIds(SecurityCredentials credentials)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetValidBarCodeDeviceIds();
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Both id and description go to impl. Which one takes precedence is not decided here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetPropertyDefinition GetPropertyDefinition(SecurityCredentials credentials, DBSession dbSession, int id, string description)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetPropertyDefinition(dbSession, id, description);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The asset type id is forwarded. The returned collection is the one impl builds.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetComponentDefinitionCollection GetComponentsBySystemAssetTypeId(SecurityCredentials credentials, DBSession dbSession, int assetTypeId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetComponentsBySystemAssetTypeId(dbSession, assetTypeId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns nothing. Any effect is on state held by impl, set up under the given
        /// credentials.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void LoadAllAssetComponents(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.LoadAllAssetComponents(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The three info collections are passed alongside the user info. They are supplied by the
        /// caller and not loaded here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void UpdateAssetAssociatedUser(SecurityCredentials credentials, DBSession session, Asset lockedAsset, UserInfo userInfo, LocationInfoCollection locationInfos, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.UpdateAssetAssociatedUser(session, lockedAsset, userInfo, locationInfos, departmentInfos, departmentNumberInfos);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This takes the same collections as UpdateAssetAssociatedUser, but with a department
        /// instead of a user.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void UpdateAssetDepartment(SecurityCredentials credentials, DBSession session, Asset lockedAsset, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.UpdateAssetDepartment(session, lockedAsset, department, departmentInfos, departmentNumberInfos);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This is the department-number counterpart of UpdateAssetDepartment, with the same
        /// collection arguments.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void UpdateAssetDepartmentNumber(SecurityCredentials credentials, DBSession session, Asset lockedAsset, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.UpdateAssetDepartmentNumber(session, lockedAsset, departmentNumberInfo, departmentInfos, departmentNumberInfos);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This and PurgeAuditQueue below are separate operations on the audit queue. The wrapper
        /// treats them identically, and any difference lies in impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void ClearAuditQueue(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.ClearAuditQueue(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The counterpart of ClearAuditQueue and likewise forwarded with only the session.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PurgeAuditQueue(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PurgeAuditQueue(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Only the session is supplied. The scope of the purge is decided by impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PurgeScannedDeviceLog(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PurgeScannedDeviceLog(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This takes the locked asset and no session.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void RemovedAssociatedCompanyUniqueAssetId(SecurityCredentials credentials, Asset lockedAsset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.RemovedAssociatedCompanyUniqueAssetId(lockedAsset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The returned int comes from impl. This overload adds lock handling through
        /// acquireLockFirst and failedToLockIds, while the next overload has neither.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int LicenseAssetsForFile(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.LicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense, acquireLockFirst, out failedToLockIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This overload has no lock flag or out collection. Behaviour on locks is whatever impl
        /// does by default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int LicenseAssetsForFile(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.LicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The program counterpart of the locking LicenseAssetsForFile overload, with the same
        /// extra lock parameters.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int LicenseAssetsForProgram(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.LicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense, acquireLockFirst, out failedToLockIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The program counterpart of the non-locking LicenseAssetsForFile overload.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int LicenseAssetsForProgram(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.LicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The direction is reversed compared with LicenseAssetsForFile: many files are applied to
        /// one asset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int LicenseFilesForAsset(SecurityCredentials credentials, DBSession dbSession, IdCollection fileIds, int assetId, bool shouldLicense)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.LicenseFilesForAsset(dbSession, fileIds, assetId, shouldLicense);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Many programs are applied to one asset. shouldLicense decides whether they are licensed
        /// or unlicensed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int LicenseProgramsForAsset(SecurityCredentials credentials, DBSession dbSession, IdCollection programIds, int assetId, bool shouldLicense)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.LicenseProgramsForAsset(dbSession, programIds, assetId, shouldLicense);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Like SearchInventory, this returns a handler that GetMasterItemSearchResults turns into
        /// a DataSet.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SearchHandler SearchMasterItems(SecurityCredentials credentials, DBSession session, string searchTerms)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.SearchMasterItems(session, searchTerms);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This consumes a handler from SearchMasterItems. Use the same credentials for both calls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public DataSet GetMasterItemSearchResults(SecurityCredentials credentials, DBSession session, SearchHandler searchHandler)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetMasterItemSearchResults(session, searchHandler);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns a single total across all ids in assetIds.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetItemCountForAssets(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetItemCountForAssets(dbSession, assetIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Both the plain text and the key are forwarded unchanged. This wrapper neither logs nor
        /// holds either value.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public string GetEncryptedAndEncodedPassword(SecurityCredentials credentials, string plainTextPassword, string encryptionKey)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetEncryptedAndEncodedPassword(plainTextPassword, encryptionKey);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// All three ids are forwarded as plain ints. Checking that they refer to matching records
        /// belongs to impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void MergeScannedDevice(SecurityCredentials credentials, DBSession dbSession, int scannedDeviceID, int assetID, int assetTypeID)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.MergeScannedDevice(dbSession, scannedDeviceID, assetID, assetTypeID);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the snapshot that impl builds for the given audit.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public PropertySnapShot GetPropertySnapShot(SecurityCredentials credentials, DBSession dbSession, Audit audit)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetPropertySnapShot(dbSession, audit);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public PropertyValue GetPropertyValueForEdit(SecurityCredentials credentials, DBSession dbSession, Audit audit, int propertyValueId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return impl.GetPropertyValueForEdit(dbSession, audit, propertyValueId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The hierarchy returned is for the given asset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeInfoCollection GetHierarchicalAssetTypeInfos(SecurityCredentials credentials, DBSession dbSession, Asset asset)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return impl.GetHierarchicalAssetTypeInfos(dbSession, asset);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The same kind of result as GetHierarchicalAssetTypeInfos, but without an asset argument.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeInfoCollection GetComputerHierarchicalAssetTypeInfos(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetComputerHierarchicalAssetTypeInfos(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This takes no session, only the asset type id.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public string BuildAssetTypeName(SecurityCredentials credentials, int assetTypeId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.BuildAssetTypeName(assetTypeId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the hierarchy for all asset types rather than for one asset.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeInfoCollection GetAllHierarchicalAssetTypeInfos(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return impl.GetAllHierarchicalAssetTypeInfos(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The retire counterpart of DeleteAssetsInBatch, with the same two out collections plus
        /// the retire date.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void RetireAssetsInBatch(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds, DateTime retireDateTime, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.RetireAssetsInBatch(dbSession, assetIds, retireDateTime, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A count query that runs under the caller's credentials.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int DiscoveredAssetsNewCount(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.DiscoveredAssetsNewCount(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The date is passed as a string and is not parsed here. Its format is whatever impl
        /// accepts.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int DiscoveredAssetsMissingCount(SecurityCredentials credentials, DBSession dbSession, string missingSinceDateTimeString)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.DiscoveredAssetsMissingCount(dbSession, missingSinceDateTimeString);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The filter string goes straight to impl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int BarcodedAssetsNewCount(SecurityCredentials credentials, DBSession dbSession, string filter)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.BarcodedAssetsNewCount(dbSession, filter);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// As with DiscoveredAssetsMissingCount, the date stays a string in this layer.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int BarcodedAssetsMissingCount(SecurityCredentials credentials, DBSession dbSession, string missingSinceDateTimeString)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.BarcodedAssetsMissingCount(dbSession, missingSinceDateTimeString);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A count query that takes only the session.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int AllAuditedAssetsCount(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.AllAuditedAssetsCount(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// A count query that takes only the session.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int AssetsAuditedFirstTimeCount(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.AssetsAuditedFirstTimeCount(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the ids currently in the purge queue.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IdCollection GetAssetsFromAuditHistoryPurgeQueue(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetsFromAuditHistoryPurgeQueue(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This returns the int that impl reports after adding assetIds.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int AddAssetsToAuditHistoryPurgeQueue(SecurityCredentials credentials, DBSession dbSession, IdCollection assetIds)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.AddAssetsToAuditHistoryPurgeQueue(dbSession, assetIds);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This queues all assets and takes no id list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int AddAllAssetsToAuditHistoryPurgeQueue(SecurityCredentials credentials, DBSession dbSession)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.AddAllAssetsToAuditHistoryPurgeQueue(dbSession);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// The single id is forwarded. Whether it must already be queued is not checked here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PurgeAssetAuditHistory(SecurityCredentials credentials, DBSession dbSession, int id)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PurgeAssetAuditHistory(dbSession, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        #region RC Census Support

        /// <summary>
        /// Gets total number of purchased remote control licenses.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetTotalRemoteControlLicenseCount(SecurityCredentials credentials, DBSession session)
        {
            // Remote control licence counts follow the same credential pattern as every other
            // member.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetTotalRemoteControlLicenseCount(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets number of remote control licenses allocated.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetAllocatedRemoteControlLicenseCount(SecurityCredentials credentials, DBSession session)
        {
            // This allocated count can be read with the total above to compare usage. Each call
            // runs separately, so the two values are not guaranteed consistent with each other.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllocatedRemoteControlLicenseCount(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all available remote control licenses that the specified technician can use.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetAvailableRemoteControlLicenseCount(SecurityCredentials credentials, DBSession session)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return impl.GetAvailableRemoteControlLicenseCount(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        #endregion

        /// <summary>
        /// isComputer is forwarded and shapes the string that impl returns.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public string GetAssetPreview(SecurityCredentials credentials, DBSession dbSession, int assetId, bool isComputer)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetPreview(dbSession, assetId, isComputer);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        #endregion



        #region IInventorySecureDelegator Members

        /// <summary>
        /// Get the file attachments added to this asset.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="assetId">The asset ID.</param>
        /// <param name="softwareStatusCategorization">The software status categorization.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AuditedFileCollection GetFiles(SecurityCredentials credentials, DBSession session, int assetId, SoftwareStatusCategorization softwareStatusCategorization)
        {
            // This is not the same member as the GetFiles overload that takes an IdCollection
            // further down. This one takes an asset id and a categorization.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetFiles(session, assetId, softwareStatusCategorization);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all <see cref="Asset"/>s' AssetInfos, which refer to the specified FileInfoId.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="fileId">The id of the <see cref="File">file</see> to find <see cref="InstalledSoftware"/>s for.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetCollection GetAllAssetsByFileId(SecurityCredentials credentials, DBSession session, int fileId)
        {
            // The file id is forwarded. The collection returned is built by impl.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAssetsByFileId(session, fileId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the asset.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetInfoCollection GetAllAssetInfos(SecurityCredentials credentials, DBSession session)
        {
            // This may return a large collection. No paging is applied here.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAssetInfos(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all ignored assets.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetCollection GetIgnoredAssets(SecurityCredentials credentials, DBSession session)
        {
            // A read under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetIgnoredAssets(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an asset info with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the asset info to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetInfo GetAssetInfo(SecurityCredentials credentials, DBSession session, object id)
        {
            // The id is typed object. Its accepted runtime types are set by impl.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetInfo(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// LockAsset the specified <see cref="Asset"/>.
        /// </summary>
        /// <remarks>
        /// This method will fail if the asset is already locked by someone else.
        /// </remarks>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="lockableObject">The <see cref="Asset"/> to lock.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool LockAsset(SecurityCredentials credentials, DBSession session, Asset lockableObject)
        {
            // The bool result reports whether the lock was taken. A false result is not turned
            // into an exception here.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                // The lock is tied to the session passed in, and the credentials are removed right
                // after. The lock itself outlives this call until UnlockAsset is called.
                return this.impl.LockAsset(session, lockableObject);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Unlock the specified lockable object.
        /// </summary>
        /// <remarks>
        /// This method will fail if the asset is not locked for this session for this <see cref="ServiceRequestContext">context</see>.
        /// </remarks>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="lockableObject">The <see cref="Asset"/> to unlock.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public bool UnlockAsset(SecurityCredentials credentials, DBSession session, Asset lockableObject)
        {
            // Unlocking must be done for the same session that locked the asset, as the documented
            // remark describes.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.UnlockAsset(session, lockableObject);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the assets associated with the specified <see cref="User"/>.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="user">The <see cref="User"/> to retrieve the associated <see cref="Asset"/>s for.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetCollection GetAssociatedAssets(SecurityCredentials credentials, DBSession session, User user)
        {
            // This returns full assets. GetAssetInfos with a user, below, returns infos.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssociatedAssets(session, user);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the asset infos given a collection of ids.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="ids">The collection of ids of the asset infos to retrieve.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetInfoCollection GetAssetInfos(SecurityCredentials credentials, DBSession session, AssetInfoIdCollection ids)
        {
            // This overload takes an id collection.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetInfos(session, ids);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the asset infos associated a given user.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="user">The user who is associated with the asset infos to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetInfoCollection GetAssetInfos(SecurityCredentials credentials, DBSession session, User user)
        {
            // This overload takes a user.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetInfos(session, user);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Converts an <see cref="AssetInfo">asset info</see> to a <see cref="Asset">asset</see>.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="info">The <see cref="AssetInfo">asset info</see> object to convert.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset Convert(SecurityCredentials credentials, DBSession session, AssetInfo info)
        {
            // One of four Convert overloads. The argument type alone selects which impl member
            // runs.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.Convert(session, info);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the assets that are missing.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="missingDate">The asset is missing if the last modified date in the computer is less than the given date.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetCollection GetMissingAssets(SecurityCredentials credentials, DBSession session, DateTime missingDate)
        {
            // missingDate is forwarded as a DateTime.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetMissingAssets(session, missingDate);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all Computer Asset Ids.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IList GetAllComputerAssetIds(SecurityCredentials credentials, DBSession session)
        {
            // This returns a non-generic IList. Its element type is set by impl.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllComputerAssetIds(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds all assets with a given id from the collection and with given asset type Id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="ids">The id collection.</param>
        /// <param name="systemTypeId">The system asset type Id.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public IdCollection FindAssetsWithSystemTypeToChangeForAssetList(SecurityCredentials credentials, DBSession session, IdCollection ids, int systemTypeId)
        {
            // The id list and system type id are passed unchanged.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindAssetsWithSystemTypeToChangeForAssetList(session, ids, systemTypeId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an asset with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the asset to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset GetAsset(SecurityCredentials credentials, DBSession session, object id)
        {
            // This overload gets the asset without a lock.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAsset(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an asset with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the asset to get.</param>
        /// <param name="obtainLock">Whether we should obtain a lock.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Asset GetAsset(SecurityCredentials credentials, DBSession session, object id, bool obtainLock)
        {
            // When obtainLock is true, release the lock later with UnlockAsset using the same
            // session.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAsset(session, id, obtainLock);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets asset permissions with a given collection of ids.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="ids">The ids of the asset permissions to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetPermissionCollection GetAssetPermissions(SecurityCredentials credentials, DBSession session, IdCollection ids)
        {
            // This returns permissions for the given ids.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetPermissions(session, ids);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds asset types with a given name.
        /// </summary>
        /// <remarks>
        /// All asset types whose prefix matches the specified name will be returned.
        /// e.g. <tt>msxm*</tt> would find <tt>msxml.dll</tt> and <tt>msxml4.dll</tt>.
        /// </remarks>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="name">The name of the file to find.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeCollection FindAssetTypesByName(SecurityCredentials credentials, DBSession session, string name)
        {
            // The name goes to impl unchanged, so any wildcard handling happens there.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindAssetTypesByName(session, name);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds all asset types that match a given name and is a child of a given asset type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="name">The name of the asset type to find.</param>
        /// <param name="parent">The parent of the asset type to find.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeCollection FindAssetTypesByNameAndParent(SecurityCredentials credentials, DBSession session, string name, object parent)
        {
            // The parent is typed object.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindAssetTypesByNameAndParent(session, name, parent);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the asset types.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeCollection GetAllAssetTypes(SecurityCredentials credentials, DBSession session)
        {
            // This returns every asset type.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAssetTypes(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the asset type infos.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeInfoCollection GetAllAssetTypeInfos(SecurityCredentials credentials, DBSession session)
        {
            // This returns every asset type info.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAssetTypeInfos(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an asset type with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the asset type to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetType GetAssetType(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetType(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an asset type info with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the asset type info to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeInfo GetAssetTypeInfo(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetTypeInfo(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Converts an <see cref="AssetTypeInfo">asset type info</see> to an <see cref="AssetType">asset type</see>.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="info">The <see cref="AssetTypeInfo">asset type info</see> object to convert.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetType Convert(SecurityCredentials credentials, DBSession session, BrariVan.Core.BOM.Inventory.AssetTypeInfo info)
        {
            // The asset type info overload of Convert.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.Convert(session, info);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists this asset type to the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="AssetType"/> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistAssetType(SecurityCredentials credentials, DBSession session, AssetType o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistAssetType(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the root asset types.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTypeCollection GetRootAssetTypes(SecurityCredentials credentials, DBSession session)
        {
            // This returns the root asset types only.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetRootAssetTypes(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an audit given an ID.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The ID of the audit.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Audit GetAudit(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAudit(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an audit queue given an ID.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The ID of the audit queue.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AuditQueue GetAuditQueue(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAuditQueue(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists an <see cref="AuditedFile">associated file</see> to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="AuditedFile">audited file</see> object to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistAuditedFile(SecurityCredentials credentials, DBSession session, AuditedFile o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistAuditedFile(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists an <see cref="AuditedSoftware">associated software</see> to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="AuditedSoftware">audited software</see> object to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistAuditedSoftware(SecurityCredentials credentials, DBSession session, AuditedSoftware o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistAuditedSoftware(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Get Licensed Assets Count by Program.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="programId">The id of the <see cref="Program"/> to find.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetLicensedProgramInstallationsCount(SecurityCredentials credentials, DBSession session, int programId)
        {
            // The licensed count for a program. The unlicensed count comes from a separate call,
            // so the two values are not read together.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetLicensedProgramInstallationsCount(session, programId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Get Unlicensed Assets Count for Program.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="programId">The id of the <see cref="Program"/> to find.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetUnLicensedProgramInstallationsCount(SecurityCredentials credentials, DBSession session, int programId)
        {
            // The counterpart of GetLicensedProgramInstallationsCount.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetUnLicensedProgramInstallationsCount(session, programId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the asset auto log entries.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetAutoLogEntryCollection GetAllAutoLogEntries(SecurityCredentials credentials, DBSession session)
        {
            // This returns every auto log entry.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAutoLogEntries(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the auto log entries for the given asset id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="assetId">The asset id.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AutoLogEntryCollection GetAllAssetAutoLogEntries(SecurityCredentials credentials, DBSession session, int assetId)
        {
            // This returns the entries for one asset.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAssetAutoLogEntries(session, assetId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets file with a given collection of ids.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="ids">The ids of the <see cref="File"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public FileCollection GetFiles(SecurityCredentials credentials, DBSession session, IdCollection ids)
        {
            // The id-collection overload of GetFiles.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetFiles(session, ids);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets software with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the software to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public File GetFile(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetFile(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists this file to the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="File"/> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistFile(SecurityCredentials credentials, DBSession session, File o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistFile(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Get Assets Count for File.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="fileId">The <see cref="File"/> identifier.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetLicensedFileInstallationsCount(SecurityCredentials credentials, DBSession session, int fileId)
        {
            // The licensed count for a file.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetLicensedFileInstallationsCount(session, fileId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Get Assets Count for File.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="fileId">The <see cref="File"/> identifier.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public int GetUnLicensedFileInstallationsCount(SecurityCredentials credentials, DBSession session, int fileId)
        {
            // The unlicensed count for a file.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetUnLicensedFileInstallationsCount(session, fileId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets software with a given collection of ids.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="ids">The ids of the <see cref="InstalledSoftware"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public InstalledSoftwareCollection GetInstalledSoftwares(SecurityCredentials credentials, DBSession session, IdCollection ids)
        {
            // A lookup by ids.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetInstalledSoftwares(session, ids);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an of installed software with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="InstalledSoftware"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public InstalledSoftware GetInstalledSoftware(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetInstalledSoftware(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists this installed software to the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="InstalledSoftware"/> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistInstalledSoftware(SecurityCredentials credentials, DBSession session, InstalledSoftware o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistInstalledSoftware(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists an asset component to the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="Item"/> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistItem(SecurityCredentials credentials, DBSession session, Item o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistItem(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an item with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="Item"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Item GetItem(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetItem(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds all items with a given serial number.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="serialNumber">The serial number of the <see cref="Item"/> to find.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ItemCollection FindItemsBySerialNumber(SecurityCredentials credentials, DBSession session, string serialNumber)
        {
            // The serial number is forwarded as given.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindItemsBySerialNumber(session, serialNumber);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists the modified <see cref="Product"/> to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="Product"/> object to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void UpdateProduct(SecurityCredentials credentials, DBSession session, Product o)
        {
            // This is separate from both PersistProduct overloads. Each maps to a different impl
            // member.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.UpdateProduct(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists a <see cref="Product"/> to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="Product"/> object to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistProduct(SecurityCredentials credentials, DBSession session, Product o)
        {
            // The two-argument overload carries no cascade flag, unlike the one near
            // CreateProduct.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistProduct(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Deletes this product from the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection from persistent storage.</param>
        /// <param name="o">The <see cref="Product"/> to delete.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteProduct(SecurityCredentials credentials, DBSession session, Product o)
        {
            // A delete under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteProduct(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets a product with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="Product"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Product GetProduct(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProduct(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets a <see cref="Product"/> with a given <see cref="Product.ProductDescription">id</see> and <see cref="Product.ProductType">type</see>.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="productDescription">The description of the product.</param>
        /// <param name="productType">The product type.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Product GetProduct(SecurityCredentials credentials, DBSession session, string productDescription, string productType)
        {
            // Both strings are forwarded.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProduct(session, productDescription, productType);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the product.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductCollection GetAllProducts(SecurityCredentials credentials, DBSession session)
        {
            // This returns every product.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllProducts(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds all products with a given name.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="productName">The product name.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductCollection FindProductsByName(SecurityCredentials credentials, DBSession session, string productName)
        {
            // The name is passed to impl as given.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindProductsByName(session, productName);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the product infos.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductInfoCollection GetAllProductInfos(SecurityCredentials credentials, DBSession session)
        {
            // This returns every product info.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllProductInfos(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Converts a <see cref="ProductInfo">product info</see> to a <see cref="Product">product</see>.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="info">The <see cref="ProductInfo">product info</see> object to convert.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public Product Convert(SecurityCredentials credentials, DBSession session, ProductInfo info)
        {
            // The product info overload of Convert.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.Convert(session, info);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets a product info with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the product info to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductInfo GetProductInfo(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProductInfo(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the product type infos.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductTypeInfoCollection GetAllProductTypeInfos(SecurityCredentials credentials, DBSession session)
        {
            // This returns every product type info.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllProductTypeInfos(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Converts a <see cref="ProductTypeInfo">product type info</see> to a <see cref="ProductType">product type</see>.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="info">The <see cref="ProductTypeInfo">product type info</see> object to convert.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductType Convert(SecurityCredentials credentials, DBSession session, ProductTypeInfo info)
        {
            // The product type info overload of Convert.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.Convert(session, info);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists this product type to the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ProductType"/> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public object CreateProductType(SecurityCredentials credentials, DBSession session, ProductType o)
        {
            // This returns object, whatever impl hands back for the new product type.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.CreateProductType(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists this product type to the data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ProductType"/> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistProductType(SecurityCredentials credentials, DBSession session, ProductType o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistProductType(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Makes persistent changes to the state of the current instance of <see cref="ProductType">product type</see> in the persistent data store.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ProductType"/> to update.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void UpdateProductType(SecurityCredentials credentials, DBSession session, ProductType o)
        {
            // An update under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.UpdateProductType(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Removes this <see cref="ProductType">product type</see> from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="o">The <see cref="ProductType"/> to delete.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteProductType(SecurityCredentials credentials, DBSession session, ProductType o)
        {
            // A delete under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteProductType(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets a product type with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="ProductType"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductType GetProductType(SecurityCredentials credentials, DBSession session, object id)
        {
            // The object-id overload. The string overload below looks the type up by name.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProductType(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets a product type info with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="ProductTypeInfo"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductTypeInfo GetProductTypeInfo(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProductTypeInfo(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets a product type info with a given name.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="name">The name of the product type to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductType GetProductType(SecurityCredentials credentials, DBSession session, string name)
        {
            // A lookup by name.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetProductType(session, name);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the product types.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductTypeCollection GetAllProductTypes(SecurityCredentials credentials, DBSession session)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllProductTypes(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds product types with a given name.
        /// </summary>
        /// <remarks>
        /// All product types whose prefix matches the specified name will be returned.
        /// e.g. <tt>key*</tt> would find <tt>keyboard</tt> and <tt>Keyboard Layout</tt>.
        /// </remarks>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="productName">The product name.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ProductTypeInfoCollection FindProductTypesByName(SecurityCredentials credentials, DBSession session, string productName)
        {
            // The name is passed to impl unchanged.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindProductTypesByName(session, productName);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Finds property definitions
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The property definition id.</param>
        /// <param name="description">Description of the property definition.</param>

        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetPropertyDefinitionCollection FindPropertyDefinitions(SecurityCredentials credentials, DBSession session, int id, string description)
        {
            // This returns a collection. GetPropertyDefinition, with the same arguments, returns
            // one definition.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindPropertyDefinitions(session, id, description);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the component for the associated software product title.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="systemAssetTypeId">The asset type of the operating system.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public  AssetComponentDefinitionCollection FindComponentsByAssetType(SecurityCredentials credentials, DBSession session, int systemAssetTypeId)
        {
            // The system asset type id is forwarded.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindComponentsByAssetType(session, systemAssetTypeId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the audit types.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AuditTypeCollection GetAllAuditTypes(SecurityCredentials credentials, DBSession session)
        {
            // This returns every audit type.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllAuditTypes(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the software types.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SoftwareTypeCollection GetAllSoftwareTypes(SecurityCredentials credentials, DBSession session)
        {
            // This returns every software type.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllSoftwareTypes(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the software status types.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SoftwareStatusTypeCollection GetAllSoftwareStatusTypes(SecurityCredentials credentials, DBSession session)
        {
            // This returns every software status type.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllSoftwareStatusTypes(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the new scanned devices.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ScannedDeviceCollection GetNewScannedDevice(SecurityCredentials credentials, DBSession session)
        {
            // This returns the new scanned devices.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetNewScannedDevice(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the matched new scanned device.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ScannedDeviceCollection GetMatchedScannedDevice(SecurityCredentials credentials, DBSession session)
        {
            // This returns the matched scanned devices.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetMatchedScannedDevice(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the Ignored New Scanned Computers.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ScannedDeviceCollection GetIgnoredScannedDevice(SecurityCredentials credentials, DBSession session)
        {
            // This returns the ignored scanned devices.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetIgnoredScannedDevice(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the scanned device.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the scanned computer.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ScannedDevice GetScannedDevice(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetScannedDevice(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the ImageCollection.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ImageCollection GetAllImages(SecurityCredentials credentials, DBSession session)
        {
            // This returns every image.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllImages(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Persists a <see cref="IBrariVanEntity"/> object to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="BomObject"/> object to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistImage(SecurityCredentials credentials, DBSession session, Image o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistImage(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets asset tag link with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession">data session</see> for the request.</param>
        /// <param name="id">The id of the asset tag link to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTagLink GetAssetTagLink(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetTagLink(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets an asset tag link with a given capture log id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession">data session</see> for the request.</param>
        /// <param name="captureLogId">The capture log id of the asset tag link to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetTagLink GetByCaptureLogId(SecurityCredentials credentials, DBSession session, int captureLogId)
        {
            // The capture log id is an int, not object.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetByCaptureLogId(session, captureLogId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }
    
        /// <summary>
        /// This returns the titles for a file.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SoftwareTitleCollection FindTitlesForFile(SecurityCredentials credentials, DBSession session, int fileId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindTitlesForFile(session, fileId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }
    
        /// <summary>
        /// This returns the titles for a program.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SoftwareTitleCollection FindTitlesForProgram(SecurityCredentials credentials, DBSession session, int programId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.FindTitlesForProgram(session, programId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }
    
        /// <summary>
        /// Gets the Varchar Data Type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ConfigurationDataType GetVarCharDataType(SecurityCredentials credentials, DBSession session)
        {
            // Each data type getter below takes only the session.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetVarCharDataType(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the Int Data Type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ConfigurationDataType GetIntDataType(SecurityCredentials credentials, DBSession session)
        {
            // A session-only lookup.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetIntDataType(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the Float Data Type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ConfigurationDataType GetFloatDataType(SecurityCredentials credentials, DBSession session)
        {
            // A session-only lookup.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetFloatDataType(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the Datetime Data Type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ConfigurationDataType GetDateDataType(SecurityCredentials credentials, DBSession session)
        {
            // This is separate from GetDateTimeDataType below.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetDateDataType(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the DateTime Data Type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ConfigurationDataType GetDateTimeDataType(SecurityCredentials credentials, DBSession session)
        {
            // A session-only lookup.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetDateTimeDataType(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the Text Data Type.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ConfigurationDataType GetTextDataType(SecurityCredentials credentials, DBSession session)
        {
            // A session-only lookup.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetTextDataType(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }
        #region ApplicationServiceVersion

        /// <summary>
        /// Persists a <see cref="ApplicationServiceVersion" /> to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ApplicationServiceVersion" /> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistApplicationServiceVersion(SecurityCredentials credentials, DBSession session, ApplicationServiceVersion o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistApplicationServiceVersion(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Deletes an <see cref="ApplicationServiceVersion" /> from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ApplicationServiceVersion" /> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteApplicationServiceVersion(SecurityCredentials credentials, DBSession session, ApplicationServiceVersion o)
        {
            // A delete under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteApplicationServiceVersion(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the specified <see cref="ApplicationServiceVersion"/> from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="ApplicationServiceVersion"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ApplicationServiceVersion GetApplicationServiceVersion(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetApplicationServiceVersion(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the <see cref="ApplicationServiceVersion"/>s from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ApplicationServiceVersionCollection GetAllApplicationServiceVersions(SecurityCredentials credentials, DBSession session)
        {
            // This returns all versions.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllApplicationServiceVersions(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        #endregion


        #region ApplicationServiceInstallation

        /// <summary>
        /// Persists a <see cref="ApplicationServiceInstallation" /> to persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ApplicationServiceInstallation" /> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void PersistApplicationServiceInstallation(SecurityCredentials credentials, DBSession session, ApplicationServiceInstallation o)
        {
            // A save under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.PersistApplicationServiceInstallation(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Deletes an <see cref="ApplicationServiceInstallation" /> from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials">credentials</see> of the technician making the request.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to persist data in this connection to persistent storage.</param>
        /// <param name="o">The <see cref="ApplicationServiceInstallation" /> to persist.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void DeleteApplicationServiceInstallation(SecurityCredentials credentials, DBSession session, ApplicationServiceInstallation o)
        {
            // A delete under the caller's credentials.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                this.impl.DeleteApplicationServiceInstallation(session, o);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets the specified <see cref="ApplicationServiceInstallation"/> from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the <see cref="ApplicationServiceInstallation"/> to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ApplicationServiceInstallation GetApplicationServiceInstallation(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetApplicationServiceInstallation(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets all the <see cref="ApplicationServiceInstallation"/>s from persistent storage.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(SecurityCredentials credentials, DBSession session)
        {
            // The overload without an asset returns all installations.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllApplicationServiceInstallations(session);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// This overload restricts the installations to one asset id.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(SecurityCredentials credentials, DBSession session, int assetId)
        {
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAllApplicationServiceInstallations(session, assetId);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }
        #endregion


        /// <summary>
        /// Gets an asset permission with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The id of the asset permission to get.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public AssetPermission GetAssetPermission(SecurityCredentials credentials, DBSession session, object id)
        {
            // A lookup by id.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetAssetPermission(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets number of installed file with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The file id.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public InstalledFileCount GetInstalledFileCount(SecurityCredentials credentials, DBSession session, object id)
        {
            // The id is typed object.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetInstalledFileCount(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }

        /// <summary>
        /// Gets number of installed software with a given id.
        /// </summary>
        /// <param name="credentials">The <see cref="SecurityCredentials"/> for the session.</param>
        /// <param name="session">The <see cref="DBSession"/> to be used to retrieve data in this connection from persistent storage.</param>
        /// <param name="id">The file id.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public InstalledSoftwareCount GetInstalledSoftwareCount(SecurityCredentials credentials, DBSession session, object id)
        {
            // The id is typed object.
            try
            {
                impl.SetClientCredentialsInContext(credentials);
                return this.impl.GetInstalledSoftwareCount(session, id);
            }
            finally
            {
                impl.RemoveClientCredentialsFromContext();
            }
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// This is the one forwarding member that sets no credentials, so impl runs it without a
        /// technician in context. It also throws if called after Dispose.
        /// </summary>
        public InstanceInformation GetInstanceInformation()
        {
            return impl.GetInstanceInformation();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Delegate to the component if necessary.
            if (this.impl != null)
            {
                // OnDispose is forwarded only for per-request instances. An impl created under any
                // other strategy is left running, because other users may still hold it.
                if (impl.CreationStrategyType == InstanceCreationStrategyType.PerRequest)
                    this.impl.OnDispose();

                // Clearing the field makes a second Dispose a no-op and cuts this wrapper off from
                // impl. Every call after this point fails.
                this.impl = null;
            }
        }
        #endregion
        #region ISystemComponent Members


        /// <summary>
        /// Intentionally empty. Initialisation is not forwarded to impl, unlike OnReinit.
        /// </summary>
        public void OnInit(object initData)
        {
        }

        /// <summary>
        /// Skipped once disposed, because impl is then null.
        /// </summary>
        public void OnReinit(object initData)
        {
            // Delegate to the component if necessary.
            if (this.impl != null)
                this.impl.OnReinit(initData);
        }

        /// <summary>
        /// Skipped once disposed.
        /// </summary>
        public void OnRegister()
        {
            // Delegate to the component if necessary.
            if (this.impl != null)
                this.impl.OnRegister();
        }

        /// <summary>
        /// This routes to Dispose, so the per-request rule and the clearing of impl apply here too.
        /// </summary>
        public void OnDispose()
        {
            // Calling this more than once is harmless because Dispose checks for null.
            Dispose();
        }

        /// <summary>
        /// Skipped once disposed.
        /// </summary>
        public void OnRelease()
        {
            // Delegate to the component if necessary.
            if (this.impl != null)
                this.impl.OnRelease();
        }

        #endregion
    }
}
