/*
 * Enumerates the kinds of user-defined field, of which there is one.
 */
namespace BrariVan.Core.BOM.Inventory
{
    public enum UserDefinedFieldType
    {
        AssetProperty,
    }
}
