using System.Data;

namespace BrariVan.Core.DataAccess
{
    /// <summary>The row type of the DataSets that DataAccess returns.</summary>
    public class BrariVanDataRow : DataRow
    {
        internal BrariVanDataRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }
}
