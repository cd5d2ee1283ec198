using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.SoftwareLicensing
{
    /// <summary>A type of software title (SL_SoftwareType).</summary>
    public class SoftwareType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class SoftwareTypeCollection : List<SoftwareType>
    {
    }
}
