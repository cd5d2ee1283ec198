using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// One section of the settings file BrariVan.config (next to the program's binaries): an
    /// element whose Parameter children carry a Name and further attributes.
    /// </summary>
    public class ConfigurationSection
    {
        private static readonly Lazy<XDocument> _settings = new Lazy<XDocument>(
            () => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "BrariVan.config")));

        private readonly XElement _element;

        private ConfigurationSection(XElement element)
        {
            _element = element;
        }

        /// <summary>The named section of the settings file, or null when it has none.</summary>
        internal static ConfigurationSection Load(string sectionName)
        {
            XElement element = _settings.Value.Root.Element(sectionName);
            return element == null ? null : new ConfigurationSection(element);
        }

        /// <summary>The parameter with that Name, or null.</summary>
        public ConfigurationParameter GetParameter(string name)
        {
            XElement parameter = _element.Elements("Parameter").FirstOrDefault(e => (string)e.Attribute("Name") == name);
            return parameter == null ? null : new ConfigurationParameter(parameter);
        }
    }
}
