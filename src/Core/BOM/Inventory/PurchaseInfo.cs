using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The purchase of an item (ITEM.PRICE).</summary>
    public class PurchaseInfo
    {
        public decimal Price { get; set; }
    }
}
