using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.SoftwareLicensing
{
    /// <summary>A status type of software title (SL_SoftwareStatusType).</summary>
    public class SoftwareStatusType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class SoftwareStatusTypeCollection : List<SoftwareStatusType>
    {
    }
}
