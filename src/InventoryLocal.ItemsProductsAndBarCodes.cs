/*
 * Wraps inventory operations on items, products, hardware transfers, file attachments, bar codes
 * and asset components in one shared shell before handing each to the _interceptor. Each method
 * starts a trace with Log.TraceIn and calls the matching Pre hook on Observer when one is set. It
 * then delegates to the method of the same name on _interceptor, calls the matching Post hook,
 * ends the trace with Log.TraceOut and returns the interceptor's result, if any, unchanged. A
 * BaseException passes through untouched and any other exception is wrapped in an
 * InventoryException. A call that throws skips its Post hook and its TraceOut.
 */
using System;
using System.Data;
using BrariVan.Core.Search;
using BrariVan.Utility.Common.Logging;
using BrariVan.Business.Cache;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using System.Collections.Generic;
using BrariVan.Core.BOM.Administration;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    public sealed partial class InventoryLocal : Inventory
    {
        /// <summary>
        /// Reports whether the hardware value for the given property definition can be transferred
        /// to an item. The answer comes only from _interceptor; this method adds tracing, observer
        /// hooks and exception wrapping. Nothing here checks asset, propertyDefinition or value for
        /// null, so such input reaches the Pre hook and the interceptor as given.
        /// </summary>
        public override bool CanHardwareBeTransferedToItem(Asset asset, AssetPropertyDefinition propertyDefinition, string value)
        {
            // The try covers the trace calls and both hooks as well as the interceptor call, so a
            // failure thrown by Log or by an Observer hook goes through the same two catch
            // clauses.
            try
            {
                // The stopwatch returned by TraceIn is needed by TraceOut below to close this
                // trace; when any exception is thrown, TraceOut is not reached for this call.
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                // Observer is optional; when it is null the call goes straight to the interceptor
                // with no hooks.
                if (Observer != null)
                {
                    Observer.PreCanHardwareBeTransferedToItem(asset, propertyDefinition, value);
                }

                // The result is held in a local so the Post hook and the trace close can run
                // before it is returned; neither hook receives this value.
                bool __return__ = _interceptor.CanHardwareBeTransferedToItem(asset, propertyDefinition, value);

                if (Observer != null)
                {
                    // The Post hook gets the same three arguments as the Pre hook, not the result,
                    // and runs only after the interceptor returns normally.
                    Observer.PostCanHardwareBeTransferedToItem(asset, propertyDefinition, value);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
            }
            catch (BaseException)
            {
                // A BaseException is rethrown with a bare throw, so its type and stack trace reach
                // the caller as they were and it is not wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception, including one from the runtime, becomes an
                // InventoryException that carries it. Callers therefore see an InventoryException
                // for every failure that was not already a BaseException.
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Transfer overload without a destination asset; the Item returned is whatever
        /// _interceptor.TransferHardwareToItem returns, passed back after the Post hook.
        /// </summary>
        public override Item TransferHardwareToItem(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferHardwareToItem(session, lockedAsset, propertyDefinition, value);
                }

                // session is handed on as received; this wrapper neither opens, commits nor closes
                // it.
                Item __return__ = _interceptor.TransferHardwareToItem(session, lockedAsset, propertyDefinition, value);

                if (Observer != null)
                {
                    Observer.PostTransferHardwareToItem(session, lockedAsset, propertyDefinition, value);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Overload that also takes lockedDestinationAsset. The five arguments go in the same order
        /// to the Pre hook, the interceptor and the Post hook, and the observer receives the
        /// five-argument hook overloads, which keep this call apart from the four-argument one
        /// above.
        /// </summary>
        public override Item TransferHardwareToItem(DBSession session, Asset lockedAsset, Asset lockedDestinationAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferHardwareToItem(session, lockedAsset, lockedDestinationAsset, propertyDefinition, value);
                }

                Item __return__ = _interceptor.TransferHardwareToItem(session, lockedAsset, lockedDestinationAsset, propertyDefinition, value);

                if (Observer != null)
                {
                    Observer.PostTransferHardwareToItem(session, lockedAsset, lockedDestinationAsset, propertyDefinition, value);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Returns the Asset built by the interceptor from the hardware value; assetTypeOfNewAsset
        /// is only forwarded here, not checked.
        /// </summary>
        public override Asset PromoteHardwareToAsset(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value, AssetType assetTypeOfNewAsset)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PrePromoteHardwareToAsset(session, lockedAsset, propertyDefinition, value, assetTypeOfNewAsset);
                }

                Asset __return__ = _interceptor.PromoteHardwareToAsset(session, lockedAsset, propertyDefinition, value, assetTypeOfNewAsset);

                if (Observer != null)
                {
                    Observer.PostPromoteHardwareToAsset(session, lockedAsset, propertyDefinition, value, assetTypeOfNewAsset);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Same wrapper for turning an Item into an Asset of assetTypeOfNewAsset;
        /// PostPromoteItemToAsset gets only the inputs, not the Asset returned.
        /// </summary>
        public override Asset PromoteItemToAsset(DBSession session, Item item, AssetType assetTypeOfNewAsset)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PrePromoteItemToAsset(session, item, assetTypeOfNewAsset);
                }

                Asset __return__ = _interceptor.PromoteItemToAsset(session, item, assetTypeOfNewAsset);

                if (Observer != null)
                {
                    Observer.PostPromoteItemToAsset(session, item, assetTypeOfNewAsset);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Void wrapper: nothing is returned, so completing without an exception is the only
        /// success signal from the interceptor's TransferItemToAsset.
        /// </summary>
        public override void TransferItemToAsset(DBSession session, Item item, Asset lockedAsset)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferItemToAsset(session, item, lockedAsset);
                }

                _interceptor.TransferItemToAsset(session, item, lockedAsset);

                if (Observer != null)
                {
                    Observer.PostTransferItemToAsset(session, item, lockedAsset);
                }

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
        /// Single-item counterpart of TransferItemsToUnassigned below; each of these wrappers fires
        /// its own distinct pair of Pre and Post hooks.
        /// </summary>
        public override void TransferItemToUnassigned(DBSession session, Item item)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferItemToUnassigned(session, item);
                }

                _interceptor.TransferItemToUnassigned(session, item);

                if (Observer != null)
                {
                    Observer.PostTransferItemToUnassigned(session, item);
                }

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
        /// Takes a collection of item ids and hands it over whole; how an empty or null collection
        /// is treated is left to the interceptor.
        /// </summary>
        public override void TransferItemsToUnassigned(DBSession dbSession, ItemIdCollection itemIds)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferItemsToUnassigned(dbSession, itemIds);
                }

                _interceptor.TransferItemsToUnassigned(dbSession, itemIds);

                if (Observer != null)
                {
                    Observer.PostTransferItemsToUnassigned(dbSession, itemIds);
                }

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
        /// Batch variant of the method above with its own hook pair; this wrapper does not split
        /// itemIds, so any batching happens inside the interceptor.
        /// </summary>
        public override void TransferItemsToUnassignedInBatch(DBSession session, ItemIdCollection itemIds)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferItemsToUnassignedInBatch(session, itemIds);
                }

                _interceptor.TransferItemsToUnassignedInBatch(session, itemIds);

                if (Observer != null)
                {
                    Observer.PostTransferItemsToUnassignedInBatch(session, itemIds);
                }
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
        /// Forwards the whole scannedDevices collection in one interceptor call between a single
        /// Pre and Post hook pair.
        /// </summary>
        public override void TransferScannedDevicesToInventory(DBSession session, ScannedDeviceCollection scannedDevices)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreTransferScannedDevicesToInventory(session, scannedDevices);
                }

                _interceptor.TransferScannedDevicesToInventory(session, scannedDevices);

                if (Observer != null)
                {
                    Observer.PostTransferScannedDevicesToInventory(session, scannedDevices);
                }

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
        /// Returns the Item the interceptor creates for lockedAsset from product; the wrapper does
        /// not inspect the result, so a null from the interceptor comes back as null.
        /// </summary>
        public override Item CreateItemFromProduct(DBSession session, Asset lockedAsset, Product product)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreCreateItemFromProduct(session, lockedAsset, product);
                }

                Item __return__ = _interceptor.CreateItemFromProduct(session, lockedAsset, product);

                if (Observer != null)
                {
                    Observer.PostCreateItemFromProduct(session, lockedAsset, product);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Returns a SearchHandler for searchTerms; GetInventorySearchResults below accepts a
        /// SearchHandler as its second argument.
        /// </summary>
        public override SearchHandler SearchInventory(DBSession session, string searchTerms)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreSearchInventory(session, searchTerms);
                }

                // A null or empty searchTerms reaches the interceptor unchecked.
                SearchHandler __return__ = _interceptor.SearchInventory(session, searchTerms);

                if (Observer != null)
                {
                    Observer.PostSearchInventory(session, searchTerms);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Produces a DataSet from a SearchHandler. Each search step is traced and observed
        /// separately, so a search done through both methods gives the observer two Pre and Post
        /// pairs.
        /// </summary>
        public override DataSet GetInventorySearchResults(DBSession session, SearchHandler searchHandler)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetInventorySearchResults(session, searchHandler);
                }

                DataSet __return__ = _interceptor.GetInventorySearchResults(session, searchHandler);

                if (Observer != null)
                {
                    Observer.PostGetInventorySearchResults(session, searchHandler);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Void wrapper for creating a product; its hooks are separate from those of PersistProduct
        /// below.
        /// </summary>
        public override void CreateProduct(DBSession session, Product product)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreCreateProduct(session, product);
                }

                // If the interceptor throws, PostCreateProduct does not run, so an observer sees a
                // Pre hook with no matching Post for a failed create.
                _interceptor.CreateProduct(session, product);

                if (Observer != null)
                {
                    Observer.PostCreateProduct(session, product);
                }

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
        /// cascadeToAllItems is forwarded unchanged to both hooks and the interceptor; this wrapper
        /// does not branch on it.
        /// </summary>
        public override void PersistProduct(DBSession session, Product product, bool cascadeToAllItems)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PrePersistProduct(session, product, cascadeToAllItems);
                }

                _interceptor.PersistProduct(session, product, cascadeToAllItems);

                if (Observer != null)
                {
                    Observer.PostPersistProduct(session, product, cascadeToAllItems);
                }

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
        /// Returns nothing; product and item are handed to the hooks and the interceptor in that
        /// order, product first.
        /// </summary>
        public override void CopyProductInformation(DBSession session, Product product, Item item)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreCopyProductInformation(session, product, item);
                }

                _interceptor.CopyProductInformation(session, product, item);

                if (Observer != null)
                {
                    Observer.PostCopyProductInformation(session, product, item);
                }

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
        /// Unlike the methods above, the attachment methods take no DBSession; only the asset and
        /// attachmentName reach the interceptor. The array returned by the interceptor is passed
        /// back as the same reference.
        /// </summary>
        public override byte[] GetFileAttachment(Asset asset, string attachmentName)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetFileAttachment(asset, attachmentName);
                }

                // Byte[] and byte[] name the same type, so the local matches the declared return
                // type.
                Byte[] __return__ = _interceptor.GetFileAttachment(asset, attachmentName);

                if (Observer != null)
                {
                    Observer.PostGetFileAttachment(asset, attachmentName);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Deletes one named attachment; the two DeleteFileAttachments overloads below take an
        /// Asset or an AssetIdCollection instead.
        /// </summary>
        public override void DeleteFileAttachment(Asset asset, string attachmentName)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreDeleteFileAttachment(asset, attachmentName);
                }

                _interceptor.DeleteFileAttachment(asset, attachmentName);

                if (Observer != null)
                {
                    Observer.PostDeleteFileAttachment(asset, attachmentName);
                }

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
        /// Overload taking an Asset. The next overload takes an AssetIdCollection, and the compiler
        /// picks between them by the argument's static type, so each also calls its own Pre and
        /// Post hook overload.
        /// </summary>
        public override void DeleteFileAttachments(Asset asset)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreDeleteFileAttachments(asset);
                }

                _interceptor.DeleteFileAttachments(asset);

                if (Observer != null)
                {
                    Observer.PostDeleteFileAttachments(asset);
                }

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
        /// Forwards the id collection as given; no per-id loop runs here.
        /// </summary>
        public override void DeleteFileAttachments(AssetIdCollection assetIds)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreDeleteFileAttachments(assetIds);
                }

                _interceptor.DeleteFileAttachments(assetIds);

                if (Observer != null)
                {
                    Observer.PostDeleteFileAttachments(assetIds);
                }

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
        /// fileContent goes first, ahead of asset and attachmentName, to the hooks and the
        /// interceptor alike. The array is passed by reference, so a Pre hook that changes its
        /// contents changes what the interceptor receives.
        /// </summary>
        public override void CreateFileAttachment(byte[] fileContent, Asset asset, string attachmentName)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreCreateFileAttachment(fileContent, asset, attachmentName);
                }

                _interceptor.CreateFileAttachment(fileContent, asset, attachmentName);

                if (Observer != null)
                {
                    Observer.PostCreateFileAttachment(fileContent, asset, attachmentName);
                }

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
        /// Returns the DateTime the interceptor gives for the new audit on lockedAsset; DateTime is
        /// a value type, so a caller always gets a value here and never null.
        /// </summary>
        public override DateTime CreateEmptyAudit(DBSession dbSession, Asset lockedAsset)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreCreateEmptyAudit(dbSession, lockedAsset);
                }

                DateTime __return__ = _interceptor.CreateEmptyAudit(dbSession, lockedAsset);

                if (Observer != null)
                {
                    Observer.PostCreateEmptyAudit(dbSession, lockedAsset);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Takes only an int id and no DBSession; techncianId is passed unchanged to both hooks and
        /// the interceptor.
        /// </summary>
        public override void MatchBarCodeAssets(int techncianId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreMatchBarCodeAssets(techncianId);
                }

                _interceptor.MatchBarCodeAssets(techncianId);

                if (Observer != null)
                {
                    Observer.PostMatchBarCodeAssets(techncianId);
                }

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
        /// Same shape as MatchBarCodeAssets; the two are independent wrappers, and nothing here
        /// enforces the order in which a caller runs them.
        /// </summary>
        public override void ApplyBarCodeChanges(int technicianId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreApplyBarCodeChanges(technicianId);
                }

                _interceptor.ApplyBarCodeChanges(technicianId);

                if (Observer != null)
                {
                    Observer.PostApplyBarCodeChanges(technicianId);
                }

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
        /// Parameterless check; the Pre and Post hooks receive no arguments, so an observer learns
        /// of the call but not of its boolean result.
        /// </summary>
        public override bool BarCodeDeviceLicensesAreExceeded()
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreBarCodeDeviceLicensesAreExceeded();
                }

                bool __return__ = _interceptor.BarCodeDeviceLicensesAreExceeded();

                if (Observer != null)
                {
                    Observer.PostBarCodeDeviceLicensesAreExceeded();
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Returns the interceptor's IList of ids as the same reference; this wrapper neither
        /// copies it nor makes it read-only.
        /// </summary>
        public override System.Collections.Generic.IList<string> GetValidBarCodeDeviceIds()
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetValidBarCodeDeviceIds();
                }

                System.Collections.Generic.IList<string> __return__ = _interceptor.GetValidBarCodeDeviceIds();

                if (Observer != null)
                {
                    Observer.PostGetValidBarCodeDeviceIds();
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Takes both id and description and forwards both; how the interceptor uses them is
        /// decided there.
        /// </summary>
        public override AssetPropertyDefinition GetPropertyDefinition(DBSession dbSession, int id, string description)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetPropertyDefinition(dbSession, id, description);
                }

                AssetPropertyDefinition __return__ = _interceptor.GetPropertyDefinition(dbSession, id, description);

                if (Observer != null)
                {
                    Observer.PostGetPropertyDefinition(dbSession, id, description);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Returns the collection for assetTypeId exactly as given by the interceptor, with no null
        /// check.
        /// </summary>
        public override AssetComponentDefinitionCollection GetComponentsBySystemAssetTypeId(DBSession dbSession, int assetTypeId)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetComponentsBySystemAssetTypeId(dbSession, assetTypeId);
                }

                AssetComponentDefinitionCollection __return__ = _interceptor.GetComponentsBySystemAssetTypeId(dbSession, assetTypeId);

                if (Observer != null)
                {
                    Observer.PostGetComponentsBySystemAssetTypeId(dbSession, assetTypeId);
                }

                Log.TraceOut(Inventory.ServiceLoggingCategory, w);
                return __return__;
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
        /// Void and with no result; whatever the interceptor loads stays on its side, and this
        /// wrapper only adds the trace and hooks.
        /// </summary>
        public override void LoadAllAssetComponents(DBSession dbSession)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreLoadAllAssetComponents(dbSession);
                }

                _interceptor.LoadAllAssetComponents(dbSession);

                if (Observer != null)
                {
                    Observer.PostLoadAllAssetComponents(dbSession);
                }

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
        /// Forwards six arguments, including three info collections; all six reach the Pre hook,
        /// the interceptor and the Post hook in the same order.
        /// </summary>
        public override void UpdateAssetAssociatedUser(DBSession session, Asset lockedAsset, UserInfo userInfo, LocationInfoCollection locationInfos, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreUpdateAssetAssociatedUser(session, lockedAsset, userInfo, locationInfos, departmentInfos, departmentNumberInfos);
                }

                _interceptor.UpdateAssetAssociatedUser(session, lockedAsset, userInfo, locationInfos, departmentInfos, departmentNumberInfos);

                if (Observer != null)
                {
                    Observer.PostUpdateAssetAssociatedUser(session, lockedAsset, userInfo, locationInfos, departmentInfos, departmentNumberInfos);
                }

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
        /// department and the two collections pass through as in UpdateAssetAssociatedUser, and the
        /// same catch pair turns any exception that is not a BaseException into an
        /// InventoryException.
        /// </summary>
        public override void UpdateAssetDepartment(DBSession session, Asset lockedAsset, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            try
            {
                Stopwatch w = Log.TraceIn(Inventory.ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreUpdateAssetDepartment(session, lockedAsset, department, departmentInfos, departmentNumberInfos);
                }

                _interceptor.UpdateAssetDepartment(session, lockedAsset, department, departmentInfos, departmentNumberInfos);

                if (Observer != null)
                {
                    Observer.PostUpdateAssetDepartment(session, lockedAsset, department, departmentInfos, departmentNumberInfos);
                }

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
    }
}
