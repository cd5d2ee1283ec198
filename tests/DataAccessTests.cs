/*
 * Checks the DataAccess layer and DBSession against the database. Query results come back as int
 * counts, and column lookups ignore case. A rolled-back transaction leaves no rows. SaveChanges
 * writes tracked entities that were changed in place while not writing back stale copies. The last
 * test mixes component calls with direct SQL through Scalar to see what actually reached the
 * tables, then rolls everything back.
 */
using System.Collections;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class DataAccessTests
    {
        [Fact]
        public void ResultsKeepSqlServerShapes()
        {
            using (DBSession session = DatabaseFixture.Open(null))
            {
                DataAccess dataAccess = DataAccessFactory.GetInstance();
                DataSet dataSet = dataAccess.ExecuteSQLQueryAsDataSet(session, "SELECT COUNT(*) AS Total FROM ASSETTYPE", "ASSETTYPE", false);
                // The cast fails unless the count arrives as int, and the lookup by TOTAL must
                // resolve the alias written as Total.
                Assert.Equal(6, (int)dataSet.Tables[0].Rows[0][0]);
                Assert.Equal(6, (int)dataSet.Tables[0].Rows[0]["TOTAL"]);

                IList rows = dataAccess.ExecuteSQLQueryAsCollectionWithAliases(session, "SELECT MAX(ASSETTYPEID) AS MaxTypeId, COUNT(*) AS Total FROM ASSETTYPE");
                Assert.Equal(6, QueryResultHelper.GetValue<int>(rows, "MaxTypeId"));
                // The seeded table holds six types with a highest id of 6, and asking for total in
                // lower case still finds the alias Total.
                Assert.Equal(6, QueryResultHelper.GetValue<int>(rows, "total"));
                // Without aliases each row is just its value, here the count as an int.
                Assert.IsType<int>(dataAccess.ExecuteSQLQueryAsCollection(session, "SELECT COUNT(*) FROM ASSETTYPE")[0]);
            }
        }

        [Fact]
        public void RolledBackTransactionLeavesNothing()
        {
            using (DBSession session = DatabaseFixture.Open(null))
            {
                DataAccess dataAccess = DataAccessFactory.GetInstance();
                session.BeginTransaction();
                Assert.NotNull(session.CurrentTransaction);
                // BatchUpdate reports one affected row, and the value's apostrophes must come out
                // as valid SQL for the insert to run at all.
                Assert.Equal(1, dataAccess.BatchUpdate(session, DatabaseDialectHelper.BuildSqlString("INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES ('{0}', 2)", "O'Brien's PC"), null));
                session.RollbackTransaction();
                // Rollback clears CurrentTransaction, so the check below runs outside any
                // transaction and sees only committed rows.
                Assert.Null(session.CurrentTransaction);
                Assert.Empty(dataAccess.ExecuteSQLQueryAsCollection(session, "SELECT WS_NUM FROM WORKSTAT WHERE COMPNAME = 'O''Brien''s PC'"));
            }
        }

        [Fact]
        public void CommitWritesWhatChangedAndNoStaleUnchangedCopy()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                File file = new File { Name = Unique("stale") };
                inventory.PersistFile(session, file);
                int asset = InsertAsset(session, Unique("STALE"));
                inventory.PersistAuditedFile(session, new AuditedFile { AssetId = asset, FileId = file.Id });
                AssetType leaf = new AssetType { Name = Unique("Leaf"), Parent = inventory.GetAssetType(session, 5) };
                inventory.PersistAssetType(session, leaf);

                Asset audited = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 2));
                audited.Identifier = Unique("LAZY");
                inventory.PersistAsset(session, audited);

                // A property value loaded into an audit later and changed in place is written.
                Audit audit = inventory.GetAsset(session, audited.Id).Audits[0];
                // No persist call follows this assignment, so SaveChanges has to find the change
                // by itself.
                inventory.GetPropertySnapShot(session, audit)["Computer"].Single()[Properties.Hostname].Value = "lazy-host";

                AuditedFile copy = inventory.GetFiles(session, asset, SoftwareStatusCategorization.All)[0];
                // Licensing goes by the id of the copy. The copy itself stays unchanged in the
                // session and must not overwrite the licence on commit.
                Assert.Equal(1, inventory.LicenseFilesForAsset(session, new IdCollection { copy.Id }, asset, true));
                // Loading every asset type puts a cached copy of the leaf in the session before it
                // is deleted.
                inventory.GetAllAssetTypes(session);
                inventory.DeleteAssetType(session, inventory.GetAssetType(session, leaf.Id));
                session.SaveChanges();

                Assert.Equal(1, Scalar(session, "SELECT COUNT(*) FROM WORKSTATION_COMPONENTS WHERE ComponentValue = 'lazy-host' AND WS_NUM = " + audited.Id));
                Assert.Equal(1, inventory.GetLicensedFileInstallationsCount(session, file.Id));
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM ASSETTYPE WHERE ASSETTYPEID = " + leaf.Id));
                // Rolling back removes everything this test wrote.
                session.RollbackTransaction();
            }
        }
    }
}
