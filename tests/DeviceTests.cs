/*
 * Checks the discovery and barcode functions of Inventory. Scanned devices are merged into new or
 * existing assets, and assets are judged missing by their latest scan date. Barcode captures are
 * matched to tagged assets and then applied, and some counts are bound to barcode-device and
 * remote-control licences. Asset and Device insert WORKSTAT and SCANNED_DEVICE rows directly and
 * return the new key through RETURNING, so each test builds its own data. Counts are read before
 * the inserts and asserted as differences, because other rows may already exist, and tests that
 * open a transaction roll it back at the end.
 */
using System;
using System.Linq;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>Discovered devices, barcode scans and the licence-bound counts.</summary>
    [Collection("Database")]
    public class DeviceTests
    {
        /// <summary>
        /// values is a SQL fragment in column order: name, type id, company unique id, scan
        /// processing type and remote control flag. The tests pass 1 in the fourth place for an
        /// ignored asset and 1 in the fifth for one that holds a remote-control licence.
        /// </summary>
        private static int Asset(DBSession session, string values)
        {
            return Scalar(session, "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID, COMPANYASSETUNIQUEID, AssetScanProcessingTypeId, RCENABLED) VALUES (" + values + ") RETURNING WS_NUM");
        }

        /// <summary>
        /// A state of 0 makes the device count as new, and the tests read a device of state 3 back
        /// from the ignored list.
        /// </summary>
        private static int Device(DBSession session, string name, int state, string scanDate)
        {
            return Scalar(session, "INSERT INTO SCANNED_DEVICE (DEVICE_NAME, DEVICE_STATE, LAST_SCAN_DATE) VALUES ('" + name + "', " + state + ", '" + scanDate + "') RETURNING SCANNED_DEVICE_ID");
        }

        [Fact]
        public void DiscoveredDevicesMergeIntoNewOrGivenAssets()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                int newCount = inventory.DiscoveredAssetsNewCount(session);
                int printer = Device(session, "merge-printer", 0, "2024-05-01");
                int laptop = Device(session, "merge-laptop", 0, "2024-05-01");
                int ignored = Device(session, "merge-ignored", 3, "2024-05-01");
                int existing = Asset(session, "'merge-pc', 2, NULL, 0, 0");
                // Two of the three devices are new; the one with state 3 does not count.
                Assert.Equal(newCount + 2, inventory.DiscoveredAssetsNewCount(session));

                // Asset id 0 asks for a new asset. The type argument matters only then, as the
                // joined asset keeps its type 2.
                inventory.MergeScannedDevice(session, printer, 0, 3);
                inventory.MergeScannedDevice(session, laptop, existing, 3);

                // The first became an asset of its own of type 3, the second joined the given asset.
                ScannedDevice added = inventory.GetScannedDevice(session, printer);
                Assert.Equal(ScannedDevice.AddedState, added.State);
                // The new asset takes the device name as its COMPNAME.
                Assert.Equal(3, Scalar(session, "SELECT ASSETTYPEID FROM WORKSTAT WHERE COMPNAME = 'merge-printer' AND WS_NUM = " + added.AssetId));
                ScannedDevice joined = inventory.GetScannedDevice(session, laptop);
                Assert.Equal(ScannedDevice.JoinedState, joined.State);
                Assert.Equal(existing, joined.AssetId);
                Assert.Equal(2, Scalar(session, "SELECT ASSETTYPEID FROM WORKSTAT WHERE WS_NUM = " + existing));

                // Merged devices stop counting as new, so the count returns to its starting value.
                Assert.Equal(newCount, inventory.DiscoveredAssetsNewCount(session));
                Assert.DoesNotContain(inventory.GetNewScannedDevice(session), d => d.Id == printer || d.Id == laptop || d.Id == ignored);
                ScannedDeviceCollection matched = inventory.GetMatchedScannedDevice(session);
                // Filtered to these two ids, the matched list must give printer before laptop.
                Assert.Equal(new[] { printer, laptop }, matched.Select(d => d.Id).Where(id => id == printer || id == laptop));
                Assert.Contains(inventory.GetIgnoredScannedDevice(session), d => d.Id == ignored && d.AssetId == null);
                // The transfer adds no scan events of its own, so the count below stays at one per
                // merge.
                inventory.TransferScannedDevicesToInventory(session, matched);

                // Each merge is an event until the log is purged.
                Assert.Equal(2, Scalar(session, "SELECT COUNT(*) FROM ASSET_SCAN_EVENTS WHERE SCANNED_DEVICE_ID IN (" + printer + ", " + laptop + ")"));
                inventory.PurgeScannedDeviceLog(session);
                // The purge empties the whole event table, not only the rows of these devices.
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM ASSET_SCAN_EVENTS"));
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void MergeOfUnknownDeviceAssetOrTypeFails()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                int device = Device(session, "merge-failing", 0, "2024-05-01");
                // Each triple is device, asset and type. Device 0, type 4242 and asset 424242 are
                // ids the test expects not to exist.
                foreach (int[] merge in new[] { new[] { 0, 0, 3 }, new[] { device, 0, 4242 }, new[] { device, 424242, 3 } })
                {
                    InventoryException failed = Assert.Throws<InventoryException>(() => inventory.MergeScannedDevice(session, merge[0], merge[1], merge[2]));
                    Assert.Equal(InventoryErrorCode.MergeScannedDeviceFailed, failed.ErrorCode);
                }
                // None of the failed merges left a partial effect: the device has no asset, and no
                // asset bears its name.
                Assert.Null(inventory.GetScannedDevice(session, device).AssetId);
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE COMPNAME = 'merge-failing'"));
                // An unknown id throws rather than returning null.
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetScannedDevice(session, -1));
            }
        }

        [Fact]
        public void AssetIsMissingWhenNoScanFoundItSinceTheDateUnlessIgnored()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                int missing = inventory.DiscoveredAssetsMissingCount(session, "2024-06-01T00:00:00");
                int neverScanned = Asset(session, "'missing-1', 2, NULL, 0, 0");
                int scannedLately = Asset(session, "'missing-2', 2, NULL, 0, 0");
                int scannedLongAgo = Asset(session, "'missing-3', 2, NULL, 0, 0");
                int ignored = Asset(session, "'missing-4', 2, NULL, 1, 0");
                // scannedLately has one scan before the cutoff and one after it, scannedLongAgo
                // has only one before it, and neverScanned has none.
                session.CreateCommand("INSERT INTO SCANNED_DEVICE (DEVICE_NAME, ASSET_ID, DEVICE_STATE, LAST_SCAN_DATE) VALUES " +
                    $"('m2a', {scannedLately}, 2, '2024-01-01'), ('m2b', {scannedLately}, 2, '2024-07-01'), ('m3', {scannedLongAgo}, 1, '2024-01-01')").ExecuteNonQuery();

                // With the 2024-06-01 cutoff, neverScanned and scannedLongAgo are missing,
                // scannedLately is saved by its July scan and the ignored asset is skipped, which
                // makes two more.
                Assert.Equal(missing + 2, inventory.DiscoveredAssetsMissingCount(session, "2024-06-01T00:00:00"));
                // Moving the cutoff to 2023-06-01 makes the January scan recent enough, so only
                // neverScanned is added.
                Assert.Equal(missing + 1, inventory.DiscoveredAssetsMissingCount(session, "2023-06-01T00:00:00"));

                // The list takes a DateTime where the count takes a date string, and the same
                // assets decide both.
                int[] missingIds = inventory.GetMissingAssets(session, new DateTime(2024, 6, 1)).Select(a => a.Id).ToArray();
                Assert.Contains(neverScanned, missingIds);
                Assert.Contains(scannedLongAgo, missingIds);
                Assert.DoesNotContain(scannedLately, missingIds);
                Assert.DoesNotContain(ignored, missingIds);
                Assert.Contains(inventory.GetIgnoredAssets(session), a => a.Id == ignored);
                Assert.DoesNotContain(inventory.GetIgnoredAssets(session), a => a.Id == neverScanned);
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void BarcodeScansMatchTaggedAssetsAndApplyTheirLatestLocation()
        {
            // This test opens no transaction, so its rows stay, and a fresh GUID keeps its tag
            // apart from rows left by earlier runs.
            string tag = "TAG-" + Guid.NewGuid().ToString("N");
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                int tagged = Asset(session, $"'bc-1', 2, '{tag}', 0, 0");
                // No capture uses this tag, so this asset must stay unmatched.
                Asset(session, $"'bc-2', 2, '{tag}-uncaptured', 0, 0");
                int missing = inventory.BarcodedAssetsMissingCount(session, "2024-01-15T00:00:00");
                // The tagged asset gets a February capture in Room 2, inserted before a January
                // one in Room 1, and a third capture carries a tag no asset has.
                session.CreateCommand("INSERT INTO BARCODE_SCAN (DEVICEID, ASSETTAG, LOCATION, CAPTUREDATE) VALUES " +
                    $"('HH-1', '{tag}', 'Room 2', '2024-02-01'), ('HH-1', '{tag}', 'Room 1', '2024-01-01'), ('HH-2', '{tag}-unknown', 'Room 3', '2024-02-01')").ExecuteNonQuery();

                // The argument comes back as MatchedBy on the link, just as the apply call's
                // argument comes back as AppliedBy.
                inventory.MatchBarCodeAssets(3);

                // LIKE with the tag as a prefix also picks up the unknown tag's capture. Ordered
                // by id, the test expects that capture last, and it gets no link.
                int[] captures = ((string)session.CreateCommand($"SELECT string_agg(CAPTURELOGID::text, ',' ORDER BY CAPTURELOGID) FROM ASSETTAG_CAPTURELOG WHERE ASSETTAG LIKE '{tag}%'")
                    .ExecuteScalar()).Split(',').Select(int.Parse).ToArray();
                Assert.Equal(3, captures.Length);
                AssetTagLink link = inventory.GetByCaptureLogId(session, captures[0]);
                Assert.Equal(tagged, link.AssetId);
                Assert.Equal(3, link.MatchedBy);
                Assert.Null(link.ApplyDate);
                Assert.Null(inventory.GetByCaptureLogId(session, captures[2]));
                Assert.Equal(1, inventory.BarcodedAssetsNewCount(session, $"AssetTag = '{tag}-unknown'"));
                Assert.Equal(0, inventory.BarcodedAssetsNewCount(session, ""));
                // The tagged asset now has a capture after 2024-01-15, so it leaves the missing
                // count.
                Assert.Equal(missing - 1, inventory.BarcodedAssetsMissingCount(session, "2024-01-15T00:00:00"));

                // Applying takes the latest capture by date, Room 2, even though Room 1 was
                // inserted after it.
                inventory.ApplyBarCodeChanges(3);
                Assert.Equal("Room 2", session.CreateCommand("SELECT LOCATION FROM WORKSTAT WHERE WS_NUM = " + tagged).ExecuteScalar());
                link = inventory.GetAssetTagLink(session, link.Id);
                Assert.Equal(3, link.AppliedBy);
                Assert.NotNull(link.ApplyDate);

                // A capture older than the one applied changes nothing.
                session.CreateCommand($"INSERT INTO BARCODE_SCAN (DEVICEID, ASSETTAG, LOCATION, CAPTUREDATE) VALUES ('HH-1', '{tag}', 'Room 0', '2023-01-01')").ExecuteNonQuery();
                inventory.MatchBarCodeAssets(3);
                inventory.ApplyBarCodeChanges(3);
                Assert.Equal("Room 2", session.CreateCommand("SELECT LOCATION FROM WORKSTAT WHERE WS_NUM = " + tagged).ExecuteScalar());
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetTagLink(session, -1));

                string password = inventory.GetEncryptedAndEncodedPassword("secret", "key");
                // The result decodes from Base64 to 16 bytes, and another key gives another
                // result.
                Assert.Equal(16, Convert.FromBase64String(password).Length);
                Assert.NotEqual(password, inventory.GetEncryptedAndEncodedPassword("secret", "other key"));
            }
        }

        [Fact]
        public void LicenceBoundCountsGrantNothingWithoutALicence()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // Any device in use exceeds the licensed 0, and none of them is valid.
                session.CreateCommand("INSERT INTO ASSETTAG_CAPTURELOG (DEVICEID, ASSETTAG, CAPTUREDATE, CREATEDATE) VALUES ('HH-licence', 'none', now(), now())").ExecuteNonQuery();
                Assert.True(inventory.BarCodeDeviceLicensesAreExceeded());
                Assert.Empty(inventory.GetValidBarCodeDeviceIds());

                session.BeginTransaction();
                int allocated = inventory.GetAllocatedRemoteControlLicenseCount(session);
                Asset(session, "'rc-1', 2, NULL, 0, 1");
                Asset(session, "'rc-2', 2, NULL, 0, 1");
                Asset(session, "'rc-3', 2, NULL, 0, 0");
                // Only the two assets with the remote control flag set add to the allocated count.
                Assert.Equal(allocated + 2, inventory.GetAllocatedRemoteControlLicenseCount(session));
                Assert.Equal(0, inventory.GetTotalRemoteControlLicenseCount(session));
                // With no licence the total is 0, and available stays at 0 rather than going
                // negative, even though allocated is higher.
                Assert.Equal(0, inventory.GetAvailableRemoteControlLicenseCount(session));
                session.RollbackTransaction();
            }
        }
    }
}
