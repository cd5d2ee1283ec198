using System.Collections.Generic;

namespace BrariVan.Core.BOM.Common
{
    /// <summary>A named picture stored in the database (IMAGE).</summary>
    public class Image
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] Content { get; set; }
    }

    public class ImageCollection : List<Image>
    {
    }
}
