/*
 * Reads every audit type as an id and name pair, ordered by id.
 */
using BrariVan.Core.BOM.Common;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Common
{
    public class AuditTypeDAO : BaseDAO<AuditTypeDAO>
    {
        public AuditTypeCollection GetAll(DBSession session)
        {
            return QueryInto(session, new AuditTypeCollection(), "SELECT AUDITTYPEID, NAME FROM AUDITTYPE ORDER BY AUDITTYPEID",
                row => new AuditType { Id = row.GetInt32(0), Name = row.GetString(1) });
        }
    }
}
