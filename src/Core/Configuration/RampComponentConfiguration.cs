namespace BrariVan.Core.Configuration
{
    public static class RampComponentConfiguration
    {
        /// <summary>The ComponentFramework section: the instance creation strategies by name.</summary>
        public static ConfigurationSection GetComponentFrameworkConfigurationSection()
        {
            return ConfigurationSection.Load("ComponentFramework");
        }
    }
}
