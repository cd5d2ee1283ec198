/*
 * Declares AssociatedAsset, a class that has no members of its own here.
 */
namespace BrariVan.Core.BOM.SoftwareLicensing
{
    public class AssociatedAsset
    {
    }
}
