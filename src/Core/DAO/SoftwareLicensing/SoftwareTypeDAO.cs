/*
 * Loads every software type as an Id and Name pair, through QueryInto on the caller's session.
 */
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.SoftwareLicensing
{
    public class SoftwareTypeDAO : BaseDAO<SoftwareTypeDAO>
    {
        /// <summary>Every software title type (SL_SoftwareType), by name.</summary>
        public SoftwareTypeCollection GetAll(DBSession session)
        {
            // Rows that share a NAME are ordered by id, so the list order stays the same between
            // calls.
            return QueryInto(session, new SoftwareTypeCollection(), "SELECT SoftwareTypeId, NAME FROM SL_SoftwareType ORDER BY NAME, SoftwareTypeId",
                row => new SoftwareType { Id = row.GetInt32(0), Name = row.GetString(1) });
        }
    }
}
