using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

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
