using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A product type (PRODUCTTYPE), unique by name.</summary>
    public class ProductType
    {
        /// <summary>PRODUCTTYPEID; 0 until the type is stored.</summary>
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class ProductTypeCollection : List<ProductType>
    {
    }

    public class ProductTypeInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ProductTypeInfoCollection : List<ProductTypeInfo>
    {
    }
}
