using System.Collections.Generic;

namespace BrariVan.Core.BOM.SystemHealth
{
    /// <summary>A system-health item: its name and its properties (such as tolerances) by key.</summary>
    public class HealthItemDescriptor
    {
        public HealthItemDescriptor(string name, IDictionary<string, string> properties)
        {
            Name = name;
            Properties = properties ?? new Dictionary<string, string>();
        }

        public string Name { get; private set; }

        public IDictionary<string, string> Properties { get; private set; }
    }
}
