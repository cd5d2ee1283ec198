/*
 * Implements the Inventory contract by handing each call to an IInventorySecureDelegator and
 * putting the stored SecurityCredentials first in the argument list. The credentials come from
 * OnInit or OnReinit, which cast the init data. Until one of them runs, every forwarded call
 * passes null credentials. SecureDelegator is set from outside through its property. No method
 * adds logic of its own: results, out parameters and exceptions all come from the delegator.
 * Lifecycle calls go to the delegator too, and only Dispose and OnDispose check it for null first.
 */
using System;
using System.Collections;
using System.Data;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;
using BrariVan.Framework.Component;

namespace BrariVan.Business.Inventory
{
    /// <summary>The default interceptor: forwards every call to the secure delegator with the credentials given to OnInit.</summary>
    public class InventoryInterceptor : Inventory
    {
        /// <summary>
        /// Set only by OnInit and OnReinit. The cast throws InvalidCastException if initData is
        /// another type, and a null initData is stored as null. Every forwarding method passes this
        /// field as it is.
        /// </summary>
        private SecurityCredentials _credentials;

        /// <summary>
        /// Leaves SecureDelegator and the credentials null; both must be supplied before forwarded
        /// calls can reach a delegator with credentials.
        /// </summary>
        public InventoryInterceptor()
        {
        }

        /// <summary>
        /// The setter is public so the owner can inject the delegator. Every member except Dispose
        /// and OnDispose uses it without a null check.
        /// </summary>
        public IInventorySecureDelegator SecureDelegator { get; set; }

        /// <summary>
        /// Observer, Host and Port are plain auto-properties stored on this object, not forwarded
        /// like the methods.
        /// </summary>
        public override AbstractInventoryObserver Observer { get; set; }

        /// <summary>
        /// Stored only; nothing in this class reads Host or Port.
        /// </summary>
        public override string Host { get; set; }

        public override int Port { get; set; }

        /// <summary>
        /// The null check means disposing an interceptor that never got a delegator does nothing.
        /// </summary>
        public override void Dispose()
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.Dispose();
            }
        }

        /// <summary>
        /// Replaces any earlier credentials; initData must be a SecurityCredentials or null.
        /// </summary>
        public override void OnInit(object initData)
        {
            _credentials = (SecurityCredentials)initData;
        }

        /// <summary>
        /// Uses the same cast as OnInit, so a reinit swaps the credentials used by all later calls.
        /// The delegator is not told of the change.
        /// </summary>
        public override void OnReinit(object initData)
        {
            _credentials = (SecurityCredentials)initData;
        }

        /// <summary>
        /// There is no null check, so SecureDelegator must be set before registration or a
        /// NullReferenceException follows.
        /// </summary>
        public override void OnRegister()
        {
            SecureDelegator.OnRegister();
        }

        /// <summary>
        /// Null-checked like Dispose, so this teardown step also runs when no delegator was ever
        /// injected.
        /// </summary>
        public override void OnDispose()
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnDispose();
            }
        }

        /// <summary>
        /// Needs SecureDelegator set, as OnRegister does.
        /// </summary>
        public override void OnRelease()
        {
            SecureDelegator.OnRelease();
        }

        /// <summary>
        /// Returns whatever the delegator reports; nothing is added here.
        /// </summary>
        public override InstanceInformation GetInstanceInformation()
        {
            return SecureDelegator.GetInstanceInformation();
        }

        /// <summary>
        /// Returns the delegator's count unchanged; the caller's DBSession is passed along as
        /// given.
        /// </summary>
        public override int AddAllAssetsToAuditHistoryPurgeQueue(DBSession dbSession)
        {
            return SecureDelegator.AddAllAssetsToAuditHistoryPurgeQueue(_credentials, dbSession);
        }

        /// <summary>
        /// Unlike the method above, this passes only the given asset ids. An empty or null
        /// collection reaches the delegator as it is.
        /// </summary>
        public override int AddAssetsToAuditHistoryPurgeQueue(DBSession dbSession, IdCollection assetIds)
        {
            return SecureDelegator.AddAssetsToAuditHistoryPurgeQueue(_credentials, dbSession, assetIds);
        }

        public override int AllAuditedAssetsCount(DBSession dbSession)
        {
            return SecureDelegator.AllAuditedAssetsCount(_credentials, dbSession);
        }

        /// <summary>
        /// No DBSession is involved; only the technician id goes along with the credentials.
        /// </summary>
        public override void ApplyBarCodeChanges(int technicianId)
        {
            SecureDelegator.ApplyBarCodeChanges(_credentials, technicianId);
        }

        public override int AssetsAuditedFirstTimeCount(DBSession dbSession)
        {
            return SecureDelegator.AssetsAuditedFirstTimeCount(_credentials, dbSession);
        }

        /// <summary>
        /// Needs nothing but the credentials; the bool is the delegator's answer.
        /// </summary>
        public override bool BarCodeDeviceLicensesAreExceeded()
        {
            return SecureDelegator.BarCodeDeviceLicensesAreExceeded(_credentials);
        }

        /// <summary>
        /// The missing-since moment is passed as a string and not parsed here, so its format is
        /// whatever the delegator accepts.
        /// </summary>
        public override int BarcodedAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString)
        {
            return SecureDelegator.BarcodedAssetsMissingCount(_credentials, dbSession, missingSinceDateTimeString);
        }

        /// <summary>
        /// The filter is passed unchecked, so an empty or null filter reaches the delegator as it
        /// is.
        /// </summary>
        public override int BarcodedAssetsNewCount(DBSession dbSession, string filter)
        {
            return SecureDelegator.BarcodedAssetsNewCount(_credentials, dbSession, filter);
        }

        /// <summary>
        /// The shorter overload. The one below adds useMetadataDefaultValues, and what this one
        /// does without that flag is left to the delegator.
        /// </summary>
        public override Asset BuildAsset(DBSession session, AssetTypeInfo assetTypeInfo)
        {
            return SecureDelegator.BuildAsset(_credentials, session, assetTypeInfo);
        }

        public override Asset BuildAsset(DBSession session, AssetTypeInfo assetTypeInfo, bool useMetadataDefaultValues)
        {
            return SecureDelegator.BuildAsset(_credentials, session, assetTypeInfo, useMetadataDefaultValues);
        }

        /// <summary>
        /// Takes no session, only the credentials and the type id.
        /// </summary>
        public override string BuildAssetTypeName(int assetTypeId)
        {
            return SecureDelegator.BuildAssetTypeName(_credentials, assetTypeId);
        }

        /// <summary>
        /// The bool comes from the delegator; the asset is passed as given.
        /// </summary>
        public override bool CanAssetBeCopied(DBSession session, Asset asset)
        {
            return SecureDelegator.CanAssetBeCopied(_credentials, session, asset);
        }

        public override bool CanChangeSystemAssetType(DBSession session, Asset asset)
        {
            return SecureDelegator.CanChangeSystemAssetType(_credentials, session, asset);
        }

        /// <summary>
        /// Like BuildAssetTypeName, this check gets no session from the caller.
        /// </summary>
        public override bool CanHardwareBeTransferedToItem(Asset asset, AssetPropertyDefinition propertyDefinition, string value)
        {
            return SecureDelegator.CanHardwareBeTransferedToItem(_credentials, asset, propertyDefinition, value);
        }

        /// <summary>
        /// The delegator assigns failedToLockIds through its own out parameter, which satisfies
        /// C#'s rule that an out value is set before return. acquireLockFirst is passed on
        /// unchanged.
        /// </summary>
        public override void ChangeAssetLocationInBatch(DBSession dbSession, IdCollection assetIds, LocationInfo newLocationInfo, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            SecureDelegator.ChangeAssetLocationInBatch(_credentials, dbSession, assetIds, newLocationInfo, acquireLockFirst, out failedToLockIds);
        }

        /// <summary>
        /// Same shape as ChangeAssetLocationInBatch, with the new audit-eligible flag in place of
        /// the location.
        /// </summary>
        public override void ChangeAssetScheduledAuditEligibleInBatch(DBSession session, IdCollection assetIds, bool newScheduledAuditEligibleState, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            SecureDelegator.ChangeAssetScheduledAuditEligibleInBatch(_credentials, session, assetIds, newScheduledAuditEligibleState, acquireLockFirst, out failedToLockIds);
        }

        /// <summary>
        /// Hands over both the old and the new AssetType. The asset is named as already locked, and
        /// no lock is taken here.
        /// </summary>
        public override void ChangeAssetType(DBSession dbSession, Asset lockedAsset, AssetType oldAssetType, AssetType newAssetType)
        {
            SecureDelegator.ChangeAssetType(_credentials, dbSession, lockedAsset, oldAssetType, newAssetType);
        }

        /// <summary>
        /// Unlike the other batch changes, this one has no acquireLockFirst flag. Both out
        /// collections come back from the delegator.
        /// </summary>
        public override void ChangeAssetTypeInBatch(DBSession dbSession, IdCollection assetIds, AssetType newAssetType, out IdCollection failedToLockIds, out IdCollection assetTypesNotChangeable)
        {
            SecureDelegator.ChangeAssetTypeInBatch(_credentials, dbSession, assetIds, newAssetType, out failedToLockIds, out assetTypesNotChangeable);
        }

        /// <summary>
        /// Same lock flag and out collection as the other batch changes, with the User as the new
        /// value.
        /// </summary>
        public override void ChangeAssetUserInBatch(DBSession dbSession, IdCollection assetIds, User user, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            SecureDelegator.ChangeAssetUserInBatch(_credentials, dbSession, assetIds, user, acquireLockFirst, out failedToLockIds);
        }

        /// <summary>
        /// previousCheckedVersion goes in and currentCheckedVersion comes out, so a caller can keep
        /// the returned number and pass it on its next call.
        /// </summary>
        public override bool CheckIfAssetsDeleted(DBSession dbSession, int previousCheckedVersion, out int currentCheckedVersion)
        {
            return SecureDelegator.CheckIfAssetsDeleted(_credentials, dbSession, previousCheckedVersion, out currentCheckedVersion);
        }

        /// <summary>
        /// Both batch sizes are passed unchecked, so zero or negative values reach the delegator as
        /// given.
        /// </summary>
        public override void CleanUpDeletedAssets(DBSession session, int deleteBatchSize, int deleteAuditsBatchSize)
        {
            SecureDelegator.CleanUpDeletedAssets(_credentials, session, deleteBatchSize, deleteAuditsBatchSize);
        }

        public override void ClearAuditQueue(DBSession dbSession)
        {
            SecureDelegator.ClearAuditQueue(_credentials, dbSession);
        }

        /// <summary>
        /// One of four Convert overloads. C# picks the overload by the static type of info, so an
        /// AssetInfo gives an Asset and a ProductInfo gives a Product.
        /// </summary>
        public override Asset Convert(DBSession session, AssetInfo info)
        {
            return SecureDelegator.Convert(_credentials, session, info);
        }

        public override AssetType Convert(DBSession session, AssetTypeInfo info)
        {
            return SecureDelegator.Convert(_credentials, session, info);
        }

        public override Product Convert(DBSession session, ProductInfo info)
        {
            return SecureDelegator.Convert(_credentials, session, info);
        }

        public override ProductType Convert(DBSession session, ProductTypeInfo info)
        {
            return SecureDelegator.Convert(_credentials, session, info);
        }

        /// <summary>
        /// Takes the asset by id; the overload below takes an asset the caller has already locked.
        /// Both return the delegator's collection of ids.
        /// </summary>
        public override IdCollection CopyAsset(DBSession session, int assetId, int numberOfCopies, bool copyItems)
        {
            return SecureDelegator.CopyAsset(_credentials, session, assetId, numberOfCopies, copyItems);
        }

        /// <summary>
        /// numberOfCopies and copyItems are not checked here; a zero or negative count reaches the
        /// delegator as given.
        /// </summary>
        public override IdCollection CopyAsset(DBSession session, Asset lockedAsset, int numberOfCopies, bool copyItems)
        {
            return SecureDelegator.CopyAsset(_credentials, session, lockedAsset, numberOfCopies, copyItems);
        }

        /// <summary>
        /// Passes the product and item without a return value; any change lands on the objects the
        /// delegator touches.
        /// </summary>
        public override void CopyProductInformation(DBSession session, Product product, Item item)
        {
            SecureDelegator.CopyProductInformation(_credentials, session, product, item);
        }

        /// <summary>
        /// Returns the DateTime produced by the delegator.
        /// </summary>
        public override DateTime CreateEmptyAudit(DBSession dbSession, Asset lockedAsset)
        {
            return SecureDelegator.CreateEmptyAudit(_credentials, dbSession, lockedAsset);
        }

        /// <summary>
        /// Works on raw bytes and an asset object with no session. The attachment name is the same
        /// kind of name that GetFileAttachment and DeleteFileAttachment take.
        /// </summary>
        public override void CreateFileAttachment(byte[] fileContent, Asset asset, string attachmentName)
        {
            SecureDelegator.CreateFileAttachment(_credentials, fileContent, asset, attachmentName);
        }

        /// <summary>
        /// Returns the Item the delegator builds from the product for the locked asset.
        /// </summary>
        public override Item CreateItemFromProduct(DBSession session, Asset lockedAsset, Product product)
        {
            return SecureDelegator.CreateItemFromProduct(_credentials, session, lockedAsset, product);
        }

        public override void CreateProduct(DBSession session, Product product)
        {
            SecureDelegator.CreateProduct(_credentials, session, product);
        }

        /// <summary>
        /// Returns the delegator's result typed as object, not as ProductType.
        /// </summary>
        public override object CreateProductType(DBSession session, ProductType o)
        {
            return SecureDelegator.CreateProductType(_credentials, session, o);
        }

        /// <summary>
        /// The delete and persist methods for application service objects all take a session and
        /// the object, and return nothing.
        /// </summary>
        public override void DeleteApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o)
        {
            SecureDelegator.DeleteApplicationServiceInstallation(_credentials, session, o);
        }

        public override void DeleteApplicationServiceVersion(DBSession session, ApplicationServiceVersion o)
        {
            SecureDelegator.DeleteApplicationServiceVersion(_credentials, session, o);
        }

        /// <summary>
        /// Any failure comes from the delegator unchanged; nothing here catches it.
        /// </summary>
        public override void DeleteAssetType(DBSession dbSession, AssetType assetType)
        {
            SecureDelegator.DeleteAssetType(_credentials, dbSession, assetType);
        }

        /// <summary>
        /// Reports through a DeleteAssetsResult instead of out parameters, unlike
        /// DeleteAssetsInBatch. transferItemsToUnassignedEquipment is passed through as given.
        /// </summary>
        public override DeleteAssetsResult DeleteAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, bool transferItemsToUnassignedEquipment)
        {
            return SecureDelegator.DeleteAssetsAndHandleAllTrackedItemsInBatch(_credentials, session, assetIds, transferItemsToUnassignedEquipment);
        }

        /// <summary>
        /// Two out collections come back from the delegator: ids that failed to lock, and a
        /// separate set for software title asset ids.
        /// </summary>
        public override void DeleteAssetsInBatch(DBSession dbSession, IdCollection assetIds, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            SecureDelegator.DeleteAssetsInBatch(_credentials, dbSession, assetIds, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);
        }

        /// <summary>
        /// The attachment methods take no session; this one names a single attachment.
        /// </summary>
        public override void DeleteFileAttachment(Asset asset, string attachmentName)
        {
            SecureDelegator.DeleteFileAttachment(_credentials, asset, attachmentName);
        }

        /// <summary>
        /// There are two overloads: one takes a single asset object, the other an AssetIdCollection
        /// for many assets.
        /// </summary>
        public override void DeleteFileAttachments(Asset asset)
        {
            SecureDelegator.DeleteFileAttachments(_credentials, asset);
        }

        public override void DeleteFileAttachments(AssetIdCollection assetIds)
        {
            SecureDelegator.DeleteFileAttachments(_credentials, assetIds);
        }

        public override void DeleteProduct(DBSession session, Product o)
        {
            SecureDelegator.DeleteProduct(_credentials, session, o);
        }

        public override void DeleteProductType(DBSession session, ProductType o)
        {
            SecureDelegator.DeleteProductType(_credentials, session, o);
        }

        /// <summary>
        /// The missing-since value is again a string, as in BarcodedAssetsMissingCount.
        /// </summary>
        public override int DiscoveredAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString)
        {
            return SecureDelegator.DiscoveredAssetsMissingCount(_credentials, dbSession, missingSinceDateTimeString);
        }

        /// <summary>
        /// Takes no filter, unlike BarcodedAssetsNewCount.
        /// </summary>
        public override int DiscoveredAssetsNewCount(DBSession dbSession)
        {
            return SecureDelegator.DiscoveredAssetsNewCount(_credentials, dbSession);
        }

        public override AssetTypeCollection FindAssetTypesByName(DBSession session, string name)
        {
            return SecureDelegator.FindAssetTypesByName(_credentials, session, name);
        }

        /// <summary>
        /// parent is typed object and passed without a type check.
        /// </summary>
        public override AssetTypeCollection FindAssetTypesByNameAndParent(DBSession session, string name, object parent)
        {
            return SecureDelegator.FindAssetTypesByNameAndParent(_credentials, session, name, parent);
        }

        /// <summary>
        /// Passes the id list together with the target system type id.
        /// </summary>
        public override IdCollection FindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int systemTypeId)
        {
            return SecureDelegator.FindAssetsWithSystemTypeToChangeForAssetList(_credentials, session, ids, systemTypeId);
        }

        public override AssetComponentDefinitionCollection FindComponentsByAssetType(DBSession session, int systemAssetTypeId)
        {
            return SecureDelegator.FindComponentsByAssetType(_credentials, session, systemAssetTypeId);
        }

        /// <summary>
        /// The serial number is passed as given; it may match several items, hence the collection.
        /// </summary>
        public override ItemCollection FindItemsBySerialNumber(DBSession session, string serialNumber)
        {
            return SecureDelegator.FindItemsBySerialNumber(_credentials, session, serialNumber);
        }

        /// <summary>
        /// Unlike the method two above, this takes no system type id.
        /// </summary>
        public override IdCollection FindNotSystemTypeChangeableAssetsForAssetList(DBSession dbSession, IdCollection assetIds)
        {
            return SecureDelegator.FindNotSystemTypeChangeableAssetsForAssetList(_credentials, dbSession, assetIds);
        }

        public override ProductTypeInfoCollection FindProductTypesByName(DBSession session, string productName)
        {
            return SecureDelegator.FindProductTypesByName(_credentials, session, productName);
        }

        public override ProductCollection FindProductsByName(DBSession session, string productName)
        {
            return SecureDelegator.FindProductsByName(_credentials, session, productName);
        }

        /// <summary>
        /// Matches on both id and description. GetPropertyDefinition takes the same pair and
        /// returns a single definition.
        /// </summary>
        public override AssetPropertyDefinitionCollection FindPropertyDefinitions(DBSession session, int id, string description)
        {
            return SecureDelegator.FindPropertyDefinitions(_credentials, session, id, description);
        }

        /// <summary>
        /// The file and program title lookups take one int id each.
        /// </summary>
        public override SoftwareTitleCollection FindTitlesForFile(DBSession session, int fileId)
        {
            return SecureDelegator.FindTitlesForFile(_credentials, session, fileId);
        }

        public override SoftwareTitleCollection FindTitlesForProgram(DBSession session, int programId)
        {
            return SecureDelegator.FindTitlesForProgram(_credentials, session, programId);
        }

        public override ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(DBSession session)
        {
            return SecureDelegator.GetAllApplicationServiceInstallations(_credentials, session);
        }

        /// <summary>
        /// This overload narrows the result to one asset id.
        /// </summary>
        public override ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(DBSession session, int assetId)
        {
            return SecureDelegator.GetAllApplicationServiceInstallations(_credentials, session, assetId);
        }

        public override ApplicationServiceVersionCollection GetAllApplicationServiceVersions(DBSession session)
        {
            return SecureDelegator.GetAllApplicationServiceVersions(_credentials, session);
        }

        public override AutoLogEntryCollection GetAllAssetAutoLogEntries(DBSession session, int assetId)
        {
            return SecureDelegator.GetAllAssetAutoLogEntries(_credentials, session, assetId);
        }

        /// <summary>
        /// The GetAll methods take only a session besides the credentials, and return the
        /// delegator's collection as it is.
        /// </summary>
        public override AssetInfoCollection GetAllAssetInfos(DBSession session)
        {
            return SecureDelegator.GetAllAssetInfos(_credentials, session);
        }

        public override AssetTypeInfoCollection GetAllAssetTypeInfos(DBSession session)
        {
            return SecureDelegator.GetAllAssetTypeInfos(_credentials, session);
        }

        public override AssetTypeCollection GetAllAssetTypes(DBSession session)
        {
            return SecureDelegator.GetAllAssetTypes(_credentials, session);
        }

        public override AssetCollection GetAllAssetsByFileId(DBSession session, int fileId)
        {
            return SecureDelegator.GetAllAssetsByFileId(_credentials, session, fileId);
        }

        public override AuditTypeCollection GetAllAuditTypes(DBSession session)
        {
            return SecureDelegator.GetAllAuditTypes(_credentials, session);
        }

        public override AssetAutoLogEntryCollection GetAllAutoLogEntries(DBSession session)
        {
            return SecureDelegator.GetAllAutoLogEntries(_credentials, session);
        }

        /// <summary>
        /// Returns a non-generic IList, so the element type is not checked at compile time.
        /// </summary>
        public override IList GetAllComputerAssetIds(DBSession session)
        {
            return SecureDelegator.GetAllComputerAssetIds(_credentials, session);
        }

        /// <summary>
        /// There are three hierarchical variants: for all types, for computer types, and for one
        /// asset.
        /// </summary>
        public override AssetTypeInfoCollection GetAllHierarchicalAssetTypeInfos(DBSession dbSession)
        {
            return SecureDelegator.GetAllHierarchicalAssetTypeInfos(_credentials, dbSession);
        }

        public override ImageCollection GetAllImages(DBSession session)
        {
            return SecureDelegator.GetAllImages(_credentials, session);
        }

        public override ProductInfoCollection GetAllProductInfos(DBSession session)
        {
            return SecureDelegator.GetAllProductInfos(_credentials, session);
        }

        public override ProductTypeInfoCollection GetAllProductTypeInfos(DBSession session)
        {
            return SecureDelegator.GetAllProductTypeInfos(_credentials, session);
        }

        public override ProductTypeCollection GetAllProductTypes(DBSession session)
        {
            return SecureDelegator.GetAllProductTypes(_credentials, session);
        }

        public override ProductCollection GetAllProducts(DBSession session)
        {
            return SecureDelegator.GetAllProducts(_credentials, session);
        }

        public override SoftwareStatusTypeCollection GetAllSoftwareStatusTypes(DBSession session)
        {
            return SecureDelegator.GetAllSoftwareStatusTypes(_credentials, session);
        }

        public override SoftwareTypeCollection GetAllSoftwareTypes(DBSession session)
        {
            return SecureDelegator.GetAllSoftwareTypes(_credentials, session);
        }

        /// <summary>
        /// The remote control license figures come from three separate calls: allocated, available
        /// and total.
        /// </summary>
        public override int GetAllocatedRemoteControlLicenseCount(DBSession session)
        {
            return SecureDelegator.GetAllocatedRemoteControlLicenseCount(_credentials, session);
        }

        /// <summary>
        /// Every get-by-id method takes id as object, so any key type compiles and only the
        /// delegator can reject it.
        /// </summary>
        public override ApplicationServiceInstallation GetApplicationServiceInstallation(DBSession session, object id)
        {
            return SecureDelegator.GetApplicationServiceInstallation(_credentials, session, id);
        }

        public override ApplicationServiceVersion GetApplicationServiceVersion(DBSession session, object id)
        {
            return SecureDelegator.GetApplicationServiceVersion(_credentials, session, id);
        }

        public override Asset GetAsset(DBSession session, object id)
        {
            return SecureDelegator.GetAsset(_credentials, session, id);
        }

        /// <summary>
        /// Adds obtainLock to the overload above, which passes no lock flag.
        /// </summary>
        public override Asset GetAsset(DBSession session, object id, bool obtainLock)
        {
            return SecureDelegator.GetAsset(_credentials, session, id, obtainLock);
        }

        public override AssetInfo GetAssetInfo(DBSession session, object id)
        {
            return SecureDelegator.GetAssetInfo(_credentials, session, id);
        }

        /// <summary>
        /// Overloaded by argument type: an AssetInfoIdCollection of ids, or a User.
        /// </summary>
        public override AssetInfoCollection GetAssetInfos(DBSession session, AssetInfoIdCollection ids)
        {
            return SecureDelegator.GetAssetInfos(_credentials, session, ids);
        }

        public override AssetInfoCollection GetAssetInfos(DBSession session, User user)
        {
            return SecureDelegator.GetAssetInfos(_credentials, session, user);
        }

        public override AssetPermission GetAssetPermission(DBSession session, object id)
        {
            return SecureDelegator.GetAssetPermission(_credentials, session, id);
        }

        /// <summary>
        /// The batch form of GetAssetPermission, keyed by an IdCollection.
        /// </summary>
        public override AssetPermissionCollection GetAssetPermissions(DBSession session, IdCollection ids)
        {
            return SecureDelegator.GetAssetPermissions(_credentials, session, ids);
        }

        /// <summary>
        /// isComputer is passed alongside the id; the preview string is built by the delegator.
        /// </summary>
        public override string GetAssetPreview(DBSession dbSession, int assetId, bool isComputer)
        {
            return SecureDelegator.GetAssetPreview(_credentials, dbSession, assetId, isComputer);
        }

        public override AssetTagLink GetAssetTagLink(DBSession session, object id)
        {
            return SecureDelegator.GetAssetTagLink(_credentials, session, id);
        }

        public override AssetType GetAssetType(DBSession session, object id)
        {
            return SecureDelegator.GetAssetType(_credentials, session, id);
        }

        public override AssetTypeInfo GetAssetTypeInfo(DBSession session, object id)
        {
            return SecureDelegator.GetAssetTypeInfo(_credentials, session, id);
        }

        public override IdCollection GetAssetsFromAuditHistoryPurgeQueue(DBSession dbSession)
        {
            return SecureDelegator.GetAssetsFromAuditHistoryPurgeQueue(_credentials, dbSession);
        }

        public override AssetCollection GetAssociatedAssets(DBSession session, User user)
        {
            return SecureDelegator.GetAssociatedAssets(_credentials, session, user);
        }

        public override Audit GetAudit(DBSession session, object id)
        {
            return SecureDelegator.GetAudit(_credentials, session, id);
        }

        public override int GetAuditCount(DBSession session, Asset asset)
        {
            return SecureDelegator.GetAuditCount(_credentials, session, asset);
        }

        public override AuditQueue GetAuditQueue(DBSession session, object id)
        {
            return SecureDelegator.GetAuditQueue(_credentials, session, id);
        }

        public override int GetAvailableRemoteControlLicenseCount(DBSession session)
        {
            return SecureDelegator.GetAvailableRemoteControlLicenseCount(_credentials, session);
        }

        /// <summary>
        /// Looks up by capture log id instead of the object id used by GetAssetTagLink.
        /// </summary>
        public override AssetTagLink GetByCaptureLogId(DBSession session, int captureLogId)
        {
            return SecureDelegator.GetByCaptureLogId(_credentials, session, captureLogId);
        }

        public override AssetComponentDefinitionCollection GetComponentsBySystemAssetTypeId(DBSession dbSession, int assetTypeId)
        {
            return SecureDelegator.GetComponentsBySystemAssetTypeId(_credentials, dbSession, assetTypeId);
        }

        public override AssetTypeInfoCollection GetComputerHierarchicalAssetTypeInfos(DBSession dbSession)
        {
            return SecureDelegator.GetComputerHierarchicalAssetTypeInfos(_credentials, dbSession);
        }

        /// <summary>
        /// The data type getters for date, date-time, float, int, text and varchar each take only a
        /// session.
        /// </summary>
        public override ConfigurationDataType GetDateDataType(DBSession session)
        {
            return SecureDelegator.GetDateDataType(_credentials, session);
        }

        public override ConfigurationDataType GetDateTimeDataType(DBSession session)
        {
            return SecureDelegator.GetDateTimeDataType(_credentials, session);
        }

        /// <summary>
        /// Neither the password nor the key is checked or kept here; both go straight to the
        /// delegator with the credentials.
        /// </summary>
        public override string GetEncryptedAndEncodedPassword(string plainTextPassword, string encryptionKey)
        {
            return SecureDelegator.GetEncryptedAndEncodedPassword(_credentials, plainTextPassword, encryptionKey);
        }

        public override File GetFile(DBSession session, object id)
        {
            return SecureDelegator.GetFile(_credentials, session, id);
        }

        /// <summary>
        /// Returns the attachment bytes the delegator gives.
        /// </summary>
        public override byte[] GetFileAttachment(Asset asset, string attachmentName)
        {
            return SecureDelegator.GetFileAttachment(_credentials, asset, attachmentName);
        }

        /// <summary>
        /// This overload filters by asset and software status categorization. The one below takes
        /// ids and returns a FileCollection.
        /// </summary>
        public override AuditedFileCollection GetFiles(DBSession session, int assetId, BrariVan.Core.BOM.Inventory.SoftwareStatusCategorization softwareStatusCategorization)
        {
            return SecureDelegator.GetFiles(_credentials, session, assetId, softwareStatusCategorization);
        }

        public override FileCollection GetFiles(DBSession session, IdCollection ids)
        {
            return SecureDelegator.GetFiles(_credentials, session, ids);
        }

        public override ConfigurationDataType GetFloatDataType(DBSession session)
        {
            return SecureDelegator.GetFloatDataType(_credentials, session);
        }

        public override AssetTypeInfoCollection GetHierarchicalAssetTypeInfos(DBSession dbSession, Asset asset)
        {
            return SecureDelegator.GetHierarchicalAssetTypeInfos(_credentials, dbSession, asset);
        }

        /// <summary>
        /// Ignored assets and ignored scanned devices are fetched by separate calls.
        /// </summary>
        public override AssetCollection GetIgnoredAssets(DBSession session)
        {
            return SecureDelegator.GetIgnoredAssets(_credentials, session);
        }

        public override ScannedDeviceCollection GetIgnoredScannedDevice(DBSession session)
        {
            return SecureDelegator.GetIgnoredScannedDevice(_credentials, session);
        }

        public override InstalledFileCount GetInstalledFileCount(DBSession session, object id)
        {
            return SecureDelegator.GetInstalledFileCount(_credentials, session, id);
        }

        public override InstalledSoftware GetInstalledSoftware(DBSession session, object id)
        {
            return SecureDelegator.GetInstalledSoftware(_credentials, session, id);
        }

        public override InstalledSoftwareCount GetInstalledSoftwareCount(DBSession session, object id)
        {
            return SecureDelegator.GetInstalledSoftwareCount(_credentials, session, id);
        }

        public override InstalledSoftwareCollection GetInstalledSoftwares(DBSession session, IdCollection ids)
        {
            return SecureDelegator.GetInstalledSoftwares(_credentials, session, ids);
        }

        public override ConfigurationDataType GetIntDataType(DBSession session)
        {
            return SecureDelegator.GetIntDataType(_credentials, session);
        }

        /// <summary>
        /// Takes a SearchHandler, the type SearchInventory returns, and gives back the delegator's
        /// DataSet.
        /// </summary>
        public override DataSet GetInventorySearchResults(DBSession session, SearchHandler searchHandler)
        {
            return SecureDelegator.GetInventorySearchResults(_credentials, session, searchHandler);
        }

        public override Item GetItem(DBSession session, object id)
        {
            return SecureDelegator.GetItem(_credentials, session, id);
        }

        /// <summary>
        /// Counts across all the given asset ids in a single call.
        /// </summary>
        public override int GetItemCountForAssets(DBSession dbSession, IdCollection assetIds)
        {
            return SecureDelegator.GetItemCountForAssets(_credentials, dbSession, assetIds);
        }

        /// <summary>
        /// The licensed and unlicensed counts for files and programs are each a separate forwarded
        /// call.
        /// </summary>
        public override int GetLicensedAuditCount(DBSession session, Asset asset)
        {
            return SecureDelegator.GetLicensedAuditCount(_credentials, session, asset);
        }

        public override int GetLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            return SecureDelegator.GetLicensedFileInstallationsCount(_credentials, session, fileId);
        }

        public override int GetLicensedProgramInstallationsCount(DBSession session, int programId)
        {
            return SecureDelegator.GetLicensedProgramInstallationsCount(_credentials, session, programId);
        }

        /// <summary>
        /// Pairs with SearchMasterItems the way GetInventorySearchResults pairs with
        /// SearchInventory.
        /// </summary>
        public override DataSet GetMasterItemSearchResults(DBSession session, SearchHandler searchHandler)
        {
            return SecureDelegator.GetMasterItemSearchResults(_credentials, session, searchHandler);
        }

        public override ScannedDeviceCollection GetMatchedScannedDevice(DBSession session)
        {
            return SecureDelegator.GetMatchedScannedDevice(_credentials, session);
        }

        /// <summary>
        /// missingDate is a DateTime here, unlike the strings taken by the missing counts.
        /// </summary>
        public override AssetCollection GetMissingAssets(DBSession session, System.DateTime missingDate)
        {
            return SecureDelegator.GetMissingAssets(_credentials, session, missingDate);
        }

        public override ScannedDeviceCollection GetNewScannedDevice(DBSession session)
        {
            return SecureDelegator.GetNewScannedDevice(_credentials, session);
        }

        public override Product GetProduct(DBSession session, object id)
        {
            return SecureDelegator.GetProduct(_credentials, session, id);
        }

        /// <summary>
        /// Looks up by description and product type name instead of by id.
        /// </summary>
        public override Product GetProduct(DBSession session, string productDescription, string productType)
        {
            return SecureDelegator.GetProduct(_credentials, session, productDescription, productType);
        }

        public override ProductInfo GetProductInfo(DBSession session, object id)
        {
            return SecureDelegator.GetProductInfo(_credentials, session, id);
        }

        /// <summary>
        /// Works from a PropertyValue with no session.
        /// </summary>
        public override System.String GetProductNameForComponent(PropertyValue pv)
        {
            return SecureDelegator.GetProductNameForComponent(_credentials, pv);
        }

        public override ProductType GetProductType(DBSession session, object id)
        {
            return SecureDelegator.GetProductType(_credentials, session, id);
        }

        /// <summary>
        /// Looks up by name instead of by id.
        /// </summary>
        public override ProductType GetProductType(DBSession session, string name)
        {
            return SecureDelegator.GetProductType(_credentials, session, name);
        }

        public override ProductTypeInfo GetProductTypeInfo(DBSession session, object id)
        {
            return SecureDelegator.GetProductTypeInfo(_credentials, session, id);
        }

        public override AssetPropertyDefinition GetPropertyDefinition(DBSession dbSession, int id, string description)
        {
            return SecureDelegator.GetPropertyDefinition(_credentials, dbSession, id, description);
        }

        /// <summary>
        /// Takes the Audit object itself; GetPropertyValueForEdit adds the property value id.
        /// </summary>
        public override PropertySnapShot GetPropertySnapShot(DBSession dbSession, Audit audit)
        {
            return SecureDelegator.GetPropertySnapShot(_credentials, dbSession, audit);
        }

        public override PropertyValue GetPropertyValueForEdit(DBSession dbSession, Audit audit, int propertyValueId)
        {
            return SecureDelegator.GetPropertyValueForEdit(_credentials, dbSession, audit, propertyValueId);
        }

        public override AssetTypeCollection GetRootAssetTypes(DBSession session)
        {
            return SecureDelegator.GetRootAssetTypes(_credentials, session);
        }

        public override ScannedDevice GetScannedDevice(DBSession session, object id)
        {
            return SecureDelegator.GetScannedDevice(_credentials, session, id);
        }

        public override ConfigurationDataType GetTextDataType(DBSession session)
        {
            return SecureDelegator.GetTextDataType(_credentials, session);
        }

        public override int GetTotalRemoteControlLicenseCount(DBSession session)
        {
            return SecureDelegator.GetTotalRemoteControlLicenseCount(_credentials, session);
        }

        public override int GetUnLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            return SecureDelegator.GetUnLicensedFileInstallationsCount(_credentials, session, fileId);
        }

        public override int GetUnLicensedProgramInstallationsCount(DBSession session, int programId)
        {
            return SecureDelegator.GetUnLicensedProgramInstallationsCount(_credentials, session, programId);
        }

        /// <summary>
        /// Returns the delegator's generic list of device id strings.
        /// </summary>
        public override System.Collections.Generic.IList<string> GetValidBarCodeDeviceIds()
        {
            return SecureDelegator.GetValidBarCodeDeviceIds(_credentials);
        }

        public override ConfigurationDataType GetVarCharDataType(DBSession session)
        {
            return SecureDelegator.GetVarCharDataType(_credentials, session);
        }

        /// <summary>
        /// Passes the asset and the new user together.
        /// </summary>
        public override void HandleUserChanged(DBSession dbSession, Asset asset, User user)
        {
            SecureDelegator.HandleUserChanged(_credentials, dbSession, asset, user);
        }

        /// <summary>
        /// The lock-aware overload; the next one has neither acquireLockFirst nor failedToLockIds.
        /// shouldLicense is passed through as true or false.
        /// </summary>
        public override int LicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            return SecureDelegator.LicenseAssetsForFile(_credentials, dbSession, assetIds, fileId, shouldLicense, acquireLockFirst, out failedToLockIds);
        }

        public override int LicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense)
        {
            return SecureDelegator.LicenseAssetsForFile(_credentials, dbSession, assetIds, fileId, shouldLicense);
        }

        /// <summary>
        /// Same overload pair as for files, with programId in place of fileId.
        /// </summary>
        public override int LicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            return SecureDelegator.LicenseAssetsForProgram(_credentials, dbSession, assetIds, programId, shouldLicense, acquireLockFirst, out failedToLockIds);
        }

        public override int LicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense)
        {
            return SecureDelegator.LicenseAssetsForProgram(_credentials, dbSession, assetIds, programId, shouldLicense);
        }

        /// <summary>
        /// Turns the relation around: many file ids for one asset, with no lock options.
        /// </summary>
        public override int LicenseFilesForAsset(DBSession dbSession, IdCollection fileIds, int assetId, bool shouldLicense)
        {
            return SecureDelegator.LicenseFilesForAsset(_credentials, dbSession, fileIds, assetId, shouldLicense);
        }

        public override int LicenseProgramsForAsset(DBSession dbSession, IdCollection programIds, int assetId, bool shouldLicense)
        {
            return SecureDelegator.LicenseProgramsForAsset(_credentials, dbSession, programIds, assetId, shouldLicense);
        }

        /// <summary>
        /// Has no return value and no ids; only the session goes along.
        /// </summary>
        public override void LoadAllAssetComponents(DBSession dbSession)
        {
            SecureDelegator.LoadAllAssetComponents(_credentials, dbSession);
        }

        /// <summary>
        /// Returns the delegator's bool. UnlockAsset is the counterpart with the same shape.
        /// </summary>
        public override bool LockAsset(DBSession session, Asset lockableObject)
        {
            return SecureDelegator.LockAsset(_credentials, session, lockableObject);
        }

        /// <summary>
        /// The batch form: instead of a bool, ids that could not be locked come back in
        /// failedToLockIds.
        /// </summary>
        public override void LockAssets(DBSession session, IdCollection assetIds, out IdCollection failedToLockIds)
        {
            SecureDelegator.LockAssets(_credentials, session, assetIds, out failedToLockIds);
        }

        /// <summary>
        /// Like ApplyBarCodeChanges, this call carries no session.
        /// </summary>
        public override void MatchBarCodeAssets(int techncianId)
        {
            SecureDelegator.MatchBarCodeAssets(_credentials, techncianId);
        }

        /// <summary>
        /// The three ids are passed in the order scanned device, asset, asset type.
        /// </summary>
        public override void MergeScannedDevice(DBSession dbSession, int scannedDeviceID, int assetID, int assetTypeID)
        {
            SecureDelegator.MergeScannedDevice(_credentials, dbSession, scannedDeviceID, assetID, assetTypeID);
        }

        public override void PersistApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o)
        {
            SecureDelegator.PersistApplicationServiceInstallation(_credentials, session, o);
        }

        public override void PersistApplicationServiceVersion(DBSession session, ApplicationServiceVersion o)
        {
            SecureDelegator.PersistApplicationServiceVersion(_credentials, session, o);
        }

        /// <summary>
        /// Takes an asset named as locked; no lock is checked or taken here.
        /// </summary>
        public override void PersistAsset(DBSession session, Asset lockedAsset)
        {
            SecureDelegator.PersistAsset(_credentials, session, lockedAsset);
        }

        public override void PersistAssetType(DBSession session, AssetType o)
        {
            SecureDelegator.PersistAssetType(_credentials, session, o);
        }

        public override void PersistAuditedFile(DBSession session, AuditedFile o)
        {
            SecureDelegator.PersistAuditedFile(_credentials, session, o);
        }

        public override void PersistAuditedSoftware(DBSession session, AuditedSoftware o)
        {
            SecureDelegator.PersistAuditedSoftware(_credentials, session, o);
        }

        public override void PersistFile(DBSession session, File o)
        {
            SecureDelegator.PersistFile(_credentials, session, o);
        }

        public override void PersistImage(DBSession session, Image o)
        {
            SecureDelegator.PersistImage(_credentials, session, o);
        }

        public override void PersistInstalledSoftware(DBSession session, InstalledSoftware o)
        {
            SecureDelegator.PersistInstalledSoftware(_credentials, session, o);
        }

        public override void PersistItem(DBSession session, Item o)
        {
            SecureDelegator.PersistItem(_credentials, session, o);
        }

        /// <summary>
        /// The overload with cascadeToAllItems; the two-argument overload below passes no such
        /// flag.
        /// </summary>
        public override void PersistProduct(DBSession session, Product product, bool cascadeToAllItems)
        {
            SecureDelegator.PersistProduct(_credentials, session, product, cascadeToAllItems);
        }

        public override void PersistProduct(DBSession session, Product o)
        {
            SecureDelegator.PersistProduct(_credentials, session, o);
        }

        public override void PersistProductType(DBSession session, ProductType o)
        {
            SecureDelegator.PersistProductType(_credentials, session, o);
        }

        /// <summary>
        /// Returns the new Asset the delegator creates; assetTypeOfNewAsset is passed unchecked.
        /// </summary>
        public override Asset PromoteHardwareToAsset(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value, AssetType assetTypeOfNewAsset)
        {
            return SecureDelegator.PromoteHardwareToAsset(_credentials, session, lockedAsset, propertyDefinition, value, assetTypeOfNewAsset);
        }

        /// <summary>
        /// Promotes an item instead of a hardware property value, and likewise returns the new
        /// Asset.
        /// </summary>
        public override Asset PromoteItemToAsset(DBSession session, Item item, AssetType assetTypeOfNewAsset)
        {
            return SecureDelegator.PromoteItemToAsset(_credentials, session, item, assetTypeOfNewAsset);
        }

        /// <summary>
        /// Purges by a single int id, whereas the queue methods work on the whole queue.
        /// </summary>
        public override void PurgeAssetAuditHistory(DBSession dbSession, int id)
        {
            SecureDelegator.PurgeAssetAuditHistory(_credentials, dbSession, id);
        }

        public override void PurgeAuditQueue(DBSession dbSession)
        {
            SecureDelegator.PurgeAuditQueue(_credentials, dbSession);
        }

        /// <summary>
        /// Takes only the session, like the two audit queue methods.
        /// </summary>
        public override void PurgeScannedDeviceLog(DBSession dbSession)
        {
            SecureDelegator.PurgeScannedDeviceLog(_credentials, dbSession);
        }

        public override void RemovedAssociatedCompanyUniqueAssetId(Asset lockedAsset)
        {
            SecureDelegator.RemovedAssociatedCompanyUniqueAssetId(_credentials, lockedAsset);
        }

        /// <summary>
        /// RestoreDeletedItem and SoftDeleteItem take only the item, with no session.
        /// </summary>
        public override void RestoreDeletedItem(Item item)
        {
            SecureDelegator.RestoreDeletedItem(_credentials, item);
        }

        /// <summary>
        /// The retire counterpart of DeleteAssetsAndHandleAllTrackedItemsInBatch, with
        /// retireDateTime added.
        /// </summary>
        public override RetireAssetsResult RetireAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, bool transferItemsToUnassignedEquipment)
        {
            return SecureDelegator.RetireAssetsAndHandleAllTrackedItemsInBatch(_credentials, session, assetIds, retireDateTime, transferItemsToUnassignedEquipment);
        }

        /// <summary>
        /// Same two out collections as DeleteAssetsInBatch, plus the retire time.
        /// </summary>
        public override void RetireAssetsInBatch(DBSession dbSession, IdCollection assetIds, DateTime retireDateTime, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            SecureDelegator.RetireAssetsInBatch(_credentials, dbSession, assetIds, retireDateTime, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);
        }

        /// <summary>
        /// The search terms string is passed as given; the SearchHandler returned is the
        /// delegator's.
        /// </summary>
        public override SearchHandler SearchInventory(DBSession session, string searchTerms)
        {
            return SecureDelegator.SearchInventory(_credentials, session, searchTerms);
        }

        public override SearchHandler SearchMasterItems(DBSession session, string searchTerms)
        {
            return SecureDelegator.SearchMasterItems(_credentials, session, searchTerms);
        }

        public override void SoftDeleteItem(Item item)
        {
            SecureDelegator.SoftDeleteItem(_credentials, item);
        }

        /// <summary>
        /// The collection form of SoftDeleteItem.
        /// </summary>
        public override void SoftDeleteItems(ItemCollection items)
        {
            SecureDelegator.SoftDeleteItems(_credentials, items);
        }

        /// <summary>
        /// Has no destination asset; the overload below adds lockedDestinationAsset.
        /// </summary>
        public override Item TransferHardwareToItem(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            return SecureDelegator.TransferHardwareToItem(_credentials, session, lockedAsset, propertyDefinition, value);
        }

        public override Item TransferHardwareToItem(DBSession session, Asset lockedAsset, Asset lockedDestinationAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            return SecureDelegator.TransferHardwareToItem(_credentials, session, lockedAsset, lockedDestinationAsset, propertyDefinition, value);
        }

        /// <summary>
        /// The item goes to the given locked asset; the next method sends a single item to
        /// unassigned instead.
        /// </summary>
        public override void TransferItemToAsset(DBSession session, Item item, Asset lockedAsset)
        {
            SecureDelegator.TransferItemToAsset(_credentials, session, item, lockedAsset);
        }

        public override void TransferItemToUnassigned(DBSession session, Item item)
        {
            SecureDelegator.TransferItemToUnassigned(_credentials, session, item);
        }

        /// <summary>
        /// Has the same parameters as the InBatch method that follows; both forward without change.
        /// </summary>
        public override void TransferItemsToUnassigned(DBSession dbSession, ItemIdCollection itemIds)
        {
            SecureDelegator.TransferItemsToUnassigned(_credentials, dbSession, itemIds);
        }

        public override void TransferItemsToUnassignedInBatch(DBSession session, ItemIdCollection itemIds)
        {
            SecureDelegator.TransferItemsToUnassignedInBatch(_credentials, session, itemIds);
        }

        /// <summary>
        /// Takes a collection of scanned devices in a single call.
        /// </summary>
        public override void TransferScannedDevicesToInventory(DBSession session, ScannedDeviceCollection scannedDevices)
        {
            SecureDelegator.TransferScannedDevicesToInventory(_credentials, session, scannedDevices);
        }

        /// <summary>
        /// Both the bool and the out asset come from the delegator; on false, asset holds whatever
        /// the delegator assigned.
        /// </summary>
        public override bool TryGetPrimaryAsset(DBSession session, User user, out Asset asset)
        {
            return SecureDelegator.TryGetPrimaryAsset(_credentials, session, user, out asset);
        }

        public override bool UnlockAsset(DBSession session, Asset lockableObject)
        {
            return SecureDelegator.UnlockAsset(_credentials, session, lockableObject);
        }

        /// <summary>
        /// Passes the user info with three lookup collections. The department and department-number
        /// updates below take the same two department collections.
        /// </summary>
        public override void UpdateAssetAssociatedUser(DBSession session, Asset lockedAsset, UserInfo userInfo, LocationInfoCollection locationInfos, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            SecureDelegator.UpdateAssetAssociatedUser(_credentials, session, lockedAsset, userInfo, locationInfos, departmentInfos, departmentNumberInfos);
        }

        public override void UpdateAssetDepartment(DBSession session, Asset lockedAsset, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            SecureDelegator.UpdateAssetDepartment(_credentials, session, lockedAsset, department, departmentInfos, departmentNumberInfos);
        }

        public override void UpdateAssetDepartmentNumber(DBSession session, Asset lockedAsset, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            SecureDelegator.UpdateAssetDepartmentNumber(_credentials, session, lockedAsset, departmentNumberInfo, departmentInfos, departmentNumberInfos);
        }

        /// <summary>
        /// UpdateProduct and UpdateProductType are separate from the Persist methods and forward in
        /// the same way.
        /// </summary>
        public override void UpdateProduct(DBSession session, Product o)
        {
            SecureDelegator.UpdateProduct(_credentials, session, o);
        }

        public override void UpdateProductType(DBSession session, ProductType o)
        {
            SecureDelegator.UpdateProductType(_credentials, session, o);
        }
    }
}
