using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A file of the audited-file catalogue (SOFTWARE).</summary>
    public class File
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        /// <summary>The size in bytes.</summary>
        public long Size { get; set; }
    }

    public class FileCollection : List<File>
    {
    }
}
