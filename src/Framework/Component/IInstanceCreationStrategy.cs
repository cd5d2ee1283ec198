namespace BrariVan.Framework.Component
{
    public interface IInstanceCreationStrategy
    {
        /// <summary>An instance of the named class (an assembly-qualified type name).</summary>
        object GetInstance(string className);
    }
}
