using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>A program of the installed-program catalogue (IN_InstalledProgram).</summary>
    public class InstalledSoftware
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Publisher { get; set; }
    }

    public class InstalledSoftwareCollection : List<InstalledSoftware>
    {
    }
}
