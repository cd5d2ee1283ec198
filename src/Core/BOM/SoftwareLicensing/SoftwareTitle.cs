using System.Collections.Generic;

namespace BrariVan.Core.BOM.SoftwareLicensing
{
    /// <summary>A software title (SL_SoftwareTitle) with its usage counters.</summary>
    public class SoftwareTitle
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? SoftwareTypeId { get; set; }
        public int? SoftwareStatusTypeId { get; set; }
        /// <summary>The number of active assets the title is installed on.</summary>
        public int LicenseUsed { get; set; }
        public int AuthorizedCount { get; set; }
        public int AuthorizedWithLicense { get; set; }
    }

    public class SoftwareTitleCollection : List<SoftwareTitle>
    {
    }
}
