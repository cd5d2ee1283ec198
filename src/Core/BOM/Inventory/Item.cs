using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    public class Item
    {
        public Asset Asset { get; set; }
        public object Clone(bool boolValue, bool boolValue2)
        { throw new NotImplementedException(); }
        public ItemProductInfo ProductInfo { get; set; }
        public string SerialNumber { get; set; }
        public ItemSource Source { get; set; }
        public string PurchaseVendor { get; set; }
        public MaintenanceContractInfo MaintenanceContractInfo { get; set; }
        public PurchaseInfo PurchaseInfo { get; set; }
    }

    public class ItemCollection : List<Item>
    {
    }
}
