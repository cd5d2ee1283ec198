/*
 * Describes a software type by id and name, and gives SoftwareTypeCollection as the list type for
 * such types.
 */
using System.Collections.Generic;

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
