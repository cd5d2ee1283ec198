/*
 * Looks up locations by exact name and returns every matching row ordered by LOCATIONID.
 */
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Administration
{
    /// <summary>The locations (LOCATION).</summary>
    public class LocationDAO : BaseDAO<LocationDAO>
    {
        /// <summary>
        /// Returns an empty collection when no location matches, and every row when several share
        /// the name.
        /// </summary>
        public LocationCollection FindByName(DBSession session, string name)
        {
            return QueryInto(session, new LocationCollection(), "SELECT NAME FROM LOCATION WHERE NAME = @name ORDER BY LOCATIONID",
                row => new Location { Name = row.GetString(0) }, new DBParameter("name", name));
        }
    }
}
