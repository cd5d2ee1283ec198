using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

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
