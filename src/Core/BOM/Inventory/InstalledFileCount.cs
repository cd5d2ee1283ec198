namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The number of installations of a catalogue file on the assets.</summary>
    public class InstalledFileCount
    {
        /// <summary>The file's id.</summary>
        public int Id { get; set; }
        public int Count { get; set; }
    }
}
