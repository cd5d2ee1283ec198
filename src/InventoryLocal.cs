/*
 * Runs each Inventory asset and item operation in-process by sending it through one fixed sequence
 * to the _interceptor field, which produces the result. Every operation starts a trace stopwatch,
 * notifies the optional Observer before the work, calls the interceptor, notifies the Observer
 * after, closes the trace and returns the interceptor's value. Exceptions deriving from
 * BaseException pass through unchanged, and any other exception is wrapped in a new
 * InventoryException built from the original. The instrumentation members report the current
 * machine name, a port of -1 and a lazily built InstanceInformation describing a local component
 * instance. The DebuggerNonUserCode attribute makes debuggers treat this forwarding code as
 * non-user code.
 */
using System;
using BrariVan.Core.DAO;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Core.Credential;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Business.Inventory;
using BrariVan.Utility.Common;
using BrariVan.Framework.Component;
using Logging = BrariVan.Utility.Common.Logging;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    [System.Diagnostics.DebuggerNonUserCode]
    public sealed partial class InventoryLocal: Inventory
	{
        /// <summary>
        /// Reported as the implementation class name inside the InstanceInformation built by
        /// GetInstanceInformation.
        /// </summary>
        private static string ImplementationClassName = "BrariVan.Business.Inventory.InventoryImpl.InventoryImpl.InventoryLocalImpl$InventoryLocal";
        /// <summary>
        /// Static cache shared by every instance, null until the first GetInstanceInformation call
        /// fills it.
        /// </summary>
        private static InstanceInformation InstanceInfo = null;

        private static IInstanceCreationStrategy CreationStrategy;
        private static bool IsCreationStrategyInitialized = false;


        private bool _disposed = false;

        private BrariVan.Core.Credential.SecurityCredentials _credentials=null;

		/// <summary>
		/// Every asset and item operation below dereferences this field without a null check, so it
		/// must be assigned before the first call; otherwise the NullReferenceException reaches
		/// callers wrapped in an InventoryException.
		/// </summary>
		private InventoryInterceptor _interceptor ;

        #region InstrumentationProperty
        /// <summary>
        /// Optional listener; while it is null, every operation skips both its Pre and Post
        /// notifications but still runs the interceptor call.
        /// </summary>
        private AbstractInventoryObserver _observer = null;
        /// <summary>
        /// Plain read-write property with no validation; assigning null turns notifications off for
        /// later calls.
        /// </summary>
        public override AbstractInventoryObserver Observer
        {
            get { return _observer; }
            set { _observer = value; }
        }
        public override string Host
        {
            // Computed on each read from the current machine's name; no host value is stored.
            get { return System.Environment.MachineName; }
            // Assignments are accepted and discarded, so Host cannot be changed on this class.
            set { }
        }
        public override int Port
        {
            // Returns -1 on every read, and the setter below ignores its value, as Host's does.
            get { return -1; }
            set { }
        }
        public override InstanceInformation GetInstanceInformation()
        {
            // Built on the first call and then shared through the static field, so every instance
            // gets the same object, carrying the assembly version read by whichever instance asked
            // first.
            if (InstanceInfo == null)
            {
                // Apart from the class name and version, the fields are fixed strings such as
                // "N/A" and "localhost"; the instance type text comes from
                // ComponentInstanceType.Local.
                InstanceInfo = new InstanceInformation("N/A", "Inventory", "Component", "N/A", "localhost", "N/A", "N/A", ImplementationClassName, ComponentInstanceType.Local.ToString(), ImplementationAssemblyVersion);
            }
            return InstanceInfo;
        }
        private string _implementationAssemblyVersion = null;
        private string ImplementationAssemblyVersion
        {
            get
            {
                // Null means not yet read; if SystemUtility returns null, the lookup simply runs
                // again on the next read.
                if (_implementationAssemblyVersion == null)
                {
                    // Cached per instance, unlike InstanceInfo, which is static.
                    _implementationAssemblyVersion = SystemUtility.GetAssemblyVersionAsString(this);
                }
                return _implementationAssemblyVersion;
            }
        }
        #endregion

		/// <summary>
		/// Does no setup of its own, so _interceptor and _observer keep their field defaults until
		/// set.
		/// </summary>
		public InventoryLocal()
        {
        }
		~InventoryLocal()
		{
			// Runs from finalization and passes false, the flag the standard dispose pattern uses
			// to mark a finalizer call rather than an explicit Dispose.
			Dispose(false);
		}
		#region Asset Managment Functions

		/// <summary>
		/// Builds an Asset for the given type through the interceptor; its steps (trace in, Pre
		/// hook, delegate, Post hook, trace out, return) are the template every operation below
		/// repeats.
		/// </summary>
		public override Asset BuildAsset(DBSession session, AssetTypeInfo assetTypeInfo)
        {
			try
			{
                // TraceIn returns the stopwatch that TraceOut later closes; it starts before the
                // Pre hook, so the measured span includes both notifications.
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
				if(Observer != null)
				{ Observer.PreBuildAsset(session,assetTypeInfo); }
				Asset retVal;
				// The interceptor's result is returned unchanged; the Post hook sees the arguments
				// but not this value.
				retVal = _interceptor.BuildAsset(session, assetTypeInfo);
				if(Observer != null)
				{ Observer.PostBuildAsset(session,assetTypeInfo); }
				// Reached only on success: if the interceptor or a hook throws, the Post hook and
				// TraceOut are skipped and the stopwatch is left open.
				Logging.Log.TraceOut(ServiceLoggingCategory,watch);
				return retVal;
			}
			catch(BaseException){
				// A bare throw keeps the original exception object and stack trace; C# requires
				// this clause ahead of the general one, which would otherwise wrap these
				// exceptions too.
				throw;
			}catch(Exception e)
			{
				// Any other exception, including one thrown by an observer hook, becomes an
				// InventoryException constructed from the original.
				throw new InventoryException(e);
			}
		}
        
        /// <summary>
        /// Same as the two-argument overload but passes useMetadataDefaultValues to the interceptor
        /// and to the three-argument hooks, so observers can tell which overload ran.
        /// </summary>
        public override Asset BuildAsset(DBSession session, AssetTypeInfo assetTypeInfo, bool useMetadataDefaultValues)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreBuildAsset(session, assetTypeInfo, useMetadataDefaultValues); }
                Asset retVal;
                retVal = _interceptor.BuildAsset(session, assetTypeInfo, useMetadataDefaultValues);
                if (Observer != null)
                { Observer.PostBuildAsset(session, assetTypeInfo, useMetadataDefaultValues); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Returns the interceptor's audit count as is; no range check is made here, so zero or any
        /// other value reaches the caller.
        /// </summary>
        public override int GetAuditCount(DBSession session, Asset asset)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreGetAuditCount(session, asset); }
                int retVal;
                retVal = _interceptor.GetAuditCount(session, asset);
                if (Observer != null)
                { Observer.PostGetAuditCount(session, asset); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Mirrors GetAuditCount but calls the licensed variant on both the interceptor and the
        /// observer.
        /// </summary>
        public override int GetLicensedAuditCount(DBSession session, Asset asset)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreGetLicensedAuditCount(session, asset); }
                int retVal;
                retVal = _interceptor.GetLicensedAuditCount(session, asset);
                if (Observer != null)
                { Observer.PostGetLicensedAuditCount(session, asset); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// The boolean comes entirely from the interceptor; neither hook receives it or can change
        /// it.
        /// </summary>
        public override bool CanChangeSystemAssetType(DBSession session, Asset asset)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreCanChangeSystemAssetType(session, asset); }
                bool retVal;
                retVal = _interceptor.CanChangeSystemAssetType(session, asset);
                if (Observer != null)
                { Observer.PostCanChangeSystemAssetType(session, asset); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Returns nothing, so success is signalled only by the absence of an exception.
        /// </summary>
        public override void PersistAsset(DBSession session, Asset lockedAsset)
        {
			try
			{
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
				if(Observer != null)
				{ Observer.PrePersistAsset(session,lockedAsset); }
				_interceptor.PersistAsset(session, lockedAsset);
				if(Observer != null)
				{ Observer.PostPersistAsset(session,lockedAsset); }
				Logging.Log.TraceOut(ServiceLoggingCategory,watch);
			}
			catch(BaseException){
				throw;
			}catch(Exception e)
			{
				throw new InventoryException(e);
			}
		}

        /// <summary>
        /// Both batch sizes are forwarded untouched; zero or negative values are not checked here,
        /// and their handling rests with the interceptor.
        /// </summary>
        public override void CleanUpDeletedAssets(DBSession session, int deleteBatchSize, int deleteAuditsBatchSize)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreCleanUpDeletedAssets(session, deleteBatchSize, deleteAuditsBatchSize); }
                _interceptor.CleanUpDeletedAssets(session, deleteBatchSize, deleteAuditsBatchSize);
                if (Observer != null)
                { Observer.PostCleanUpDeletedAssets(session, deleteBatchSize, deleteAuditsBatchSize); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// First operation with an output parameter, which passes through a three-step handoff: out
        /// to the Pre hook, out to the interceptor, then ref to the Post hook.
        /// </summary>
        public override bool CheckIfAssetsDeleted(DBSession dbSession, int previousCheckedVersion, out int currentCheckedVersion)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreCheckIfAssetsDeleted(dbSession,previousCheckedVersion,out currentCheckedVersion); }
                bool retVal;
                // If previousCheckedVersion is 5 and the interceptor sets currentCheckedVersion to
                // 7, the Post hook receives 7.
                retVal = _interceptor.CheckIfAssetsDeleted(dbSession, previousCheckedVersion, out currentCheckedVersion);
                if(Observer != null)
                { 
                    // Passed by ref, so the Post hook may replace the interceptor's version and
                    // the caller receives whatever it leaves; the boolean result is never shown to
                    // the observer.
                    Observer.PostCheckIfAssetsDeleted(dbSession,previousCheckedVersion,ref currentCheckedVersion); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Both out collections go through the same Pre-out, interceptor-out, Post-ref handoff as
        /// CheckIfAssetsDeleted.
        /// </summary>
        public override void DeleteAssetsInBatch(DBSession dbSession, IdCollection assetIds, bool acquireLockFirst, out IdCollection failedToLockIds, out IdCollection failedToLockSoftwareTitleAssetIds)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreDeleteAssetsInBatch(dbSession,assetIds,acquireLockFirst,out failedToLockIds,out failedToLockSoftwareTitleAssetIds); }
                _interceptor.DeleteAssetsInBatch(dbSession, assetIds, acquireLockFirst, out failedToLockIds, out failedToLockSoftwareTitleAssetIds);
                if(Observer != null)
                { 
                    // The Post hook may replace either collection, and its values are what the
                    // caller's variables hold after return.
                    Observer.PostDeleteAssetsInBatch(dbSession,assetIds,acquireLockFirst,ref failedToLockIds,ref failedToLockSoftwareTitleAssetIds); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Reports its outcome only through the returned DeleteAssetsResult, which neither hook
        /// receives.
        /// </summary>
        public override DeleteAssetsResult DeleteAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, bool transferItemsToUnassignedEquipment)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreDeleteAssetsAndHandleAllTrackedItemsInBatch(session,assetIds,transferItemsToUnassignedEquipment); }
                DeleteAssetsResult retVal;
                retVal = _interceptor.DeleteAssetsAndHandleAllTrackedItemsInBatch(session, assetIds, transferItemsToUnassignedEquipment);
                if(Observer != null)
                { Observer.PostDeleteAssetsAndHandleAllTrackedItemsInBatch(session,assetIds,transferItemsToUnassignedEquipment); }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// retireDateTime is forwarded exactly as given; this layer does no conversion or
        /// validation of it.
        /// </summary>
        public override RetireAssetsResult RetireAssetsAndHandleAllTrackedItemsInBatch(DBSession session, IdCollection assetIds, DateTime retireDateTime, bool transferItemsToUnassignedEquipment)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreRetireAssetsAndHandleAllTrackedItemsInBatch(session,assetIds,retireDateTime,transferItemsToUnassignedEquipment); }
                RetireAssetsResult retVal;
                retVal = _interceptor.RetireAssetsAndHandleAllTrackedItemsInBatch(session, assetIds, retireDateTime, transferItemsToUnassignedEquipment);
                if(Observer != null)
                { Observer.PostRetireAssetsAndHandleAllTrackedItemsInBatch(session,assetIds,retireDateTime,transferItemsToUnassignedEquipment); }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// newLocationInfo and acquireLockFirst are forwarded unchanged; failedToLockIds uses the
        /// out-then-ref handoff.
        /// </summary>
        public override void ChangeAssetLocationInBatch(DBSession dbSession, IdCollection assetIds, LocationInfo newLocationInfo, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreChangeAssetLocationInBatch(dbSession,assetIds,newLocationInfo,acquireLockFirst,out failedToLockIds); }
                _interceptor.ChangeAssetLocationInBatch(dbSession, assetIds, newLocationInfo, acquireLockFirst, out failedToLockIds);
                if(Observer != null)
                { 
                    Observer.PostChangeAssetLocationInBatch(dbSession,assetIds,newLocationInfo,acquireLockFirst,ref failedToLockIds); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// The boolean comes from the interceptor, but the Post hook can replace asset through its
        /// ref argument, so an observer can make the returned flag and the asset the caller
        /// receives come from different sources.
        /// </summary>
        public override bool TryGetPrimaryAsset(DBSession session, User user, out Asset asset)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreTryGetPrimaryAsset(session,user,out asset); }
                bool retVal;
                retVal = _interceptor.TryGetPrimaryAsset(session, user, out asset);
                if(Observer != null)
                { 
                    Observer.PostTryGetPrimaryAsset(session,user,ref asset); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Same shape as ChangeAssetLocationInBatch, with the new eligibility flag in place of a
        /// location.
        /// </summary>
        public override void ChangeAssetScheduledAuditEligibleInBatch(DBSession session, IdCollection assetIds, bool newScheduledAuditEligibleState, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreChangeAssetScheduledAuditEligibleInBatch(session,assetIds,newScheduledAuditEligibleState,acquireLockFirst,out failedToLockIds); }
                _interceptor.ChangeAssetScheduledAuditEligibleInBatch(session, assetIds, newScheduledAuditEligibleState, acquireLockFirst, out failedToLockIds);
                if(Observer != null)
                { 
                    Observer.PostChangeAssetScheduledAuditEligibleInBatch(session,assetIds,newScheduledAuditEligibleState,acquireLockFirst,ref failedToLockIds); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Same shape again, with the target user forwarded to both hooks and the interceptor.
        /// </summary>
        public override void ChangeAssetUserInBatch(DBSession dbSession, IdCollection assetIds, User user, bool acquireLockFirst, out IdCollection failedToLockIds)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreChangeAssetUserInBatch(dbSession,assetIds,user,acquireLockFirst,out failedToLockIds); }
                _interceptor.ChangeAssetUserInBatch(dbSession, assetIds, user, acquireLockFirst, out failedToLockIds);
                if(Observer != null)
                { 
                    Observer.PostChangeAssetUserInBatch(dbSession,assetIds,user,acquireLockFirst,ref failedToLockIds); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Has no acquireLockFirst flag; failedToLockIds and assetTypesNotChangeable are both
        /// outputs that the Post hook may replace by ref.
        /// </summary>
        public override void ChangeAssetTypeInBatch(DBSession dbSession, IdCollection assetIds, AssetType newAssetType, out IdCollection failedToLockIds, out IdCollection assetTypesNotChangeable)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreChangeAssetTypeInBatch(dbSession,assetIds,newAssetType,out failedToLockIds,out assetTypesNotChangeable); }
                _interceptor.ChangeAssetTypeInBatch(dbSession, assetIds, newAssetType, out failedToLockIds, out assetTypesNotChangeable);
                if(Observer != null)
                { 
                    Observer.PostChangeAssetTypeInBatch(dbSession,assetIds,newAssetType,ref failedToLockIds,ref assetTypesNotChangeable); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// The caller supplies both the old and the new asset type, and this method does not
        /// compare them, so passing the same type twice is left to the interceptor.
        /// </summary>
        public override void ChangeAssetType(DBSession dbSession, Asset lockedAsset, AssetType oldAssetType, AssetType newAssetType)
        {
			try
			{
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
				if(Observer != null)
				{ Observer.PreChangeAssetType(dbSession,lockedAsset,oldAssetType,newAssetType); }
				_interceptor.ChangeAssetType(dbSession, lockedAsset, oldAssetType, newAssetType);
				if(Observer != null)
				{ Observer.PostChangeAssetType(dbSession,lockedAsset,oldAssetType,newAssetType); }
				Logging.Log.TraceOut(ServiceLoggingCategory,watch);
			}
			catch(BaseException){
				throw;
			}catch(Exception e)
			{
				throw new InventoryException(e);
			}
		}

        /// <summary>
        /// Forwards a user change for one asset; as a void method, it reports failure only through
        /// exceptions.
        /// </summary>
        public override void HandleUserChanged(DBSession dbSession, Asset asset, User user)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreHandleUserChanged(dbSession, asset, user); }
                _interceptor.HandleUserChanged(dbSession, asset, user);
                if (Observer != null)
                { Observer.PostHandleUserChanged(dbSession, asset, user); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// The collection comes straight from the interceptor; the Post hook is given only the
        /// inputs.
        /// </summary>
        public override IdCollection FindNotSystemTypeChangeableAssetsForAssetList(DBSession dbSession, IdCollection assetIds)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreFindNotSystemTypeChangeableAssetsForAssetList(dbSession,assetIds); }
                IdCollection retVal;
                retVal = _interceptor.FindNotSystemTypeChangeableAssetsForAssetList(dbSession, assetIds);
                if(Observer != null)
                { Observer.PostFindNotSystemTypeChangeableAssetsForAssetList(dbSession,assetIds); }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Deletes an asset type rather than an asset; both hooks get the same session and type.
        /// </summary>
        public override void DeleteAssetType(DBSession dbSession, AssetType assetType)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreDeleteAssetType(dbSession,assetType); }
                _interceptor.DeleteAssetType(dbSession, assetType);
                if(Observer != null)
                { Observer.PostDeleteAssetType(dbSession,assetType); }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Overload keyed by asset id; numberOfCopies is not validated here, so zero or negative
        /// counts reach the interceptor unchanged.
        /// </summary>
        public override IdCollection CopyAsset(DBSession session, int assetId, int numberOfCopies, bool copyItems)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreCopyAsset(session,assetId,numberOfCopies,copyItems); }
                IdCollection retVal;
                retVal = _interceptor.CopyAsset(session, assetId, numberOfCopies, copyItems);
                if(Observer != null)
                { Observer.PostCopyAsset(session,assetId,numberOfCopies,copyItems); }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Overload taking a loaded asset instead of its id; the observer hook with the matching
        /// signature tells observers which overload ran.
        /// </summary>
        public override IdCollection CopyAsset(DBSession session, Asset lockedAsset, int numberOfCopies, bool copyItems)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreCopyAsset(session,lockedAsset,numberOfCopies,copyItems); }
                IdCollection retVal;
                retVal = _interceptor.CopyAsset(session, lockedAsset, numberOfCopies, copyItems);
                if(Observer != null)
                { Observer.PostCopyAsset(session,lockedAsset,numberOfCopies,copyItems); }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
        /// Returns the interceptor's decision unchanged; the Post hook cannot alter it.
        /// </summary>
        public override bool CanAssetBeCopied(DBSession session, Asset asset)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreCanAssetBeCopied(session, asset); }
                bool retVal;
                retVal = _interceptor.CanAssetBeCopied(session, asset);
                if (Observer != null)
                { Observer.PostCanAssetBeCopied(session, asset); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Reports its outcome only through failedToLockIds, which the Post hook may replace by ref
        /// before the caller sees it.
        /// </summary>
        public override void LockAssets(DBSession session, IdCollection assetIds, out IdCollection failedToLockIds)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if(Observer != null)
                { Observer.PreLockAssets(session,assetIds,out failedToLockIds); }
                _interceptor.LockAssets(session, assetIds, out failedToLockIds);
                if(Observer != null)
                { 
                    Observer.PostLockAssets(session,assetIds,ref failedToLockIds); 
                }
                Logging.Log.TraceOut(ServiceLoggingCategory,watch);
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
		#endregion

        /// <summary>
        /// Unlike the asset operations, the item operations take no DBSession; only the item is
        /// forwarded to the interceptor and the hooks.
        /// </summary>
        public override void SoftDeleteItem(Item item)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreSoftDeleteItem(item); }
                _interceptor.SoftDeleteItem(item);
                if (Observer != null)
                { Observer.PostSoftDeleteItem(item); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Collection form of SoftDeleteItem: the whole collection goes to the interceptor in one
        /// call rather than item by item.
        /// </summary>
        public override void SoftDeleteItems(ItemCollection items)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreSoftDeleteItems(items); }
                _interceptor.SoftDeleteItems(items);
                if (Observer != null)
                { Observer.PostSoftDeleteItems(items); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Restore counterpart of SoftDeleteItem, with the same tracing, hooks and exception
        /// wrapping.
        /// </summary>
        public override void RestoreDeletedItem(Item item)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreRestoreDeletedItem(item); }
                _interceptor.RestoreDeletedItem(item);
                if (Observer != null)
                { Observer.PostRestoreDeletedItem(item); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
        /// Returns the interceptor's string as is; nothing here substitutes a default for null or
        /// empty results.
        /// </summary>
        public override System.String GetProductNameForComponent(PropertyValue pv)
        {
            try
            {
                Stopwatch watch = Logging.Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                { Observer.PreGetProductNameForComponent(pv); }
                System.String retVal;
                retVal = _interceptor.GetProductNameForComponent(pv);
                if (Observer != null)
                { Observer.PostGetProductNameForComponent(pv); }
                Logging.Log.TraceOut(ServiceLoggingCategory, watch);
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
