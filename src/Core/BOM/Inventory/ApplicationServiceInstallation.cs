/*
 * Links an asset to an application service version it has installed, with an optional install
 * date, and gives a list type for such links.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>An application service version installed on an asset.</summary>
    public class ApplicationServiceInstallation
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public int ApplicationServiceVersionId { get; set; }
        /// <summary>
        /// Null when no date is stored; the DAO maps a database NULL to null.
        /// </summary>
        public DateTime? InstallationDate { get; set; }
    }

    public class ApplicationServiceInstallationCollection : List<ApplicationServiceInstallation>
    {
    }
}
