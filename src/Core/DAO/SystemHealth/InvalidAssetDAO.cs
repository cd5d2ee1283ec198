using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.SystemHealth
{
    public class InvalidAssetDAO : BaseDAO<InvalidAssetDAO>
    {
        /// <summary>The number of invalid assets (view vInvalidAsset).</summary>
        public int GetCount(DBSession session)
        {
            return Count(session, "SELECT COUNT(*) FROM vInvalidAsset");
        }
    }
}
