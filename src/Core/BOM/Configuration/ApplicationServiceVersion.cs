using System.Collections.Generic;

namespace BrariVan.Core.BOM.Configuration
{
    /// <summary>A version of one of the application's services (e.g. AssetMonitor 2.1).</summary>
    public class ApplicationServiceVersion
    {
        public int Id { get; set; }
        /// <summary>The service's name.</summary>
        public string Name { get; set; }
        public string Version { get; set; }
    }

    public class ApplicationServiceVersionCollection : List<ApplicationServiceVersion>
    {
    }
}
