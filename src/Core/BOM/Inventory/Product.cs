using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    public class Product
    {
        public ProductInfo SummaryInfo { get; set; }
        public string Vendor { get; set; }
        public string MaintenanceVendor { get; set; }
        public decimal Price { get; set; }
        public IDictionary<string, object> OriginalValues { get; set; }
    }

    public class ProductCollection : List<Product>
    {
    }

    public class ProductInfo
    {
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string PartNumber { get; set; }
        public ProductTypeInfo Type { get; set; }
    }

    public class ProductInfoCollection : List<ProductInfo>
    {
    }
}
