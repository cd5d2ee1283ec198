namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A catalogue program installed on an asset (IN_WorkstationInstalledProgram).</summary>
    public class AuditedSoftware
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public int ProgramId { get; set; }
        /// <summary>Whether this installation is authorized (licensed): Authorized 'Y'.</summary>
        public bool Authorized { get; set; }
    }
}
