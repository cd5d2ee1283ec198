/*
 * Creates each named class once by reflection and returns that same object on every later call in
 * the process.
 */
using System;
using System.Collections.Concurrent;

namespace BrariVan.Framework.Component
{
    /// <summary>One instance per class for the whole process.</summary>
    public class SingletonInstanceCreationStrategy : IInstanceCreationStrategy
    {
        /// <summary>
        /// Static, so all strategy instances share one cache keyed by class name.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> _instances = new ConcurrentDictionary<string, object>();

        public object GetInstance(string className)
        {
            return _instances.GetOrAdd(className, name => Activator.CreateInstance(Type.GetType(name, true)));
        }
    }
}
