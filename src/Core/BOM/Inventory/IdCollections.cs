/*
 * Two typed id lists built on IdCollection. Only ItemIdCollection declares a constructor that
 * takes an initial sequence of ints.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    public class AssetIdCollection : IdCollection
    {
    }

    public class ItemIdCollection : IdCollection
    {
        public ItemIdCollection(IEnumerable<int> ids)
            : base(ids)
        {
        }
    }
}
