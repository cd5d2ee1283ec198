namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The number of installations of a catalogue program on the assets.</summary>
    public class InstalledSoftwareCount
    {
        /// <summary>The program's id.</summary>
        public int Id { get; set; }
        public int Count { get; set; }
    }
}
