/*
 * Wraps one configuration XML element so callers can read its attributes by name without handling
 * XElement themselves.
 */
using System.Xml.Linq;

namespace BrariVan.Core.Configuration
{
    public class ConfigurationParameter
    {
        /// <summary>
        /// The wrapped element, fixed at construction and only ever read.
        /// </summary>
        private readonly XElement _element;

        internal ConfigurationParameter(XElement element)
        {
            _element = element;
        }

        /// <summary>The attribute with that name, or null.</summary>
        public ConfigurationAttribute GetAttribute(string name)
        {
            // The string converts to an XName with no namespace, so the match is case-sensitive
            // and an attribute in a namespace is not found.
            XAttribute attribute = _element.Attribute(name);
            return attribute == null ? null : new ConfigurationAttribute(attribute.Value);
        }
    }
}
