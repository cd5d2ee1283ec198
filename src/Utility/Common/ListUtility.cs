using System.Collections.Generic;

namespace BrariVan.Utility.Common
{
    public static class ListUtility
    {
        /// <summary>Adds the value to the list unless it is null or an equal value is there already.</summary>
        public static void EnsureValueIsInList<T>(IList<T> list, T value)
        {
            if (value != null && !list.Contains(value))
            {
                list.Add(value);
            }
        }
    }
}
