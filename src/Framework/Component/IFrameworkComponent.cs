namespace BrariVan.Framework.Component
{
    /// <summary>A component the framework creates and initialises.</summary>
    public interface IFrameworkComponent
    {
    }
}
