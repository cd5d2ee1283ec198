namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The maintenance contract of an item (ITEM.MAINTENANCEVENDOR).</summary>
    public class MaintenanceContractInfo
    {
        public string Vendor { get; set; }
    }
}
