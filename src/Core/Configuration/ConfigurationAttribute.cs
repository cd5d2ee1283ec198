/*
 * Holds one configuration attribute's string value. Only code in this assembly can create one,
 * because the constructor is internal.
 */
namespace BrariVan.Core.Configuration
{
    public class ConfigurationAttribute
    {
        internal ConfigurationAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
