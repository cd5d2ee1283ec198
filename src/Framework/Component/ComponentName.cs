/*
 * Holds a component's login name and password, set once by the constructor and read-only
 * afterwards.
 */
namespace BrariVan.Framework.Component
{
    /// <summary>The login a component signs in with.</summary>
    public class ComponentName
    {
        public ComponentName(string name, string password)
        {
            Name = name;
            Password = password;
        }

        public string Name { get; private set; }

        public string Password { get; private set; }
    }
}
