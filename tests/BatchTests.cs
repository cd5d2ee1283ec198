/*
 * Covers the Inventory batch operations on assets: changing location, user and scheduled-audit
 * flag; changing asset type; deleting and retiring with tracked items; rights checks; and copying.
 * Helpers insert WORKSTAT, lock, item and software licence rows by raw SQL through the test's
 * session, and assertions read the tables back with Scalar. An ASSETLOCK row owned by another
 * technician is the main way to make a batch call skip or refuse an asset. Locks then counts what
 * remains, showing that each call releases the locks it took. The ids Unknown and 999999 show
 * which rows a call reports and which it quietly leaves.
 */
using System;
using System.IO;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.FileStorage;
using BrariVan.Core.Security;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>
    /// Batch changes, type changes, delete, retire and copy of assets. The tests
    /// run without a transaction of their own: locks and audit snapshots are read on other
    /// connections, and the delete and retire calls open their own transaction.
    /// </summary>
    [Collection("Database")]
    public class BatchTests
    {
        /// <summary>
        /// The location and delete batch calls report this id in their failed lists, alongside the
        /// asset locked by another technician.
        /// </summary>
        private const int Unknown = 987654321;
        private static readonly SecurityCredentials Admin = Administrator;

        /// <summary>
        /// Gives each asset a random 32-character hex name, so names differ between runs. A
        /// non-empty extra must start with a comma and supply USERID, RCENABLED and AUDIT_ID in
        /// that order, because the column list is chosen by whether extra is empty. For example, ",
        /// 0, 0, 5" yields VALUES ('…', 2, 0, 0, 5).
        /// </summary>
        private static int NewAsset(DBSession session, int type = 2, string extra = "")
        {
            return Scalar(session, "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID" + (extra == "" ? "" : ", USERID, RCENABLED, AUDIT_ID") +
                ") VALUES ('" + Guid.NewGuid().ToString("N") + "', " + type + extra + ") RETURNING WS_NUM");
        }

        /// <summary>Another technician (the asset monitor, 2) holds the asset's lock.</summary>
        private static void LockedByOther(DBSession session, int asset)
        {
            // The VALUES list is positional, so it follows ASSETLOCK's column order: asset,
            // technician id, name, time.
            Exec(session, "INSERT INTO ASSETLOCK VALUES (" + asset + ", 2, 'Asset monitor', now())");
        }

        /// <summary>
        /// Counts ASSETLOCK rows for the given assets, whoever owns them. A result of 0 means no
        /// lock survives on any of them.
        /// </summary>
        private static int Locks(DBSession session, params int[] assets)
        {
            return Scalar(session, "SELECT COUNT(*) FROM ASSETLOCK WHERE WS_NUM IN (" + string.Join(",", assets) + ")");
        }

        /// <summary>
        /// Adds one ITEM row per entry in sources, so repeated values give repeated items.
        /// </summary>
        private static void AddItems(DBSession session, int asset, params int[] sources)
        {
            foreach (int source in sources)
            {
                Exec(session, "INSERT INTO ITEM (WS_NUM, SOURCE) VALUES (" + asset + ", " + source + ")");
            }
        }

        /// <summary>A software title with a licence assigned to the assets; its counters start at 99.</summary>
        private static int Title(DBSession session, params int[] assets)
        {
            // After a delete, the recount replaces AUTHORIZEDCOUNT's 99 with the number of
            // assigned assets still present, so any change is visible.
            int title = Scalar(session, "INSERT INTO SL_SoftwareTitle (NAME, LICENSEUSED, AUTHORIZEDCOUNT, AUTHORIZEDWITHLICENSE) VALUES ('t', 99, 99, 99) RETURNING TitleID");
            // One licence with count 5 serves every asset passed in, linked through
            // SL_SoftwareTitle_WorkStat.
            int licence = Scalar(session, "INSERT INTO SL_License (TITLEID, LicenseCount) VALUES (" + title + ", 5) RETURNING LicenseId");
            foreach (int asset in assets)
            {
                Exec(session, "INSERT INTO SL_SoftwareTitle_WorkStat (ws_num, LicenseId) VALUES (" + asset + ", " + licence + ")");
            }
            return title;
        }

        [Fact]
        public void BatchChangesShowInGetAssetAndSkipAnotherTechniciansLock()
        {
            using (DBSession session = Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                int user = Scalar(session, "INSERT INTO TIUSER (FULLNAME) VALUES ('Batch user') RETURNING USERID");
                int a = NewAsset(session), b = NewAsset(session), held = NewAsset(session);
                LockedByOther(session, held);
                // Loaded before the batch: the session must not write its old values back.
                inventory.GetAsset(session, a);
                IdCollection ids = new IdCollection { a, b, held, Unknown }, failed;

                // Without acquireLockFirst, a and b are updated while the locked asset and Unknown
                // come back in failed. The quote in the name is read back intact below.
                inventory.ChangeAssetLocationInBatch(session, ids, new LocationInfo("Lab 'B'"), false, out failed);
                Assert.Equal(new[] { held, Unknown }, failed);
                // failed is overwritten by each call. The user change's list is not checked, only
                // the scheduled-audit change after it.
                inventory.ChangeAssetUserInBatch(session, ids, new User { Id = user }, false, out failed);
                inventory.ChangeAssetScheduledAuditEligibleInBatch(session, ids, false, false, out failed);
                Assert.Equal(new[] { held, Unknown }, failed);
                session.SaveChanges();

                foreach (int id in new[] { a, b })
                {
                    Asset read = inventory.GetAsset(session, id);
                    Assert.Equal(("Lab 'B'", "Batch user"), (read.Location.Name, read.User.FullName));
                    // The flag is read from the raw column, where false must appear as 0.
                    Assert.Equal(0, Scalar(session, "SELECT SCHEDULEDAUDITELIGIBLEFLAG FROM WORKSTAT WHERE WS_NUM = " + id));
                }
                // The locked asset keeps no location, and its foreign lock is the only lock left
                // among the three. So the batch released the locks it took on a and b.
                Assert.Null(inventory.GetAsset(session, held).Location);
                Assert.Equal(1, Locks(session, a, b, held));

                // With acquireLockFirst, one lock held by another technician changes nothing.
                inventory.ChangeAssetLocationInBatch(session, new IdCollection { a, held }, new LocationInfo("Elsewhere"), true, out failed);
                Assert.Equal(new[] { held }, failed);
                // a still shows the earlier location and no lock remains on it. The lock taken on
                // a before reaching held is released when the call gives up.
                Assert.Equal("Lab 'B'", inventory.GetAsset(session, a).Location.Name);
                Assert.Equal(0, Locks(session, a));
            }
        }

        [Fact]
        public void TypeChangesKeepAuditedAssetsAndCarryAuditValuesToTheNewSystemType()
        {
            using (DBSession session = Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                // Laptop is a new type whose parent and system type are both 2. It is loaded so it
                // can be passed as the target type.
                AssetType laptop = inventory.GetAssetType(session,
                    Scalar(session, "INSERT INTO ASSETTYPE (NAME, PARENTASSETTYPEID, SYSTEMASSETTYPEID) VALUES ('Laptop', 2, 2) RETURNING ASSETTYPEID"));
                // computer is type 2; audited is type 3 with a licensed history row; held is type
                // 2 and locked by another technician.
                int computer = NewAsset(session), audited = NewAsset(session, 3), held = NewAsset(session);
                Exec(session, "INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE, AUDIT_LICENSE) VALUES (" + audited + ", now(), 1)");
                LockedByOther(session, held);

                // A persisted type-3 asset whose Printer component carries a hostname and a
                // location. These values are checked again after the type change.
                Asset printer = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 3));
                printer.Identifier = "PR-" + Guid.NewGuid().ToString("N");
                foreach (PropertyValue value in printer.Audits[0].PropertyValues.Where(v => v.AssetPropertyDefinition.ComponentDefinition.Name == "Printer"))
                {
                    // Only Hostname and CurrentLocation are set; every other Printer value keeps
                    // what BuildAsset gave it.
                    value.Value = value.AssetPropertyDefinition.Description == "Hostname" ? "pr-host" :
                        value.AssetPropertyDefinition.Description == "CurrentLocation" ? "Floor 2" : value.Value;
                }
                inventory.PersistAsset(session, printer);

                IdCollection ids = new IdCollection { computer, audited, printer.Id, held };
                // Only the two type-3 assets need a system type change to reach type 2. computer
                // and held already have system type 2.
                Assert.Equal(new[] { audited, printer.Id }, inventory.FindAssetsWithSystemTypeToChangeForAssetList(session, ids, 2));
                // The printer is also type 3 yet counts as changeable, so only the asset with a
                // licensed audit is listed. An empty input gives an empty result.
                Assert.Equal(new[] { audited }, inventory.FindNotSystemTypeChangeableAssetsForAssetList(session, ids));
                Assert.Empty(inventory.FindNotSystemTypeChangeableAssetsForAssetList(session, new IdCollection()));
                Asset auditedAsset = inventory.GetAsset(session, audited);
                Assert.False(inventory.CanChangeSystemAssetType(session, auditedAsset));
                // The single-asset call does not skip the audited asset. It throws an
                // InventoryException carrying SystemAssetTypeIsNotChangeable.
                InventoryException refused = Assert.Throws<InventoryException>(() =>
                    inventory.ChangeAssetType(session, auditedAsset, inventory.GetAssetType(session, 3), laptop));
                Assert.Equal(InventoryErrorCode.SystemAssetTypeIsNotChangeable, refused.ErrorCode);

                IdCollection failed, notChangeable;
                // Lock failures and unchangeable assets come back in separate lists, and the rest
                // are changed. computer becomes Laptop while audited and held keep their types.
                inventory.ChangeAssetTypeInBatch(session, ids, laptop, out failed, out notChangeable);
                Assert.Equal(new[] { held }, failed);
                Assert.Equal(new[] { audited }, notChangeable);
                Assert.Equal(laptop.Id, inventory.GetAsset(session, computer).Type.Id);
                Assert.Equal(3, inventory.GetAsset(session, audited).Type.Id);
                Assert.Equal(2, inventory.GetAsset(session, held).Type.Id);
                // held is left out of the count because its foreign lock remains.
                Assert.Equal(0, Locks(session, computer, audited, printer.Id));

                // The printer's values move to a new audit under the Computer component.
                Asset changed = inventory.GetAsset(session, printer.Id);
                Assert.Equal((laptop.Id, 2), (changed.Type.Id, changed.Type.SystemAssetTypeId));
                PropertyCategoryItem values = inventory.GetPropertySnapShot(session, changed.Audits[0])["Computer"].Single();
                // Both CurrentLocation and TransferLocation read Floor 2, so the single Printer
                // location value fills two Computer properties.
                Assert.Equal(("pr-host", "Floor 2", "Floor 2"),
                    (values[Properties.Hostname].Value, values[Properties.CurrentLocation].Value, values[Properties.TransferLocation].Value));
            }
        }

        [Fact]
        public void DeleteMovesItemsRecountsTitlesAndLeavesAssetsOfATitleAnotherTechnicianLocked()
        {
            using (DBSession session = Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                // One above the highest AUDIT_ID in WORKSTAT. It is stored on a so that a's
                // baseline file can be named after it and checked for removal.
                int baseline = Scalar(session, "SELECT COALESCE(MAX(AUDIT_ID), 0) + 1 FROM WORKSTAT");
                // The extra values give a USERID 0, RCENABLED 0 and AUDIT_ID baseline.
                int a = NewAsset(session, 2, ", 0, 0, " + baseline), b = NewAsset(session), kept = NewAsset(session), titled = NewAsset(session);
                // a has three items (sources 0, 0 and 10) and b has one item of source 0, four in
                // all.
                AddItems(session, a, 0, 0, 10);
                AddItems(session, b, 0);
                // title covers a and kept. lockedTitle covers titled and is locked by technician 2
                // on the next line.
                int title = Title(session, a, kept), lockedTitle = Title(session, titled);
                Exec(session, "INSERT INTO SL_SoftwareTitleLock VALUES (" + lockedTitle + ", 2, 'Asset monitor', now())");
                // One scanned device in state 1 is linked to a, and one in state 2 is linked to b.
                // The delete treats them differently, as checked below.
                int added = Scalar(session, "INSERT INTO SCANNED_DEVICE (DEVICE_NAME, ASSET_ID, DEVICE_STATE, LAST_SCAN_DATE) VALUES ('d1', " + a + ", 1, now()) RETURNING SCANNED_DEVICE_ID");
                int joined = Scalar(session, "INSERT INTO SCANNED_DEVICE (DEVICE_NAME, ASSET_ID, DEVICE_STATE, LAST_SCAN_DATE) VALUES ('d2', " + b + ", 2, now()) RETURNING SCANNED_DEVICE_ID");
                using (FileStorage storage = FileStorageFactory.GetInstance(Admin))
                {
                    // A one-byte baseline file named after a's AUDIT_ID, which the delete must
                    // remove.
                    storage.Create(new FileContent(new byte[] { 1 }), "AuditBaseLines", baseline + ".xml");
                }
                inventory.GetAsset(session, a);

                // With acquireLockFirst true, titled is skipped because another technician holds
                // its title's lock. 999999 is neither processed nor listed in any failure list,
                // and its row stays.
                DeleteAssetsResult result = inventory.DeleteAssetsAndHandleAllTrackedItemsInBatch(session, new IdCollection { a, b, titled, 999999 }, true);

                Assert.Equal(new[] { a, b }, result.ProcessedAssetIds);
                Assert.Equal(new[] { titled }, result.FailedToLockSoftwareTitleAssetIds);
                Assert.Empty(result.FailedToLockAssetIds);
                Assert.Empty(result.NotAllowedAssetIds);
                // Of the four items, three are transferred and one ITEM row still carries a's id,
                // while none carries b's.
                Assert.Equal(3, result.TransferredItemCount);
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE WS_NUM IN (" + a + "," + b + ")"));
                Assert.Equal(2, Scalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE WS_NUM IN (999999," + titled + ")"));
                Assert.Equal(1, Scalar(session, "SELECT COUNT(*) FROM ITEM WHERE WS_NUM = " + a));
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM ITEM WHERE WS_NUM = " + b));
                // title's AUDIT_COUNT becomes 1, for kept, once a is gone. lockedTitle keeps 99,
                // and its foreign lock is the only title lock left.
                Assert.Equal(1, Scalar(session, "SELECT AUTHORIZEDCOUNT FROM SL_SoftwareTitle WHERE TitleID = " + title));
                Assert.Equal(99, Scalar(session, "SELECT AUTHORIZEDCOUNT FROM SL_SoftwareTitle WHERE TitleID = " + lockedTitle));
                Assert.Equal(1, Scalar(session, "SELECT COUNT(*) FROM SL_SoftwareTitleLock WHERE TitleID IN (" + title + "," + lockedTitle + ")"));
                // The state-1 device tied to a is deleted. The state-2 device tied to b stays,
                // with its asset link cleared and its state set to 0.
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM SCANNED_DEVICE WHERE SCANNED_DEVICE_ID = " + added));
                Assert.Equal(1, Scalar(session, "SELECT COUNT(*) FROM SCANNED_DEVICE WHERE ASSET_ID IS NULL AND DEVICE_STATE = 0 AND SCANNED_DEVICE_ID = " + joined));
                using (FileStorage storage = FileStorageFactory.GetInstance(Admin))
                {
                    // Reading the baseline now throws an IOException or a subtype, so the file is
                    // gone.
                    Assert.ThrowsAny<IOException>(() => storage.Get("AuditBaseLines", baseline + ".xml"));
                }

                // Without acquireLockFirst the assets another technician holds are left; with it, all are.
                int held = NewAsset(session), free = NewAsset(session), other = NewAsset(session);
                LockedByOther(session, held);
                IdCollection failed, failedTitles;
                // With acquireLockFirst, held's lock stops the whole call. free is neither deleted
                // nor listed, and its lock is released.
                inventory.DeleteAssetsInBatch(session, new IdCollection { held, free }, true, out failed, out failedTitles);
                Assert.Equal(new[] { held }, failed);
                Assert.Equal(0, Locks(session, free));
                // Without it, other is deleted while held and Unknown are reported. The closing
                // sum equals held + free only if both of those remain and other is gone.
                inventory.DeleteAssetsInBatch(session, new IdCollection { held, other, Unknown }, false, out failed, out failedTitles);
                Assert.Equal(new[] { held, Unknown }, failed);
                Assert.Equal(held + free, Scalar(session, "SELECT SUM(WS_NUM) FROM WORKSTAT WHERE WS_NUM IN (" + held + "," + free + "," + other + ")"));
            }
        }

        [Fact]
        public void RetireClearsUserAndAuditLicencesAndCountsTheItemsItLeaves()
        {
            using (DBSession session = Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                int user = Scalar(session, "INSERT INTO TIUSER (FULLNAME) VALUES ('Retiring user') RETURNING USERID");
                // a gets the new user, RCENABLED 1 and a null AUDIT_ID. The lines that follow give
                // it two items and a licensed audit.
                int a = NewAsset(session, 2, ", " + user + ", 1, NULL"), b = NewAsset(session);
                AddItems(session, a, 0, 0);
                Exec(session, "INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE, AUDIT_LICENSE) VALUES (" + a + ", now(), 1)");
                Asset loaded = inventory.GetAsset(session, a);
                // A fixed timestamp, so the stored state date can be matched exactly in SQL.
                DateTime retired = new DateTime(2024, 5, 6, 7, 8, 9);

                // acquireLockFirst is false. Neither 999999 nor Unknown is processed, and 999999
                // stays in state 0.
                RetireAssetsResult result = inventory.RetireAssetsAndHandleAllTrackedItemsInBatch(session, new IdCollection { a, b, 999999, Unknown }, retired, false);

                Assert.Equal(new[] { a, b }, result.ProcessedAssetIds);
                // Both of a's items are counted, yet both ITEM rows still carry a's id. The count
                // covers items left on the asset, not moved off it.
                Assert.Equal(2, result.TransferredItemCount);
                Assert.Equal(2, Scalar(session, "SELECT COUNT(*) FROM ITEM WHERE WS_NUM = " + a));
                // a and b both end in state 1 with USERID and RCENABLED zeroed, scan processing
                // type 1, the caller's name as setter and the exact given time.
                Assert.Equal(2, Scalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE WorkStationStateId = 1 AND USERID = 0 AND RCENABLED = 0 AND " +
                    "AssetScanProcessingTypeId = 1 AND WorkStationStateSetBy = 'Administrator' AND WorkStationStateDate = '2024-05-06 07:08:09' AND WS_NUM IN (" + a + "," + b + ")"));
                Assert.Equal(0, Scalar(session, "SELECT WorkStationStateId FROM WORKSTAT WHERE WS_NUM = 999999"));
                Assert.Null(inventory.GetAsset(session, a).User);
                // The asset loaded earlier had a licensed audit and can now change system type, so
                // the retire cleared the audit licence.
                Assert.True(inventory.CanChangeSystemAssetType(session, loaded));

                // With acquireLockFirst, one lock held by another technician retires nothing and keeps no lock of this call.
                int held = NewAsset(session), free = NewAsset(session);
                LockedByOther(session, held);
                IdCollection failed, failedTitles;
                inventory.RetireAssetsInBatch(session, new IdCollection { held, free }, retired, true, out failed, out failedTitles);
                Assert.Equal(new[] { held }, failed);
                // held's foreign lock is the only lock left, and neither asset reaches state 1.
                Assert.Equal(1, Locks(session, held, free));
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE WorkStationStateId = 1 AND WS_NUM IN (" + held + "," + free + ")"));
            }
        }

        [Fact]
        public void TechnicianWithoutRightsDeletesAndRetiresNothing()
        {
            // Both the session and the Inventory use these reader credentials, created with a
            // unique name each run.
            SecurityCredentials reader = CreateReadOnlyTechnician("batch-reader-" + Guid.NewGuid().ToString("N"));
            using (Inventory inventory = InventoryFactory.GetInstance(reader))
            using (DBSession session = Open(reader))
            {
                // Both new assets are expected back in NotAllowedAssetIds from each call below.
                IdCollection ids = new IdCollection { NewAsset(session), NewAsset(session) };
                // With nothing to do these calls return with their transaction open; the session goes on in it.
                Assert.Equal(ids, inventory.DeleteAssetsAndHandleAllTrackedItemsInBatch(session, new IdCollection(ids), true).NotAllowedAssetIds);
                Assert.Equal(ids, inventory.RetireAssetsAndHandleAllTrackedItemsInBatch(session, new IdCollection(ids), DateTime.Now, true).NotAllowedAssetIds);
                // Rolls back the transaction those calls left open. The assets were inserted
                // before it began, so they survive, and the plain calls below start outside it.
                session.RollbackTransaction();

                // The plain batch calls check the DeleteAsset operation: they fail, change nothing and unlock.
                IdCollection failed, failedTitles;
                // These calls throw SecurityException rather than filling the out lists.
                Assert.Throws<SecurityException>(() => inventory.DeleteAssetsInBatch(session, new IdCollection(ids), false, out failed, out failedTitles));
                Assert.Throws<SecurityException>(() => inventory.RetireAssetsInBatch(session, new IdCollection(ids), DateTime.Now, false, out failed, out failedTitles));
                // Both assets are still in state 0 and hold no lock after the refused calls.
                Assert.Equal(2, Scalar(session, "SELECT COUNT(*) FROM WORKSTAT WHERE WorkStationStateId = 0 AND WS_NUM IN (" + ids + ")"));
                Assert.Equal(0, Locks(session, ids.ToArray()));
            }
        }

        [Fact]
        public void CopiesAreNewAssetsWithTheAuditValuesItemsAndAttachments()
        {
            using (DBSession session = Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                // The source gets a hostname, an IP address, one manual item with a serial number
                // and, after persisting, a file attachment.
                Asset source = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 2));
                source.Identifier = "copy-source";
                source.Audits[0].PropertyValues.First(value => value.AssetPropertyDefinition.Description == "Hostname").Value = "source-host";
                source.Audits[0].PropertyValues.First(value => value.AssetPropertyDefinition.Description == "IPAddress").Value = "10.1.2.3";
                source.Items.Add(new Item { SerialNumber = "SN-COPY", Source = ItemSource.Manual });
                inventory.PersistAsset(session, source);
                // The attachment is created without the session, once PersistAsset has given the
                // asset its id.
                inventory.CreateFileAttachment(new byte[] { 1, 2, 3 }, source, "manual.txt");

                // CopyAsset runs inside a transaction that the caller opens and commits.
                session.BeginTransaction();
                // Two copies are requested. The last argument is true here and false in the
                // refused call below.
                IdCollection copies = inventory.CopyAsset(session, source.Id, 2, true);
                session.CommitTransaction();

                Assert.Equal(2, copies.Count);
                Assert.Equal(0, Locks(session, source.Id));
                foreach (int id in copies)
                {
                    Asset copy = inventory.GetAsset(session, id);
                    // Each copy's identifier is its own id as text. It has one audit with License
                    // 0, keeps the hostname but not the IP address, holds one item without the
                    // serial number, and has the attachment bytes.
                    Assert.Equal(id.ToString(), copy.Identifier);
                    Assert.Equal(0, Assert.Single(copy.Audits).License);
                    PropertyCategoryItem computer = inventory.GetPropertySnapShot(session, copy.Audits[0])["Computer"].Single();
                    Assert.Equal("source-host", computer[Properties.Hostname].Value);
                    Assert.Null(computer["IPAddress"]?.Value);
                    Assert.Null(Assert.Single(copy.Items).SerialNumber);
                    Assert.Equal(new byte[] { 1, 2, 3 }, inventory.GetFileAttachment(copy, "manual.txt"));
                }
                // The copy leaves the source's own item and serial number untouched.
                Assert.Equal("SN-COPY", Assert.Single(inventory.GetAsset(session, source.Id).Items).SerialNumber);

                // An asset with a licensed audit is not copied.
                Exec(session, "UPDATE WORKSTATION_AUDIT_HISTORY SET AUDIT_LICENSE = 1 WHERE WS_NUM = " + source.Id);
                // The licensed audit makes CanAssetBeCopied false and CopyAsset throw
                // InvalidAssetException. The refused copy leaves no lock on the source.
                Assert.False(inventory.CanAssetBeCopied(session, inventory.GetAsset(session, source.Id)));
                Assert.Throws<InvalidAssetException>(() => inventory.CopyAsset(session, source.Id, 1, false));
                Assert.Equal(0, Locks(session, source.Id));
            }
        }
    }
}
