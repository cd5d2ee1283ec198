/*
 * Creates a new object of the named class by reflection on every call.
 */
using System;

namespace BrariVan.Framework.Component
{
    /// <summary>A new instance on every request.</summary>
    public class AlwaysCreateInstanceCreationStrategy : IInstanceCreationStrategy
    {
        public object GetInstance(string className)
        {
            // Throws when the type name cannot be resolved.
            return Activator.CreateInstance(Type.GetType(className, true));
        }
    }
}
