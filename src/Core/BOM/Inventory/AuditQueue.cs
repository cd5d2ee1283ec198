using System;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// A request in the audit queue (AUDIT_QUE) to audit an asset. Status 0-4 is pending, 5 and
    /// over is done.
    /// </summary>
    public class AuditQueue
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public int Status { get; set; }
        public DateTime QueuedDate { get; set; }
    }
}
