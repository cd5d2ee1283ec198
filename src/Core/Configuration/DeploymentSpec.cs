/*
 * Reads a component's deployment settings from a configuration section. For each named parameter
 * it takes the Value attribute, and it turns the strategy name into an enum value. GetValue
 * returns null whenever the parameter or its Value attribute is absent, so callers see missing
 * settings as null.
 */
using System;
using BrariVan.Framework.Component;

namespace BrariVan.Core.Configuration
{
    /// <summary>How a component is deployed, from the Value attributes of its settings section.</summary>
    public class DeploymentSpec
    {
        public DeploymentSpec(ConfigurationSection section)
        {
            ImplementationClass = GetValue(section, "ImplementationClass");
            InterceptorClass = GetValue(section, "InterceptorClass");
            string strategy = GetValue(section, "InstanceCreationStrategy");
            // A missing or empty strategy falls back to Default. Any other text goes through
            // Enum.Parse, which is case-sensitive, also accepts numeric strings, and throws
            // ArgumentException on an unknown name, so a misspelt strategy fails construction.
            InstanceCreationStrategy = string.IsNullOrEmpty(strategy)
                ? InstanceCreationStrategyType.Default
                : (InstanceCreationStrategyType)Enum.Parse(typeof(InstanceCreationStrategyType), strategy);
        }

        public string ImplementationClass { get; private set; }

        public string InterceptorClass { get; private set; }

        public InstanceCreationStrategyType InstanceCreationStrategy { get; private set; }

        /// <summary>
        /// Each step can yield null. A missing parameter and a parameter with no Value attribute
        /// both give null rather than an exception.
        /// </summary>
        internal static string GetValue(ConfigurationSection section, string name)
        {
            ConfigurationParameter parameter = section.GetParameter(name);
            ConfigurationAttribute value = parameter == null ? null : parameter.GetAttribute("Value");
            return value == null ? null : value.Value;
        }
    }
}
