using System;
using System.Security.Cryptography;
using System.Text;

namespace BrariVan.Utility.Encryption
{
    public static class ComponentEncryption
    {
        /// <summary>The password a component signs in with: a SHA-256 digest of its name, in hex.</summary>
        public static string CreateComponentPassword(string componentName)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(componentName)));
        }
    }
}
