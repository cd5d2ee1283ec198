namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The purchase of an item (ITEM.PRICE).</summary>
    public class PurchaseInfo
    {
        public decimal Price { get; set; }
    }
}
