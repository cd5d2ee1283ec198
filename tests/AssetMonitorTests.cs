/*
 * Integration tests for the asset monitor's clean-up of deleted assets and its audit history
 * purge, and for the dialect rewriting of the clean-up statements. The helpers run each statement
 * in its own committed session, so inserted rows persist, and some tests end by deleting the queue
 * rows or items they leave behind. A test builds assets and dependent rows with raw SQL, runs
 * ExecuteMonitorCycleCore directly, then counts rows and reads the SYSTEMLOG entries written after
 * a snapshot id.
 */
using System.Collections.Generic;
using BrariVan.Business.Inventory.InventoryImpl;
using BrariVan.Core.BOM;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Npgsql;
using Xunit;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class AssetMonitorTests
    {
        /// <summary>
        /// The cycles run under these monitor credentials rather than the Administrator used by the
        /// queueing test.
        /// </summary>
        private static readonly SecurityCredentials Monitor = new SecurityCredentials(2, "AssetMonitor", "Asset monitor");

        /// <summary>Runs the statements (committed) and returns the first value of the last one.</summary>
        private static object Sql(string sql)
        {
            using (DBSession session = DatabaseFixture.Open(null))
            using (NpgsqlCommand command = session.CreateCommand(sql))
            {
                return command.ExecuteScalar();
            }
        }

        private static int Count(string sql)
        {
            // The argument is a table plus an optional clause. PostgreSQL's COUNT returns a
            // bigint, hence the conversion to int.
            return System.Convert.ToInt32(Sql("SELECT COUNT(*) FROM " + sql));
        }

        /// <summary>An asset; when audited, with audits on the given days of 2024, each with one property value.</summary>
        private static int NewAsset(params int[] auditDays)
        {
            // AUDIT_DATE is set only when audit days are given, which is what makes an asset count
            // as audited in the queueing test.
            int id = (int)Sql("INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID, AUDIT_DATE) VALUES ('Monitor test', 2, " +
                (auditDays.Length > 0 ? "now()" : "NULL") + ") RETURNING WS_NUM");
            foreach (int day in auditDays)
            {
                // Each day becomes one audit row dated that many days after the first day of the
                // year, plus one component row tied to it through the id the CTE returns. The days
                // need not be in order.
                Sql("WITH a AS (INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE) VALUES (" + id + ", DATE '2024-01-01' + " + day +
                    ") RETURNING WorkstationAuditId) INSERT INTO WORKSTATION_COMPONENTS (WS_NUM, WorkstationAuditId, ComponentId) SELECT " + id + ", WorkstationAuditId, 1 FROM a");
            }
            return id;
        }

        /// <summary>Rows of every kind the clean-up handles, pointing to the asset (audits: as many as given); returns the task.</summary>
        private static int AddDependentRows(int id, int audits)
        {
            // Adds one row to each cleaned table and as many audit rows as requested. The TASKS
            // insert comes last, so its RETURNING WOID is the value returned.
            return (int)Sql("INSERT INTO ATTACHMENT (AttachmentOwnerId, AttachmentOwnerTypeId, ATTACHMENTNAME) VALUES (" + id + ", 4, 'a.txt');" +
                "INSERT INTO WORKSTATION_SOFTWARE (WS_NUM) VALUES (" + id + ");" +
                "INSERT INTO IN_WorkstationInstalledProgram (WorkstationId) VALUES (" + id + ");" +
                "INSERT INTO WORKSTATION_STICKY_COMPONENTS (WORKSTATIONCOMPONENTID, WS_NUM) VALUES (" + (id + 1000000) + ", " + id + ");" +
                "INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE) SELECT " + id + ", now() FROM generate_series(1, " + audits + ");" +
                "INSERT INTO ITEM (WS_NUM) VALUES (" + id + ");" +
                "INSERT INTO TASKS (WS_NUM) VALUES (" + id + ") RETURNING WOID");
        }

        /// <summary>The rows of the cleaned tables that point to the asset.</summary>
        private static int[] DependentRows(int id)
        {
            // The order is tasks, type 4 attachments, software, installed programs, sticky
            // components, audit history and items, matching the expected arrays in the tests.
            return new[]
            {
                Count("TASKS WHERE WS_NUM = " + id), Count("ATTACHMENT WHERE AttachmentOwnerId = " + id + " AND AttachmentOwnerTypeId = 4"),
                Count("WORKSTATION_SOFTWARE WHERE WS_NUM = " + id), Count("IN_WorkstationInstalledProgram WHERE WorkstationId = " + id),
                Count("WORKSTATION_STICKY_COMPONENTS WHERE WS_NUM = " + id), Count("WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = " + id),
                Count("ITEM WHERE WS_NUM = " + id)
            };
        }

        /// <summary>The asset monitor's system-log entries after the given id: "type messageId: message | details".</summary>
        private static List<string> LogEntriesAfter(int systemLogId)
        {
            List<string> entries = new List<string>();
            // Only the monitor's context after the snapshot id is read, so entries from earlier
            // runs and other components are ignored.
            using (DBSession session = DatabaseFixture.Open(null))
            using (NpgsqlCommand command = session.CreateCommand(
                "SELECT EVENTTYPE, MESSAGEID, MESSAGE, DETAILS FROM SYSTEMLOG WHERE CONTEXT = 'AuditHistoryMonitor' AND SYSTEMLOGID > " + systemLogId + " ORDER BY SYSTEMLOGID"))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    entries.Add(reader.GetString(0) + " " + reader.GetInt32(1) + ": " + reader.GetString(2) + " | " + reader.GetString(3));
                }
            }
            return entries;
        }

        private static int LastLogId()
        {
            // COALESCE gives 0 when SYSTEMLOG is empty, so every entry counts as later.
            return (int)Sql("SELECT COALESCE(MAX(SYSTEMLOGID), 0) FROM SYSTEMLOG");
        }

        [Fact]
        public void CyclesCleanUpAfterDeletedAssetsAndPurgeTheQueue()
        {
            // A deleted asset with more orphan audits than the audit batch size (100), a kept one
            // and the queued ones, of which the kept asset keeps only its latest audit.
            int deleted = NewAsset(), kept = NewAsset(), first = NewAsset(3, 9, 5), second = NewAsset(1);
            // The task id is kept to check that the task survives with its asset reference
            // cleared.
            int task = AddDependentRows(deleted, 150);
            AddDependentRows(kept, 2);
            // Attachments of owner type 5 may already exist, so their count is taken as a
            // baseline.
            int otherOwnerAttachments = Count("ATTACHMENT WHERE AttachmentOwnerTypeId = 5");
            // The asset is deleted with plain SQL, which leaves its dependent rows for the cycle.
            // The type 5 attachment points to the same id but belongs to another kind of owner.
            Sql("INSERT INTO ATTACHMENT (AttachmentOwnerId, AttachmentOwnerTypeId) VALUES (" + deleted + ", 5);" +
                "DELETE FROM WORKSTAT WHERE WS_NUM = " + deleted + ";" +
                "INSERT INTO AuditHistoryPurgeQueue (WS_NUM) VALUES (" + first + "), (" + second + ")");
            int logId = LastLogId();

            AssetMonitor monitor = new AssetMonitor(Monitor);
            monitor.ExecuteMonitorCycleCore();

            // All seven counts drop to zero. The task counts as zero because its WS_NUM is set to
            // NULL, as the next assertion shows.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, DependentRows(deleted));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 1 }, DependentRows(kept));
            Assert.Equal(1, Count("TASKS WHERE WS_NUM IS NULL AND WOID = " + task));
            // Only owner type 4 attachments are cleaned, so the type 5 attachment remains.
            Assert.Equal(otherOwnerAttachments + 1, Count("ATTACHMENT WHERE AttachmentOwnerTypeId = 5"));
            // Of days 3, 9 and 5, only the latest audit, day 9, is kept.
            Assert.Equal("2024-01-10", Sql("SELECT string_agg(to_char(AUDIT_DATE, 'YYYY-MM-DD'), ',') FROM WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = " + first));
            // The components of the removed audits are gone, and the one that is left belongs to
            // the kept audit.
            Assert.Equal(1, Count("WORKSTATION_COMPONENTS c JOIN WORKSTATION_AUDIT_HISTORY h USING (WorkstationAuditId) WHERE c.WS_NUM = " + first));
            Assert.Equal(1, Count("WORKSTATION_COMPONENTS WHERE WS_NUM = " + first));
            Assert.Equal(1, Count("WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = " + second));
            Assert.Equal(0, Count("AuditHistoryPurgeQueue WHERE WS_NUM IN (" + first + ", " + second + ")"));
            string ids = first + "," + second;
            // The purge logs one start entry and one completion entry naming both assets. The
            // clean-up of the deleted asset writes none.
            Assert.Equal(new[]
            {
                "Information 9237: Audit history purge started | The audit history purge started for the following assets: " + ids + ".",
                "Information 9239: Audit history purge completed | The audit history purge completed for the following assets: " + ids + "."
            }, LogEntriesAfter(logId));
            logId = LastLogId();

            // A later cycle cleans up only after another asset has been deleted.
            int deletedLater = NewAsset();
            Sql("INSERT INTO ITEM (WS_NUM) VALUES (" + deletedLater + "); DELETE FROM WORKSTAT WHERE WS_NUM = " + deletedLater);
            monitor.ExecuteMonitorCycleCore();
            Assert.Equal(0, Count("ITEM WHERE WS_NUM = " + deletedLater));

            // A new orphan row for an asset deleted before the last cycle is not removed, because
            // no asset has been deleted since.
            int orphanItem = (int)Sql("INSERT INTO ITEM (WS_NUM) VALUES (" + deletedLater + ") RETURNING ITEM_ID");
            monitor.ExecuteMonitorCycleCore();
            Assert.Equal(1, Count("ITEM WHERE ITEM_ID = " + orphanItem));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 1 }, DependentRows(kept));
            Assert.Empty(LogEntriesAfter(logId));
            // Removed here because the cycle leaves the row and it was committed.
            Sql("DELETE FROM ITEM WHERE ITEM_ID = " + orphanItem);
        }

        [Fact]
        public void FailedPurgeIsLoggedAndStaysQueuedWhileTheOthersArePurged()
        {
            int failing = NewAsset(1, 2), purged = NewAsset(1, 2);
            Sql("INSERT INTO AuditHistoryPurgeQueue (WS_NUM) VALUES (" + failing + "), (" + purged + ")");
            // The trigger makes deleting any audit row of the failing asset raise an error, while
            // the other asset's rows delete normally.
            Sql("CREATE FUNCTION test_refuse_purge() RETURNS trigger LANGUAGE plpgsql AS $$ BEGIN RAISE EXCEPTION 'purge refused'; END $$;" +
                "CREATE TRIGGER test_refuse_purge BEFORE DELETE ON WORKSTATION_AUDIT_HISTORY FOR EACH ROW WHEN (OLD.WS_NUM = " + failing +
                ") EXECUTE FUNCTION test_refuse_purge()");
            int logId = LastLogId();
            try
            {
                new AssetMonitor(Monitor).ExecuteMonitorCycleCore();
            }
            finally
            {
                // Dropped in finally, so the trigger cannot outlive the test even if the cycle
                // throws.
                Sql("DROP TRIGGER test_refuse_purge ON WORKSTATION_AUDIT_HISTORY; DROP FUNCTION test_refuse_purge()");
            }

            // Both audits and both components of the failing asset remain, so none of its purge is
            // kept. The other asset is still purged down to one audit.
            Assert.Equal(2, Count("WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = " + failing));
            Assert.Equal(2, Count("WORKSTATION_COMPONENTS WHERE WS_NUM = " + failing));
            Assert.Equal(1, Count("WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = " + purged));
            // The failed asset stays queued for a later cycle, while the purged one is dequeued.
            Assert.Equal(1, Count("AuditHistoryPurgeQueue WHERE WS_NUM = " + failing));
            Assert.Equal(0, Count("AuditHistoryPurgeQueue WHERE WS_NUM = " + purged));
            List<string> entries = LogEntriesAfter(logId);
            // Three entries: start, an error for the failing asset, and a completion naming only
            // the purged asset.
            Assert.Equal(3, entries.Count);
            Assert.StartsWith("Error 9241: Audit history purge failed | The audit history purge of asset " + failing + " failed: ", entries[1]);
            Assert.Contains("purge refused", entries[1]);
            Assert.EndsWith("completed for the following assets: " + purged + ".", entries[2]);
            Sql("DELETE FROM AuditHistoryPurgeQueue WHERE WS_NUM = " + failing);
        }

        [Fact]
        public void AuditedAssetsAreQueuedOnce()
        {
            int audited = NewAsset(1), queued = NewAsset(1), notAudited = NewAsset();
            Sql("INSERT INTO AuditHistoryPurgeQueue (WS_NUM) VALUES (" + queued + ")");
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // Each block runs in a transaction that is rolled back, so queueing done through
                // Inventory is undone.
                session.BeginTransaction();
                // Only audited is added: queued is already there, notAudited has no AUDIT_DATE,
                // and -5 matches no asset.
                Assert.Equal(1, inventory.AddAssetsToAuditHistoryPurgeQueue(session, new IdCollection(new[] { audited, queued, notAudited, -5 })));
                Assert.Equal(0, inventory.AddAssetsToAuditHistoryPurgeQueue(session, new IdCollection()));
                // The queue may hold other assets, so only this test's ids are compared, sorted
                // because queue order is not asserted.
                List<int> ours = inventory.GetAssetsFromAuditHistoryPurgeQueue(session).FindAll(id => id == audited || id == queued);
                ours.Sort();
                Assert.Equal(new[] { audited, queued }, ours);
                session.RollbackTransaction();

                session.BeginTransaction();
                string unqueued = "WORKSTAT w WHERE AUDIT_DATE IS NOT NULL AND NOT EXISTS (SELECT 1 FROM AuditHistoryPurgeQueue q WHERE q.WS_NUM = w.WS_NUM)";
                // Counted in the same transaction, this is every audited asset not yet queued.
                // AddAll must add exactly these once, and a second call adds none.
                int expected = System.Convert.ToInt32(DataAccessFactory.GetInstance().ExecuteSQLQueryAsCollection(session, "SELECT COUNT(*) FROM " + unqueued)[0]);
                Assert.True(expected >= 1);
                Assert.Equal(expected, inventory.AddAllAssetsToAuditHistoryPurgeQueue(session));
                Assert.Equal(0, inventory.AddAllAssetsToAuditHistoryPurgeQueue(session));
                Assert.Empty(inventory.GetAssetsFromAuditHistoryPurgeQueue(session).FindAll(id => id == notAudited));
                session.RollbackTransaction();
            }
            // This queue row was committed outside the rolled-back transactions, so it is removed
            // here.
            Sql("DELETE FROM AuditHistoryPurgeQueue WHERE WS_NUM = " + queued);
        }

        [Fact]
        public void DialectRewritesOnlyTheCleanUpStatements()
        {
            // The temp-table drop becomes DROP TABLE IF EXISTS, and the # prefix is removed from
            // the name.
            Assert.Equal("DROP TABLE IF EXISTS cleanup_deleted_assets",
                DatabaseDialectHelper.Translate("IF OBJECT_ID('tempdb.dbo.#cleanup_deleted_assets') IS NOT NULL DROP TABLE #cleanup_deleted_assets"));
            // IDENTITY(INT,1,1) becomes row_number() ordered by the statement's own ORDER BY
            // column, so row_id numbers the rows from 1 in id order. INTO # becomes INTO TEMPORARY
            // TABLE.
            Assert.Equal("SELECT row_number() OVER (ORDER BY t.AttachmentId) AS row_id, t.AttachmentId AS id INTO TEMPORARY TABLE cleanup_deleted_assets FROM ATTACHMENT t LEFT JOIN WORKSTAT w ON w.WS_NUM = t.AttachmentOwnerId WHERE w.WS_NUM IS NULL AND t.AttachmentOwnerId IS NOT NULL AND AttachmentOwnerTypeId = 4 ORDER BY t.AttachmentId",
                DatabaseDialectHelper.Translate("SELECT IDENTITY(INT,1,1) AS row_id, t.AttachmentId AS id INTO #cleanup_deleted_assets FROM ATTACHMENT t LEFT JOIN WORKSTAT w ON w.WS_NUM = t.AttachmentOwnerId WHERE w.WS_NUM IS NULL AND t.AttachmentOwnerId IS NOT NULL AND AttachmentOwnerTypeId = 4 ORDER BY t.AttachmentId"));
            Assert.Equal("ALTER TABLE cleanup_deleted_assets ADD PRIMARY KEY (row_id)",
                DatabaseDialectHelper.Translate("ALTER TABLE #cleanup_deleted_assets ADD PRIMARY KEY (row_id)"));
            // A DELETE with a JOIN becomes DELETE ... USING. The join condition and the row_id
            // window are each wrapped in parentheses and joined by AND.
            Assert.Equal("DELETE FROM ITEM t USING cleanup_deleted_assets ids WHERE (t.ITEM_ID = ids.id) AND (ids.row_id >= 1001 AND ids.row_id <= 2000)",
                DatabaseDialectHelper.Translate("DELETE ITEM FROM ITEM t JOIN #cleanup_deleted_assets ids ON t.ITEM_ID = ids.id WHERE ids.row_id >= 1001 AND ids.row_id <= 2000"));

            // Other statements, even with those words in them, stay as written.
            foreach (string sql in new[]
            {
                "SELECT COMPNAME FROM WORKSTAT WHERE COMPNAME = '#cleanup' ORDER BY COMPNAME",
                "DELETE FROM ITEM WHERE WS_NUM IN (SELECT WS_NUM FROM WORKSTAT w JOIN TIUSER u ON u.USERID = w.USERID WHERE u.FULLNAME = 'x')",
                "UPDATE WORKSTAT SET LOCATION = 'IF OBJECT_ID(''tempdb.dbo.#t'') IS NOT NULL DROP TABLE #t'"
            })
            {
                Assert.Equal(sql, DatabaseDialectHelper.Translate(sql));
            }
        }
    }
}
