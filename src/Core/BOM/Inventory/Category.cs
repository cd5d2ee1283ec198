/*
 * Enumerates asset categories. Each member's integer value comes from its position starting at
 * zero, so inserting a member shifts every later value.
 */
namespace BrariVan.Core.BOM.Inventory
{
    public enum Category
    {
        Computer,
        Computers,
        Displays,
        Medical,
        Phones,
        PrimaryAudit,
        Printers,
        Readers,
        SecondaryAudit,
    }
}
