using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>Which of an asset's audited files to list, by their authorization.</summary>
    public enum SoftwareStatusCategorization
    {
        All,
        Authorized,
        Unauthorized
    }
}
