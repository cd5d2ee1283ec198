namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// Where an item came from (ITEM.SOURCE). DeletedByUser (10) marks an item the user deleted:
    /// the batch transfers and item counts skip it.
    /// </summary>
    public enum ItemSource
    {
        Undefined = 0,
        Manual = 1,
        DeletedByUser = 10,
    }
}
