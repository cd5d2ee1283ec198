using System;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.DAO;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Core.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.Search;
using BrariVan.Business.SoftwareLicensing;
using BrariVan.Business.Administration;
using System.Data;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    /// <summary>
    /// A business logic class for the Inventory module. 
    /// 
    /// <para>
    /// This class implements the behavior that is expected from Inventory solution. This means that 
    /// the web services as well as the core solution application code will call this class to accomplish any
    /// type of Inventory-related tasks.
    /// </para>
    /// 
    /// <para>
    /// This class overrides the base class by adding logging (trace in/out) as well as overridden
    /// methods with exception handling.
    /// </para>
    /// </summary>
    public sealed partial class InventoryLocal : Inventory
    {
        /// <summary>
        /// Updates the associated department number for a given asset.
        /// </summary>
        /// <param name="session">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="lockedAsset">Locked asset whose associated department number will be updated.</param>
        /// <param name="departmentNumberInfo">The department number info object which will be associated with the given asset.</param>
        /// <param name="departmentInfos">A collection of department objects to be updated.</param>
        /// <param name="departmentNumberInfos">A collection of department number objects to be updated.</param>
        public override void UpdateAssetDepartmentNumber(DBSession session, Asset lockedAsset, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            // Everything from the start of tracing to the final trace is inside this try, so a
            // failure in logging or in either observer hook goes through the same wrapping as a
            // failure in the interceptor.
            try
            {
               // The stopwatch comes back from TraceIn and is handed to TraceOut. TraceOut is
               // reached only on the success path, so a call that throws leaves a trace-in entry
               // with no matching trace-out.
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               // The Pre hook runs before any work is delegated. If it throws, the interceptor is
               // never called and nothing is changed, and the exception is rethrown or wrapped by
               // the catch blocks below.
               if (Observer != null) { Observer.PreUpdateAssetDepartmentNumber(session, lockedAsset, departmentNumberInfo, departmentInfos, departmentNumberInfos); }

               // All real work is delegated to the interceptor. This class adds only tracing, the
               // observer hooks and exception translation, and passes every argument through
               // unchanged.
               _interceptor.UpdateAssetDepartmentNumber(session, lockedAsset, departmentNumberInfo, departmentInfos, departmentNumberInfos);

               // The Post hook runs only when the interceptor returned without throwing, so an
               // observer never sees a Post call for a failed operation. If the Post hook itself
               // throws after the interceptor succeeded, the caller gets an exception even though
               // the work was done.
               if (Observer != null) { Observer.PostUpdateAssetDepartmentNumber(session, lockedAsset, departmentNumberInfo, departmentInfos, departmentNumberInfos); }

               Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Clears the entire Inventory audit history queue
        /// </summary>
        public override void ClearAuditQueue(DBSession dbSession)
        {
            // This follows the same trace, Pre hook, interceptor, Post hook, trace sequence as
            // every other method in this class. Only the interceptor call and the hook names
            // differ.
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               if (Observer != null) { Observer.PreClearAuditQueue(dbSession); }

               // The whole audit history queue is cleared in the caller's session. When that
               // session is inside a transaction, whether the clear is kept depends on the
               // caller's commit.
               _interceptor.ClearAuditQueue(dbSession);

               if (Observer != null) { Observer.PostClearAuditQueue(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Purges the entire Inventory audit history queue
        /// </summary>
        public override void PurgeAuditQueue(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);              

                if (Observer != null) { Observer.PrePurgeAuditQueue(dbSession); }

                // The purge runs on the session given by the caller. The Post hook is reached only
                // after the interceptor returns, so an observer cannot use it to stop the purge.
                _interceptor.PurgeAuditQueue(dbSession);

                 if (Observer != null) { Observer.PostPurgeAuditQueue(dbSession); }

                Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Purges the entire Inventory scanned device log (Audit Reader Event Logger)
        /// </summary>
        public override void PurgeScannedDeviceLog(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               if (Observer != null) { Observer.PrePurgeScannedDeviceLog(dbSession); }

               // The scanned device log is purged through the caller's session, in the same way as
               // the audit queue purge above.
               _interceptor.PurgeScannedDeviceLog(dbSession);

               if (Observer != null) { Observer.PostPurgeScannedDeviceLog(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Marks the given asset as un-registered associated company unique asset id
        /// </summary>
        /// <param name="lockedAsset">A locked asset which will be marked as un-registered associated company unique asset id</param>
        public override void RemovedAssociatedCompanyUniqueAssetId(Asset lockedAsset)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               // This method takes no session, so the Pre hook, the interceptor and the Post hook
               // all run without a caller-supplied DB session. The asset passed in is expected to
               // be locked already.
               if (Observer != null) { Observer.PreRemovedAssociatedCompanyUniqueAssetId(lockedAsset); }

               _interceptor.RemovedAssociatedCompanyUniqueAssetId(lockedAsset);

               if (Observer != null) { Observer.PostRemovedAssociatedCompanyUniqueAssetId(lockedAsset); }

               Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }    
        }

        /// <summary>
        /// Licenses a given set of assets for a specified file. The licensing action could be distribution or un-distribution depending on
        /// the shouldLicense input parameter.
        /// </summary>
        /// <param name="assetIds">A collection of assets that one file will be licensed to (distributed).</param>
        /// <param name="fileId">A file that assets will be associated with (distributed)</param>
        /// <param name="shouldLicense">True means licensing. False means unlicensing.</param>
        /// <param name="failedToLockIds">AssetIds that failed to get a lock during the invocation of this method.</param>
        /// <returns>Unit count that has been distributed</returns>
        public override int LicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               // The result is held in a local so the Post hook can run before the method returns.
               // The Post hook is not given the count and cannot change it.
               int retVal;

               // failedToLockIds is an out parameter, so the Pre hook has to assign it. Whatever
               // the Pre hook assigns is replaced when the interceptor assigns it again on the
               // next line.
               if (Observer != null) { Observer.PreLicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense, acquireLockFirst, out failedToLockIds); }

               // The interceptor sets both the unit count and failedToLockIds. This is the value
               // the caller gets, unless the Post hook changes it.
               retVal = _interceptor.LicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense, acquireLockFirst, out failedToLockIds); 

               // Here failedToLockIds is passed by ref, not out. The Post hook sees the
               // interceptor's list and may replace or change what the caller receives.
               if (Observer != null) { Observer.PostLicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense, acquireLockFirst, ref failedToLockIds); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               // The count is returned only after the Post hook and TraceOut have both completed
               // without throwing.
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Licenses a given set of assets for a specified file. The licensing action could be distribution or un-distribution depending on
        /// the shouldLicense input parameter.
        /// </summary>
        /// <param name="assetIds">A collection of assets that one file will be licensed to (distributed).</param>
        /// <param name="fileId">A file that assets will be associated with (distributed)</param>
        /// <param name="shouldLicense">True means licensing. False means unlicensing.</param>
        /// <returns>Unit count that has been distributed</returns>
        public override int LicenseAssetsForFile(DBSession dbSession, IdCollection assetIds, int fileId, bool shouldLicense)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               // In this overload there is no lock flag and no failed-lock output, so the observer
               // hooks receive only the licensing arguments.
               if (Observer != null) { Observer.PreLicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense); }

               // shouldLicense chooses between licensing and unlicensing. The same count-returning
               // call is used for both.
               retVal = _interceptor.LicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense);

               if (Observer != null) { Observer.PostLicenseAssetsForFile(dbSession, assetIds, fileId, shouldLicense); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Licenses a given set of assets for a specified program. The licensing action could be distribution or un-distribution depending on
        /// the shouldLicense input parameter.
        /// </summary>
        /// <param name="assetIds">A collection of assets that one program will be licensed to (distributed).</param>
        /// <param name="programId">A program that assets will be associated with (distributed)</param>
        /// <param name="shouldLicense">True means licensing. False means unlicensing.</param>
        /// <param name="failedToLockIds">AssetIds that failed to get a lock during the invocation of this method.</param>
        /// <returns>Unit count that has been distributed</returns>
        public override int LicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               // As in the file overload, the Pre hook must assign the out list, and that value is
               // overwritten by the interceptor.
               if (Observer != null) { Observer.PreLicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense, acquireLockFirst, out failedToLockIds); }

               retVal = _interceptor.LicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense, acquireLockFirst, out failedToLockIds);

               // Passing the list by ref lets the Post hook change the failed-lock ids that reach
               // the caller. The program count in retVal is not visible to the hook.
               if (Observer != null) { Observer.PostLicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense, acquireLockFirst, ref failedToLockIds); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Licenses a given set of assets for a specified program. The licensing action could be distribution or un-distribution depending on
        /// the shouldLicense input parameter.
        /// </summary>
        /// <param name="assetIds">A collection of assets that one program will be licensed to (distributed).</param>
        /// <param name="programId">A program that assets will be associated with (distributed)</param>
        /// <param name="shouldLicense">True means licensing. False means unlicensing.</param>
        /// <returns>Unit count that has been distributed</returns>
        public override int LicenseAssetsForProgram(DBSession dbSession, IdCollection assetIds, int programId, bool shouldLicense)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               // This is the program counterpart of the simpler file overload: it has no lock flag
               // and no failed-lock output.
               if (Observer != null) { Observer.PreLicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense); }

               retVal = _interceptor.LicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense);

               if (Observer != null) { Observer.PostLicenseAssetsForProgram(dbSession, assetIds, programId, shouldLicense); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Licenses a given set of files for a specified asset. The licensing action could be distribution or un-distribution depending on
        /// the shouldLicense input parameter.
        /// </summary>
        /// <param name="fileIds">A collection of files that one asset will be licensed to (distributed).</param>
        /// <param name="assetId">A asset that files will be associated with (distributed)</param>
        /// <param name="shouldLicense">True means licensing. False means unlicensing.</param>
        /// <returns>Unit count that has been distributed</returns>
        public override int LicenseFilesForAsset(DBSession dbSession, IdCollection fileIds, int assetId, bool shouldLicense)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);              

               int retVal;

               // This is the reverse direction of the methods above: many files go to a single
               // asset. The hooks get the same argument order that the interceptor receives.
               if (Observer != null) { Observer.PreLicenseFilesForAsset(dbSession, fileIds, assetId, shouldLicense); }

               retVal =  _interceptor.LicenseFilesForAsset(dbSession, fileIds, assetId, shouldLicense);

               if (Observer != null) { Observer.PostLicenseFilesForAsset(dbSession, fileIds, assetId, shouldLicense); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }           
        }

        /// <summary>
        /// Licenses a given set of programs for a specified asset. The licensing action could be distribution or un-distribution depending on
        /// the shouldLicense input parameter.
        /// </summary>
        /// <param name="programIds">A collection of programs that one asset will be licensed to (distributed).</param>
        /// <param name="assetId">A asset that programs will be associated with (distributed)</param>
        /// <param name="shouldLicense">True means licensing. False means unlicensing.</param>
        /// <returns>Unit count that has been distributed</returns>
        public override int LicenseProgramsForAsset(DBSession dbSession, IdCollection programIds, int assetId, bool shouldLicense)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               // Many programs are licensed or unlicensed for a single asset. As elsewhere, the
               // returned count is not passed to the Post hook.
               if (Observer != null) { Observer.PreLicenseProgramsForAsset(dbSession, programIds, assetId, shouldLicense); }

               retVal = _interceptor.LicenseProgramsForAsset(dbSession, programIds, assetId, shouldLicense);

               if (Observer != null) { Observer.PostLicenseProgramsForAsset(dbSession, programIds, assetId, shouldLicense); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Searches master items by a given set of search terms.
        /// </summary>
        /// <param name="session">Database session</param>
        /// <param name="searchTerms">Master item search terms</param>
        /// <returns>Search handler created out of the searchTerms</returns>
        public override SearchHandler SearchMasterItems(DBSession session, string searchTerms)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               // The handler returned here is what GetMasterItemSearchResults later takes to fetch
               // the stored results. Both calls run through this wrapper.
               SearchHandler retVal;

               if (Observer != null) { Observer.PreSearchMasterItems(session, searchTerms); }

               // The search terms are passed through as a raw string. Nothing here checks or trims
               // them, so null or empty input reaches the interceptor unchanged.
               retVal = _interceptor.SearchMasterItems(session, searchTerms);

               if (Observer != null) { Observer.PostSearchMasterItems(session, searchTerms); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Retrieves master items search results which has been previously stored via SearchMasterItems(...) method call.
        /// </summary>
        /// <param name="session">Database session</param>
        /// <param name="searchHandler">Search handler</param>
        /// <returns>dataset out of the search results</returns>
        public override DataSet GetMasterItemSearchResults(DBSession session, SearchHandler searchHandler)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               DataSet retVal;

               // The handler comes from an earlier SearchMasterItems call. This method does not
               // check it before handing it to the hooks and the interceptor.
               if (Observer != null) { Observer.PreGetMasterItemSearchResults(session, searchHandler); }

               // The DataSet from the interceptor is returned to the caller unchanged after the
               // Post hook has run.
               retVal = _interceptor.GetMasterItemSearchResults(session, searchHandler);

               if (Observer != null) { Observer.PostGetMasterItemSearchResults(session, searchHandler); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }       

        /// <summary>
        /// Returns the number of item on hand for given set of assets. If the asset is under audit history, it returns 1. Otherwise, it returns the quantity value of the asset itself.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="assetIds">A collection of asset ids that will be used in calculating the item on hand.</param>
        /// <returns>Calculated item count value</returns>
        public override int GetItemCountForAssets(DBSession dbSession, IdCollection assetIds)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               if (Observer != null) { Observer.PreGetItemCountForAssets(dbSession, assetIds); }

               // Per the summary, an asset under audit history counts as 1, and any other asset
               // counts as its own quantity. Only the total comes back. For example, one audited
               // asset plus an asset with quantity 5 gives 6.
               retVal = _interceptor.GetItemCountForAssets(dbSession, assetIds);

               if (Observer != null) { Observer.PostGetItemCountForAssets(dbSession, assetIds); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }
      
        /// <summary>
        /// Given a plain text password and an encryption key from the GetEncryptionKey method, the
        /// encrypted and encoded form of the password is returned.
        /// </summary>
        /// <param name="plainTextPassword">Plain text password.</param>
        /// <param name="encryptionKey">Encryption key.</param>
        /// <returns>Encrypted and encoded password.</returns>
        public override string GetEncryptedAndEncodedPassword(string plainTextPassword, string encryptionKey)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               string retVal;

               // The observer hooks receive the plain text password and key exactly as they were
               // passed in, both before and after encryption.
               if (Observer != null) { Observer.PreGetEncryptedAndEncodedPassword(plainTextPassword, encryptionKey); }
               
               // The key is expected to come from GetEncryptionKey. This method does not check
               // where the key came from.
               retVal = _interceptor.GetEncryptedAndEncodedPassword(plainTextPassword, encryptionKey);

               // The Post hook is not given the encrypted result. It sees only the original
               // inputs.
               if (Observer != null) { Observer.PostGetEncryptedAndEncodedPassword(plainTextPassword, encryptionKey); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Merges scanned device into a given asset.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="scannedDeviceID">device id to merge from</param>
        /// <param name="assetID">asset id to merge into</param>
        /// <param name="assetTypeID">the asset type id</param>
        public override void MergeScannedDevice(DBSession dbSession, int scannedDeviceID, int assetID, int assetTypeID)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               // The scanned device id is the source of the merge and the asset id is the target.
               // The hooks and the interceptor receive them in that same order.
               if (Observer != null) { Observer.PreMergeScannedDevice(dbSession, scannedDeviceID, assetID, assetTypeID); }

               _interceptor.MergeScannedDevice(dbSession, scannedDeviceID, assetID, assetTypeID);

               if (Observer != null) { Observer.PostMergeScannedDevice(dbSession, scannedDeviceID, assetID, assetTypeID); }

               Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets property snap shot based on property options that are defined in PropertyOptions table.
        /// The result property snap shot object contains only information that is associated with all enabled options. 
        /// For example, if PropertyOptions table has 10 records and only 2 of them are enabled, then the result property snap shot 
        /// object will contain only 2 c-value information because other 8 c-values are disabled.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="audit">Audit object to retrieve property values for.</param>
        /// <returns>Property snap shot object that will contain information such as id, name, value and how to display for each c-value.</returns>
        public override PropertySnapShot GetPropertySnapShot(DBSession dbSession, Audit audit)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               PropertySnapShot propertySnapShot;

               if (Observer != null) { Observer.PreGetPropertySnapShot(dbSession, audit); }

               // Per the summary, the snapshot holds only enabled property options. For example,
               // if 2 of 10 options are enabled, the snapshot carries 2 entries.
               propertySnapShot = _interceptor.GetPropertySnapShot(dbSession, audit);

               if (Observer != null) { Observer.PostGetPropertySnapShot(dbSession, audit); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return propertySnapShot;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets property value based on a given id.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="audit">Audit object to retrieve property values for.</param>
        /// <param name="propertyValueId">Property value id</param>
        /// <returns>Property value after edit</returns>
        public override PropertyValue GetPropertyValueForEdit(DBSession dbSession, Audit audit, int propertyValueId)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               PropertyValue propertyValue;

               if (Observer != null) { Observer.PreGetPropertyValueForEdit(dbSession, audit, propertyValueId); }

               // The property value id is passed through unchanged. The edit-ready value from the
               // interceptor is returned after the Post hook.
               propertyValue = _interceptor.GetPropertyValueForEdit(dbSession, audit, propertyValueId);

               if (Observer != null) { Observer.PostGetPropertyValueForEdit(dbSession, audit, propertyValueId); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return propertyValue;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }
      
        /// <summary>
        /// Gets actually hierarchical asset types in a given set of asset types.
        /// e.g. we have two asset types; one is root asset type and the other is the sub asset type that is under 
        /// This method will return only the sub asset type as a result because it is the actual asset type.
        /// If an asset type in asset has sub asset types, then the sub asset types will be added instead 
        /// of the asset type in the asset.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="asset">Asset to retrieve hierarchical asset types for.</param>
        /// <returns>A collection of AssetTypeInfo</returns>
        public override AssetTypeInfoCollection GetHierarchicalAssetTypeInfos(DBSession dbSession, Asset asset)
        {

            try
            {
               // The summary says sub asset types take the place of their parent in the result.
               // This wrapper returns whatever collection the interceptor builds, without changes.
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               AssetTypeInfoCollection retVal;

               if (Observer != null) { Observer.PreGetHierarchicalAssetTypeInfos(dbSession, asset); }

               retVal = _interceptor.GetHierarchicalAssetTypeInfos(dbSession, asset);

               if (Observer != null) { Observer.PostGetHierarchicalAssetTypeInfos(dbSession, asset); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;

            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets only computer type(s) in a given set of asset types. No switch/printer types will be considered. They will be ignored.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <returns>A collection of AssetTypeInfo that contains only computer types. Switch and printers types won't be part in the result.</returns>
        public override AssetTypeInfoCollection GetComputerHierarchicalAssetTypeInfos(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               AssetTypeInfoCollection retVal;

               if (Observer != null) { Observer.PreGetComputerHierarchicalAssetTypeInfos(dbSession); }

               // Per the summary, switch and printer types are left out of the result. This
               // wrapper does no filtering of its own.
               retVal = _interceptor.GetComputerHierarchicalAssetTypeInfos(dbSession);

               if (Observer != null) { Observer.PostGetComputerHierarchicalAssetTypeInfos(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;

            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Builds asset type name by traversing down to the first level (until parent asset type id is 0).
        /// </summary>
        /// <param name="assetTypeId">Asset Type Id</param>
        /// <returns>Asset type name based on the children asset type name, separated by "-".</returns>
        public override string BuildAssetTypeName(int assetTypeId)
        {
            try
            {
               // This method takes no session, so the name lookup does not run on a caller's
               // session or inside its transaction.
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               string retVal;

               if (Observer != null) { Observer.PreBuildAssetTypeName(assetTypeId); }

               // Per the summary, the name is built by walking parent types until the parent asset
               // type id is 0, and the parts are joined with a hyphen.
               retVal = _interceptor.BuildAssetTypeName(assetTypeId);

               if (Observer != null) { Observer.PostBuildAssetTypeName(assetTypeId); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets all hierarchical asset types that are available for the current user. 
        /// e.g. If you get root asset types only, you will have to get child asset types per root asset type. Otherwise, child asset types will not have proper parentAssetTypeIds in DB. 
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <returns>A collection of AssetTypeInfo.</returns>
        public override AssetTypeInfoCollection GetAllHierarchicalAssetTypeInfos(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               AssetTypeInfoCollection retVal;

               if (Observer != null) { Observer.PreGetAllHierarchicalAssetTypeInfos(dbSession); }

               // Per the summary, the full set is fetched in one call, because child types need
               // their parent ids to be resolved against their root types.
               retVal = _interceptor.GetAllHierarchicalAssetTypeInfos(dbSession);

               if (Observer != null) { Observer.PostGetAllHierarchicalAssetTypeInfos(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Retires a given set of Assets(in batch).
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="assetIds">Asset ids to allow for retiring.</param>
        /// <param name="retireDateTime">Time point to cut off for auditing. If asset was audited after this time point, then it won't be retired.</param>
        /// <param name="failedToLockIds">AssetIds that failed to get a lock during the invocation of this method.</param>
        /// <param name="failedToLockSoftwareTitleAssetIds">AssetTitleIds that failed to get a lock during the invocation of this method.</param>
        public override void RetireAssetsInBatch(DBSession dbSession, IdCollection assetIds, DateTime retireDateTime, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               // Both failed-lock lists are out parameters, so the Pre hook must assign both. Both
               // are then overwritten by the interceptor call below.
               if (Observer != null) { Observer.PreRetireAssetsInBatch(dbSession, assetIds, retireDateTime, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds); }

               // Per the parameter doc, an asset audited after retireDateTime is not retired.
               // acquireLockFirst is forwarded without being changed.
               _interceptor.RetireAssetsInBatch(dbSession, assetIds, retireDateTime, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);

               // Both lists are passed by ref, so the Post hook can change the failed-lock asset
               // ids and the software title asset ids that the caller gets back.
               if (Observer != null) { Observer.PostRetireAssetsInBatch(dbSession, assetIds, retireDateTime, acquireLockFirst, ref failedToLockIds, ref failedToLockSoftwareTitleAssetIds); }

               Log.TraceOut(ServiceLoggingCategory, watch);
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets new (audited for the first time) discovered asset count.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <returns>New discovered asset count.</returns>
        public override int DiscoveredAssetsNewCount(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               if (Observer != null) { Observer.PreDiscoveredAssetsNewCount(dbSession); }

               retVal = _interceptor.DiscoveredAssetsNewCount(dbSession);

               if (Observer != null) { Observer.PostDiscoveredAssetsNewCount(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets newly missing discovered asset count that has been missing since the given date time.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="missingSinceDateTimeString">Missing since date time string in YY/MM/DD format.</param>
        /// <returns>Newly missing discovered asset count that has been missing since the given date time.</returns>
        public override int DiscoveredAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               // The date is passed as a string in the YY/MM/DD form given in the parameter doc.
               // This method does not parse or check it.
               if (Observer != null) { Observer.PreDiscoveredAssetsMissingCount(dbSession, missingSinceDateTimeString); }

               retVal = _interceptor.DiscoveredAssetsMissingCount(dbSession, missingSinceDateTimeString);

               if (Observer != null) { Observer.PostDiscoveredAssetsMissingCount(dbSession, missingSinceDateTimeString); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets new (audited for the first time) barcoded asset count.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <returns>New (audited for the first time) barcoded asset count.</returns>
        public override int BarcodedAssetsNewCount(DBSession dbSession, string filter)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               if (Observer != null) { Observer.PreBarcodedAssetsNewCount(dbSession, filter); }

               // The filter string is forwarded unchanged. This method does not check it for null
               // or empty values.
               retVal = _interceptor.BarcodedAssetsNewCount(dbSession, filter);

               if (Observer != null) { Observer.PostBarcodedAssetsNewCount(dbSession, filter); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }
      
        /// <summary>
        /// Gets newly missing barcoded asset count that has been missing since the given date time.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <param name="missingSinceDateTimeString">Missing since date time string in YY/MM/DD format.</param>
        /// <returns>Newly missing barcoded asset count.</returns>
        public override int BarcodedAssetsMissingCount(DBSession dbSession, string missingSinceDateTimeString)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               if (Observer != null) { Observer.PreBarcodedAssetsMissingCount(dbSession, missingSinceDateTimeString); }

               // This takes the same YY/MM/DD string as the discovered-asset missing count above,
               // and it is also passed through without being parsed.
               retVal = _interceptor.BarcodedAssetsMissingCount(dbSession, missingSinceDateTimeString);

               if (Observer != null) { Observer.PostBarcodedAssetsMissingCount(dbSession, missingSinceDateTimeString); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Gets all audited asset count regardless of status.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <returns>Audited asset count</returns>
        public override int AllAuditedAssetsCount(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               if (Observer != null) { Observer.PreAllAuditedAssetsCount(dbSession); }

               // Per the summary, every audited asset is counted regardless of its status. This
               // wrapper returns the interceptor's count unchanged.
               retVal = _interceptor.AllAuditedAssetsCount(dbSession);

               if (Observer != null) { Observer.PostAllAuditedAssetsCount(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }
       
        /// <summary>
        /// Gets assets that have been audited for the first time.
        /// </summary>
        /// <param name="dbSession">DB session from the calling program or service. This needs to be passed in case this method is called within a transaction.</param>
        /// <returns>Audited asset count</returns>
        public override int AssetsAuditedFirstTimeCount(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               int retVal;

               if (Observer != null) { Observer.PreAssetsAuditedFirstTimeCount(dbSession); }

               // This counts only assets that have been audited for the first time, unlike the
               // all-audited count above.
               retVal = _interceptor.AssetsAuditedFirstTimeCount(dbSession);

               if (Observer != null) { Observer.PostAssetsAuditedFirstTimeCount(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }       
       
        /// <summary>
        /// Gets asset ids from the Audit History Purge queue.
        /// </summary>
        public override IdCollection GetAssetsFromAuditHistoryPurgeQueue(DBSession dbSession)
        {
            try
            {
               Stopwatch watch = Log.TraceIn(ServiceLoggingCategory);

               IdCollection retVal;

               if (Observer != null) { Observer.PreGetAssetsFromAuditHistoryPurgeQueue(dbSession); }

               // The id collection from the interceptor is returned as it is, after the Post hook
               // has run.
               retVal = _interceptor.GetAssetsFromAuditHistoryPurgeQueue(dbSession);

               if (Observer != null) { Observer.PostGetAssetsFromAuditHistoryPurgeQueue(dbSession); }

               Log.TraceOut(ServiceLoggingCategory, watch);
               return retVal;
            }
            catch (BaseException)
            {
            	throw;
            }
            catch (Exception e)
            {
            	throw new InventoryException(e);
            }
        }     
    }
}
