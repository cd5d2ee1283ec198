using System;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.BOM.Configuration;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    public sealed partial class InventoryLocal:Inventory
    {
        /// <summary>
        /// Retrieves data access object of ProductType as specified by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of ProductType.</param>
        /// <returns>
        ///  The loaded data access object of ProductType. Null if no matching found.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ProductType GetProductType(DBSession session, object id)
        {
            // Every method in this class follows the same order: start the trace, run the pre
            // hook, delegate, run the post hook, end the trace. A new operation must keep that
            // order so observers and timing behave the same everywhere.
            try
            {
                // Tracing starts before the pre hook, so the measured time includes both observer
                // hooks as well as the inner call.
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // Observer is optional, and a null value skips the hook.
                if (Observer != null)
                {
                    Observer.PreGetProductType(session, id);
                }

                // The real work is done by _interceptor. Passing this same
                // object instead would make every call re-enter this wrapper without end.
                ProductType r = _interceptor.GetProductType(session, id);

                // Observer is read again rather than held in a local, so a change between the pre
                // and post checks can leave a pre hook with no post hook, or the reverse. The post
                // hook runs only when the inner call returned without throwing. It gets the same
                // arguments as the pre hook, not the loaded result.
                if (Observer != null)
                {
                    Observer.PostGetProductType(session, id);
                }

                // TraceOut runs only on the success path. When the inner call or a hook throws,
                // the stopwatch from TraceIn never gets a matching trace-out, so failed calls do
                // not appear in the timing trace.
                Log.TraceOut(ServiceLoggingCategory, w);
                // Null is passed through unchanged when no product type matches. No check is made
                // here.
                return r;
            }
            catch (BaseException)
            {
                // A bare throw rethrows a BaseException from the hooks, the tracer or the inner
                // call unchanged, with its original stack trace. Wrapping it again would bury the
                // first error under a second layer.
                throw;
            }
            catch (Exception e)
            {
                // Any failure that is not already a BaseException is wrapped here, so callers of
                // this layer see InventoryException or a BaseException and no raw framework
                // exception. That includes any exception thrown by the pre or post hooks
                // themselves.
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Retrieves data transfer object info of ProductType as specified by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of ProductType.</param>
        /// <returns>
        ///  The loaded data transfer object info of ProductType. Null if no matching found.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ProductTypeInfo GetProductTypeInfo(DBSession session, object id)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetProductTypeInfo(session, id);
                }

                // The info overload follows the same pattern as the data access lookup above, and
                // its pre and post hooks are separate, so observers can tell the two lookups
                // apart.
                ProductTypeInfo r = _interceptor.GetProductTypeInfo(session, id);

                if (Observer != null)
                {
                    Observer.PostGetProductTypeInfo(session, id);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets product type by name.
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <param name="name">The product type name.</param>
        /// <returns>The matched product type.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ProductType GetProductType(DBSession session, string name)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // The name is given to the observer exactly as it was passed. Neither empty nor
                // null is checked at this level.
                if (Observer != null)
                {
                    Observer.PreGetProductType(session, name);
                }

                // The string overload is chosen at compile time. An id held in a variable typed as
                // object goes to the id lookup even if it holds a string.
                ProductType r = _interceptor.GetProductType(session, name);

                if (Observer != null)
                {
                    Observer.PostGetProductType(session, name);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves existing ProductType collection.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The loaded data access objects.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ProductTypeCollection GetAllProductTypes(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAllProductTypes(session);
                }

                // The collection is returned as the inner layer builds it. An empty result is not
                // turned into null here, and null is not turned into an empty collection.
                ProductTypeCollection r = _interceptor.GetAllProductTypes(session);

                if (Observer != null)
                {
                    Observer.PostGetAllProductTypes(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves data transfer object collection of ProductType with where clause.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>
        ///  The loaded data transfer object collection of ProductType.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ProductTypeInfoCollection FindProductTypesByName(DBSession session, string productName)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreFindProductTypesByName(session, productName);
                }

                // The name is passed through unchanged. Any matching rules for partial or empty
                // names belong to the inner layer.
                ProductTypeInfoCollection r = _interceptor.FindProductTypesByName(session, productName);

                if (Observer != null)
                {
                    Observer.PostFindProductTypesByName(session, productName);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves a list of AssetPropertyDefinition by a parent's id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">Parent System Asset Type ID</param>
        /// <returns>The existing AssetPropertyDefinition collection.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override AssetPropertyDefinitionCollection FindPropertyDefinitions(DBSession session, int id, string description)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreFindPropertyDefinitions(session, id, description);
                }

                // The description is passed through together with the parent id, and neither is
                // checked here. Whatever a null description means is decided by the inner layer.
                AssetPropertyDefinitionCollection r = _interceptor.FindPropertyDefinitions(session, id, description);

                if (Observer != null)
                {
                    Observer.PostFindPropertyDefinitions(session, id, description);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the components by asset type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="systemAssetTypeId">The system asset type id.</param>
        /// <returns></returns>
        public override AssetComponentDefinitionCollection FindComponentsByAssetType(DBSession session, int systemAssetTypeId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreFindComponentsByAssetType(session, systemAssetTypeId);
                }

                // The system asset type id is passed through as given. A zero or negative id is
                // not rejected at this level.
                AssetComponentDefinitionCollection r = _interceptor.FindComponentsByAssetType(session, systemAssetTypeId);

                if (Observer != null)
                {
                    Observer.PostFindComponentsByAssetType(session, systemAssetTypeId);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves existing AuditType collection.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The loaded AuditType collection.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override AuditTypeCollection GetAllAuditTypes(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAllAuditTypes(session);
                }

                // The list is read through the inner layer on each call, and this wrapper holds no
                // cache of its own.
                AuditTypeCollection r = _interceptor.GetAllAuditTypes(session);

                if (Observer != null)
                {
                    Observer.PostGetAllAuditTypes(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves existing SoftwareType collection.
        /// </summary>
        /// <param name="session">The engine session.</param>
        /// <returns>The loaded SoftwareType collection.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override SoftwareTypeCollection GetAllSoftwareTypes(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAllSoftwareTypes(session);
                }

                // The list is read through the inner layer on each call, and this wrapper holds no
                // cache of its own.
                SoftwareTypeCollection r = _interceptor.GetAllSoftwareTypes(session);

                if (Observer != null)
                {
                    Observer.PostGetAllSoftwareTypes(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves existing SoftwareStatusType collection.
        /// </summary>
        /// <param name="session">The engine session.</param>
        /// <returns>The loaded SoftwareStatusType collection.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override SoftwareStatusTypeCollection GetAllSoftwareStatusTypes(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAllSoftwareStatusTypes(session);
                }

                // The list is read through the inner layer on each call, and this wrapper holds no
                // cache of its own.
                SoftwareStatusTypeCollection r = _interceptor.GetAllSoftwareStatusTypes(session);

                if (Observer != null)
                {
                    Observer.PostGetAllSoftwareStatusTypes(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets new scanned devices.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The matched scanned devices.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ScannedDeviceCollection GetNewScannedDevice(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetNewScannedDevice(session);
                }

                // Each of the new, matched and ignored device lookups has its own pair of observer
                // hooks, so an observer sees which group was asked for.
                ScannedDeviceCollection r = _interceptor.GetNewScannedDevice(session);

                if (Observer != null)
                {
                    Observer.PostGetNewScannedDevice(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets matched scanned devices.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The matched scanned devices.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ScannedDeviceCollection GetMatchedScannedDevice(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetMatchedScannedDevice(session);
                }

                // The matched devices go through the same pattern as the new device lookup, but
                // with separate hooks.
                ScannedDeviceCollection r = _interceptor.GetMatchedScannedDevice(session);

                if (Observer != null)
                {
                    Observer.PostGetMatchedScannedDevice(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets ignored scanned devices.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The matched scanned devices.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ScannedDeviceCollection GetIgnoredScannedDevice(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetIgnoredScannedDevice(session);
                }

                // The ignored devices go through the same pattern as the new device lookup, but
                // with separate hooks.
                ScannedDeviceCollection r = _interceptor.GetIgnoredScannedDevice(session);

                if (Observer != null)
                {
                    Observer.PostGetIgnoredScannedDevice(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves data access object of ScannedDevice as specified by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of ScannedDevice.</param>
        /// <returns>
        ///  The loaded data access object of ScannedDevice. Null if no matching found.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ScannedDevice GetScannedDevice(DBSession session, object id)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetScannedDevice(session, id);
                }

                // A missing device comes back as whatever the inner layer returns. No not-found
                // exception is raised here.
                ScannedDevice r = _interceptor.GetScannedDevice(session, id);

                if (Observer != null)
                {
                    Observer.PostGetScannedDevice(session, id);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Entry point for GetAllImages
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ImageCollection GetAllImages(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAllImages(session);
                }

                // The full image collection is passed back unchanged, and no paging or filtering
                // is applied at this level.
                ImageCollection r = _interceptor.GetAllImages(session);

                if (Observer != null)
                {
                    Observer.PostGetAllImages(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Make transient instance persistent.
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <param name="o">The Image instance.</param>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override void PersistImage(DBSession session, Image o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // The pre hook gets the instance before it is saved, so it sees the image's state
                // before persisting.
                if (Observer != null)
                {
                    Observer.PrePersistImage(session, o);
                }

                _interceptor.PersistImage(session, o);

                // The post hook runs only after the inner persist returned without throwing, so it
                // can take the save as done within this session. Commit depends on how the session
                // is handled outside this method.
                if (Observer != null)
                {
                    Observer.PostPersistImage(session, o);
                }

                // A void operation has nothing to return, so tracing ends the method on success.
                Log.TraceOut(ServiceLoggingCategory, w);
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
        /// Retrieves data access object of AssetTagLink as specified by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of AssetTagLink.</param>
        /// <returns>
        ///  The loaded data access object of AssetTagLink. Null if no matching found.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override AssetTagLink GetAssetTagLink(DBSession session, object id)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAssetTagLink(session, id);
                }

                // The tag link lookup by id follows the same hook order as the other single-object
                // reads.
                AssetTagLink r = _interceptor.GetAssetTagLink(session, id);

                if (Observer != null)
                {
                    Observer.PostGetAssetTagLink(session, id);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Entry point for GetByCaptureLogId
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="captureLogId">The capture log id.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override AssetTagLink GetByCaptureLogId(DBSession session, int captureLogId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetByCaptureLogId(session, captureLogId);
                }

                // The capture log id is an int and is passed through unchecked. What a missing
                // link returns is decided by the inner layer.
                AssetTagLink r = _interceptor.GetByCaptureLogId(session, captureLogId);

                if (Observer != null)
                {
                    Observer.PostGetByCaptureLogId(session, captureLogId);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Find titles that apply to the given file.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="fileId">The file ID.</param>
        /// <returns>The collection of titles.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override SoftwareTitleCollection FindTitlesForFile(DBSession session, int fileId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreFindTitlesForFile(session, fileId);
                }

                // The file id is passed through unchecked, and an empty title collection is passed
                // back as it is.
                SoftwareTitleCollection r = _interceptor.FindTitlesForFile(session, fileId);

                if (Observer != null)
                {
                    Observer.PostFindTitlesForFile(session, fileId);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Find titles that apply to the given program.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="programId">The program ID.</param>
        /// <returns>The collection of titles.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override SoftwareTitleCollection FindTitlesForProgram(DBSession session, int programId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreFindTitlesForProgram(session, programId);
                }

                // The program id is passed through unchecked, and the result is passed back as it
                // is.
                SoftwareTitleCollection r = _interceptor.FindTitlesForProgram(session, programId);

                if (Observer != null)
                {
                    Observer.PostFindTitlesForProgram(session, programId);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the var char data type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ConfigurationDataType GetVarCharDataType(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetVarCharDataType(session);
                }

                // Each data type getter has its own observer hooks even though all return
                // ConfigurationDataType, so observers can tell which type was asked for.
                ConfigurationDataType r = _interceptor.GetVarCharDataType(session);

                if (Observer != null)
                {
                    Observer.PostGetVarCharDataType(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the int data type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ConfigurationDataType GetIntDataType(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetIntDataType(session);
                }

                // The int data type getter follows the same pattern as the var char getter.
                ConfigurationDataType r = _interceptor.GetIntDataType(session);

                if (Observer != null)
                {
                    Observer.PostGetIntDataType(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the float data type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ConfigurationDataType GetFloatDataType(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetFloatDataType(session);
                }

                // The float data type getter follows the same pattern as the var char getter.
                ConfigurationDataType r = _interceptor.GetFloatDataType(session);

                if (Observer != null)
                {
                    Observer.PostGetFloatDataType(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the date data type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ConfigurationDataType GetDateDataType(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetDateDataType(session);
                }

                // The date data type getter is kept apart from the date time getter below, and
                // each has its own hooks.
                ConfigurationDataType r = _interceptor.GetDateDataType(session);

                if (Observer != null)
                {
                    Observer.PostGetDateDataType(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the date time data type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ConfigurationDataType GetDateTimeDataType(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetDateTimeDataType(session);
                }

                // The date time data type getter is kept apart from the date getter above, and
                // each has its own hooks.
                ConfigurationDataType r = _interceptor.GetDateTimeDataType(session);

                if (Observer != null)
                {
                    Observer.PostGetDateTimeDataType(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Gets the text data type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ConfigurationDataType GetTextDataType(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetTextDataType(session);
                }

                // The text data type getter follows the same pattern as the var char getter.
                ConfigurationDataType r = _interceptor.GetTextDataType(session);

                if (Observer != null)
                {
                    Observer.PostGetTextDataType(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Make transient instance persistent.
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <param name="o">The ApplicationServiceVersion instance.</param>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override void PersistApplicationServiceVersion(DBSession session, ApplicationServiceVersion o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // The pre hook sees the version before it is saved. If the hook throws, the
                // persist never happens.
                if (Observer != null)
                {
                    Observer.PrePersistApplicationServiceVersion(session, o);
                }

                _interceptor.PersistApplicationServiceVersion(session, o);

                if (Observer != null)
                {
                    Observer.PostPersistApplicationServiceVersion(session, o);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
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
        /// Make persistent instance transient (i.e. delete).
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <param name="o">The ApplicationServiceVersion instance to be deleted.</param>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override void DeleteApplicationServiceVersion(DBSession session, ApplicationServiceVersion o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // The pre hook runs before the delete, so an observer can still read the instance
                // in its persistent state. If the hook throws, nothing is deleted.
                if (Observer != null)
                {
                    Observer.PreDeleteApplicationServiceVersion(session, o);
                }

                _interceptor.DeleteApplicationServiceVersion(session, o);

                // The post hook runs only after the delete returned without throwing. It gets the
                // same instance reference that was passed in.
                if (Observer != null)
                {
                    Observer.PostDeleteApplicationServiceVersion(session, o);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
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
        /// Retrieves data access object of ApplicationServiceVersion as specified by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of ApplicationServiceVersion.</param>
        /// <returns>
        ///  The loaded data access object of ApplicationServiceVersion. Null if no matching found.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ApplicationServiceVersion GetApplicationServiceVersion(DBSession session, object id)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetApplicationServiceVersion(session, id);
                }

                // Null is passed back when no version matches the id.
                ApplicationServiceVersion r = _interceptor.GetApplicationServiceVersion(session, id);

                if (Observer != null)
                {
                    Observer.PostGetApplicationServiceVersion(session, id);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Retrieves existing ApplicationServiceVersion collection.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The loaded data access objects.</returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ApplicationServiceVersionCollection GetAllApplicationServiceVersions(DBSession session)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetAllApplicationServiceVersions(session);
                }

                // The collection is passed back as the inner layer returns it.
                ApplicationServiceVersionCollection r = _interceptor.GetAllApplicationServiceVersions(session);

                if (Observer != null)
                {
                    Observer.PostGetAllApplicationServiceVersions(session);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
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
        /// Make transient instance persistent.
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <param name="o">The ApplicationServiceInstallation instance.</param>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override void PersistApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // The pre hook sees the installation before it is saved. If the hook throws, the
                // persist never happens.
                if (Observer != null)
                {
                    Observer.PrePersistApplicationServiceInstallation(session, o);
                }

                _interceptor.PersistApplicationServiceInstallation(session, o);

                if (Observer != null)
                {
                    Observer.PostPersistApplicationServiceInstallation(session, o);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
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
        /// Make persistent instance transient (i.e. delete).
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <param name="o">The ApplicationServiceInstallation instance to be deleted.</param>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override void DeleteApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                // The pre hook runs before the delete. If it throws, nothing is deleted.
                if (Observer != null)
                {
                    Observer.PreDeleteApplicationServiceInstallation(session, o);
                }

                _interceptor.DeleteApplicationServiceInstallation(session, o);

                // The post hook runs only after the delete returned without throwing.
                if (Observer != null)
                {
                    Observer.PostDeleteApplicationServiceInstallation(session, o);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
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
        /// Retrieves data access object of ApplicationServiceInstallation as specified by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of ApplicationServiceInstallation.</param>
        /// <returns>
        ///  The loaded data access object of ApplicationServiceInstallation. Null if no matching found.
        /// </returns>
        /// <exception cref="InventoryException">If exception occurs.</exception>
        public override ApplicationServiceInstallation GetApplicationServiceInstallation(DBSession session, object id)
        {
            try
            {
                Stopwatch w = Log.TraceIn(ServiceLoggingCategory);

                if (Observer != null)
                {
                    Observer.PreGetApplicationServiceInstallation(session, id);
                }

                // Null is passed back when no installation matches the id.
                ApplicationServiceInstallation r = _interceptor.GetApplicationServiceInstallation(session, id);

                if (Observer != null)
                {
                    Observer.PostGetApplicationServiceInstallation(session, id);
                }

                Log.TraceOut(ServiceLoggingCategory, w);
                return r;
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Wrapping keeps the original exception as the cause, so the inner failure can
                // still be found.
                throw new InventoryException(e);
            }
        }
    }
}
