namespace BrariVan.Framework.Component
{
    /// <summary>The implementation behind a component's front end.</summary>
    public interface IServiceImpl
    {
    }
}
