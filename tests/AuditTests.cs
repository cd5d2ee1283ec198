/*
 * Exercises the inventory's audit queries against the shared database: counts of audited and
 * first-time-audited assets, clearing and purging the audit queue, and reading an audit with its
 * counts, property snapshot and edit values. Each test opens a DBSession and an Inventory with
 * administrator credentials and passes that session into every Inventory call, so rows inserted by
 * raw SQL through the same session are visible to those calls. Two tests wrap their work in a
 * transaction and roll it back, while the queue test writes outside any transaction.
 */
using System.Linq;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>
    /// Sharing the Database collection keeps xUnit from running these tests in parallel with other
    /// classes of that collection over the same rows.
    /// </summary>
    [Collection("Database")]
    public class AuditTests
    {
        /// <summary>
        /// Inserts a WORKSTAT row of asset type 2, then licensedAudits history rows with
        /// AUDIT_LICENSE 1 for it, and returns the new WS_NUM. With 0 the asset gets no history row
        /// at all.
        /// </summary>
        private static int AddAuditedAsset(DBSession session, int licensedAudits)
        {
            int asset = Scalar(session, "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES ('Audited PC', 2) RETURNING WS_NUM");
            for (int i = 0; i < licensedAudits; i++)
            {
                // The returned audit id is discarded. Each pass adds one more licensed audit row
                // for the same asset.
                Scalar(session, "INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE, AUDIT_LICENSE) VALUES (" + asset + ", now(), 1) RETURNING WorkstationAuditId");
            }
            return asset;
        }

        [Fact]
        public void AuditCountsFollowLicensedAudits()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                // Baselines are read first, so the later assertions check deltas and still hold
                // when other rows already exist.
                int audited = inventory.AllAuditedAssetsCount(session);
                int firstTime = inventory.AssetsAuditedFirstTimeCount(session);

                // Assets with 0, 1 and 2 licensed audits give the expected deltas: +2 audited (the
                // two with at least one) and +1 first-time (only the asset with exactly one).
                AddAuditedAsset(session, 0);
                AddAuditedAsset(session, 1);
                AddAuditedAsset(session, 2);

                Assert.Equal(audited + 2, inventory.AllAuditedAssetsCount(session));
                Assert.Equal(firstTime + 1, inventory.AssetsAuditedFirstTimeCount(session));
                Assert.Contains(inventory.GetAllAuditTypes(session), type => type.Id == 34);
                // Rolling back removes the inserted assets and history rows.
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void ClearRemovesPendingRequestsAndPurgeRemovesDoneOnes()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // All rows use WS_NUM 999999. The ids are kept so Remaining reads back only these
                // rows and ignores the rest of the queue.
                int[] status = { -1, 0, 4, 5, 9 };
                int[] ids = new int[status.Length];
                for (int i = 0; i < status.Length; i++)
                {
                    ids[i] = Scalar(session, "INSERT INTO AUDIT_QUE (WS_NUM, STATUS) VALUES (999999, " + status[i] + ") RETURNING AUDIT_QUE_ID");
                }
                // GetAuditQueue reads a single row by id. The status-4 row is read back before any
                // clear.
                Assert.Equal(4, inventory.GetAuditQueue(session, ids[2]).Status);

                // ClearAuditQueue removes the rows with status 0 and 4 here, leaving -1, 5 and 9.
                inventory.ClearAuditQueue(session);
                Assert.Equal(new[] { -1, 5, 9 }, Remaining(session, ids));

                // PurgeAuditQueue then removes 5 and 9, so only -1 survives both calls.
                inventory.PurgeAuditQueue(session);
                Assert.Equal(new[] { -1 }, Remaining(session, ids));
                // A removed id makes GetAuditQueue throw ObjectNotFoundException rather than
                // return null.
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAuditQueue(session, ids[1]));
            }
        }

        [Fact]
        public void AuditIsReadWithItsCountsSnapshotAndValuesForEdit()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                // Before PersistAsset, the built asset already counts one audit, and none of them
                // is licensed.
                Asset asset = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 2));
                Assert.Equal(1, inventory.GetAuditCount(session, asset));
                Assert.Equal(0, inventory.GetLicensedAuditCount(session, asset));
                asset.Identifier = "AUDITED-PC";
                asset.Audits[0].PropertyValues.First(value => value.AssetPropertyDefinition.Description == "Hostname").Value = "j18-host";
                inventory.PersistAsset(session, asset);
                // The audit id is read after PersistAsset. A second, licensed history row is then
                // added directly, raising the counts to 2 and 1.
                int auditId = asset.Audits[0].Id;
                session.CreateCommand("INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE, AUDIT_LICENSE) VALUES (" + asset.Id + ", now(), 1)").ExecuteNonQuery();

                Assert.Equal(2, inventory.GetAuditCount(session, asset));
                Assert.Equal(1, inventory.GetLicensedAuditCount(session, asset));

                Audit audit = inventory.GetAudit(session, auditId);
                Assert.Equal(asset.Id, audit.Asset.Id);
                // With PropertyValues cleared, the snapshot still yields the persisted hostname,
                // so it comes from the stored audit.
                audit.PropertyValues = null;
                PropertySnapShot snapShot = inventory.GetPropertySnapShot(session, audit);
                PropertyValue hostname = snapShot["Computer"].Single()[Properties.Hostname];
                Assert.Equal("j18-host", hostname.Value);

                // Repeated calls return the same PropertyValue object, and an edit to it does not
                // show in a fresh snapshot.
                PropertyValue edited = inventory.GetPropertyValueForEdit(session, audit, hostname.Id);
                edited.Value = "renamed";
                Assert.Same(edited, inventory.GetPropertyValueForEdit(session, audit, hostname.Id));
                Assert.Equal("j18-host", inventory.GetPropertySnapShot(session, audit)["Computer"].Single()[Properties.Hostname].Value);

                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAudit(session, -1));
                session.RollbackTransaction();
            }
        }

        /// <summary>
        /// Returns the statuses of the given queue ids that still exist, sorted ascending so whole
        /// arrays can be compared. Ids with no row simply drop out.
        /// </summary>
        private static int[] Remaining(DBSession session, int[] ids)
        {
            return DataAccessFactory.GetInstance().ExecuteSQLQueryAsCollection(
                session, "SELECT STATUS FROM AUDIT_QUE WHERE AUDIT_QUE_ID IN (" + string.Join(",", ids) + ") ORDER BY STATUS").Cast<int>().ToArray();
        }
    }
}
