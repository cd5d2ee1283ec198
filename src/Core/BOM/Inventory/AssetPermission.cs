using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>What the calling technician may do with one asset.</summary>
    public class AssetPermission
    {
        /// <summary>The asset's id.</summary>
        public int Id { get; set; }
        public bool CanBeDeleted { get; set; }
        public bool CanBeModified { get; set; }
    }

    public class AssetPermissionCollection : List<AssetPermission>
    {
    }
}
