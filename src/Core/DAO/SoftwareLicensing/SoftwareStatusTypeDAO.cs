/*
 * Loads every software status type as an Id and Name pair, through BaseDAO's QueryInto on the
 * caller's session.
 */
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.SoftwareLicensing
{
    public class SoftwareStatusTypeDAO : BaseDAO<SoftwareStatusTypeDAO>
    {
        /// <summary>Every software title status type (SL_SoftwareStatusType), by name.</summary>
        public SoftwareStatusTypeCollection GetAll(DBSession session)
        {
            // Columns are read by position, so indexes 0 and 1 must follow the order of the SELECT
            // list.
            return QueryInto(session, new SoftwareStatusTypeCollection(), "SELECT SoftwareStatusTypeId, NAME FROM SL_SoftwareStatusType ORDER BY NAME, SoftwareStatusTypeId",
                row => new SoftwareStatusType { Id = row.GetInt32(0), Name = row.GetString(1) });
        }
    }
}
