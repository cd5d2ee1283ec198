/*
 * Runs a periodic inventory maintenance cycle under its own monitor login: each cycle first cleans
 * up deleted assets, then purges audit history for the assets waiting in a purge queue. The first
 * cycle cleans up without asking; later cycles first ask the inventory whether assets were deleted
 * since the version kept in _lastCheckedVersion, and skip the cleanup when none were. Each step
 * opens its own inventory instance and database session and closes the session before it returns.
 * Purge progress and per-asset failures go both to the debug log and to the system log through
 * localized metadata IDs.
 */
#region Using Directives

using System;
using System.Linq;

using BrariVan.Core.BOM.SystemLog;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Localization;
using BrariVan.Core.ServiceManagement;
using BrariVan.Core.SystemLog;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using Bom = BrariVan.Core.BOM;

#endregion

namespace BrariVan.Business.Inventory.InventoryImpl
{
    public class AssetMonitor : MonitorServiceSessionBase
    {
        private static readonly string _loginName = "AssetMonitor";
        private static readonly string _loginPassword = "<ASSET_MONITOR_PASSWORD>";

        private const int MinimumMonitorCycleSleepMinutesValue = 15;

        /// <summary>
        /// These IDs serve as system log message IDs and also as localizer keys. The Started and
        /// Completed details entries are used as format strings that receive the asset collection
        /// as their first argument.
        /// </summary>
        private const int
            PurgeAuditHistoryStartedMetadataId = 9237,
            PurgeAuditHistoryStartedDetailsMetadataId = 9238,
            PurgeAuditHistoryCompletedMetadataId = 9239,
            PurgeAuditHistoryCompletedDetailsMetadataId = 9240,
            PurgeAuditHistoryFailedMetadataId = 9241,
            PurgeAuditHistoryFailedDetailsMetadataId = 9242;

        /// <summary>
        /// Stays false until a whole cycle has returned, and decides whether the deleted-asset
        /// cleanup is gated by the version check.
        /// </summary>
        private bool _executed;
        /// <summary>
        /// Holds the version returned by the last check and is the starting point of the next
        /// check.
        /// </summary>
        private int _lastCheckedVersion;

        public override string ServiceName => ServicesNames.AssetMonitor;

        private AssetMonitorConfiguration AssetMonitorConfiguration
        {
            get
            {
                // Returns null when the configuration manager throws, because the error is logged
                // here rather than rethrown.
                AssetMonitorConfiguration result = null;
                try
                {
                    result = Inventory.ConfigurationManager.AssetMonitorConfiguration;
                }
                catch (Exception ex)
                {
                    Log.Error(ServiceLoggingCategory, ex, "Could not retrieve monitor configuration");
                }
                return result;
            }
        }

        protected override string MonitorLoginName => _loginName;

        protected override string MonitorLoginPassword => _loginPassword;

        protected override TimeSpan MinimumMonitorCycleSleepInterval => TimeSpan.FromMinutes(MinimumMonitorCycleSleepMinutesValue);

        public AssetMonitor()
        {
            LicenseKey = "";
        }

        public AssetMonitor(SecurityCredentials credentials)
            : this()
        {
            Credentials = credentials;
        }

        public override void ExecuteMonitorCycleCore()
        {
            // Cleanup runs before the purge in every cycle, and both steps share the same
            // Credentials.
            CleanUpDeletedAssets(_executed);
            PurgeAuditHistory();
            // Set only after both steps have returned, so a cycle that throws leaves it false and
            // the next cycle again cleans up without the check.
            _executed = true;
        }

        private void CleanUpDeletedAssets(bool withCheck)
        {
            // Stays 0 when no check runs, so the first cycle stores 0 and the second cycle's check
            // starts from version 0.
            int lastCheckedVersion = 0;
            using (var inventory = InventoryFactory.GetInstance(Credentials))
            {
                var dbSession = DBSession.OpenNew(Credentials);
                try
                {
                    // Reassigning dbSession to the connected session means the finally block
                    // closes that connected session rather than the unconnected one.
                    using (dbSession = dbSession.Connect())
                    {
                        var cleanupNeeded = true;
                        if (withCheck)
                        {
                            Log.Debug(ServiceLoggingCategory, "Check if cleanup needed...");
                            // For example, with _lastCheckedVersion 0, the call reports whether
                            // deletions exist after version 0 and returns a new version through
                            // the out parameter, and that version is stored at the end of this
                            // method.
                            cleanupNeeded = inventory.CheckIfAssetsDeleted(dbSession, _lastCheckedVersion, out lastCheckedVersion);
                            Log.Debug(ServiceLoggingCategory, "Cleanup needed: {0}, Last checked version: {1}", cleanupNeeded, lastCheckedVersion);
                        }

                        if (cleanupNeeded)
                        {
                            Log.Debug(ServiceLoggingCategory, "Begin cleaning up deleted assets...");

                            var configuration = AssetMonitorConfiguration;
                            // The two batch sizes from the monitor configuration are handed to the
                            // inventory, which does the actual deletion.
                            inventory.CleanUpDeletedAssets(dbSession, configuration.DeleteBatchSize, configuration.DeleteAuditsBatchSize);

                            Log.Debug(ServiceLoggingCategory, "Finished cleaning up deleted assets...");
                        }
                    }
                }
                finally
                {
                    if (dbSession != null)
                    {
                        dbSession.Close();
                    }
                }
            }
            // Reached only when the block above finishes without an exception, so a failed check
            // or cleanup keeps the previous version for the next cycle.
            _lastCheckedVersion = lastCheckedVersion;
        }

        private void PurgeAuditHistory()
        {
            var localizer = Localization.GetDefaultLocalizer();
            using (var inventory = InventoryFactory.GetInstance(Credentials))
            {
                var dbSession = DBSession.OpenNew(Credentials);
                try
                {
                    using (dbSession = dbSession.Connect())
                    {
                        // Get the list of assets from the purge queue.
                        Log.Debug(ServiceLoggingCategory, "Retrieving asset IDs from the audit history purge queue.");
                        // The queue is read once per cycle, and only the assets returned here are
                        // processed in this cycle.
                        var assetsToPurge = inventory.GetAssetsFromAuditHistoryPurgeQueue(dbSession);
                        Log.Debug(ServiceLoggingCategory, "{0} assets found in the audit history purge queue.", assetsToPurge.Count);

                        // If there are assets to purge ...
                        if (assetsToPurge.Count > 0)
                        {
                            // Log the start of the process.
                            SystemLogHelper.Create(
                                Context.AuditHistoryMonitor,
                                EventType.Information,
                                PurgeAuditHistoryStartedMetadataId,
                                new string[0],
                                string.Format(localizer[PurgeAuditHistoryStartedDetailsMetadataId], assetsToPurge));

                            Log.Debug(ServiceLoggingCategory, "The audit history purge started for the following assets: {0}.", assetsToPurge);

                            // Collects the IDs whose purge threw, so they can be left out of the
                            // completion entry.
                            var assetsWithPurgeErrors = new Bom.IdCollection();

                            // For each asset to be purged ...
                            foreach (var assetId in assetsToPurge)
                            {
                                // Each asset gets its own try block, so one failed purge is logged
                                // and the loop goes on with the remaining assets.
                                try
                                {
                                    Log.Debug(ServiceLoggingCategory, "Audit history purge for Asset {0} started.", assetId);

                                    // ... start the purge.
                                    inventory.PurgeAssetAuditHistory(dbSession, assetId);

                                    Log.Debug(ServiceLoggingCategory, "Audit history purge for Asset {0} completed.", assetId);
                                }
                                catch (Exception ex)
                                {
                                    // Save the asset id in a list of assets with a purge error.
                                    assetsWithPurgeErrors.Add(assetId);
                                    Log.Error(ServiceLoggingCategory, ex, "Audit history purge for Asset {0} failed.", assetId);

                                    // Log the error and continue processing the other assets.
                                    SystemLogHelper.Create(
                                        Context.AuditHistoryMonitor, EventType.Error,
                                        PurgeAuditHistoryFailedMetadataId,
                                        PurgeAuditHistoryFailedDetailsMetadataId,
                                        assetId.ToString(),
                                        ErrorUtility.GetExceptionReport(ex));
                                }
                            }

                            // For example, with queue {1, 2, 3} and a throw for asset 2, the
                            // completion entry lists {1, 3}. Except is set-based, so an ID queued
                            // twice appears once, and the completion entry is still written with
                            // an empty collection when every purge fails.
                            var completedAssets = new Bom.IdCollection(assetsToPurge.Except(assetsWithPurgeErrors));

                            // Log the completion of the process for the assets purged successfully.
                            SystemLogHelper.Create(
                                Context.AuditHistoryMonitor,
                                EventType.Information,
                                PurgeAuditHistoryCompletedMetadataId,
                                new string[0],
                                string.Format(localizer[PurgeAuditHistoryCompletedDetailsMetadataId], completedAssets));

                            Log.Debug(ServiceLoggingCategory, "The audit history purge completed successfully for the following assets: {0}.", completedAssets);
                        }
                    }
                }
                finally
                {
                    // The session is closed even when reading the queue or writing a system log
                    // entry throws.
                    if (dbSession != null)
                    {
                        dbSession.Close();
                    }
                }
            }
        }
    }
}
