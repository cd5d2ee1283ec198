using System.Collections.Generic;
using System.Linq;

namespace BrariVan.Core.BOM
{
    /// <summary>A list of entity ids; ToString gives the comma-separated list for SQL IN (...).</summary>
    public class IdCollection : List<int>
    {
        public IdCollection()
        {
        }

        public IdCollection(IEnumerable<int> ids)
            : base(ids)
        {
        }

        /// <summary>Removes every id that is in the other list.</summary>
        public void Subtract(IEnumerable<int> ids)
        {
            HashSet<int> remove = new HashSet<int>(ids);
            RemoveAll(remove.Contains);
        }

        public override string ToString()
        {
            return string.Join(",", this.Select(id => id.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
