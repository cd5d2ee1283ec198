using System;

namespace BrariVan.Framework.Component
{
    /// <summary>Marks a component method with its kind, such as "visible".</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ComponentMethodTypeAttribute : Attribute
    {
        public ComponentMethodTypeAttribute(string methodType)
        {
            MethodType = methodType;
        }

        public string MethodType { get; private set; }
    }
}
