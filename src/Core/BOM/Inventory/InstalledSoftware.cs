/*
 * Describes one program in the installed-program catalogue by id, name, version and publisher, and
 * gives a list type for such programs.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A program of the installed-program catalogue (IN_InstalledProgram).</summary>
    public class InstalledSoftware
    {
        /// <summary>
        /// The catalogue row's key; the other fields are free text.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Publisher { get; set; }
    }

    public class InstalledSoftwareCollection : List<InstalledSoftware>
    {
    }
}
