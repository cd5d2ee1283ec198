using System.Linq;
using System.Runtime.CompilerServices;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The column values each entity had when it was last read or written, so that a DAO writes a
    /// tracked entity back only when they changed (and a batch update in between is not undone).
    /// </summary>
    internal sealed class RowSnapshots<T> where T : class
    {
        private readonly ConditionalWeakTable<T, object[]> _values = new ConditionalWeakTable<T, object[]>();

        public bool IsUnchanged(T entity, object[] values)
        {
            object[] remembered;
            return _values.TryGetValue(entity, out remembered) && remembered.SequenceEqual(values);
        }

        public void Remember(T entity, object[] values)
        {
            _values.AddOrUpdate(entity, values);
        }
    }
}
