using System.Collections.Generic;
using System.ComponentModel;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// A hardware component (category) of a system asset type (ASSETCOMPONENTDEFINITION), with its
    /// property definitions and its child components.
    /// </summary>
    public class AssetComponentDefinition
    {
        public int Id { get; set; }
        public int SystemAssetTypeId { get; set; }
        public int DisplayOrderSequence { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public AssetPropertyDefinitionCollection AssetPropertyDefinitions { get; set; } = new AssetPropertyDefinitionCollection();
        public AssetComponentDefinitionCollection ComponentDefinitions { get; set; } = new AssetComponentDefinitionCollection();
    }

    public class AssetComponentDefinitionCollection : List<AssetComponentDefinition>
    {
        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            SortUtility.Sort(this, propertyName, direction);
        }
    }
}
