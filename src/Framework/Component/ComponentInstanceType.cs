/*
 * Lists component instance kinds; Local is the only one defined.
 */
namespace BrariVan.Framework.Component
{
    public enum ComponentInstanceType
    {
        Local
    }
}
