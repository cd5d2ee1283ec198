/*
 * A named attachment and a list type for holding several of them.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    public class Attachment
    {
        public string Name { get; set; }
    }

    public class AttachmentCollection : List<Attachment>
    {
    }
}
