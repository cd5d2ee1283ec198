namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Names a creation strategy; the ComponentFramework settings section maps
    /// "&lt;Name&gt;InstanceCreationStrategy" to the strategy class.
    /// </summary>
    public enum InstanceCreationStrategyType
    {
        Default,
        PerRequest
    }
}
