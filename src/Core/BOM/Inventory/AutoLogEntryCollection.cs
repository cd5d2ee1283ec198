using System;
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>One change of an asset's field, written by the database when the asset row is updated.</summary>
    public class AutoLogEntry
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        /// <summary>Who made the change.</summary>
        public string Technician { get; set; }
        /// <summary>The changed column of WORKSTAT.</summary>
        public string Field { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }

    /// <summary>The change log of one asset, oldest first.</summary>
    public class AutoLogEntryCollection : List<AutoLogEntry>
    {
    }
}
