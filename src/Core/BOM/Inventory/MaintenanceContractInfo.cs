using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The maintenance contract of an item (ITEM.MAINTENANCEVENDOR).</summary>
    public class MaintenanceContractInfo
    {
        public string Vendor { get; set; }
    }
}
