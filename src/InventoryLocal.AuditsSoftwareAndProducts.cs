/*
 * Exposes inventory operations for audits, audited files and software, installation counts, auto
 * log entries, files, installed software, items, products, product infos and product types as thin
 * wrappers around _interceptor, which does all the actual work. Every method follows the same
 * sequence: start a trace with Log.TraceIn, call the optional Observer's Pre hook, delegate to the
 * matching _interceptor method, call the Post hook, then close the trace with Log.TraceOut using
 * the stopwatch from TraceIn. The only shared state is _interceptor, Observer and the
 * Inventory.ServiceLoggingCategory category, which are read here but never changed. A
 * BaseException propagates untouched, and any other exception is wrapped once in
 * InventoryException.
 */
using System;
using System.Text;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Configuration;
using BrariVan.Core.Security;
using BrariVan.Core.SystemLog;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Business.Cache;
using BrariVan.Business.SoftwareLicensing;
using BrariVan.Business.Administration;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common.Logging;
using Stopwatch = BrariVan.Utility.Common.Stopwatch;

namespace BrariVan.Business.Inventory.InventoryImpl
{
	public sealed partial class InventoryLocal : Inventory
	{
		#region Public Business Layer Methods

		#region Create New BOM Methods

        #region Audit
		/// <summary>
		/// Shared pattern for every wrapper below: open a trace, tell the observer, delegate to
		/// _interceptor, tell the observer again, close the trace. The result is returned only
		/// after both observer calls succeed.
		/// </summary>
		public override Audit GetAudit(DBSession session, object id)
		{
		    // Left unassigned here. It is still definitely assigned at the return, because every
		    // catch path below throws.
		    Audit o;
			try
			{
				// TraceIn returns the stopwatch that TraceOut needs. TraceOut is only reached on
				// success, so a failing call never logs a closing trace.
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                // Observer is optional and is checked before each use. The Pre hook runs before
                // any data access, so an exception thrown by the observer stops the call before
                // _interceptor is reached.
                if (Observer != null) Observer.PreGetAudit(session, id);
				// All real work is done by _interceptor. This class adds only tracing, observer
				// hooks and error wrapping around it.
				o = _interceptor.GetAudit(session, id);
				// The Post hook runs only when the interceptor returned normally. It receives the
				// original arguments, not the result.
				if (Observer != null) Observer.PostGetAudit(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				// Errors that are already BaseException pass through unchanged, so callers see the
				// original type and stack. This includes errors from the observer.
				throw;
			}
			catch (Exception e)
			{
				// Any other exception is wrapped once in InventoryException, with the original as
				// the inner error. This catch must stay after the BaseException catch, because C#
				// rejects a specific catch placed after a more general one.
				throw new InventoryException(e);
			}
			// This return is reached only when no exception escaped the try.
			return (o);
        }
        #endregion
        #region AuditQueue
		/// <summary>
		/// Same shape as GetAudit, for an AuditQueue. The id is typed as object, so this layer
		/// neither converts nor validates it, and both observer hooks and the interceptor see
		/// exactly the value the caller passed.
		/// </summary>
		public override AuditQueue GetAuditQueue(DBSession session, object id)
		{
		    AuditQueue o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetAuditQueue(session, id);
				// A null from the interceptor is passed straight back to the caller, because
				// nothing here treats a missing queue as an error.
				o = _interceptor.GetAuditQueue(session, id);
				if (Observer != null) Observer.PostGetAuditQueue(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
        }
        #endregion
        #region AuditedFile
        /// <summary>
        /// Persist wrappers return nothing, so only the call itself is traced and observed.
        /// </summary>
        public override void PersistAuditedFile(DBSession session, AuditedFile o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistAuditedFile(session, o);
                // PrePersistAuditedFile, the interceptor and PostPersistAuditedFile all receive
                // the same argument o in that order. The Pre hook sees it before the save call and
                // the Post hook after that call returns.
                _interceptor.PersistAuditedFile(session, o);
                if (Observer != null) Observer.PostPersistAuditedFile(session, o);
                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
        #region AuditedSoftware
        /// <summary>
        /// AuditedSoftware counterpart of PersistAuditedFile, with its own pair of observer hooks.
        /// As with every void wrapper here, success is signalled only by returning without an
        /// exception.
        /// </summary>
        public override void PersistAuditedSoftware(DBSession session, AuditedSoftware o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistAuditedSoftware(session, o);
                _interceptor.PersistAuditedSoftware(session, o);
                if (Observer != null) Observer.PostPersistAuditedSoftware(session, o);
                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
        #region Licensed Program Installations Count
		/// <summary>
		/// A count of zero comes back as a normal value. Only exceptions are wrapped.
		/// </summary>
		public override int GetLicensedProgramInstallationsCount(DBSession session, int programId)
		{
		    // This layer adds no sentinel value. A failure reaches the caller only as an
		    // exception, and any int that comes back is exactly what the interceptor returned for
		    // programId.
		    int o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetLicensedProgramInstallationsCount(session, programId);
				o = _interceptor.GetLicensedProgramInstallationsCount(session, programId);
				// The Post hook gets programId again but not the count, so an observer that needs
				// the number must obtain it some other way.
				if (Observer != null) Observer.PostGetLicensedProgramInstallationsCount(session, programId);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
        }
        #endregion
        #region UnLicensed Program Installations Count
		/// <summary>
		/// Unlicensed counterpart of GetLicensedProgramInstallationsCount. The two counts come from
		/// separate interceptor calls, each traced and observed on its own, and nothing here adds
		/// them together or checks that they agree.
		/// </summary>
		public override int GetUnLicensedProgramInstallationsCount(DBSession session, int programId)
		{
		    int o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetUnLicensedProgramInstallationsCount(session, programId);
				o = _interceptor.GetUnLicensedProgramInstallationsCount(session, programId);
				if (Observer != null) Observer.PostGetUnLicensedProgramInstallationsCount(session, programId);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		#endregion
		#region Asset Auto Log Entry
		/// <summary>
		/// This overload returns AssetAutoLogEntryCollection. The per-asset overload below returns
		/// AutoLogEntryCollection instead, and the two types are not interchangeable.
		/// </summary>
		public override AssetAutoLogEntryCollection GetAllAutoLogEntries(DBSession session)
		{
		    AssetAutoLogEntryCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetAllAutoLogEntries(session);
				// No filter beyond the session is passed, so the interceptor alone decides which
				// entries come back. An empty result is returned as is.
				o = _interceptor.GetAllAutoLogEntries(session);
				if (Observer != null) Observer.PostGetAllAutoLogEntries(session);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Per-asset variant. Here assetId is an int, so unlike the object ids elsewhere it is
		/// type-checked at compile time before it reaches the hooks and the interceptor unchanged.
		/// </summary>
		public override AutoLogEntryCollection GetAllAssetAutoLogEntries(DBSession session, int assetId)
		{
            AutoLogEntryCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetAllAssetAutoLogEntries(session, assetId);
				o = _interceptor.GetAllAssetAutoLogEntries(session, assetId);
				if (Observer != null) Observer.PostGetAllAssetAutoLogEntries(session, assetId);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		#endregion
		#region File
        /// <summary>
        /// The ids collection is handed to the observer and the interceptor as given. What an empty
        /// or null collection does is up to _interceptor.
        /// </summary>
        public override FileCollection GetFiles(DBSession session, IdCollection ids)
		{
		    FileCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetFiles(session, ids);
				o = _interceptor.GetFiles(session, ids);
                // PostGetFiles gets the requested ids but not the FileCollection, so an observer
                // cannot compare what was asked for against what was found.
                if (Observer != null) Observer.PostGetFiles(session, ids);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Looks up a single file by an untyped id. Each call of this method or of GetFiles opens
		/// one trace and makes one Pre/Post pair. Fetching five files one at a time therefore costs
		/// five traces and ten hook calls, against one trace and two hook calls for a single
		/// GetFiles with five ids.
		/// </summary>
		public override File GetFile(DBSession session, object id)
		{
		    File o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetFile(session, id);
				o = _interceptor.GetFile(session, id);
				if (Observer != null) Observer.PostGetFile(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Saves a File through the interceptor. This wrapper neither checks o for null nor
		/// inspects it before handing it on to the observer and the interceptor.
		/// </summary>
		public override void PersistFile(DBSession session, File o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistFile(session, o);
				_interceptor.PersistFile(session, o);
				if (Observer != null) Observer.PostPersistFile(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
        #region Licensed File Installations Count
        /// <summary>
        /// File counterpart of the program installation counts, keyed by fileId instead of
        /// programId. Only the file-specific hooks such as PreGetLicensedFileInstallationsCount are
        /// called, never the program count hooks.
        /// </summary>
        public override int GetLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            int o;
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetLicensedFileInstallationsCount(session, fileId);
                o = _interceptor.GetLicensedFileInstallationsCount(session, fileId);
                if (Observer != null) Observer.PostGetLicensedFileInstallationsCount(session, fileId);
                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
            return (o);
        }
        #endregion
        #region UnLicensed File Installations Count
        /// <summary>
        /// This is a separate call from GetLicensedFileInstallationsCount. Getting both numbers for
        /// one file takes two calls, two traces and four hook calls.
        /// </summary>
        public override int GetUnLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            int o;
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetUnLicensedFileInstallationsCount(session, fileId);
                o = _interceptor.GetUnLicensedFileInstallationsCount(session, fileId);
                if (Observer != null) Observer.PostGetUnLicensedFileInstallationsCount(session, fileId);
                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
            return (o);
        }
        #endregion
        #region InstalledSoftware
        /// <summary>
        /// Batch lookup of installed software by an IdCollection. As with GetFiles, the ids are
        /// forwarded as given, and the hooks see the collection but not the result.
        /// </summary>
        public override InstalledSoftwareCollection GetInstalledSoftwares(DBSession session, IdCollection ids)
		{
		    InstalledSoftwareCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetInstalledSoftwares(session, ids);
				o = _interceptor.GetInstalledSoftwares(session, ids);
                if (Observer != null) Observer.PostGetInstalledSoftwares(session, ids);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Looks up a single installed software record by untyped id. A null id or an id of the
		/// wrong type is not caught here; whatever the interceptor throws is rethrown or wrapped by
		/// the catches below.
		/// </summary>
		public override InstalledSoftware GetInstalledSoftware(DBSession session, object id)
		{
		    InstalledSoftware o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetInstalledSoftware(session, id);
				o = _interceptor.GetInstalledSoftware(session, id);
				if (Observer != null) Observer.PostGetInstalledSoftware(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Persists an InstalledSoftware. PostPersistInstalledSoftware runs only after the
		/// interceptor returns, so an observer can treat it as a sign that the save call finished
		/// without an exception.
		/// </summary>
		public override void PersistInstalledSoftware(DBSession session, InstalledSoftware o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistInstalledSoftware(session, o);
				_interceptor.PersistInstalledSoftware(session, o);
                if (Observer != null) Observer.PostPersistInstalledSoftware(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
        #region Item
		/// <summary>
		/// Persists an Item through the interceptor, with PrePersistItem and PostPersistItem around
		/// the call. Items can also be reached by serial number through FindItemsBySerialNumber
		/// below.
		/// </summary>
		public override void PersistItem(DBSession session, Item o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistItem(session, o);
				_interceptor.PersistItem(session, o);
                if (Observer != null) Observer.PostPersistItem(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
		/// The item is returned only after PostGetItem and TraceOut both complete. An exception in
		/// the Post hook therefore discards an item the interceptor had already returned, and the
		/// caller gets the exception instead.
		/// </summary>
		public override Item GetItem(DBSession session, object id)
		{
		    Item o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetItem(session, id);
				o = _interceptor.GetItem(session, id);
				if (Observer != null) Observer.PostGetItem(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// serialNumber is passed through unchanged. Any null or empty handling belongs to
		/// _interceptor.
		/// </summary>
		public override ItemCollection FindItemsBySerialNumber(DBSession session, string serialNumber)
		{
		    // The result is a collection rather than a single Item, so callers must be ready for
		    // any number of matches.
		    ItemCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreFindItemsBySerialNumber(session, serialNumber);
				o = _interceptor.FindItemsBySerialNumber(session, serialNumber);
				if (Observer != null) Observer.PostFindItemsBySerialNumber(session, serialNumber);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
        #endregion
        #region Product
		/// <summary>
		/// UpdateProduct, PersistProduct and DeleteProduct are three separate interceptor calls,
		/// each with its own hook pair. This layer never picks one for the caller, so choosing
		/// between update and persist is the caller's decision.
		/// </summary>
		public override void UpdateProduct(DBSession session, Product o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreUpdateProduct(session, o);
				_interceptor.UpdateProduct(session, o);
                if (Observer != null) Observer.PostUpdateProduct(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
		/// The hooks here are PrePersistProduct and PostPersistProduct, not the update hooks. An
		/// observer that must react to every product write has to handle both pairs.
		/// </summary>
		public override void PersistProduct(DBSession session, Product o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistProduct(session, o);
				_interceptor.PersistProduct(session, o);
                if (Observer != null) Observer.PostPersistProduct(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
		/// Delete takes the whole Product rather than an id. If the interceptor throws,
		/// PostDeleteProduct is skipped, so an observer can use the Post hook as the signal that
		/// the delete call returned.
		/// </summary>
		public override void DeleteProduct(DBSession session, Product o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreDeleteProduct(session, o);
				_interceptor.DeleteProduct(session, o);
                if (Observer != null) Observer.PostDeleteProduct(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
		/// Overloaded lookup. This version takes an id; the next one looks up by description and
		/// type strings, and each calls the matching observer overload.
		/// </summary>
		public override Product GetProduct(DBSession session, object id)
		{
		    Product o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetProduct(session, id);
				o = _interceptor.GetProduct(session, id);
				if (Observer != null) Observer.PostGetProduct(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
        /// <summary>
        /// Both strings are forwarded without checking. The observer receives the same pair on Pre
        /// and Post.
        /// </summary>
        public override Product GetProduct(DBSession session, string productDescription, string productType)
        {
            Product o;
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetProduct(session, productDescription, productType);
                o = _interceptor.GetProduct(session, productDescription, productType);
                if (Observer != null) Observer.PostGetProduct(session, productDescription, productType);
                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
            return (o);
		}
		/// <summary>
		/// Returns every product with no filter, while FindProductsByName below narrows the list by
		/// name. Both return ProductCollection and have separate hook pairs.
		/// </summary>
		public override ProductCollection GetAllProducts(DBSession session)
		{
		    ProductCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetAllProducts(session);
				o = _interceptor.GetAllProducts(session);
				if (Observer != null) Observer.PostGetAllProducts(session);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
        /// <summary>
        /// productName is forwarded unchanged, and how names are matched is decided by the
        /// interceptor.
        /// </summary>
        public override ProductCollection FindProductsByName(DBSession session, string productName)
		{
		    ProductCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreFindProductsByName(session, productName);
				o = _interceptor.FindProductsByName(session, productName);
				if (Observer != null) Observer.PostFindProductsByName(session, productName);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
        }
        #endregion
        #region ProductInfo
		/// <summary>
		/// Lists all ProductInfo records. The Convert overload below takes a ProductInfo and
		/// produces a Product from it.
		/// </summary>
		public override ProductInfoCollection GetAllProductInfos(DBSession session)
		{
		    ProductInfoCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetAllProductInfos(session);
				o = _interceptor.GetAllProductInfos(session);
				if (Observer != null) Observer.PostGetAllProductInfos(session);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Convert is overloaded on ProductInfo and ProductTypeInfo. The argument's static type
		/// picks both the interceptor and the observer overload.
		/// </summary>
		public override Product Convert(DBSession session, ProductInfo info)
		{
		    Product o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                // Resolves to the ProductInfo overload of PreConvert. Changing the declared type
                // of info would silently switch to a different hook.
                if (Observer != null) Observer.PreConvert(session, info);
				// The Product returned is the interceptor's result alone, and the observer hooks
				// see only the ProductInfo input.
				o = _interceptor.Convert(session, info);
				if (Observer != null) Observer.PostConvert(session, info);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// Fetches a single ProductInfo by untyped id, in the same shape as GetProduct but for the
		/// info type.
		/// </summary>
		public override ProductInfo GetProductInfo(DBSession session, object id)
		{
		    ProductInfo o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetProductInfo(session, id);
				o = _interceptor.GetProductInfo(session, id);
				if (Observer != null) Observer.PostGetProductInfo(session, id);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
        }
        #endregion
        #region ProductTypeInfo
		/// <summary>
		/// Type-level counterpart of GetAllProductInfos. Its elements have the ProductTypeInfo type
		/// that the second Convert overload accepts.
		/// </summary>
		public override ProductTypeInfoCollection GetAllProductTypeInfos(DBSession session)
		{
		    ProductTypeInfoCollection o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreGetAllProductTypeInfos(session);
				o = _interceptor.GetAllProductTypeInfos(session);
				if (Observer != null) Observer.PostGetAllProductTypeInfos(session);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
		}
		/// <summary>
		/// This is the ProductTypeInfo counterpart of the Convert above. It returns a ProductType
		/// rather than a Product.
		/// </summary>
		public override ProductType Convert(DBSession session, ProductTypeInfo info)
		{
		    ProductType o;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                // Resolves to the ProductTypeInfo overload of PreConvert and PostConvert.
                if (Observer != null) Observer.PreConvert(session, info);
				o = _interceptor.Convert(session, info);
				if (Observer != null) Observer.PostConvert(session, info);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return (o);
        }
        #endregion
        #region ProductType
		/// <summary>
		/// Returns whatever object _interceptor.CreateProductType produces, unchanged.
		/// </summary>
		public override object CreateProductType(DBSession session, ProductType o)
		{
		    // Named result because the parameter already uses the name o. The return type is
		    // object, so the caller must cast or inspect the value to use it.
		    object result;
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreCreateProductType(session, o);
				result = _interceptor.CreateProductType(session, o);
				// PostCreateProductType gets the product type but not the returned object.
				if (Observer != null) Observer.PostCreateProductType(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new InventoryException(e);
			}
			return result;
		}
		/// <summary>
		/// Persists a ProductType. CreateProductType above also takes a ProductType but hands back
		/// the interceptor's value, whereas this wrapper returns nothing.
		/// </summary>
		public override void PersistProductType(DBSession session, ProductType o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PrePersistProductType(session, o);
				_interceptor.PersistProductType(session, o);
				if (Observer != null) Observer.PostPersistProductType(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
		/// Updates a ProductType with its own hook pair, parallel to UpdateProduct. No check on o
		/// happens before the Pre hook runs.
		/// </summary>
		public override void UpdateProductType(DBSession session, ProductType o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreUpdateProductType(session, o);
				_interceptor.UpdateProductType(session, o);
                if (Observer != null) Observer.PostUpdateProductType(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
		/// If DeleteProductType fails, PostDeleteProductType is never called. An observer cannot
		/// assume a Pre is always followed by a Post.
		/// </summary>
		public override void DeleteProductType(DBSession session, ProductType o)
		{
			try
			{
				Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null) Observer.PreDeleteProductType(session, o);
				_interceptor.DeleteProductType(session, o);
                if (Observer != null) Observer.PostDeleteProductType(session, o);
				Log.TraceOut(Inventory.ServiceLoggingCategory, w);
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
        #endregion
        #endregion
    }
}
