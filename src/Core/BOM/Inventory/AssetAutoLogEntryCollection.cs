using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A change log entry together with the asset it belongs to.</summary>
    public class AssetAutoLogEntry : AutoLogEntry
    {
        public int AssetId { get; set; }
        public string AssetIdentifier { get; set; }
    }

    /// <summary>The change log of all assets, oldest first.</summary>
    public class AssetAutoLogEntryCollection : List<AssetAutoLogEntry>
    {
    }
}
