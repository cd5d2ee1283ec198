/*
 * Every call returns a new DataAccess object; none is shared or cached.
 */
namespace BrariVan.Core.DataAccess
{
    public static class DataAccessFactory
    {
        public static DataAccess GetInstance()
        {
            return new DataAccess();
        }
    }
}
