/*
 * Holds the construction, component identity and SQL text of the inventory service class. It
 * builds a component name from the search name and a password derived from that name, and its
 * disposal does nothing. It keeps a per-key map of security credentials with a dedicated lock
 * object, and a set of static SQL templates for batch updates, deletes, counts and searches over
 * assets, items, software titles, scanned devices and the audit queue. The templates use
 * composite-format placeholders such as {0} and {1}, so each needs its values or comma-separated
 * ID lists filled in before it can run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;

using BrariVan.Business.Inventory;
using BrariVan.Core.BOM;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Encryption;
using BrariVan.Business.Administration;
using BrariVan.Core.FileStorage;
using BrariVan.Core.Licensing;

using System.Data.SqlClient;
using BrariVan.Business.SoftwareLicensing;
using BrariVan.Core.Configuration;
using System.Transactions;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    /// <summary>
    /// Provides access to all Inventory related functionality.
    /// <inheritdoc/>
    /// </summary>
    internal sealed partial class InventoryImpl : Inventory, IServiceImpl, IFrameworkComponent
    {
        #region Private Method

        /// <summary>
        /// Pairs InventorySearchName with a password that ComponentEncryption derives from that
        /// same name, so the resulting identity depends only on the search name;
        /// DebuggerNonUserCode makes the debugger step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private ComponentName CreateComponentName()
        {
   // Generate component password.
            string name = InventorySearchName; 
            string password = ComponentEncryption.CreateComponentPassword(name);

            // FW Service Reference
            ComponentName frameworkName = new ComponentName(name, password);
            return frameworkName;
        }


        /// <summary>
        /// Supplies no instance information; every caller receives null and must handle it.
        /// </summary>
        public override InstanceInformation GetInstanceInformation()
        {
            return null;
        }

        #endregion

        #region InventoryServiceImpl Members

        public override void Dispose()
        {
            // Nothing to dispose for this class;
        }
        #endregion

        /// <summary>
        /// Maps int keys to SecurityCredentials; Dictionary is not safe for concurrent writes, so
        /// any access from several threads needs to hold ContextMapLock.
        /// </summary>
        private Dictionary<int, SecurityCredentials> ThreadingContextMap = new Dictionary<int, SecurityCredentials>();
        /// <summary>
        /// A private lock object, so no outside code can take the same monitor.
        /// </summary>
        private object ContextMapLock = new object();

        /// <summary>
        /// Does nothing itself; both fields above are set by their initializers.
        /// </summary>
        public InventoryImpl()
        {
        }

        #region Private Methods

        /// <summary>
        /// Selects active assets (WorkStationStateId = 0) that match any of three lists: {0} asset
        /// numbers, {1} user IDs or {2} item IDs; the item side is grouped by WS_NUM so each asset
        /// joins at most once, and the outer join keeps assets with no matching items.
        /// </summary>
        private static readonly string InventorySearchResultsQueryString =
                @"SELECT w.WS_NUM,w.AWS_NUM,w.SYSTEMASSETTYPEID, w.ASSETTYPE,w.WORKSTAT_DEPT,w.WORKSTAT_DEPT_NUM,w.WORKSTAT_LOCATION,w.COMPNAME " +
                @"FROM vWORKSTATWITHUSER w left outer join (select i.WS_NUM from ITEM i where i.ITEM_ID in ({2}) group by i.ws_num) x on x.ws_num = w.ws_num " +
                @"WHERE (w.WS_NUM IN ({0}) or w.USERID in ({1}) or x.ws_num is not null) AND (w.WorkStationStateId = 0)";
        /// <summary>
        /// {0} is the destination WS_NUM and {1} the item ID list; every listed item moves,
        /// whatever its SOURCE.
        /// </summary>
        private static readonly string TransferItemsToUnassignedInBatchSQL =
                @"UPDATE ITEM SET WS_NUM = {0} WHERE ITEM_ID in ({1})";
        /// <summary>
        /// Moves items on the assets in {1} to WS_NUM {0}, leaving rows with SOURCE 10 where they
        /// are.
        /// </summary>
        private static readonly string TransferAllItemsToUnassignedInBatchSQL =
                @"UPDATE ITEM SET WS_NUM = {0} WHERE SOURCE <> 10 AND WS_NUM in ({1})";
        /// <summary>
        /// Uses the same SOURCE &lt;&gt; 10 filter as the bulk transfer above, so the count equals
        /// the rows that statement would move for the same asset list.
        /// </summary>
        private static readonly string GetItemCountForAssetsSQL =
                @"SELECT COUNT(*) FROM ITEM WHERE SOURCE <> 10 AND WS_NUM in ({0})";
        /// <summary>
        /// The location value is placed inside single quotes as a string literal, while {1} is the
        /// asset list.
        /// </summary>
        private static readonly string ChangeAssetLocationInBatchSQL =
                @"UPDATE WORKSTAT SET LOCATION = '{0}' WHERE WS_NUM in ({1})";
        /// <summary>
        /// These WORKSTAT batch updates share one shape: {0} is an unquoted value written to one
        /// column, and {1} is the comma-separated WS_NUM list.
        /// </summary>
        private static readonly string ChangeAssetScheduledAuditEligibleInBatchSQL =
                @"UPDATE WORKSTAT SET SCHEDULEDAUDITELIGIBLEFLAG = {0} WHERE WS_NUM in ({1})";
        private static readonly string ChangeAssetUserInBatchSQL =
                @"UPDATE WORKSTAT SET USERID = {0} WHERE WS_NUM in ({1})";
        private static readonly string ChangeAssetTypeInBatchSQL =
                @"UPDATE WORKSTAT SET ASSETTYPEID = {0} WHERE WS_NUM in ({1})";
        /// <summary>
        /// Returns the subset of the listed assets that appear in vAuditedAssetIDs.
        /// </summary>
        private static readonly string FindNotSystemTypeChangeableAssetsForAssetListSQL =
        	@"select WS_NUM FROM vAuditedAssetIDs WHERE WS_NUM in ({0})";
        private static readonly string DeleteAssetsInBatchSQL =
                @"DELETE FROM WORKSTAT WHERE WS_NUM in ({0})";
        /// <summary>
        /// Reads non-null audit_id values from WORKSTAT, so it has to run before
        /// DeleteAssetsInBatchSQL removes those rows.
        /// </summary>
        private static readonly string GetAssetsToDeleteBaseLinesSQL =
        	@"select audit_id from workstat where ws_num in ({0}) and audit_id is not null";
        private static readonly string DeleteSoftwareTitleAssetAssociationsSQL =
                @"delete from SL_SoftwareTitle_WorkStat where ws_num in ({0})";
        /// <summary>
        /// Recomputes three counters for each title in {1}, and every subquery excludes the assets
        /// in {0}; LICENSEUSED counts distinct assets in the title view, while the other two count
        /// distinct assets linked through non-retired licenses with a positive count or an origin
        /// other than 4.
        /// </summary>
        private static readonly string UpdateSoftwareTitleCountsSQL =
        		@"update SL_SoftwareTitle SET LICENSEUSED = (SELECT COUNT(DISTINCT ws_num) FROM vAsset$SoftwareTitle 
                                          WHERE Titleid = SL_SoftwareTitle.TitleID 
                                            and ws_num not in ({0}))
                                        ,AUTHORIZEDCOUNT = (SELECT COUNT(DISTINCT ws_num) 
                                             FROM SL_SOFTWARETITLE_WORKSTAT stw
                                                JOIN SL_License l ON l.LicenseId = stw.LicenseId
                                                WHERE l.TITLEID = SL_SoftwareTitle.TitleID 
                                                  AND l.IsRetired = 0 
                                                  AND (l.LicenseCount > 0 OR l.LicenseOriginId != 4)
                                                and ws_num not in ({0}))
                                        ,AUTHORIZEDWITHLICENSE = (SELECT COUNT(DISTINCT ws_num) 
                                             FROM SL_SOFTWARETITLE_WORKSTAT stw
                                                JOIN SL_License l ON l.LicenseId = stw.LicenseId
                                                WHERE l.TITLEID = SL_SoftwareTitle.TitleID 
                                                  AND l.IsRetired = 0 
                                                  AND (l.LicenseCount > 0 OR l.LicenseOriginId != 4)
                                                and ws_num not in ({0})) WHERE titleid in ({1}) ";


        /// <summary>
        /// With the next statement, this splits the scanned devices of deleted assets: devices in
        /// state 2 are kept but reset to state 0 with no asset, and devices in any other state are
        /// deleted.
        /// </summary>
        private static readonly string DeleteAssociatedScannedDevicesInAssetDeletionBatchSQL =
                @"DELETE FROM SCANNED_DEVICE WHERE ASSET_ID in ({0}) AND DEVICE_STATE <> 2";
        private static readonly string ChangeAssociatedScannedDevicesToNewDevicesInAssetDeletionBatchSQL =
                @"UPDATE SCANNED_DEVICE SET DEVICE_STATE = 0, ASSET_ID = NULL WHERE DEVICE_STATE = 2 AND ASSET_ID IN ({0})";
        /// <summary>
        /// Takes no placeholder and clears queue rows with status 0 through 4 across the whole
        /// table; the purge below takes status 5 and above, so the two ranges don't overlap.
        /// </summary>
        private static readonly string DeletePendingAuditQueueRecordsBatchSQL =
                @"DELETE FROM AUDIT_QUE WHERE STATUS <= 4 AND STATUS >= 0";
        private static readonly string PurgeAuditQueueBatchSQL =
                @"DELETE FROM AUDIT_QUE WHERE STATUS >= 5";

        // CHANGE_TYPE 0 = FILE_WORKSTATION
        private static readonly string LicenseFilesForAssetSQL =
                @"UPDATE WORKSTATION_SOFTWARE SET Authorized='{0}' WHERE WS_NUM={1} AND WSSOFTWARE_ID IN ({2})";
        // CHANGE_TYPE 1 = PROGRAM_WORKSTATION
        private static readonly string LicenseProgramsForAssetSQL =
                @"UPDATE IN_WorkstationInstalledProgram SET Authorized='{0}'  WHERE WorkstationID={1} AND IN_WorkstationInstalledProgram.ID IN ({2})";
        // CHANGE_TYPE 2 = FILE_SOFTWARE
        private static readonly string LicenseAssetsForFileSQL =
                @"UPDATE WORKSTATION_SOFTWARE SET Authorized='{0}' WHERE SoftwareId={1} AND WS_NUM IN ({2})";
        // CHANGE_TYPE 3 = PROGRAM_INSTALLED_PROGRAM
        private static readonly string LicenseAssetsForProgramSQL =
                @"UPDATE IN_WorkstationInstalledProgram SET Authorized='{0}'  WHERE IN_WorkstationInstalledProgram.InstalledProgramID={1} AND WorkstationID IN ({2})";
        /// <summary>
        /// The placeholders are out of order: {0} is the state id, {1} the date, {2} the asset list
        /// and {3} the quoted setter. The statement also zeroes SCHEDULEDAUDITELIGIBLEFLAG and
        /// RCENABLED, sets AssetScanProcessingTypeId to 1 and USERID to 0, and clears TIUSERID.
        /// </summary>
        private static readonly string RetireAssetsInBatchSQL = 
                @"UPDATE WORKSTAT SET WorkStationStateId = {0}, WorkStationStateDate = {1}, WorkStationStateSetBy = '{3}', SCHEDULEDAUDITELIGIBLEFLAG = 0, RCENABLED = 0, AssetScanProcessingTypeId = 1, USERID = 0, TIUSERID = NULL WHERE WS_NUM IN ({2})";
        /// <summary>
        /// Zeroes AUDIT_LICENSE on every history row of the listed assets, not just the latest one.
        /// </summary>
        private static readonly string RemoveAuditLicensesInBatchSQL = 
                @"UPDATE WORKSTATION_AUDIT_HISTORY SET AUDIT_LICENSE = 0 WHERE WS_NUM IN ({0})";

            // SQL for Discovered/Barcoded Asset Queries
        private static readonly string DiscoveredAssetsNewCountSql =
                @"Select Count(*) From vScannedDevice$NewDevice";
        /// <summary>
        /// {0} is a date cutoff; a device counts when it has no asset ID or when its last scan is
        /// earlier than the cutoff.
        /// </summary>
        private static readonly string DiscoveredAssetsMissingCountSql =
                @"Select Count(*) From vScannedDevice$MissingAsset Where DeviceAssetId is null or DeviceLastScanDate < {0}";
        /// <summary>
        /// {0} is a whole WHERE predicate, not a single value.
        /// </summary>
        private static readonly string BarcodedAssetsNewCountSql =
                @"Select Count(*) From vBarCodeDevice$NewDevice Where {0}";
        /// <summary>
        /// Follows the missing-device count above, using the barcode asset ID and the data capture
        /// date instead.
        /// </summary>
        private static readonly string BarcodedAssetsMissingCountSql =
                @"Select Count(*) From vBarCodeDevice$MissingAsset Where BarCodeAssetId is null or BarCodeDataCaptureDate < {0}";

            // Audit First Time Search
        private static readonly string AllAuditedAssetsCountSql =
                @"Select Count(*) From z$vAsset$AllAssets where audit_date is not null";
        /// <summary>
        /// The inner query keeps assets with exactly one licensed audit row, and the outer query
        /// counts those rows, so each such asset adds one; for example, asset A with one licensed
        /// audit and asset B with two gives a count of 1.
        /// </summary>
        private static readonly string AssetsAuditedFirstTimeSql =
                @"Select count(*) From Workstation_Audit_History where WS_NUM in (Select WS_NUM from Workstation_Audit_History where audit_license = 1 Group By WS_NUM Having count(*) = 1) and audit_license = 1";

        // to transfer bulk asset to new unassigned space
        internal enum RootAssetTypes
        {
            /// <summary>
            /// Explicit values keep each number fixed even if the members are reordered.
            /// </summary>
            Other = 1,
            Computer = 2,
            Printer = 3,
            Router = 4,
            Switch = 5,
            Hub = 6      
        };

        // IN Product Search ADD
        private static readonly string ProductSearchResultsQueryString =
            @"select * from PRODUCT p where p.PRODUCT_ID in ({0})";

        #endregion

        #region Checkout Devices
        /// <summary>
        /// Returns device IDs oldest first by CreateDate.
        /// </summary>
        private static readonly string DevicesInUseSQL =
    @"Select DeviceID from V_AssetTag$CurrentDevicesUsed order by CreateDate asc";
        #endregion
    }

}
