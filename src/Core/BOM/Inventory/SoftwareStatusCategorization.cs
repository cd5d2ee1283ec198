namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>Which of an asset's audited files to list, by their authorization.</summary>
    public enum SoftwareStatusCategorization
    {
        All,
        Authorized,
        Unauthorized
    }
}
