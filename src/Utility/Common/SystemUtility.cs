using System.Threading;

namespace BrariVan.Utility.Common
{
    public static class SystemUtility
    {
        public static int CurrentThreadId
        {
            get { return Thread.CurrentThread.ManagedThreadId; }
        }

        /// <summary>The version of the assembly that defines the object's type.</summary>
        public static string GetAssemblyVersionAsString(object instance)
        {
            return instance.GetType().Assembly.GetName().Version.ToString();
        }
    }
}
