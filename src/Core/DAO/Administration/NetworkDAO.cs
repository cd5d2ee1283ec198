/*
 * Looks up networks by exact name and returns every matching row ordered by NETWORKID.
 */
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Administration
{
    /// <summary>The networks (NETWORK).</summary>
    public class NetworkDAO : BaseDAO<NetworkDAO>
    {
        /// <summary>
        /// Returns an empty collection when no network matches, and every row when several share
        /// the name.
        /// </summary>
        public NetworkCollection FindByName(DBSession session, string name)
        {
            return QueryInto(session, new NetworkCollection(), "SELECT NAME FROM NETWORK WHERE NAME = @name ORDER BY NETWORKID",
                row => new Network { Name = row.GetString(0) }, new DBParameter("name", name));
        }
    }
}
