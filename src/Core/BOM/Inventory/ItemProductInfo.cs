namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The product details of an item, text copies (ITEM.PRODUCT, PRODUCTTYPE, MANUFACTURER, PARTNUMBER).</summary>
    public class ItemProductInfo
    {
        public string Product { get; set; }
        public string ProductType { get; set; }
        public string Manufacturer { get; set; }
        public string PartNumber { get; set; }
    }
}
