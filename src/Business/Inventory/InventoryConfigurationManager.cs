/*
 * Reads the Inventory section of the settings file into typed values. DeploymentSpec is built once
 * from that section on first read and then cached. AssetMonitorConfiguration loads the section
 * again on every read and looks up its two keys through DeploymentSpec. So each such read makes
 * one load, plus a second load on the first read of all.
 */
using System.Globalization;
using BrariVan.Core.Configuration;

namespace BrariVan.Business.Inventory
{
    /// <summary>The Inventory section of the settings file.</summary>
    public class InventoryConfigurationManager
    {
        /// <summary>
        /// The settings section that both properties load.
        /// </summary>
        private const string SectionName = "Inventory";

        /// <summary>
        /// Null until DeploymentSpec is first read; after that it holds the one instance this
        /// manager reuses.
        /// </summary>
        private DeploymentSpec _deploymentSpec;

        public DeploymentSpec DeploymentSpec
        {
            get { return _deploymentSpec ?? (_deploymentSpec = new DeploymentSpec(ConfigurationSection.Load(SectionName))); }
        }

        /// <summary>Read anew on each access.</summary>
        public AssetMonitorConfiguration AssetMonitorConfiguration
        {
            get
            {
                ConfigurationSection section = ConfigurationSection.Load(SectionName);
                // Both values go through int.Parse with the invariant culture, so "500" gives 500
                // on any machine; a value that is not a whole number makes the getter throw.
                return new AssetMonitorConfiguration
                {
                    DeleteBatchSize = int.Parse(DeploymentSpec.GetValue(section, "AssetMonitorDeleteBatchSize"), CultureInfo.InvariantCulture),
                    DeleteAuditsBatchSize = int.Parse(DeploymentSpec.GetValue(section, "AssetMonitorDeleteAuditsBatchSize"), CultureInfo.InvariantCulture)
                };
            }
        }
    }

    /// <summary>The batch sizes the asset monitor deletes the rows of deleted assets in.</summary>
    public class AssetMonitorConfiguration
    {
        public int DeleteBatchSize { get; set; }

        public int DeleteAuditsBatchSize { get; set; }
    }
}
