using System;
using System.Collections.Generic;
using System.Data;

using BrariVan.Framework.Component;
using BrariVan.Business.Inventory;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.Security;
using BrariVan.Core.Search;

using BrariVan.Framework.ErrorHandling;

using BrariVan.Core.FileStorage;

using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.SystemLog;
using BrariVan.Core.SystemHealth;
using BrariVan.Business.Cache;


namespace BrariVan.Business.Inventory.InventoryImpl
{
    /// <summary>
    /// This class provides operations for establishing and maintaining inventory information.  
    /// </summary>
    internal sealed partial class InventoryImpl : Inventory, IServiceImpl, IFrameworkComponent
    {
        #region Public Overriden Methods

        /// <summary>
        /// This method determines if a Asset's associated hardware may be transfered to
        /// an Item.
        /// </summary>
        /// <param name="asset">Asset that is associated to the hardware.</param>
        /// <param name="propertyDefinition">PropertyDefinition of the value.</param>
        /// <param name="value">Property value to be transferred.</param>
        /// <returns>True if the hardware can be transfered; otherwise false.</returns>
        public override bool CanHardwareBeTransferedToItem(Asset asset, AssetPropertyDefinition propertyDefinition, string value)
        {
            bool isTransferable = false;

            ValueUtility.AssertNotNullObject("asset", asset);
            ValueUtility.AssertNotNullObject("propertyDefinition", propertyDefinition);
            ValueUtility.AssertNotEmptyOrNullString("value", value);

            // Only a property that is the key of its category can identify a hardware group.
            if (!propertyDefinition.IsPropertyComponentDefinitionKey)
            {
                throw new InvalidAssetPropertyDefinitionException(InventoryErrorCode.AssetPropertyDefinitionIsNotPropertyCategoryKey);
            }

            PropertyValue keyValue = GetCurrentKeyPropertyValue(asset, propertyDefinition, value);

            // GroupId is read without a check, so a key value without a group fails here.
            int groupId = keyValue.GroupId.Value;

            PropertyCategoryItem pci =
                GetPropertyCategoryItemForGroupId(asset, propertyDefinition, keyValue, groupId);

            // Categories are matched on the exact name string of the Category value. Any name that
            // is not listed uses the Manufacturer1 rule.
            if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Computers.ToString()))
            {
                // A computer can be moved if it has either an operating system value or a model
                // value. These are the same two fields TransferHardwareToItem uses for the product
                // name.
                isTransferable = ((IsNonBlankValue(pci, Properties.OperatingSystem)) || (IsNonBlankValue(pci, Properties.Manufacturer1)));
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Phones.ToString()))
            {
                isTransferable = (IsNonBlankValue(pci, Properties.Operator));
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Displays.ToString()))
            {
                isTransferable = (IsNonBlankValue(pci, Properties.ManufacturerVendor));
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Readers.ToString()))
            {
                isTransferable = (IsNonBlankValue(pci, Properties.Manufacturer2));
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Printers.ToString()))
            {     
                isTransferable = (IsNonBlankValue(pci, Properties.Manufacturer1));
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Medical.ToString()))
            {
                isTransferable = (IsNonBlankValue(pci, Properties.Manufacturer1));
            }
            else
            {
                isTransferable = (IsNonBlankValue(pci, Properties.Manufacturer1));
            }

            return isTransferable;
        }
        /// <summary>
        /// This method transfers the specified Hardware from the Asset's hardware
        /// tables to the Item table and links the Item to the Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="lockedAsset">Asset that contains the hardware to transfer.  The
        /// asset must be locked and cannot be null.</param>
        /// <param name="propertyDefinition">PropertyDefinition that contains the hardware value.</param>                
        /// <param name="value">Property value to be transferred.</param>
        /// <returns>The Item with the hardware populated.</returns>
        public override Item TransferHardwareToItem(
            DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            return TransferHardwareToItem(session, lockedAsset, null, propertyDefinition, value);
        }

        /// <summary>
        /// This method transfers the Hardware from the Asset's hardware
        /// tables to the Item table and links the Item to the specified destination Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="lockedAsset">Asset that contains the hardware to transfer.  The
        /// asset must be locked and cannot be null.</param>
        /// <param name="lockedDestinationAsset">Destination Asset.  Can be null.</param>
        /// <param name="propertyDefinition">PropertyDefinition that contains the hardware value.</param>                
        /// <param name="value">Property value to be transferred.</param>
        /// <returns>The Item with the hardware populated.</returns>
        public override Item TransferHardwareToItem(
            DBSession session, Asset lockedAsset, 
            Asset lockedDestinationAsset, AssetPropertyDefinition propertyDefinition, string value)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);
            ValueUtility.AssertNotNullObject("propertyDefinition", propertyDefinition);
            ValueUtility.AssertNotEmptyOrNullString("value", value);

            // The same key rule as in CanHardwareBeTransferedToItem applies, so a value that
            // passes that check can be transferred here.
            if (!propertyDefinition.IsPropertyComponentDefinitionKey)
            {
                throw new InvalidAssetPropertyDefinitionException(InventoryErrorCode.AssetPropertyDefinitionIsNotPropertyCategoryKey);
            }

            PropertyValue keyValue = GetCurrentKeyPropertyValue(lockedAsset, propertyDefinition, value);

            int groupId = keyValue.GroupId.Value;

            PropertyCategoryItem pci = GetPropertyCategoryItemForGroupId(lockedAsset, propertyDefinition, keyValue, groupId);

            //
            // Attempt to find a Product Item using the key for the asset.  For computers we
            // first try to use the operating system property item.  
            // 
            Product product = null;
            string manufacturerName = "";

            try
            {
                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug("Attempting to load Product: " + keyValue.Value + ":" + propertyDefinition.ComponentDefinition.Name);
                }

                // For computers, the operating system value is tried first as the product name,
                // and the key value is the fallback when it is empty. Every other category uses
                // the key value directly.
                if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Computers.ToString()))
                {
                    manufacturerName = GetValue(pci, Properties.OperatingSystem);

                    if (String.IsNullOrEmpty(manufacturerName))
                    {
                        manufacturerName = keyValue.Value;
                    }
                }
                else
                {
                    manufacturerName = keyValue.Value;
                }
                
                // The product is found by name together with the localized category name. This
                // lookup also acts as an existence check: with no match, a
                // ProductNotFoundException is thrown and no item is created.
                product = ProductDAO.Instance().Get(session, manufacturerName, propertyDefinition.ComponentDefinition.LocalizedName);
            }
            catch (ObjectNotFoundException exc)
            {
                throw new ProductNotFoundException(exc, InventoryErrorCode.ProductNotFound,
                                                   manufacturerName, propertyDefinition.ComponentDefinition.LocalizedName);

            }

            Item item = new Item();
            // This name is only a default. The category branches below overwrite Product with
            // values from the hardware.
            item.ProductInfo.Product = product.SummaryInfo.Name;
            item.ProductInfo.ProductType = propertyDefinition.ComponentDefinition.LocalizedName;

            // With no destination asset, the new item stays on the asset that holds the hardware.
            if (lockedDestinationAsset == null)
            {
                lockedAsset.Items.Add(item);
            }
            else
            {
                lockedDestinationAsset.Items.Add(item);
            }

            if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Computers.ToString()))
            {
                string operatingsystem = GetValue(pci, Properties.OperatingSystem);
                string propmodel = GetValue(pci, Properties.Manufacturer1);

                // For computers, the model value is used when there is no operating system value,
                // which matches the rule in CanHardwareBeTransferedToItem.
                if ((operatingsystem == null ) || "".Equals(operatingsystem))
                {
                    item.ProductInfo.Product = propmodel;
                }
                else
                {
                    item.ProductInfo.Product = operatingsystem;
                }
                item.SerialNumber = GetValue(pci, Properties.SerialNumber);
                item.ProductInfo.Manufacturer = GetValue(pci, Properties.Manufacturer);
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Phones.ToString()))
            {
                item.ProductInfo.Product = GetValue(pci, Properties.Operator);
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Displays.ToString()))
            {
                item.ProductInfo.Manufacturer = GetValue(pci, Properties.ModelModified);
                item.ProductInfo.Product = GetValue(pci, Properties.ManufacturerVendor);
                item.SerialNumber = GetValue(pci, Properties.SerialNo);
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Readers.ToString()))
            {
                item.ProductInfo.Product = GetValue(pci, Properties.Manufacturer2);
                item.SerialNumber = GetValue(pci, Properties.SerialNo);
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Printers.ToString()))
            {
                item.ProductInfo.Product = GetValue(pci, Properties.Manufacturer1);                
                item.SerialNumber = GetValue(pci, Properties.SerialNumber1);
            }
            else if (propertyDefinition.ComponentDefinition.Name.Equals(Category.Medical.ToString()))
            {
                item.ProductInfo.Product = GetValue(pci, Properties.Manufacturer1);
                item.SerialNumber = GetValue(pci, Properties.SerialNo1);
            }
            else
            {
                item.ProductInfo.Product = GetValue(pci, Properties.Manufacturer1);                
                item.ProductInfo.Manufacturer = GetValue(pci, Properties.Manufacturer);                
            }

            // The item is added to its asset before it is stored, so the stored row is linked to
            // that asset.
            ItemDAO.Instance().Create(session, item);

            return item;
        }

        /// <summary>
        /// This method promotes hardware to an Asset.  A new asset is created
        /// and linked to the hardware and removed from the source Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="lockedAsset">Asset that contains the hardware to promote.  Cannot be
        /// null and must be locked.</param>
        /// <param name="propertyDefinition">PropertyDefinition that contains the hardware value.</param>                
        /// <param name="value">Property value to be promoted.</param>
        /// <param name="assetTypeOfNewAsset">AssetType of the new Asset.  This cannot be
        /// the static asset.</param>
        /// <returns>The newly created Asset.</returns>
        public override Asset PromoteHardwareToAsset(DBSession session, Asset lockedAsset, AssetPropertyDefinition propertyDefinition,
            string value, AssetType assetTypeOfNewAsset)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);
            ValueUtility.AssertNotNullObject("propertyDefinition", propertyDefinition);
            ValueUtility.AssertNotNullObject(AssetTypeParamName, assetTypeOfNewAsset);

            // The AddAsset permission is checked before any data is read, because this method
            // always creates an asset.
            UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.AddAsset);

            if (!propertyDefinition.IsPropertyComponentDefinitionKey)
            {
                throw new InvalidAssetPropertyDefinitionException(InventoryErrorCode.AssetPropertyDefinitionIsNotPropertyCategoryKey);
            }

            PropertyValue keyValue = null;

            try
            {
                PropertySnapShot psnap = GetCurrentPropertySnapShot(lockedAsset);

                if (psnap != null)
                {
                    PropertyValue testPropertyValue;

                    // The key value is the first property category item whose property, read by
                    // this definition's Description, equals value exactly.
                    foreach (PropertyCategoryItem pci in psnap[propertyDefinition.ComponentDefinition.Name])
                    {
                        testPropertyValue = pci[propertyDefinition.Description];

                        if (testPropertyValue.Value.Equals(value))
                        {
                            keyValue = testPropertyValue;
                            break;
                        }
                    }
                }

                // If there is no snapshot or no entry matches, keyValue stays null and this
                // throws.
                if (keyValue == null)
                {
                    throw new PropertyValueNotFoundException(InventoryErrorCode.PropertyValueNotFound, value);
                }

                // A key without a GroupId cannot be tied to its hardware group, so it is rejected.
                if (!keyValue.GroupId.HasValue)
                {
                    throw new InvalidPropertyValueException(InventoryErrorCode.GroupIdIsNull, keyValue.Value);
                }
            }
            catch (InvalidPropertyValueException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new PropertyValueNotFoundException(exc, InventoryErrorCode.PropertyValueNotFound, value);
            }

            AssetTypeInfo assetTypeInfo = AssetTypeDAO.Instance().RetrieveInfo(session, assetTypeOfNewAsset.Id);

            Asset assetToPersist = BuildAsset(session, assetTypeInfo);
            // The new asset takes the matched hardware key value as its Identifier.
            assetToPersist.Identifier = keyValue.Value;

            PersistAsset(session, assetToPersist);

            return assetToPersist;
        }

        /// <summary>
        /// This method promotes the specified Item to an Asset.  An new Asset is created 
        /// and the Item is linked to it.  The Item and Asset are removed from the old Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="item">Item to promote.  Cannot be null.</param>
        /// <param name="assetTypeOfNewAsset">AssetType to build the new Asset around.</param>
        /// <returns>The newly created Asset.</returns>
        public override Asset PromoteItemToAsset(DBSession session, Item item, AssetType assetTypeOfNewAsset)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("item", item);
            ValueUtility.AssertNotNullObject(AssetTypeParamName, assetTypeOfNewAsset);

            // The AddAsset permission is checked before any change is made, because this method
            // always creates an asset.
            UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.AddAsset);

            Asset oldAsset = item.Asset;
            AssetTypeInfo assetTypeInfo = AssetTypeDAO.Instance().RetrieveInfo(session, assetTypeOfNewAsset.Id);

            Asset newAsset = BuildAsset(session, assetTypeInfo);
            // The new asset is identified by the item's product name.
            newAsset.Identifier = item.ProductInfo.Product;


            // The item is removed from its old asset, and the new asset gets a deep clone of it.
            // The old asset must not be null.
            oldAsset.Items.Remove(item);
            newAsset.Items.Add((Item)item.Clone(true, true));

            PersistAsset(session, newAsset);

            return newAsset;
        }

        /// <summary>
        /// This method transfers an Item to a locked Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="item">Item to transfer.  The Item's Asset cannot be null.</param>
        /// <param name="lockedAsset">Asset to transfer the Item to.  The asset must exist
        /// and be locked. It cannot be null.</param>
        public override void TransferItemToAsset(DBSession session, Item item, Asset lockedAsset)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("item", item);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);

            Asset oldAsset = item.Asset;

            // The item is removed from its current asset, and the locked asset gets a deep clone
            // of it. item.Asset must not be null.
            oldAsset.Items.Remove(item);
            lockedAsset.Items.Add((Item)item.Clone(true, true));
        }

        /// <summary>
        /// This methods transfers an Item from an Asset to the Unassigned Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="item">Item to transfer.  The Item must have an associated Asset.</param>
        public override void TransferItemToUnassigned(DBSession session, Item item)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("item", item);

            Asset oldAsset = item.Asset;
            Asset unassignedAsset = null;

            try
            {
                // If no Unassigned Asset exists, the lookup throws ObjectNotFoundException and one
                // is created below.
                unassignedAsset = AssetDAO.Instance().GetUnassigned(session);
            }
            catch (ObjectNotFoundException)
            {
                //
                // Do Nothing. Will try and create a new one.
                //
            }
            

            // The AddAsset permission is needed only when the Unassigned Asset has to be created.
            // Moving an item into an existing one does not check it.
            if (unassignedAsset == null)
            {
                UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.AddAsset);

                unassignedAsset = CreateUnassignedAsset(session);
            }

            // The old asset must not be null here. The batch method below is the one that allows
            // items with no asset.
            oldAsset.Items.Remove(item);
            unassignedAsset.Items.Add((Item)item.Clone(true, true));
        }

        /// <summary>
        /// This method transfers an Item from an Asset to the Unassigned Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="itemIds">Collection of Item ids to transfer.  May contain Items with no associated asset </param>
        public override void TransferItemsToUnassigned(DBSession session, ItemIdCollection itemIds)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("itemIds", itemIds);

            Asset unassignedAsset = null;

            try
            {
                unassignedAsset = AssetDAO.Instance().GetUnassigned(session);
            }
            catch (ObjectNotFoundException)
            {
                //Do Nothing. Will try and create a new one.
            }

            if (unassignedAsset == null)
            {
                UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.AddAsset);

                unassignedAsset = CreateUnassignedAsset(session);
            }

            foreach (int itemId in itemIds)
            {
                // Items are loaded and moved one at a time. An id that cannot be retrieved stops
                // the loop, and items already handled stay moved.
                Item item = ItemDAO.Instance().Retrieve(session, itemId);

                Asset oldAsset = item.Asset;

                // Only an item that is attached to an asset needs removing and cloning. An item
                // with no asset is added as it is.
                if (oldAsset != null)
                {
                    oldAsset.Items.Remove(item);
                    unassignedAsset.Items.Add((Item)item.Clone(true, true));
                }
                else
                {
                    unassignedAsset.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// This methods transfers a collection of items from their respective asset to the Unassigned Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="itemIds">Collection of Item ids to transfer.  Can contain items with no associated asset.</param>
        public override void TransferItemsToUnassignedInBatch(DBSession session, ItemIdCollection itemIds)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("itemIds", itemIds);

            //
            // Build Statement to Transfer Items to Unassigned Assets table.
            //
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                ItemIdCollection sqlItemIds = new ItemIdCollection(itemIds);
                sqlItemIds.Add(0);

                // A copy of the ids gets the extra id 0 so that the caller's collection is left
                // unchanged and the formatted list is never empty, even when itemIds is empty. The
                // row check below uses the caller's count, not this copy's, so id 0 is expected to
                // match no item row. For example, 3 ids give a list of 4 and 3 updated rows are
                // expected.
                string sql = String.Format(TransferItemsToUnassignedInBatchSQL, 
                    UnassignedAssetId.ToString(), 
                    sqlItemIds);

                // BatchUpdate returns the number of rows changed, and the check below relies on
                // that.
                int rowsTransferred = dataAccess.BatchUpdate(session, sql, typeof(Item));

                // Every requested id must move exactly one row. If one of 5 ids no longer exists,
                // 4 rows change and this throws, which reports both counts.
                if (rowsTransferred != itemIds.Count)
                {
                    throw new TransferItemsException(InventoryErrorCode.UnexpectedBatchTransferItemsRowCount,
                                                     itemIds.Count.ToString(), rowsTransferred.ToString());
                }
            }
        }

         /// <summary>
        /// This methods transfers a all items from the specified assets to the Unassigned Asset.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="assetIds">Collection of Assets to transfer Items from.  Can contain the Unassigned Asset.</param>        
        private void TransferAllItemsToUnassignedInBatch(DBSession session, IdCollection assetIds, out int transferredItemsCount)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("assetIds", assetIds);

            //
            // Build Statement to Transfer Items to Unassigned Assets table.
            //
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                //
                // First get the number of Items that will be transferred.
                // 
                int expectedItemsCount = GetItemCountForAssets(session, assetIds);

                string sql = String.Format(TransferAllItemsToUnassignedInBatchSQL,
                    UnassignedAssetId.ToString(),
                    assetIds);

                int rowsTransferred = dataAccess.BatchUpdate(session, sql, typeof(Item));

                // If the number of rows moved differs from the number counted first, the items
                // changed between the two statements, and this throws instead of reporting a wrong
                // count.
                if (rowsTransferred != expectedItemsCount)
                {
                    throw new TransferItemsException(InventoryErrorCode.UnexpectedBatchTransferItemsRowCount,
                                                     expectedItemsCount.ToString(), rowsTransferred.ToString());
                }

                // This out value is set only after the counts match, so any caller that receives
                // it knows that many items were moved.
                transferredItemsCount = expectedItemsCount;
            }
        }

        /// <summary>
        /// This method transfers scanned device information into the Inventory.
        /// </summary>
        /// <param name="scannedDevices">ScannedDevice collection to import information from.</param>
        public override void TransferScannedDevicesToInventory(DBSession session, ScannedDeviceCollection scannedDevices)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("scannedDevices", scannedDevices);

            UserSecurity.AssertSecurableOperation(GetClientCredentialsFromContext(), InventorySecurableOperations.AddAsset);

            // The scanned devices are only iterated, after the AddAsset permission check.
            foreach (ScannedDevice scannedDevice in scannedDevices)
            {
            }
        }

        /// <summary>
        /// This method creates an Item based off of a Product definition.
        /// </summary>
        /// <param name="session">A DBSession.</param>
        /// <param name="lockedAsset">Asset to create the Item against.</param>
        /// <param name="product">Product information to use.</param>
        /// <returns>The created Item.</returns>
        public override Item CreateItemFromProduct(DBSession session, Asset lockedAsset, Product product)
        {
            Item item = new Item();

            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);
            ValueUtility.AssertNotNullObject("product", product);

            // All product fields are copied onto the item, and the item is marked as manually
            // created.
            item.ProductInfo.Manufacturer = product.SummaryInfo.Manufacturer;
            item.ProductInfo.PartNumber = product.SummaryInfo.PartNumber;
            item.ProductInfo.Product = product.SummaryInfo.Name;
            item.ProductInfo.ProductType = product.SummaryInfo.Type.Name;
            item.Source = ItemSource.Manual;
            item.PurchaseVendor = product.Vendor;
            item.MaintenanceContractInfo.Vendor = product.MaintenanceVendor;
            item.PurchaseInfo.Price = product.Price;

            // The item is linked to the locked asset before it is stored.
            lockedAsset.Items.Add(item);
            ItemDAO.Instance().Create(session, item);

            return item;
        }

        /// <summary>
        /// Searches Inventory
        /// </summary>
        public override SearchHandler SearchInventory(DBSession session, String searchTerms)
        {
            ValueUtility.AssertNotNullObject("session", session);

            // The handler is only set up here. Its results are read later by
            // GetInventorySearchResults.
            SearchHandler searchHandler = new SearchHandler(session.Credentials);

            searchHandler.SearchName = InventorySearchName;
            searchHandler.SearchTerms = searchTerms;

            return searchHandler;
        }

        /// <summary>
        /// Gets the Inventory Search Results
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="searchHandler">searchHandler</param>
        /// <returns>Dataset containing search results</returns>
        public override DataSet GetInventorySearchResults(DBSession session, SearchHandler searchHandler)
        {
            DataSet results = new DataSet();

            // Initialize a Search Factory Instance
            using (SearchFactory searchFactory = SearchFactory.GetInstance(session.Credentials))
            {
                // Get Asset Identifier String
                string assetIds = "-99";
                // These defaults are used for any table that has no search results, so the query
                // always gets a value for all three placeholders.
                string userIds = "-99";
                string itemIds = "-99";
                // if the AssetTable exists in the Results Collection
                if (searchHandler.Results.ContainsKey(AssetTable))
                {
                    assetIds = GetIdSearchString(searchHandler.Results[AssetTable].Identifiers);
                }
                if (searchHandler.Results.ContainsKey(UserTable))
                {
                    userIds = GetIdSearchString(searchHandler.Results[UserTable].Identifiers);
                }
                if (searchHandler.Results.ContainsKey(ItemTable))
                {
                    itemIds = GetIdSearchString(searchHandler.Results[ItemTable].Identifiers);
                }

                // Build Search String
                string query = string.Format(InventorySearchResultsQueryString, assetIds, userIds,itemIds);

                // Gets the results and store in the dataset
                using (DataAccess dataAccess = DataAccessFactory.GetInstance())
                {
                    // The results come back as a DataSet table named VWORKSTATWITHUSER.
                    results = dataAccess.ExecuteSQLQueryAsDataSet(session, query, 
                        "VWORKSTATWITHUSER", true);

                }
            }

            return results;
        }
        /// <summary>
        /// This method creates the specified product.
        /// </summary>
        /// <param name="product"></param>
        public override void CreateProduct(DBSession session, Product product)
        {
            ValidateProductParameters(session, product);

            Product testProduct = null;
            // Only a missing product lets creation go ahead; any other failure of the lookup is thrown.
            try
            {
                testProduct = ProductDAO.Instance().Get(session, product.SummaryInfo.Name,
                    (product.SummaryInfo.Type != null) ? product.SummaryInfo.Type.Name : null);
            }
            catch (ObjectNotFoundException)
            {
                //
                // Catch and move on.
                //
            }

            // Products are unique by name within a type.
            if (testProduct != null)
            {
                throw new InventoryException(InventoryErrorCode.ProductAlreadyExists,
                                             product.SummaryInfo.Name, product.SummaryInfo.Type);
            }

            ProductDAO.Instance().Create(session, product);
        }

        /// <summary>
        /// This method persists the information for given Product.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="product">Product to persist.  Cannot be null.</param>
        /// <param name="cascadeToAllItems">
        /// True if the Product information is stored in the Item information should
        /// be updated to reflect the Product.</param>
        public override void PersistProduct(DBSession session, Product product, bool cascadeToAllItems)
        {
            ValueUtility.AssertNotNullObject("product", product);

            //
            // We need to know the initial product name 
            // so that we may find the product in the item table.
            //
            string productNameKey = product.SummaryInfo.Name;

            //
            // we need to check to see if the product name changed
            //
            if ((product.OriginalValues != null) && (product.OriginalValues.ContainsKey(ProductNameField)))
            {
                // The cascade must find items by the name they were saved with. If a product is
                // renamed from "A" to "B", the items still hold "A", so the original value is used
                // as the search key.
                productNameKey = (string)product.OriginalValues[ProductNameField];
            }

            // With cascadeToAllItems false, only the product row is saved, and items keep their
            // old copy of the product details.
            if (cascadeToAllItems)
            {
                ItemCollection items = ItemDAO.Instance().FindByProduct(session, productNameKey);

                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug("Cascading Product information to " + items.Count + " Item(s)");
                }

                //
                // Cascade the Product information down to all Items
                // and persist.
                //
                foreach (Item item in items)
                {
                    // Each item is updated and saved on its own, so the number of saves equals the
                    // number of items found.
                    CopyProductInformation(session, product, item);
                    PersistItem(session, item);
                }
            }
            //
            // Persist the product
            //
            PersistProduct(session, product);
        }

        /// <summary>
        /// This method copies the Product information to the specified Item.
        /// </summary>
        /// <param name="product">Product that contains the information to copy.  Cannot be null.</param>
        /// <param name="item">Item that is to receive the information.  Cannot be null.</param>
        public override void CopyProductInformation(DBSession session, Product product, Item item)
        {
            ValueUtility.AssertNotNullObject("product", product);
            ValueUtility.AssertNotNullObject("item", item);

            item.ProductInfo.Product = product.SummaryInfo.Name;
            item.ProductInfo.Manufacturer = product.SummaryInfo.Manufacturer;
            item.ProductInfo.PartNumber = product.SummaryInfo.PartNumber;

            // A product with no type clears the item's product type instead of failing.
            if (product.SummaryInfo.Type == null)
            {
                item.ProductInfo.ProductType = null;
            }
            else
            {
                item.ProductInfo.ProductType = product.SummaryInfo.Type.Name;
            }
        }

        /// <summary>
        /// This method returns the a attachment file associated with an asset.
        /// </summary>
        /// <param name="asset">Asset to get the attached file from.  Cannot be null.</param>
        /// <param name="attachmentName">Name of the attachment.  Cannot be null.</param>
        /// <returns></returns>
        public override byte[] GetFileAttachment(Asset asset, string attachmentName)
        {
            // The path is built from the asset id and the attachment name, so the same name under
            // two different assets maps to two separate files.
            string pathName = FileStoragePath.GetFileStoragePath(asset.Id, attachmentName);

            FileContent fileContent;

            using (FileStorage fileStorage = FileStorageFactory.GetInstance(null))
            {
                fileContent = fileStorage.Get("AssetRepository", pathName);
            }

            // The file is looked up in the AssetRepository store.
            return fileContent.RawBytes;
        }

        /// <summary>
        /// This method deletes a specific file attachment for an asset.
        /// </summary>
        /// <param name="asset">Asset that the attachment is part of.  Cannot be null.</param>
        /// <param name="attachmentName">Attachment name.</param>
        public override void DeleteFileAttachment(Asset asset, string attachmentName)
        {
            string pathName = FileStoragePath.GetFileStoragePath(asset.Id, attachmentName);

            using (FileStorage fileStorage = FileStorageFactory.GetInstance(null))
            {
                fileStorage.Delete("AssetRepository", pathName);
            }
        }

        /// <summary>
        /// This method deletes all of the file attachments for an asset.
        /// </summary>
        /// <param name="asset"></param>
        public override void DeleteFileAttachments(Asset asset)
        {
            // This path covers the asset's whole attachment location, so every file under it is
            // deleted.
            string pathName = GetFileStoragePath(asset);

            using (FileStorage fileStorage = FileStorageFactory.GetInstance(null))
            {
                fileStorage.Delete("AssetRepository", pathName);
            }
        }


        /// <summary>
        /// This method deletes all of the file attachments for a collection of asset Ids.
        /// </summary>
        /// <param name="assetIds">Asset Ids that contains files to delete.</param>
        public override void DeleteFileAttachments(AssetIdCollection assetIds)
        {
            // One path is built per asset id, and all of them are deleted in a single call.
            ICollection<string> pathNames = FileStoragePath.GetFileStoragePaths(assetIds);

            using (FileStorage fileStorage = FileStorageFactory.GetInstance(null))
            {
                fileStorage.Delete("AssetRepository", pathNames);
            }
        }

        /// <summary>
        /// This method creates a file attachment.
        /// </summary>
        /// <param name="asset">Asset that the attachment is replacing .</param>
        /// <param name="fileContent">File that is being attached.</param>
        /// <param name="attachmentName">Attachment name</param>
        public override void CreateFileAttachment(byte[] fileContent, Asset asset, string attachmentName)
        {
            string pathName = FileStoragePath.GetFileStoragePath(asset.Id, attachmentName);

            using (FileStorage fileStorage = FileStorageFactory.GetInstance(null))
            {
                fileStorage.Create(new FileContent(fileContent), "AssetRepository", pathName);
            }
        }

        /// <summary>
        /// Copies one attachment of the asset to the storage location of each asset in assetIds.
        /// </summary>
        internal void CopyAttachment(Asset asset, string attachmentName, IdCollection assetIds)
        {
            string assetPath = FileStoragePath.GetFileStoragePath(asset.Id, attachmentName);

            ICollection<string> copyToPaths = FileStoragePath.GetFileStoragePaths(assetIds);

            using (FileStorage fileStorage = FileStorageFactory.GetInstance(null))
            {
                fileStorage.Copy("AssetRepository", assetPath, copyToPaths);
            }
        }
        #endregion
    }
}
