using System.Collections.Generic;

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
