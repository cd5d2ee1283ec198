using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// A piece of equipment of an asset (ITEM): its product details (copied as text from a product
    /// or entered by hand), serial number, vendors and price.
    /// </summary>
    public class Item
    {
        public Item()
        {
            ProductInfo = new ItemProductInfo();
            MaintenanceContractInfo = new MaintenanceContractInfo();
            PurchaseInfo = new PurchaseInfo();
        }

        /// <summary>ITEM_ID; 0 until the item is stored.</summary>
        public int Id { get; set; }
        /// <summary>The asset holding the item (WS_NUM).</summary>
        public Asset Asset { get; set; }
        public object Clone(bool boolValue, bool boolValue2)
        { throw new NotImplementedException(); }
        public ItemProductInfo ProductInfo { get; private set; }
        public string SerialNumber { get; set; }
        public ItemSource Source { get; set; }
        public string PurchaseVendor { get; set; }
        public MaintenanceContractInfo MaintenanceContractInfo { get; private set; }
        public PurchaseInfo PurchaseInfo { get; private set; }
    }

    /// <summary>
    /// Items; an asset's own collection (made with the asset as owner) makes the asset the owner
    /// of each item added to it.
    /// </summary>
    public class ItemCollection : List<Item>
    {
        private readonly Asset _owner;

        public ItemCollection()
        {
        }

        public ItemCollection(Asset owner)
        {
            _owner = owner;
        }

        /// <summary>Adds the item; in an asset's collection, the item's Asset becomes that asset.</summary>
        public new void Add(Item item)
        {
            if (_owner != null && item != null)
            {
                item.Asset = _owner;
            }
            base.Add(item);
        }
    }
}
