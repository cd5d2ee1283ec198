using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// A product (master item) of the catalogue (PRODUCT): unique by name within its type. Items
    /// made from it copy its values. OriginalValues holds the values as last loaded or saved,
    /// keyed by field name ("_name", "_manufacturer", "_partNumber", "_type", "_vendor",
    /// "_maintenanceVendor", "_price"); it is empty for a product never stored.
    /// </summary>
    public class Product
    {
        public Product()
        {
            SummaryInfo = new ProductInfo();
            OriginalValues = new Dictionary<string, object>();
        }

        /// <summary>PRODUCT_ID (the SummaryInfo's id); 0 until the product is stored.</summary>
        public int Id
        {
            get { return SummaryInfo.Id; }
            set { SummaryInfo.Id = value; }
        }

        public ProductInfo SummaryInfo { get; private set; }
        public string Vendor { get; set; }
        public string MaintenanceVendor { get; set; }
        public decimal Price { get; set; }
        public IDictionary<string, object> OriginalValues { get; private set; }

        /// <summary>The current values, keyed as OriginalValues.</summary>
        internal Dictionary<string, object> CurrentValues()
        {
            return new Dictionary<string, object>
            {
                { "_name", SummaryInfo.Name },
                { "_manufacturer", SummaryInfo.Manufacturer },
                { "_partNumber", SummaryInfo.PartNumber },
                { "_type", SummaryInfo.Type == null ? (int?)null : SummaryInfo.Type.Id },
                { "_vendor", Vendor },
                { "_maintenanceVendor", MaintenanceVendor },
                { "_price", Price },
            };
        }

        /// <summary>Records the current values as the stored ones.</summary>
        internal void AcceptValues()
        {
            OriginalValues = CurrentValues();
        }
    }

    public class ProductCollection : List<Product>
    {
    }

    /// <summary>A product as lists show it: id, name, manufacturer, part number and type.</summary>
    public class ProductInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string PartNumber { get; set; }
        /// <summary>The product's type; null for none.</summary>
        public ProductTypeInfo Type { get; set; }
    }

    public class ProductInfoCollection : List<ProductInfo>
    {
    }
}
