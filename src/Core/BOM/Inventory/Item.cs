using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// A copy of the item, still naming the same Asset until it is added to an asset's Items.
        /// With resetId the copy is a new item (Id 0); with deep it has its own product,
        /// maintenance and purchase details, otherwise it shares them.
        /// </summary>
        public object Clone(bool resetId, bool deep)
        {
            Item copy = (Item)MemberwiseClone();
            if (resetId)
            {
                copy.Id = 0;
            }
            if (deep)
            {
                copy.ProductInfo = new ItemProductInfo
                {
                    Product = ProductInfo.Product,
                    ProductType = ProductInfo.ProductType,
                    Manufacturer = ProductInfo.Manufacturer,
                    PartNumber = ProductInfo.PartNumber
                };
                copy.MaintenanceContractInfo = new MaintenanceContractInfo { Vendor = MaintenanceContractInfo.Vendor };
                copy.PurchaseInfo = new PurchaseInfo { Price = PurchaseInfo.Price };
            }
            return copy;
        }

        public ItemProductInfo ProductInfo { get; private set; }
        public string SerialNumber { get; set; }
        public ItemSource Source { get; set; }
        public string PurchaseVendor { get; set; }
        public MaintenanceContractInfo MaintenanceContractInfo { get; private set; }
        public PurchaseInfo PurchaseInfo { get; private set; }
    }

    /// <summary>
    /// Items; an asset's own collection (made with the asset as owner) makes the asset the owner
    /// of each item added to it, and remembers the stored items removed from it, which persisting
    /// the asset deletes.
    /// </summary>
    public class ItemCollection : List<Item>
    {
        private readonly Asset _owner;
        private readonly List<Item> _removed = new List<Item>();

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

        /// <summary>Removes the item; in an asset's collection, a stored item is remembered as removed.</summary>
        public new bool Remove(Item item)
        {
            bool removed = base.Remove(item);
            if (removed && _owner != null && item.Id != 0)
            {
                _removed.Add(item);
            }
            return removed;
        }

        /// <summary>
        /// The stored items removed since the last call that were neither added back nor added to
        /// another asset's items (which would own them now).
        /// </summary>
        internal List<Item> TakeRemoved()
        {
            List<Item> removed = _removed.Where(item => item.Asset == _owner && !Contains(item)).ToList();
            _removed.Clear();
            return removed;
        }
    }
}
