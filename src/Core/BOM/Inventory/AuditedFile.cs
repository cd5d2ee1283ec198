using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A catalogue file found on an asset by its audits (WORKSTATION_SOFTWARE).</summary>
    public class AuditedFile
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public int FileId { get; set; }
        /// <summary>Whether this installation is authorized (licensed): Authorized 'Y'.</summary>
        public bool Authorized { get; set; }
    }

    public class AuditedFileCollection : List<AuditedFile>
    {
    }
}
