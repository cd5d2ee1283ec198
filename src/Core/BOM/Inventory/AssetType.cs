using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>An asset type (ASSETTYPE), a node of the type tree below one of the system root types.</summary>
    public class AssetType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public AssetType Parent { get; set; }
        /// <summary>The root above the type; a root is its own system type.</summary>
        public AssetType SystemAssetType { get; set; }
        public AssetTypeCollection AssetTypes { get; set; } = new AssetTypeCollection();
        /// <summary>True for the built-in root types (Other, Computer, Printer, Router, Switch, Hub).</summary>
        public bool IsSystemType { get; set; }
    }

    public class AssetTypeCollection : List<AssetType>
    {
        /// <summary>The type with that id in this list or below it, or null.</summary>
        public AssetType FindAssetTypeById(int id)
        {
            foreach (AssetType type in this)
            {
                AssetType found = type.Id == id ? type : type.AssetTypes.FindAssetTypeById(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class AssetTypeInfo
    {
        public int Id { get; set; }
        public string LocalizedName { get; set; }
        /// <summary>True when the system type is Computer (2).</summary>
        public bool IsComputer { get; set; }
        public int SystemAssetTypeId { get; set; }
    }

    public class AssetTypeInfoCollection : List<AssetTypeInfo>
    {
        public AssetTypeInfo FindAssetTypeInfoById(int id)
        {
            return Find(info => info.Id == id);
        }
    }
}
