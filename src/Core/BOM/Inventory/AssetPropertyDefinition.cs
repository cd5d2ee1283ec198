using System.Collections.Generic;
using System.ComponentModel;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A property of a hardware component (AssetPropertyDefinition); Description is its name.</summary>
    public class AssetPropertyDefinition
    {
        public int Id { get; set; }
        public int DisplayOrderSequence { get; set; }
        public AssetComponentDefinition ComponentDefinition { get; set; }
        public string Description { get; set; }
        /// <summary>True for the property whose value identifies an item of its component.</summary>
        public bool IsPropertyComponentDefinitionKey { get; set; }
    }

    public class AssetPropertyDefinitionCollection : List<AssetPropertyDefinition>
    {
        /// <summary>The definition with that id, or null.</summary>
        public AssetPropertyDefinition Find(int id)
        {
            return Find(definition => definition.Id == id);
        }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            SortUtility.Sort(this, propertyName, direction);
        }
    }
}
