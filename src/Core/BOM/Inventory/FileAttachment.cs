/*
 * A named file attachment and a list type for holding several of them.
 */
using System.Collections.Generic;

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
