using System.Collections.Generic;

namespace BrariVan.Core.BOM.Common
{
    /// <summary>A kind of audit (AUDITTYPE); 0 and 34 are baselines.</summary>
    public class AuditType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class AuditTypeCollection : List<AuditType>
    {
    }
}
