using System;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.SystemHealth
{
    public class InvalidAssetDAO : BaseDAO<InvalidAssetDAO>
    {
        /// <summary>The number of invalid assets (view vInvalidAsset).</summary>
        public int GetCount(DBSession session)
        {
            return Convert.ToInt32(ExecuteScalar(session, "SELECT COUNT(*) FROM vInvalidAsset"));
        }
    }
}
