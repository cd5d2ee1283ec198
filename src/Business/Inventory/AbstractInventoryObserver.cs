/*
 * Gives each inventory operation an empty virtual Pre and Post hook, named after the operation and
 * taking its arguments, so a subclass overrides only the hooks it needs and inherits no-ops for
 * the rest. A Pre hook with out parameters must assign them, so the base assigns default. The
 * matching Post hook takes the same values by ref, so an override can read or replace them. The
 * class holds no state and never calls its own hooks, so the order in which they run is set
 * entirely by whoever calls them.
 */
using System;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;

namespace BrariVan.Business.Inventory
{
    public abstract class AbstractInventoryObserver
    {
        /// <summary>
        /// Every base body here and below is empty, so calling base from an override adds nothing
        /// (except for the out assignments noted further down). A subclass that overrides none of
        /// these hooks behaves like this class itself.
        /// </summary>
        public virtual void PreAddAllAssetsToAuditHistoryPurgeQueue(DBSession dbSession) { }
        public virtual void PostAddAllAssetsToAuditHistoryPurgeQueue(DBSession dbSession) { }

        /// <summary>
        /// Each hook returns void, so nothing comes back to the caller as a return value; only the
        /// out and ref hooks further down can hand values back.
        /// </summary>
        public virtual void PreAddAssetsToAuditHistoryPurgeQueue(DBSession dbSession, IdCollection assetIds) { }
        public virtual void PostAddAssetsToAuditHistoryPurgeQueue(DBSession dbSession, IdCollection assetIds) { }

        /// <summary>
        /// Count hooks receive no count: they take only the session and return void, so neither Pre
        /// nor Post can see or change a number.
        /// </summary>
        public virtual void PreAllAuditedAssetsCount(DBSession dbSession) { }
        public virtual void PostAllAuditedAssetsCount(DBSession dbSession) { }

        /// <summary>
        /// These take no DBSession, unlike most hooks. The technician id is an int passed by value,
        /// so reassigning it inside an override does not reach the caller.
        /// </summary>
        public virtual void PreApplyBarCodeChanges(int technicianId) { }
        public virtual void PostApplyBarCodeChanges(int technicianId) { }

        public virtual void PreAssetsAuditedFirstTimeCount(DBSession dbSession) { }
        public virtual void PostAssetsAuditedFirstTimeCount(DBSession dbSession) { }

        /// <summary>
        /// The only pair with no parameters; an override has nothing from the call but its own
        /// instance state.
        /// </summary>
        public virtual void PreBarCodeDeviceLicensesAreExceeded() { }
        public virtual void PostBarCodeDeviceLicensesAreExceeded() { }

        /// <summary>
        /// The missing-since value arrives as a string, not a DateTime, and the base does not parse
        /// or check it.
        /// </summary>
        public virtual void PreBarcodedAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString) { }
        public virtual void PostBarcodedAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString) { }

        /// <summary>
        /// The filter string is passed through unchecked; a null or empty filter reaches an
        /// override as is.
        /// </summary>
        public virtual void PreBarcodedAssetsNewCount(DBSession dbSession, string filter) { }
        public virtual void PostBarcodedAssetsNewCount(DBSession dbSession, string filter) { }

        /// <summary>
        /// Overloads of one name are separate virtual methods. Overriding this two-argument
        /// BuildAsset hook leaves the three-argument one below with its empty base body, so a
        /// subclass that wants both must override both.
        /// </summary>
        public virtual void PreBuildAsset(DBSession session, AssetTypeInfo assetTypeInfo) { }
        public virtual void PostBuildAsset(DBSession session, AssetTypeInfo assetTypeInfo) { }

        /// <summary>
        /// The bool is passed by value, so an override that changes useMetadataDefaultValues
        /// changes only its own copy.
        /// </summary>
        public virtual void PreBuildAsset(DBSession session, AssetTypeInfo assetTypeInfo, bool useMetadataDefaultValues) { }
        public virtual void PostBuildAsset(DBSession session, AssetTypeInfo assetTypeInfo, bool useMetadataDefaultValues) { }

        public virtual void PreBuildAssetTypeName(int assetTypeId) { }
        public virtual void PostBuildAssetTypeName(int assetTypeId) { }

        /// <summary>
        /// Although the name reads as a check, the hook is void, so no yes-or-no answer can come
        /// back through it.
        /// </summary>
        public virtual void PreCanAssetBeCopied(DBSession session, Asset asset) { }
        public virtual void PostCanAssetBeCopied(DBSession session, Asset asset) { }

        public virtual void PreCanChangeSystemAssetType(DBSession session, Asset asset) { }
        public virtual void PostCanChangeSystemAssetType(DBSession session, Asset asset) { }

        /// <summary>
        /// No session here. The string value is immutable and passed by value, so an override can
        /// neither alter nor replace the caller's string.
        /// </summary>
        public virtual void PreCanHardwareBeTransferedToItem(Asset asset, AssetPropertyDefinition propertyDefinition, string value) { }
        public virtual void PostCanHardwareBeTransferedToItem(Asset asset, AssetPropertyDefinition propertyDefinition, string value) { }

        /// <summary>
        /// The out parameter must be assigned before a Pre hook returns normally, so the base
        /// writes default(IdCollection). An override that sets failedToLockIds and then calls base
        /// has it reset to default, so base must be called first or not at all.
        /// </summary>
        public virtual void PreChangeAssetLocationInBatch(DBSession dbSession, IdCollection assetIds, LocationInfo newLocationInfo, bool acquireLockFirst, out IdCollection failedToLockIds) { failedToLockIds = default; }
        /// <summary>
        /// The Post twin takes the same value by ref, so the caller must pass an assigned variable,
        /// and anything an override assigns to it is what the caller sees after return.
        /// </summary>
        public virtual void PostChangeAssetLocationInBatch(DBSession dbSession, IdCollection assetIds, LocationInfo newLocationInfo, bool acquireLockFirst, ref IdCollection failedToLockIds) { }

        /// <summary>
        /// Same out/ref pattern as the location batch above; the new eligibility state and the lock
        /// flag are plain bools passed by value.
        /// </summary>
        public virtual void PreChangeAssetScheduledAuditEligibleInBatch(DBSession session, IdCollection assetIds, bool newScheduledAuditEligibleState, bool acquireLockFirst, out IdCollection failedToLockIds) { failedToLockIds = default; }
        public virtual void PostChangeAssetScheduledAuditEligibleInBatch(DBSession session, IdCollection assetIds, bool newScheduledAuditEligibleState, bool acquireLockFirst, ref IdCollection failedToLockIds) { }

        /// <summary>
        /// Receives the old and the new AssetType along with the asset, so an override can compare
        /// the two directly.
        /// </summary>
        public virtual void PreChangeAssetType(DBSession dbSession, Asset lockedAsset, AssetType oldAssetType, AssetType newAssetType) { }
        public virtual void PostChangeAssetType(DBSession dbSession, Asset lockedAsset, AssetType oldAssetType, AssetType newAssetType) { }

        /// <summary>
        /// Two out parameters: the base assigns both to default, and an override must assign both
        /// on every path that returns normally, or it does not compile.
        /// </summary>
        public virtual void PreChangeAssetTypeInBatch(DBSession dbSession, IdCollection assetIds, AssetType newAssetType, out IdCollection failedToLockIds, out IdCollection assetTypesNotChangeable) { failedToLockIds = default; assetTypesNotChangeable = default; }
        /// <summary>
        /// Both collections come back by ref, so an override may replace either one without
        /// touching the other.
        /// </summary>
        public virtual void PostChangeAssetTypeInBatch(DBSession dbSession, IdCollection assetIds, AssetType newAssetType, ref IdCollection failedToLockIds, ref IdCollection assetTypesNotChangeable) { }

        /// <summary>
        /// The user is passed along with the ids; otherwise the out/ref contract is the same as in
        /// the other batch hooks.
        /// </summary>
        public virtual void PreChangeAssetUserInBatch(DBSession dbSession, IdCollection assetIds, User user, bool acquireLockFirst, out IdCollection failedToLockIds) { failedToLockIds = default; }
        public virtual void PostChangeAssetUserInBatch(DBSession dbSession, IdCollection assetIds, User user, bool acquireLockFirst, ref IdCollection failedToLockIds) { }

        /// <summary>
        /// Here the out value is an int, so the base sets currentCheckedVersion to 0. For example,
        /// with previousCheckedVersion 7 and no override, the caller's variable holds 0 after this
        /// Pre hook returns.
        /// </summary>
        public virtual void PreCheckIfAssetsDeleted(DBSession dbSession, int previousCheckedVersion, out int currentCheckedVersion) { currentCheckedVersion = default; }
        /// <summary>
        /// The ref int lets a Post override replace the version the caller keeps; setting it from 0
        /// to 8 is seen by the caller after return.
        /// </summary>
        public virtual void PostCheckIfAssetsDeleted(DBSession dbSession, int previousCheckedVersion, ref int currentCheckedVersion) { }

        /// <summary>
        /// Both batch sizes are ints passed by value, and the base neither checks nor uses them, so
        /// zero or negative sizes reach an override unchanged.
        /// </summary>
        public virtual void PreCleanUpDeletedAssets(DBSession session, int deleteBatchSize, int deleteAuditsBatchSize) { }
        public virtual void PostCleanUpDeletedAssets(DBSession session, int deleteBatchSize, int deleteAuditsBatchSize) { }

        public virtual void PreClearAuditQueue(DBSession dbSession) { }
        public virtual void PostClearAuditQueue(DBSession dbSession) { }

        /// <summary>
        /// The four Convert overloads differ only in the info type. The compiler picks one from the
        /// argument's compile-time type, so an argument typed as object binds to none of them.
        /// </summary>
        public virtual void PreConvert(DBSession session, AssetInfo info) { }
        public virtual void PostConvert(DBSession session, AssetInfo info) { }

        public virtual void PreConvert(DBSession session, AssetTypeInfo info) { }
        public virtual void PostConvert(DBSession session, AssetTypeInfo info) { }

        public virtual void PreConvert(DBSession session, ProductInfo info) { }
        public virtual void PostConvert(DBSession session, ProductInfo info) { }

        public virtual void PreConvert(DBSession session, ProductTypeInfo info) { }
        public virtual void PostConvert(DBSession session, ProductTypeInfo info) { }

        /// <summary>
        /// CopyAsset overloads differ in the second parameter: an int assetId here, an Asset in the
        /// pair below. Each must be overridden on its own.
        /// </summary>
        public virtual void PreCopyAsset(DBSession session, int assetId, int numberOfCopies, bool copyItems) { }
        public virtual void PostCopyAsset(DBSession session, int assetId, int numberOfCopies, bool copyItems) { }

        public virtual void PreCopyAsset(DBSession session, Asset lockedAsset, int numberOfCopies, bool copyItems) { }
        public virtual void PostCopyAsset(DBSession session, Asset lockedAsset, int numberOfCopies, bool copyItems) { }

        public virtual void PreCopyProductInformation(DBSession session, Product product, Item item) { }
        public virtual void PostCopyProductInformation(DBSession session, Product product, Item item) { }

        /// <summary>
        /// Hooks with a lockedAsset parameter take the Asset object itself rather than its id.
        /// </summary>
        public virtual void PreCreateEmptyAudit(DBSession dbSession, Asset lockedAsset) { }
        public virtual void PostCreateEmptyAudit(DBSession dbSession, Asset lockedAsset) { }

        /// <summary>
        /// The file content is an array, which is a reference type. An override sees the caller's
        /// array itself, so writes to its elements are visible to the caller; reassigning the
        /// parameter is not.
        /// </summary>
        public virtual void PreCreateFileAttachment(byte[] fileContent, Asset asset, string attachmentName) { }
        public virtual void PostCreateFileAttachment(byte[] fileContent, Asset asset, string attachmentName) { }

        public virtual void PreCreateItemFromProduct(DBSession session, Asset lockedAsset, Product product) { }
        public virtual void PostCreateItemFromProduct(DBSession session, Asset lockedAsset, Product product) { }

        public virtual void PreCreateProduct(DBSession session, Product product) { }
        public virtual void PostCreateProduct(DBSession session, Product product) { }

        public virtual void PreCreateProductType(DBSession session, ProductType o) { }
        public virtual void PostCreateProductType(DBSession session, ProductType o) { }

        public virtual void PreDeleteApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o) { }
        public virtual void PostDeleteApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o) { }

        public virtual void PreDeleteApplicationServiceVersion(DBSession session, ApplicationServiceVersion o) { }
        public virtual void PostDeleteApplicationServiceVersion(DBSession session, ApplicationServiceVersion o) { }

        public virtual void PreDeleteAssetType(DBSession dbSession, AssetType assetType) { }
        public virtual void PostDeleteAssetType(DBSession dbSession, AssetType assetType) { }

        public virtual void PreDeleteAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, bool transferItemsToUnassignedEquipment) { }
        public virtual void PostDeleteAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, bool transferItemsToUnassignedEquipment) { }

        /// <summary>
        /// Two out collections, both reset to default by the base. An override that fills only
        /// failedToLockIds still has to assign failedToLockSoftwareTitleAssetIds.
        /// </summary>
        public virtual void PreDeleteAssetsInBatch(DBSession dbSession, IdCollection assetIds, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds) { failedToLockIds = default; failedToLockSoftwareTitleAssetIds = default; }
        public virtual void PostDeleteAssetsInBatch(DBSession dbSession, IdCollection assetIds, bool acquireLockFirst, ref IdCollection failedToLockIds, ref IdCollection failedToLockSoftwareTitleAssetIds) { }

        public virtual void PreDeleteFileAttachment(Asset asset, string attachmentName) { }
        public virtual void PostDeleteFileAttachment(Asset asset, string attachmentName) { }

        public virtual void PreDeleteFileAttachments(Asset asset) { }
        public virtual void PostDeleteFileAttachments(Asset asset) { }

        /// <summary>
        /// DeleteFileAttachments is overloaded on Asset and AssetIdCollection, and a call binds by
        /// argument type, so overriding one leaves the other a no-op.
        /// </summary>
        public virtual void PreDeleteFileAttachments(AssetIdCollection assetIds) { }
        public virtual void PostDeleteFileAttachments(AssetIdCollection assetIds) { }

        public virtual void PreDeleteProduct(DBSession session, Product o) { }
        public virtual void PostDeleteProduct(DBSession session, Product o) { }

        public virtual void PreDeleteProductType(DBSession session, ProductType o) { }
        public virtual void PostDeleteProductType(DBSession session, ProductType o) { }

        public virtual void PreDiscoveredAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString) { }
        public virtual void PostDiscoveredAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString) { }

        public virtual void PreDiscoveredAssetsNewCount(DBSession dbSession) { }
        public virtual void PostDiscoveredAssetsNewCount(DBSession dbSession) { }

        public virtual void PreFindAssetTypesByName(DBSession session, string name) { }
        public virtual void PostFindAssetTypesByName(DBSession session, string name) { }

        /// <summary>
        /// The parent is typed object, so any value is accepted, a boxed int included; the base
        /// never inspects it.
        /// </summary>
        public virtual void PreFindAssetTypesByNameAndParent(DBSession session, string name, object parent) { }
        public virtual void PostFindAssetTypesByNameAndParent(DBSession session, string name, object parent) { }

        public virtual void PreFindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int systemTypeId) { }
        public virtual void PostFindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int systemTypeId) { }

        public virtual void PreFindComponentsByAssetType(DBSession session, int systemAssetTypeId) { }
        public virtual void PostFindComponentsByAssetType(DBSession session, int systemAssetTypeId) { }

        /// <summary>
        /// The serial number is the only search argument, and no matching items are handed to
        /// either hook.
        /// </summary>
        public virtual void PreFindItemsBySerialNumber(DBSession session, string serialNumber) { }
        public virtual void PostFindItemsBySerialNumber(DBSession session, string serialNumber) { }

        public virtual void PreFindNotSystemTypeChangeableAssetsForAssetList(DBSession dbSession, IdCollection assetIds) { }
        public virtual void PostFindNotSystemTypeChangeableAssetsForAssetList(DBSession dbSession, IdCollection assetIds) { }

        public virtual void PreFindProductTypesByName(DBSession session, string productName) { }
        public virtual void PostFindProductTypesByName(DBSession session, string productName) { }

        public virtual void PreFindProductsByName(DBSession session, string productName) { }
        public virtual void PostFindProductsByName(DBSession session, string productName) { }

        public virtual void PreFindPropertyDefinitions(DBSession session, int id, string description) { }
        public virtual void PostFindPropertyDefinitions(DBSession session, int id, string description) { }

        public virtual void PreFindTitlesForFile(DBSession session, int fileId) { }
        public virtual void PostFindTitlesForFile(DBSession session, int fileId) { }

        public virtual void PreFindTitlesForProgram(DBSession session, int programId) { }
        public virtual void PostFindTitlesForProgram(DBSession session, int programId) { }

        /// <summary>
        /// The GetAllApplicationServiceInstallations overloads differ by the int assetId; a call
        /// that passes an asset id reaches only the second pair.
        /// </summary>
        public virtual void PreGetAllApplicationServiceInstallations(DBSession session) { }
        public virtual void PostGetAllApplicationServiceInstallations(DBSession session) { }

        public virtual void PreGetAllApplicationServiceInstallations(DBSession session, int assetId) { }
        public virtual void PostGetAllApplicationServiceInstallations(DBSession session, int assetId) { }

        public virtual void PreGetAllApplicationServiceVersions(DBSession session) { }
        public virtual void PostGetAllApplicationServiceVersions(DBSession session) { }

        public virtual void PreGetAllAssetAutoLogEntries(DBSession session, int assetId) { }
        public virtual void PostGetAllAssetAutoLogEntries(DBSession session, int assetId) { }

        /// <summary>
        /// Query hooks like these take only the session, so a Post override is not handed the
        /// returned infos or types and cannot inspect or filter them through its parameters.
        /// </summary>
        public virtual void PreGetAllAssetInfos(DBSession session) { }
        public virtual void PostGetAllAssetInfos(DBSession session) { }

        public virtual void PreGetAllAssetTypeInfos(DBSession session) { }
        public virtual void PostGetAllAssetTypeInfos(DBSession session) { }

        public virtual void PreGetAllAssetTypes(DBSession session) { }
        public virtual void PostGetAllAssetTypes(DBSession session) { }

        public virtual void PreGetAllAssetsByFileId(DBSession session, int fileId) { }
        public virtual void PostGetAllAssetsByFileId(DBSession session, int fileId) { }

        public virtual void PreGetAllAuditTypes(DBSession session) { }
        public virtual void PostGetAllAuditTypes(DBSession session) { }

        public virtual void PreGetAllAutoLogEntries(DBSession session) { }
        public virtual void PostGetAllAutoLogEntries(DBSession session) { }

        public virtual void PreGetAllComputerAssetIds(DBSession session) { }
        public virtual void PostGetAllComputerAssetIds(DBSession session) { }

        public virtual void PreGetAllHierarchicalAssetTypeInfos(DBSession dbSession) { }
        public virtual void PostGetAllHierarchicalAssetTypeInfos(DBSession dbSession) { }

        public virtual void PreGetAllImages(DBSession session) { }
        public virtual void PostGetAllImages(DBSession session) { }

        public virtual void PreGetAllProductInfos(DBSession session) { }
        public virtual void PostGetAllProductInfos(DBSession session) { }

        public virtual void PreGetAllProductTypeInfos(DBSession session) { }
        public virtual void PostGetAllProductTypeInfos(DBSession session) { }

        public virtual void PreGetAllProductTypes(DBSession session) { }
        public virtual void PostGetAllProductTypes(DBSession session) { }

        public virtual void PreGetAllProducts(DBSession session) { }
        public virtual void PostGetAllProducts(DBSession session) { }

        public virtual void PreGetAllSoftwareStatusTypes(DBSession session) { }
        public virtual void PostGetAllSoftwareStatusTypes(DBSession session) { }

        public virtual void PreGetAllSoftwareTypes(DBSession session) { }
        public virtual void PostGetAllSoftwareTypes(DBSession session) { }

        /// <summary>
        /// License count hooks take only the session and return nothing, so they cannot supply or
        /// change a count.
        /// </summary>
        public virtual void PreGetAllocatedRemoteControlLicenseCount(DBSession session) { }
        public virtual void PostGetAllocatedRemoteControlLicenseCount(DBSession session) { }

        /// <summary>
        /// Id hooks take object id, so an int id is boxed. For example, 42 arrives as a boxed
        /// Int32: (int)id gives 42, but (long)id throws InvalidCastException.
        /// </summary>
        public virtual void PreGetApplicationServiceInstallation(DBSession session, object id) { }
        public virtual void PostGetApplicationServiceInstallation(DBSession session, object id) { }

        public virtual void PreGetApplicationServiceVersion(DBSession session, object id) { }
        public virtual void PostGetApplicationServiceVersion(DBSession session, object id) { }

        public virtual void PreGetAsset(DBSession session, object id) { }
        public virtual void PostGetAsset(DBSession session, object id) { }

        /// <summary>
        /// Separate from the two-argument GetAsset pair above; the obtainLock bool selects this
        /// overload and is passed by value.
        /// </summary>
        public virtual void PreGetAsset(DBSession session, object id, bool obtainLock) { }
        public virtual void PostGetAsset(DBSession session, object id, bool obtainLock) { }

        public virtual void PreGetAssetInfo(DBSession session, object id) { }
        public virtual void PostGetAssetInfo(DBSession session, object id) { }

        /// <summary>
        /// GetAssetInfos is overloaded on AssetInfoIdCollection and on User, and the two must be
        /// overridden separately.
        /// </summary>
        public virtual void PreGetAssetInfos(DBSession session, AssetInfoIdCollection ids) { }
        public virtual void PostGetAssetInfos(DBSession session, AssetInfoIdCollection ids) { }

        public virtual void PreGetAssetInfos(DBSession session, User user) { }
        public virtual void PostGetAssetInfos(DBSession session, User user) { }

        public virtual void PreGetAssetPermission(DBSession session, object id) { }
        public virtual void PostGetAssetPermission(DBSession session, object id) { }

        public virtual void PreGetAssetPermissions(DBSession session, IdCollection ids) { }
        public virtual void PostGetAssetPermissions(DBSession session, IdCollection ids) { }

        public virtual void PreGetAssetPreview(DBSession dbSession, int assetId, bool isComputer) { }
        public virtual void PostGetAssetPreview(DBSession dbSession, int assetId, bool isComputer) { }

        public virtual void PreGetAssetTagLink(DBSession session, object id) { }
        public virtual void PostGetAssetTagLink(DBSession session, object id) { }

        public virtual void PreGetAssetType(DBSession session, object id) { }
        public virtual void PostGetAssetType(DBSession session, object id) { }

        public virtual void PreGetAssetTypeInfo(DBSession session, object id) { }
        public virtual void PostGetAssetTypeInfo(DBSession session, object id) { }

        public virtual void PreGetAssetsFromAuditHistoryPurgeQueue(DBSession dbSession) { }
        public virtual void PostGetAssetsFromAuditHistoryPurgeQueue(DBSession dbSession) { }

        public virtual void PreGetAssociatedAssets(DBSession session, User user) { }
        public virtual void PostGetAssociatedAssets(DBSession session, User user) { }

        public virtual void PreGetAudit(DBSession session, object id) { }
        public virtual void PostGetAudit(DBSession session, object id) { }

        public virtual void PreGetAuditCount(DBSession session, Asset asset) { }
        public virtual void PostGetAuditCount(DBSession session, Asset asset) { }

        public virtual void PreGetAuditQueue(DBSession session, object id) { }
        public virtual void PostGetAuditQueue(DBSession session, object id) { }

        public virtual void PreGetAvailableRemoteControlLicenseCount(DBSession session) { }
        public virtual void PostGetAvailableRemoteControlLicenseCount(DBSession session) { }

        /// <summary>
        /// The captureLogId is an int, so unlike the object id hooks no boxing takes place.
        /// </summary>
        public virtual void PreGetByCaptureLogId(DBSession session, int captureLogId) { }
        public virtual void PostGetByCaptureLogId(DBSession session, int captureLogId) { }

        public virtual void PreGetComponentsBySystemAssetTypeId(DBSession dbSession, int assetTypeId) { }
        public virtual void PostGetComponentsBySystemAssetTypeId(DBSession dbSession, int assetTypeId) { }

        public virtual void PreGetComputerHierarchicalAssetTypeInfos(DBSession dbSession) { }
        public virtual void PostGetComputerHierarchicalAssetTypeInfos(DBSession dbSession) { }

        public virtual void PreGetDateDataType(DBSession session) { }
        public virtual void PostGetDateDataType(DBSession session) { }

        public virtual void PreGetDateTimeDataType(DBSession session) { }
        public virtual void PostGetDateTimeDataType(DBSession session) { }

        /// <summary>
        /// Receives the plain-text password and key strings exactly as passed; the base does
        /// nothing with either.
        /// </summary>
        public virtual void PreGetEncryptedAndEncodedPassword(string plainTextPassword, string encryptionKey) { }
        public virtual void PostGetEncryptedAndEncodedPassword(string plainTextPassword, string encryptionKey) { }

        public virtual void PreGetFile(DBSession session, object id) { }
        public virtual void PostGetFile(DBSession session, object id) { }

        public virtual void PreGetFileAttachment(Asset asset, string attachmentName) { }
        public virtual void PostGetFileAttachment(Asset asset, string attachmentName) { }

        /// <summary>
        /// GetFiles overloads: one takes an asset id plus a SoftwareStatusCategorization, written
        /// fully qualified; the other takes an IdCollection.
        /// </summary>
        public virtual void PreGetFiles(DBSession session, int assetId, BrariVan.Core.BOM.Inventory.SoftwareStatusCategorization softwareStatusCategorization) { }
        public virtual void PostGetFiles(DBSession session, int assetId, BrariVan.Core.BOM.Inventory.SoftwareStatusCategorization softwareStatusCategorization) { }

        public virtual void PreGetFiles(DBSession session, IdCollection ids) { }
        public virtual void PostGetFiles(DBSession session, IdCollection ids) { }

        public virtual void PreGetFloatDataType(DBSession session) { }
        public virtual void PostGetFloatDataType(DBSession session) { }

        public virtual void PreGetHierarchicalAssetTypeInfos(DBSession dbSession, Asset asset) { }
        public virtual void PostGetHierarchicalAssetTypeInfos(DBSession dbSession, Asset asset) { }

        public virtual void PreGetIgnoredAssets(DBSession session) { }
        public virtual void PostGetIgnoredAssets(DBSession session) { }

        public virtual void PreGetIgnoredScannedDevice(DBSession session) { }
        public virtual void PostGetIgnoredScannedDevice(DBSession session) { }

        public virtual void PreGetInstalledFileCount(DBSession session, object id) { }
        public virtual void PostGetInstalledFileCount(DBSession session, object id) { }

        public virtual void PreGetInstalledSoftware(DBSession session, object id) { }
        public virtual void PostGetInstalledSoftware(DBSession session, object id) { }

        public virtual void PreGetInstalledSoftwareCount(DBSession session, object id) { }
        public virtual void PostGetInstalledSoftwareCount(DBSession session, object id) { }

        public virtual void PreGetInstalledSoftwares(DBSession session, IdCollection ids) { }
        public virtual void PostGetInstalledSoftwares(DBSession session, IdCollection ids) { }

        public virtual void PreGetIntDataType(DBSession session) { }
        public virtual void PostGetIntDataType(DBSession session) { }

        /// <summary>
        /// Search hooks receive the handler or the search-terms string, never the results.
        /// </summary>
        public virtual void PreGetInventorySearchResults(DBSession session, SearchHandler searchHandler) { }
        public virtual void PostGetInventorySearchResults(DBSession session, SearchHandler searchHandler) { }

        public virtual void PreGetItem(DBSession session, object id) { }
        public virtual void PostGetItem(DBSession session, object id) { }

        public virtual void PreGetItemCountForAssets(DBSession dbSession, IdCollection assetIds) { }
        public virtual void PostGetItemCountForAssets(DBSession dbSession, IdCollection assetIds) { }

        public virtual void PreGetLicensedAuditCount(DBSession session, Asset asset) { }
        public virtual void PostGetLicensedAuditCount(DBSession session, Asset asset) { }

        public virtual void PreGetLicensedFileInstallationsCount(DBSession session, int fileId) { }
        public virtual void PostGetLicensedFileInstallationsCount(DBSession session, int fileId) { }

        public virtual void PreGetLicensedProgramInstallationsCount(DBSession session, int programId) { }
        public virtual void PostGetLicensedProgramInstallationsCount(DBSession session, int programId) { }

        public virtual void PreGetMasterItemSearchResults(DBSession session, SearchHandler searchHandler) { }
        public virtual void PostGetMasterItemSearchResults(DBSession session, SearchHandler searchHandler) { }

        public virtual void PreGetMatchedScannedDevice(DBSession session) { }
        public virtual void PostGetMatchedScannedDevice(DBSession session) { }

        /// <summary>
        /// The missingDate is a DateTime, which is a value type, so the override works on a copy
        /// and cannot change the caller's date.
        /// </summary>
        public virtual void PreGetMissingAssets(DBSession session, System.DateTime missingDate) { }
        public virtual void PostGetMissingAssets(DBSession session, System.DateTime missingDate) { }

        public virtual void PreGetNewScannedDevice(DBSession session) { }
        public virtual void PostGetNewScannedDevice(DBSession session) { }

        public virtual void PreGetProduct(DBSession session, object id) { }
        public virtual void PostGetProduct(DBSession session, object id) { }

        /// <summary>
        /// This three-argument GetProduct is separate from the object id pair above. A call with
        /// two strings binds here, while a single id binds above.
        /// </summary>
        public virtual void PreGetProduct(DBSession session, string productDescription, string productType) { }
        public virtual void PostGetProduct(DBSession session, string productDescription, string productType) { }

        public virtual void PreGetProductInfo(DBSession session, object id) { }
        public virtual void PostGetProductInfo(DBSession session, object id) { }

        /// <summary>
        /// One of the few hooks without a session; it takes only the PropertyValue.
        /// </summary>
        public virtual void PreGetProductNameForComponent(PropertyValue pv) { }
        public virtual void PostGetProductNameForComponent(PropertyValue pv) { }

        public virtual void PreGetProductType(DBSession session, object id) { }
        public virtual void PostGetProductType(DBSession session, object id) { }

        /// <summary>
        /// For a string argument the compiler prefers this overload over the object id one, since
        /// string is the more specific type; an int argument binds to the object overload.
        /// </summary>
        public virtual void PreGetProductType(DBSession session, string name) { }
        public virtual void PostGetProductType(DBSession session, string name) { }

        public virtual void PreGetProductTypeInfo(DBSession session, object id) { }
        public virtual void PostGetProductTypeInfo(DBSession session, object id) { }

        public virtual void PreGetPropertyDefinition(DBSession dbSession, int id, string description) { }
        public virtual void PostGetPropertyDefinition(DBSession dbSession, int id, string description) { }

        public virtual void PreGetPropertySnapShot(DBSession dbSession, Audit audit) { }
        public virtual void PostGetPropertySnapShot(DBSession dbSession, Audit audit) { }

        public virtual void PreGetPropertyValueForEdit(DBSession dbSession, Audit audit, int propertyValueId) { }
        public virtual void PostGetPropertyValueForEdit(DBSession dbSession, Audit audit, int propertyValueId) { }

        public virtual void PreGetRootAssetTypes(DBSession session) { }
        public virtual void PostGetRootAssetTypes(DBSession session) { }

        public virtual void PreGetScannedDevice(DBSession session, object id) { }
        public virtual void PostGetScannedDevice(DBSession session, object id) { }

        public virtual void PreGetTextDataType(DBSession session) { }
        public virtual void PostGetTextDataType(DBSession session) { }

        public virtual void PreGetTotalRemoteControlLicenseCount(DBSession session) { }
        public virtual void PostGetTotalRemoteControlLicenseCount(DBSession session) { }

        public virtual void PreGetUnLicensedFileInstallationsCount(DBSession session, int fileId) { }
        public virtual void PostGetUnLicensedFileInstallationsCount(DBSession session, int fileId) { }

        public virtual void PreGetUnLicensedProgramInstallationsCount(DBSession session, int programId) { }
        public virtual void PostGetUnLicensedProgramInstallationsCount(DBSession session, int programId) { }

        public virtual void PreGetValidBarCodeDeviceIds() { }
        public virtual void PostGetValidBarCodeDeviceIds() { }

        public virtual void PreGetVarCharDataType(DBSession session) { }
        public virtual void PostGetVarCharDataType(DBSession session) { }

        public virtual void PreHandleUserChanged(DBSession dbSession, Asset asset, User user) { }
        public virtual void PostHandleUserChanged(DBSession dbSession, Asset asset, User user) { }

        /// <summary>
        /// LicenseAssetsForFile has this six-parameter overload, with the lock flag and an out
        /// collection, and a four-parameter one below without them. Only this one has to assign an
        /// out value.
        /// </summary>
        public virtual void PreLicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds) { failedToLockIds = default; }
        public virtual void PostLicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense, bool acquireLockFirst, ref IdCollection failedToLockIds) { }

        public virtual void PreLicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense) { }
        public virtual void PostLicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense) { }

        /// <summary>
        /// The same pair of overloads as for files, keyed by programId; the out collection again
        /// defaults in the base.
        /// </summary>
        public virtual void PreLicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds) { failedToLockIds = default; }
        public virtual void PostLicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense, bool acquireLockFirst, ref IdCollection failedToLockIds) { }

        public virtual void PreLicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense) { }
        public virtual void PostLicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense) { }

        public virtual void PreLicenseFilesForAsset(DBSession dbSession, IdCollection fileIds, int assetId, bool shouldLicense) { }
        public virtual void PostLicenseFilesForAsset(DBSession dbSession, IdCollection fileIds, int assetId, bool shouldLicense) { }

        public virtual void PreLicenseProgramsForAsset(DBSession dbSession, IdCollection programIds, int assetId, bool shouldLicense) { }
        public virtual void PostLicenseProgramsForAsset(DBSession dbSession, IdCollection programIds, int assetId, bool shouldLicense) { }

        public virtual void PreLoadAllAssetComponents(DBSession dbSession) { }
        public virtual void PostLoadAllAssetComponents(DBSession dbSession) { }

        /// <summary>
        /// LockAsset and UnlockAsset take the same parameters but are distinct methods, so
        /// overriding one does not cover the other.
        /// </summary>
        public virtual void PreLockAsset(DBSession session, Asset lockableObject) { }
        public virtual void PostLockAsset(DBSession session, Asset lockableObject) { }

        /// <summary>
        /// LockAssets follows the same out/ref pattern; with no override, the caller's
        /// failedToLockIds holds default after the Pre hook.
        /// </summary>
        public virtual void PreLockAssets(DBSession session, IdCollection assetIds, out IdCollection failedToLockIds) { failedToLockIds = default; }
        public virtual void PostLockAssets(DBSession session, IdCollection assetIds, ref IdCollection failedToLockIds) { }

        public virtual void PreMatchBarCodeAssets(int techncianId) { }
        public virtual void PostMatchBarCodeAssets(int techncianId) { }

        /// <summary>
        /// Three int ids passed by value; an override that changes them affects nothing outside
        /// itself.
        /// </summary>
        public virtual void PreMergeScannedDevice(DBSession dbSession, int scannedDeviceID, int assetID, int assetTypeID) { }
        public virtual void PostMergeScannedDevice(DBSession dbSession, int scannedDeviceID, int assetID, int assetTypeID) { }

        public virtual void PrePersistApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o) { }
        public virtual void PostPersistApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o) { }

        public virtual void PrePersistApplicationServiceVersion(DBSession session, ApplicationServiceVersion o) { }
        public virtual void PostPersistApplicationServiceVersion(DBSession session, ApplicationServiceVersion o) { }

        public virtual void PrePersistAsset(DBSession session, Asset lockedAsset) { }
        public virtual void PostPersistAsset(DBSession session, Asset lockedAsset) { }

        public virtual void PrePersistAssetType(DBSession session, AssetType o) { }
        public virtual void PostPersistAssetType(DBSession session, AssetType o) { }

        public virtual void PrePersistAuditedFile(DBSession session, AuditedFile o) { }
        public virtual void PostPersistAuditedFile(DBSession session, AuditedFile o) { }

        public virtual void PrePersistAuditedSoftware(DBSession session, AuditedSoftware o) { }
        public virtual void PostPersistAuditedSoftware(DBSession session, AuditedSoftware o) { }

        public virtual void PrePersistFile(DBSession session, File o) { }
        public virtual void PostPersistFile(DBSession session, File o) { }

        public virtual void PrePersistImage(DBSession session, Image o) { }
        public virtual void PostPersistImage(DBSession session, Image o) { }

        public virtual void PrePersistInstalledSoftware(DBSession session, InstalledSoftware o) { }
        public virtual void PostPersistInstalledSoftware(DBSession session, InstalledSoftware o) { }

        public virtual void PrePersistItem(DBSession session, Item o) { }
        public virtual void PostPersistItem(DBSession session, Item o) { }

        /// <summary>
        /// PersistProduct has overloads with and without cascadeToAllItems; a call that omits the
        /// flag reaches only the two-argument pair below.
        /// </summary>
        public virtual void PrePersistProduct(DBSession session, Product product, bool cascadeToAllItems) { }
        public virtual void PostPersistProduct(DBSession session, Product product, bool cascadeToAllItems) { }

        public virtual void PrePersistProduct(DBSession session, Product o) { }
        public virtual void PostPersistProduct(DBSession session, Product o) { }

        public virtual void PrePersistProductType(DBSession session, ProductType o) { }
        public virtual void PostPersistProductType(DBSession session, ProductType o) { }

        public virtual void PrePromoteHardwareToAsset(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value, AssetType assetTypeOfNewAsset) { }
        public virtual void PostPromoteHardwareToAsset(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value, AssetType assetTypeOfNewAsset) { }

        public virtual void PrePromoteItemToAsset(DBSession session, Item item, AssetType assetTypeOfNewAsset) { }
        public virtual void PostPromoteItemToAsset(DBSession session, Item item, AssetType assetTypeOfNewAsset) { }

        /// <summary>
        /// This hook takes an int id, unlike the object id of the Get hooks.
        /// </summary>
        public virtual void PrePurgeAssetAuditHistory(DBSession dbSession, int id) { }
        public virtual void PostPurgeAssetAuditHistory(DBSession dbSession, int id) { }

        public virtual void PrePurgeAuditQueue(DBSession dbSession) { }
        public virtual void PostPurgeAuditQueue(DBSession dbSession) { }

        public virtual void PrePurgeScannedDeviceLog(DBSession dbSession) { }
        public virtual void PostPurgeScannedDeviceLog(DBSession dbSession) { }

        /// <summary>
        /// No session for this hook or the item hooks that follow; the base ignores the single
        /// argument.
        /// </summary>
        public virtual void PreRemovedAssociatedCompanyUniqueAssetId(Asset lockedAsset) { }
        public virtual void PostRemovedAssociatedCompanyUniqueAssetId(Asset lockedAsset) { }

        public virtual void PreRestoreDeletedItem(Item item) { }
        public virtual void PostRestoreDeletedItem(Item item) { }

        /// <summary>
        /// The retireDateTime is a DateTime copy, as in GetMissingAssets. This batch form has no
        /// out parameters, unlike RetireAssetsInBatch below.
        /// </summary>
        public virtual void PreRetireAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, bool transferItemsToUnassignedEquipment) { }
        public virtual void PostRetireAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, bool transferItemsToUnassignedEquipment) { }

        /// <summary>
        /// Two out collections again, both set to default by the base; the Post twin takes both by
        /// ref.
        /// </summary>
        public virtual void PreRetireAssetsInBatch(DBSession dbSession, IdCollection assetIds, DateTime retireDateTime, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds) { failedToLockIds = default; failedToLockSoftwareTitleAssetIds = default; }
        public virtual void PostRetireAssetsInBatch(DBSession dbSession, IdCollection assetIds, DateTime retireDateTime, bool acquireLockFirst, ref IdCollection failedToLockIds, ref IdCollection failedToLockSoftwareTitleAssetIds) { }

        public virtual void PreSearchInventory(DBSession session, string searchTerms) { }
        public virtual void PostSearchInventory(DBSession session, string searchTerms) { }

        public virtual void PreSearchMasterItems(DBSession session, string searchTerms) { }
        public virtual void PostSearchMasterItems(DBSession session, string searchTerms) { }

        public virtual void PreSoftDeleteItem(Item item) { }
        public virtual void PostSoftDeleteItem(Item item) { }

        /// <summary>
        /// SoftDeleteItems is a separate name from SoftDeleteItem, not an overload, so overriding
        /// the single-item hook does not cover the collection form.
        /// </summary>
        public virtual void PreSoftDeleteItems(ItemCollection items) { }
        public virtual void PostSoftDeleteItems(ItemCollection items) { }

        public virtual void PreTransferHardwareToItem(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value) { }
        public virtual void PostTransferHardwareToItem(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value) { }

        /// <summary>
        /// This TransferHardwareToItem overload adds a destination asset before the property
        /// definition; the four-parameter pair above is a separate method.
        /// </summary>
        public virtual void PreTransferHardwareToItem(DBSession session, Asset lockedAsset, Asset lockedDestinationAsset, AssetPropertyDefinition propertyDefinition, string value) { }
        public virtual void PostTransferHardwareToItem(DBSession session, Asset lockedAsset, Asset lockedDestinationAsset, AssetPropertyDefinition propertyDefinition, string value) { }

        public virtual void PreTransferItemToAsset(DBSession session, Item item, Asset lockedAsset) { }
        public virtual void PostTransferItemToAsset(DBSession session, Item item, Asset lockedAsset) { }

        public virtual void PreTransferItemToUnassigned(DBSession session, Item item) { }
        public virtual void PostTransferItemToUnassigned(DBSession session, Item item) { }

        /// <summary>
        /// TransferItemsToUnassigned and TransferItemsToUnassignedInBatch take the same parameter
        /// types but are distinct methods with separate bodies to override.
        /// </summary>
        public virtual void PreTransferItemsToUnassigned(DBSession dbSession, ItemIdCollection itemIds) { }
        public virtual void PostTransferItemsToUnassigned(DBSession dbSession, ItemIdCollection itemIds) { }

        public virtual void PreTransferItemsToUnassignedInBatch(DBSession session, ItemIdCollection itemIds) { }
        public virtual void PostTransferItemsToUnassignedInBatch(DBSession session, ItemIdCollection itemIds) { }

        /// <summary>
        /// Takes the scanned device collection as a single argument, and the base never enumerates
        /// it.
        /// </summary>
        public virtual void PreTransferScannedDevicesToInventory(DBSession session, ScannedDeviceCollection scannedDevices) { }
        public virtual void PostTransferScannedDevicesToInventory(DBSession session, ScannedDeviceCollection scannedDevices) { }

        /// <summary>
        /// The out Asset gets default(Asset) from the base, so without an override that is what the
        /// caller's variable holds after Pre. The Post twin takes it by ref and may supply a
        /// different one.
        /// </summary>
        public virtual void PreTryGetPrimaryAsset(DBSession session, User user, out Asset asset) { asset = default; }
        public virtual void PostTryGetPrimaryAsset(DBSession session, User user, ref Asset asset) { }

        public virtual void PreUnlockAsset(DBSession session, Asset lockableObject) { }
        public virtual void PostUnlockAsset(DBSession session, Asset lockableObject) { }

        /// <summary>
        /// The widest hooks: an asset, the user info and three info collections; the base ignores
        /// all of them.
        /// </summary>
        public virtual void PreUpdateAssetAssociatedUser(DBSession session, Asset lockedAsset, UserInfo userInfo, LocationInfoCollection locationInfos, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos) { }
        public virtual void PostUpdateAssetAssociatedUser(DBSession session, Asset lockedAsset, UserInfo userInfo, LocationInfoCollection locationInfos, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos) { }

        public virtual void PreUpdateAssetDepartment(DBSession session, Asset lockedAsset, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos) { }
        public virtual void PostUpdateAssetDepartment(DBSession session, Asset lockedAsset, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos) { }

        /// <summary>
        /// Same shape as UpdateAssetDepartment above, with a DepartmentNumberInfo in place of the
        /// department.
        /// </summary>
        public virtual void PreUpdateAssetDepartmentNumber(DBSession session, Asset lockedAsset, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos) { }
        public virtual void PostUpdateAssetDepartmentNumber(DBSession session, Asset lockedAsset, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos) { }

        /// <summary>
        /// The product and product type update hooks close the class; like all the others, they are
        /// void no-ops in the base.
        /// </summary>
        public virtual void PreUpdateProduct(DBSession session, Product o) { }
        public virtual void PostUpdateProduct(DBSession session, Product o) { }

        public virtual void PreUpdateProductType(DBSession session, ProductType o) { }
        public virtual void PostUpdateProductType(DBSession session, ProductType o) { }
    }
}
