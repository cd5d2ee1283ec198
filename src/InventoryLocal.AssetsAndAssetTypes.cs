/*
 * Each asset and asset-type operation of the Inventory base class is run through the same steps:
 * open a trace with Log.TraceIn, call the Observer's Pre hook if an Observer is set, forward the
 * arguments unchanged to _interceptor, call the matching Post hook, then close the trace with
 * Log.TraceOut. The _interceptor field does the actual work, and the Observer property only
 * receives notifications around it. A BaseException passes through untouched, while any other
 * exception is rethrown as an InventoryException. On any failure neither the Post hook nor
 * TraceOut runs, and no partial result is returned.
 */
using System;
using System.Collections;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Business.Inventory.InventoryImpl {
    public sealed partial class InventoryLocal : Inventory {
        /// <summary>
        /// Forwards the id collection to _interceptor.AddAssetsToAuditHistoryPurgeQueue and returns
        /// its int unchanged; a null or empty collection is passed on as is, because nothing in
        /// this wrapper checks it.
        /// </summary>
        public override int AddAssetsToAuditHistoryPurgeQueue(DBSession dbSession, IdCollection assetIds) {
            // Starts at 0, but is only returned after the interceptor call has succeeded, because
            // every failure path below ends in a throw.
            int result = default(int);
            try {
                // The value from TraceIn is kept so that TraceOut can close the same trace; when
                // an exception is thrown before TraceOut, that call never happens for this
                // invocation.
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                // Observer is optional, and the null check lets the wrapper run with no observer
                // attached. The property is read again before the Post hook, so each check sees
                // its value at that moment.
                if ((Observer != null)) {
                    // Runs before any work is forwarded; if this hook throws, the interceptor is
                    // never called and the exception goes through the same catch blocks as an
                    // interceptor failure.
                    Observer.PreAddAssetsToAuditHistoryPurgeQueue(dbSession, assetIds);
                }
                // The interceptor receives exactly the caller's arguments; all of the method's
                // real behaviour, including what the returned count means, comes from this call.
                result = _interceptor.AddAssetsToAuditHistoryPurgeQueue(dbSession, assetIds);
                if ((Observer != null)) {
                    // The Post hook gets only the original arguments, not the returned count, so
                    // an observer can neither see nor change the result.
                    Observer.PostAddAssetsToAuditHistoryPurgeQueue(dbSession, assetIds);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                // A bare throw rethrows the BaseException with its stack trace intact, so
                // framework errors reach the caller without an extra wrapping layer.
                throw;
            }
            catch (Exception e) {
                // Every other exception type, for example one raised by data access, is replaced
                // by an InventoryException built from the original exception object.
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Takes no id list, only the session, and returns the interceptor's int unchanged; the
        /// wrapper adds tracing, observer hooks and exception translation around that single call.
        /// </summary>
        public override int AddAllAssetsToAuditHistoryPurgeQueue(DBSession dbSession) {
            int result = default(int);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreAddAllAssetsToAuditHistoryPurgeQueue(dbSession);
                }
                // No filtering happens here: which assets are queued is decided entirely by the
                // interceptor for the given session.
                result = _interceptor.AddAllAssetsToAuditHistoryPurgeQueue(dbSession);
                if ((Observer != null)) {
                    Observer.PostAddAllAssetsToAuditHistoryPurgeQueue(dbSession);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Returns nothing, so success is signalled only by the absence of an exception; the int id
        /// goes to the interceptor without any range check, so 0 or a negative value is forwarded
        /// as is.
        /// </summary>
        public override void PurgeAssetAuditHistory(DBSession dbSession, int id) {
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PrePurgeAssetAuditHistory(dbSession, id);
                }
                // Because the result is void, the Post hook below is the only sign an observer
                // gets that this call completed.
                _interceptor.PurgeAssetAuditHistory(dbSession, id);
                if ((Observer != null)) {
                    Observer.PostPurgeAssetAuditHistory(dbSession, id);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// Each of the three license-count methods that follow makes its own interceptor call; this
        /// wrapper does no arithmetic between them, so any relation such as available equalling
        /// total minus allocated holds only if the interceptor makes it hold.
        /// </summary>
        public override int GetTotalRemoteControlLicenseCount(DBSession session) {
            int result = default(int);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetTotalRemoteControlLicenseCount(session);
                }
                // The count is passed back exactly as the interceptor returns it, with no clamping
                // of negative or oversized values.
                result = _interceptor.GetTotalRemoteControlLicenseCount(session);
                if ((Observer != null)) {
                    Observer.PostGetTotalRemoteControlLicenseCount(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Same wrapping as the total count, but delegating to the interceptor's allocated-count
        /// method; calling this and the total in sequence means two separate interceptor calls.
        /// </summary>
        public override int GetAllocatedRemoteControlLicenseCount(DBSession session) {
            int result = default(int);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAllocatedRemoteControlLicenseCount(session);
                }
                result = _interceptor.GetAllocatedRemoteControlLicenseCount(session);
                if ((Observer != null)) {
                    Observer.PostGetAllocatedRemoteControlLicenseCount(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Delegates to the interceptor's own available-count method instead of deriving the value
        /// from the other two counts here.
        /// </summary>
        public override int GetAvailableRemoteControlLicenseCount(DBSession session) {
            int result = default(int);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAvailableRemoteControlLicenseCount(session);
                }
                result = _interceptor.GetAvailableRemoteControlLicenseCount(session);
                if ((Observer != null)) {
                    Observer.PostGetAvailableRemoteControlLicenseCount(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Both assetId and the isComputer flag are forwarded unchanged, so the choice between
        /// computer and non-computer handling is made inside the interceptor, not here.
        /// </summary>
        public override string GetAssetPreview(DBSession dbSession, int assetId, bool isComputer) {
            // default(string) is null, but a null is only returned if the interceptor itself
            // returns null, since failures throw instead.
            string result = default(string);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetPreview(dbSession, assetId, isComputer);
                }
                result = _interceptor.GetAssetPreview(dbSession, assetId, isComputer);
                if ((Observer != null)) {
                    Observer.PostGetAssetPreview(dbSession, assetId, isComputer);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The categorization parameter uses its fully qualified type name; it is passed through
        /// untouched together with the asset id.
        /// </summary>
        public override AuditedFileCollection GetFiles(DBSession session, int assetId, BrariVan.Core.BOM.Inventory.SoftwareStatusCategorization softwareStatusCategorization) {
            AuditedFileCollection result = default(AuditedFileCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetFiles(session, assetId, softwareStatusCategorization);
                }
                // Whatever collection the interceptor returns, including null or an empty one, is
                // handed straight back to the caller.
                result = _interceptor.GetFiles(session, assetId, softwareStatusCategorization);
                if ((Observer != null)) {
                    Observer.PostGetFiles(session, assetId, softwareStatusCategorization);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Forwards a single file id and returns the interceptor's AssetCollection; an id that
        /// matches nothing yields whatever the interceptor returns for that case.
        /// </summary>
        public override AssetCollection GetAllAssetsByFileId(DBSession session, int fileId) {
            AssetCollection result = default(AssetCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAllAssetsByFileId(session, fileId);
                }
                result = _interceptor.GetAllAssetsByFileId(session, fileId);
                if ((Observer != null)) {
                    Observer.PostGetAllAssetsByFileId(session, fileId);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Only the session is forwarded; the interceptor decides which AssetInfo entries make up
        /// the collection.
        /// </summary>
        public override AssetInfoCollection GetAllAssetInfos(DBSession session) {
            AssetInfoCollection result = default(AssetInfoCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAllAssetInfos(session);
                }
                result = _interceptor.GetAllAssetInfos(session);
                if ((Observer != null)) {
                    Observer.PostGetAllAssetInfos(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Same session-only wrapping as the call above, delegating to the interceptor's
        /// ignored-asset lookup.
        /// </summary>
        public override AssetCollection GetIgnoredAssets(DBSession session) {
            AssetCollection result = default(AssetCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetIgnoredAssets(session);
                }
                result = _interceptor.GetIgnoredAssets(session);
                if ((Observer != null)) {
                    Observer.PostGetIgnoredAssets(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The id is typed as object, and no type or null check is done here, so any conversion or
        /// validation of the key happens inside the interceptor.
        /// </summary>
        public override AssetInfo GetAssetInfo(DBSession session, object id) {
            AssetInfo result = default(AssetInfo);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetInfo(session, id);
                }
                result = _interceptor.GetAssetInfo(session, id);
                if ((Observer != null)) {
                    Observer.PostGetAssetInfo(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Returns the interceptor's bool directly; a false value comes only from the interceptor,
        /// because a failure here is thrown rather than reported as false.
        /// </summary>
        public override bool LockAsset(DBSession session, Asset lockableObject) {
            bool result = default(bool);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreLockAsset(session, lockableObject);
                }
                // The Asset is passed by reference as given, so any change the interceptor makes
                // to it is visible to the caller after return.
                result = _interceptor.LockAsset(session, lockableObject);
                if ((Observer != null)) {
                    Observer.PostLockAsset(session, lockableObject);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Mirrors LockAsset with the same argument and result handling, delegating to the
        /// interceptor's unlock method.
        /// </summary>
        public override bool UnlockAsset(DBSession session, Asset lockableObject) {
            bool result = default(bool);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreUnlockAsset(session, lockableObject);
                }
                result = _interceptor.UnlockAsset(session, lockableObject);
                if ((Observer != null)) {
                    Observer.PostUnlockAsset(session, lockableObject);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The User object is forwarded unchanged; the interceptor alone determines which assets
        /// count as associated with it.
        /// </summary>
        public override AssetCollection GetAssociatedAssets(DBSession session, User user) {
            AssetCollection result = default(AssetCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssociatedAssets(session, user);
                }
                result = _interceptor.GetAssociatedAssets(session, user);
                if ((Observer != null)) {
                    Observer.PostGetAssociatedAssets(session, user);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// One of two GetAssetInfos overloads; this one takes an AssetInfoIdCollection, and the
        /// compiler picks the matching Pre and Post hook overloads from the static type of ids.
        /// </summary>
        public override AssetInfoCollection GetAssetInfos(DBSession session, AssetInfoIdCollection ids) {
            AssetInfoCollection result = default(AssetInfoCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetInfos(session, ids);
                }
                result = _interceptor.GetAssetInfos(session, ids);
                if ((Observer != null)) {
                    Observer.PostGetAssetInfos(session, ids);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The User overload of GetAssetInfos; the calls inside resolve to the User overloads of
        /// the observer hooks and of the interceptor method.
        /// </summary>
        public override AssetInfoCollection GetAssetInfos(DBSession session, User user) {
            AssetInfoCollection result = default(AssetInfoCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetInfos(session, user);
                }
                result = _interceptor.GetAssetInfos(session, user);
                if ((Observer != null)) {
                    Observer.PostGetAssetInfos(session, user);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Converts an AssetInfo into an Asset by delegating to the interceptor; the Pre and Post
        /// hooks here are the AssetInfo overloads of PreConvert and PostConvert.
        /// </summary>
        public override Asset Convert(DBSession session, AssetInfo info) {
            Asset result = default(Asset);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreConvert(session, info);
                }
                // Overload resolution on the AssetInfo argument selects the interceptor's
                // AssetInfo conversion, not the AssetTypeInfo one used further below.
                result = _interceptor.Convert(session, info);
                if ((Observer != null)) {
                    Observer.PostConvert(session, info);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The DateTime is forwarded as given, with its Kind and time part unchanged; any cutoff
        /// comparison against it is done by the interceptor.
        /// </summary>
        public override AssetCollection GetMissingAssets(DBSession session, System.DateTime missingDate) {
            AssetCollection result = default(AssetCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetMissingAssets(session, missingDate);
                }
                result = _interceptor.GetMissingAssets(session, missingDate);
                if ((Observer != null)) {
                    Observer.PostGetMissingAssets(session, missingDate);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Returns a non-generic IList, so the element type of the ids is not fixed by this
        /// signature and callers must cast each element themselves.
        /// </summary>
        public override IList GetAllComputerAssetIds(DBSession session) {
            IList result = default(IList);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAllComputerAssetIds(session);
                }
                result = _interceptor.GetAllComputerAssetIds(session);
                if ((Observer != null)) {
                    Observer.PostGetAllComputerAssetIds(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Passes both the id collection and the systemTypeId through and returns the IdCollection
        /// the interceptor selects; no intersection or filtering is applied here.
        /// </summary>
        public override IdCollection FindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int systemTypeId) {
            IdCollection result = default(IdCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreFindAssetsWithSystemTypeToChangeForAssetList(session, ids, systemTypeId);
                }
                result = _interceptor.FindAssetsWithSystemTypeToChangeForAssetList(session, ids, systemTypeId);
                if ((Observer != null)) {
                    Observer.PostFindAssetsWithSystemTypeToChangeForAssetList(session, ids, systemTypeId);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The two-argument GetAsset overload; it calls the interceptor's two-argument overload
        /// directly rather than this class's three-argument one.
        /// </summary>
        public override Asset GetAsset(DBSession session, object id) {
            Asset result = default(Asset);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAsset(session, id);
                }
                result = _interceptor.GetAsset(session, id);
                if ((Observer != null)) {
                    Observer.PostGetAsset(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The overload with obtainLock forwards the flag to the interceptor, so whether a lock is
        /// taken depends on that call; on an exception after locking, nothing here releases the
        /// lock.
        /// </summary>
        public override Asset GetAsset(DBSession session, object id, bool obtainLock) {
            Asset result = default(Asset);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAsset(session, id, obtainLock);
                }
                // The Pre and Post hooks here use the three-argument overloads, so an observer can
                // tell this path apart from the plain GetAsset call.
                result = _interceptor.GetAsset(session, id, obtainLock);
                if ((Observer != null)) {
                    Observer.PostGetAsset(session, id, obtainLock);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Hands the whole id collection to the interceptor in one call and returns its permission
        /// collection unchanged.
        /// </summary>
        public override AssetPermissionCollection GetAssetPermissions(DBSession session, IdCollection ids) {
            AssetPermissionCollection result = default(AssetPermissionCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetPermissions(session, ids);
                }
                result = _interceptor.GetAssetPermissions(session, ids);
                if ((Observer != null)) {
                    Observer.PostGetAssetPermissions(session, ids);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The name string is forwarded without trimming or null check, so matching rules such as
        /// case or partial matches are up to the interceptor.
        /// </summary>
        public override AssetTypeCollection FindAssetTypesByName(DBSession session, string name) {
            AssetTypeCollection result = default(AssetTypeCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreFindAssetTypesByName(session, name);
                }
                result = _interceptor.FindAssetTypesByName(session, name);
                if ((Observer != null)) {
                    Observer.PostFindAssetTypesByName(session, name);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// The parent is typed as object and forwarded as is, along with the name; this wrapper
        /// does not interpret it.
        /// </summary>
        public override AssetTypeCollection FindAssetTypesByNameAndParent(DBSession session, string name, object parent) {
            AssetTypeCollection result = default(AssetTypeCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreFindAssetTypesByNameAndParent(session, name, parent);
                }
                result = _interceptor.FindAssetTypesByNameAndParent(session, name, parent);
                if ((Observer != null)) {
                    Observer.PostFindAssetTypesByNameAndParent(session, name, parent);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Session-only wrapper returning the interceptor's full AssetTypeCollection.
        /// </summary>
        public override AssetTypeCollection GetAllAssetTypes(DBSession session) {
            AssetTypeCollection result = default(AssetTypeCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAllAssetTypes(session);
                }
                result = _interceptor.GetAllAssetTypes(session);
                if ((Observer != null)) {
                    Observer.PostGetAllAssetTypes(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Like GetAllAssetTypes, but delegating to the interceptor's method that returns
        /// AssetTypeInfo entries.
        /// </summary>
        public override AssetTypeInfoCollection GetAllAssetTypeInfos(DBSession session) {
            AssetTypeInfoCollection result = default(AssetTypeInfoCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAllAssetTypeInfos(session);
                }
                result = _interceptor.GetAllAssetTypeInfos(session);
                if ((Observer != null)) {
                    Observer.PostGetAllAssetTypeInfos(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Same object-typed id handling as GetAsset: no check here, all interpretation happens in
        /// the interceptor.
        /// </summary>
        public override AssetType GetAssetType(DBSession session, object id) {
            AssetType result = default(AssetType);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetType(session, id);
                }
                result = _interceptor.GetAssetType(session, id);
                if ((Observer != null)) {
                    Observer.PostGetAssetType(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Returns an AssetTypeInfo for the given id, using the interceptor's info lookup instead
        /// of the full AssetType lookup above.
        /// </summary>
        public override AssetTypeInfo GetAssetTypeInfo(DBSession session, object id) {
            AssetTypeInfo result = default(AssetTypeInfo);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetAssetTypeInfo(session, id);
                }
                result = _interceptor.GetAssetTypeInfo(session, id);
                if ((Observer != null)) {
                    Observer.PostGetAssetTypeInfo(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Converts an AssetTypeInfo into an AssetType; the observer calls bind to the
        /// AssetTypeInfo overloads of PreConvert and PostConvert, so observers get the two
        /// conversions on separate methods.
        /// </summary>
        public override AssetType Convert(DBSession session, AssetTypeInfo info) {
            AssetType result = default(AssetType);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreConvert(session, info);
                }
                result = _interceptor.Convert(session, info);
                if ((Observer != null)) {
                    Observer.PostConvert(session, info);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
        /// <summary>
        /// Void persist call: the AssetType object is passed to the interceptor as given, and the
        /// only result the caller sees is a normal return or an exception.
        /// </summary>
        public override void PersistAssetType(DBSession session, AssetType o) {
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PrePersistAssetType(session, o);
                }
                // Any changes the interceptor makes to the object while persisting it stay on the
                // same instance the caller holds.
                _interceptor.PersistAssetType(session, o);
                if ((Observer != null)) {
                    Observer.PostPersistAssetType(session, o);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// Last wrapper in this set; it forwards only the session and returns whatever
        /// AssetTypeCollection the interceptor's root lookup produces.
        /// </summary>
        public override AssetTypeCollection GetRootAssetTypes(DBSession session) {
            AssetTypeCollection result = default(AssetTypeCollection);
            try {
                Stopwatch __traceStopwatch = Log.TraceIn(ServiceLoggingCategory);
                if ((Observer != null)) {
                    Observer.PreGetRootAssetTypes(session);
                }
                result = _interceptor.GetRootAssetTypes(session);
                if ((Observer != null)) {
                    Observer.PostGetRootAssetTypes(session);
                }
                Log.TraceOut(ServiceLoggingCategory, __traceStopwatch);
            }
            catch (BaseException) {
                throw;
            }
            catch (Exception e) {
                throw new InventoryException(e);
            }
            return result;
        }
    }
}
