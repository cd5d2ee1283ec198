using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>Sorts an entity collection by the named property, as its ApplySort does.</summary>
    internal static class SortUtility
    {
        internal static void Sort<T>(List<T> list, string propertyName, ListSortDirection direction)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T))[propertyName];
            int sign = direction == ListSortDirection.Ascending ? 1 : -1;
            List<T> sorted = new List<T>(list);
            // A stable sort keeps the order of equal values.
            sorted.Sort((a, b) =>
            {
                int result = sign * Comparer.Default.Compare(property.GetValue(a), property.GetValue(b));
                return result != 0 ? result : list.IndexOf(a).CompareTo(list.IndexOf(b));
            });
            list.Clear();
            list.AddRange(sorted);
        }
    }
}
