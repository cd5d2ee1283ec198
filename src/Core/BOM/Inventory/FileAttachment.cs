using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    public class FileAttachment
    {
        public string Name { get; set; }
    }

    public class FileAttachmentCollection : List<FileAttachment>
    {
    }
}
