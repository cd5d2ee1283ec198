/*
 * Reads one audit-queue entry from AUDIT_QUE by id, mapping WS_NUM to AssetId.
 */
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    public class AuditQueueDAO : BaseDAO<AuditQueueDAO>
    {
        public AuditQueue Retrieve(DBSession session, object id)
        {
            // Find with an always-true test takes the first row, or null when there is none, and
            // Found reports that under "AuditQueue".
            return Found(Query(session, "SELECT AUDIT_QUE_ID, WS_NUM, STATUS, QUEUEDATE FROM AUDIT_QUE WHERE AUDIT_QUE_ID = @id",
                row => new AuditQueue { Id = row.GetInt32(0), AssetId = row.GetInt32(1), Status = row.GetInt32(2), QueuedDate = row.GetDateTime(3) },
                new DBParameter("id", System.Convert.ToInt32(id))).Find(found => true), "AuditQueue", id);
        }
    }
}
