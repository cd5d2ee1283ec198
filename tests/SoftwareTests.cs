/*
 * Exercises the software-audit operations of Inventory. These cover catalogue files and installed
 * programs, the audited rows linking them to assets, counts of installations, and licensing, which
 * sets the Authorized flag. Most tests wrap their work in a transaction on the test session and
 * roll it back at the end. Installations builds a shared layout that the count and licensing
 * assertions are measured against. The final test also uses separate connections, to commit an
 * asset lock and to hold row locks, and shows how licensing behaves when assets or rows are locked
 * elsewhere.
 */
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class SoftwareTests
    {
        /// <summary>Two assets with two files: a has file 1 and file 2, b has file 1, none authorized.</summary>
        private static int[] Installations(Inventory inventory, DBSession session, out File one, out File two)
        {
            // The size 5,000,000,000 exceeds the range of int, so reading it back unchanged shows
            // that file sizes are stored as 64-bit values.
            one = new File { Name = "one.exe", Version = "1.0", Size = 5000000000 };
            two = new File { Name = "two.dll" };
            // PersistFile on a file with no Id inserts it and assigns one.Id and two.Id, which the
            // audited rows below refer to.
            inventory.PersistFile(session, one);
            inventory.PersistFile(session, two);
            int a = InsertAsset(session, "SW-A"), b = InsertAsset(session, "SW-B");
            // Gives asset a both files and asset b only file one. File one is therefore installed
            // twice and file two once, all unauthorized.
            foreach (AuditedFile audited in new[] { new AuditedFile { AssetId = a, FileId = one.Id }, new AuditedFile { AssetId = a, FileId = two.Id }, new AuditedFile { AssetId = b, FileId = one.Id } })
            {
                inventory.PersistAuditedFile(session, audited);
            }
            return new[] { a, b };
        }

        [Fact]
        public void CataloguesArePersistedReadAndTrackedBySession()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                File one, two;
                Installations(inventory, session, out one, out two);
                // A nonzero Id is the sign that the insert assigned a key.
                Assert.NotEqual(0, one.Id);
                File read = inventory.GetFile(session, one.Id);
                Assert.Equal(("one.exe", "1.0", 5000000000L), (read.Name, read.Version, read.Size));
                // The unknown id -1 is dropped without an error. The files come back as one then
                // two, not in the order the ids were passed, and one was saved first.
                Assert.Equal(new[] { one.Id, two.Id }, inventory.GetFiles(session, new IdCollection { two.Id, -1, one.Id }).Select(f => f.Id));

                InstalledSoftware program = new InstalledSoftware { Name = "Editor", Publisher = "Acme" };
                // The first persist inserts the program. The second, with the Id now set, updates
                // the same row with the new version.
                inventory.PersistInstalledSoftware(session, program);
                program.Version = "2";
                inventory.PersistInstalledSoftware(session, program);
                InstalledSoftware loaded = inventory.GetInstalledSoftware(session, program.Id);
                Assert.Equal(("Editor", "2", "Acme"), (loaded.Name, loaded.Version, loaded.Publisher));
                Assert.Equal(program.Id, inventory.GetInstalledSoftwares(session, new IdCollection { program.Id }).Single().Id);

                // A loaded entity is written back by the session's unit of work.
                using (DBSession child = session.OpenChild())
                {
                    // The file loaded through the child session is changed only in memory.
                    // SaveChanges on the child writes it, and the parent session then reads the
                    // new name.
                    inventory.GetFile(child, one.Id).Name = "renamed.exe";
                    child.SaveChanges();
                }
                Assert.Equal("renamed.exe", inventory.GetFile(session, one.Id).Name);

                Assert.Throws<ObjectNotFoundException>(() => inventory.GetFile(session, -1));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetInstalledSoftware(session, -1));
                // Persisting a file with an Id that has no row fails with ObjectNotFoundException
                // rather than inserting a new file.
                Assert.Throws<ObjectNotFoundException>(() => inventory.PersistFile(session, new File { Id = -1, Name = "x" }));
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void AuditedFilesAndProgramsOfAssetsAreListedAndCounted()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                File one, two;
                int[] assets = Installations(inventory, session, out one, out two);
                // Asset a has two audited rows. The one for file two is authorized, so the filters
                // below can each be checked against a single row.
                AuditedFile authorized = inventory.GetFiles(session, assets[0], SoftwareStatusCategorization.All).Single(f => f.FileId == two.Id);
                authorized.Authorized = true;
                inventory.PersistAuditedFile(session, authorized);

                Assert.Equal(2, inventory.GetFiles(session, assets[0], SoftwareStatusCategorization.All).Count);
                Assert.Equal(two.Id, inventory.GetFiles(session, assets[0], SoftwareStatusCategorization.Authorized).Single().FileId);
                Assert.Equal(one.Id, inventory.GetFiles(session, assets[0], SoftwareStatusCategorization.Unauthorized).Single().FileId);
                // An unknown asset gives an empty list rather than an exception.
                Assert.Empty(inventory.GetFiles(session, -1, SoftwareStatusCategorization.All));
                // File one is installed on both assets, so its count is 2.
                Assert.Equal(2, inventory.GetInstalledFileCount(session, one.Id).Count);

                // A deleted asset's leftover rows are not counted.
                session.CreateCommand("DELETE FROM WORKSTAT WHERE WS_NUM = " + assets[1]).ExecuteNonQuery();
                Assert.Equal(1, inventory.GetInstalledFileCount(session, one.Id).Count);
                // A catalogue file with no installations gives a count of 0. An id with no
                // catalogue row throws, as shown below.
                Assert.Equal(0, inventory.GetInstalledFileCount(session, Scalar(session, "INSERT INTO SOFTWARE (FILENAME) VALUES ('none') RETURNING SoftwareId")).Count);

                InstalledSoftware program = new InstalledSoftware { Name = "Viewer" };
                inventory.PersistInstalledSoftware(session, program);
                // This program is installed on asset a only and already authorized, so both the
                // installation count and the licensed count are 1.
                inventory.PersistAuditedSoftware(session, new AuditedSoftware { AssetId = assets[0], ProgramId = program.Id, Authorized = true });
                Assert.Equal(1, inventory.GetInstalledSoftwareCount(session, program.Id).Count);
                Assert.Equal(1, inventory.GetLicensedProgramInstallationsCount(session, program.Id));

                Assert.Throws<ObjectNotFoundException>(() => inventory.GetInstalledFileCount(session, -1));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetInstalledSoftwareCount(session, -1));
                // An audited file must name a catalogue file.
                Assert.Throws<InventoryException>(() => inventory.PersistAuditedFile(session, new AuditedFile { AssetId = assets[0], FileId = -1 }));
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void LookupsAndTitlesOfFilesAndProgramsAreFound()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                // The type and status rows are inserted with SQL, so the lookup lists must read
                // them from the database.
                int type = Scalar(session, "INSERT INTO SL_SoftwareType (NAME) VALUES ('Freeware') RETURNING SoftwareTypeId");
                int status = Scalar(session, "INSERT INTO SL_SoftwareStatusType (NAME) VALUES ('Approved') RETURNING SoftwareStatusTypeId");
                Assert.Contains(inventory.GetAllSoftwareTypes(session), t => t.Id == type && t.Name == "Freeware");
                Assert.Contains(inventory.GetAllSoftwareStatusTypes(session), t => t.Id == status && t.Name == "Approved");

                int file = Scalar(session, "INSERT INTO SOFTWARE (FILENAME) VALUES ('t.exe') RETURNING SoftwareId");
                int program = Scalar(session, "INSERT INTO IN_InstalledProgram (NAME) VALUES ('T') RETURNING ID");
                // Only the Office title is given a type, a status and a LICENSEUSED value. These
                // are checked below as it comes back through FindTitlesForFile.
                int office = Scalar(session, "INSERT INTO SL_SoftwareTitle (NAME, SoftwareTypeId, SoftwareStatusTypeId, LICENSEUSED) VALUES ('Office', " + type + ", " + status + ", 3) RETURNING TitleID");
                int suite = Scalar(session, "INSERT INTO SL_SoftwareTitle (NAME) VALUES ('Suite') RETURNING TitleID");
                Scalar(session, "INSERT INTO SL_SoftwareTitle (NAME) VALUES ('Other') RETURNING TitleID");
                // Both Suite and Office are linked to the file, but only Suite is linked to the
                // program. The third title is linked to nothing and must not appear.
                session.CreateCommand("INSERT INTO SL_SoftwareTitle_File VALUES (" + suite + ", " + file + "), (" + office + ", " + file + ")").ExecuteNonQuery();
                session.CreateCommand("INSERT INTO SL_SoftwareTitle_Program VALUES (" + suite + ", " + program + ")").ExecuteNonQuery();

                SoftwareTitleCollection titles = inventory.FindTitlesForFile(session, file);
                // The titles come back as Office then Suite, and Office was inserted first.
                Assert.Equal(new[] { office, suite }, titles.Select(t => t.Id));
                Assert.Equal(("Office", type, status, 3), (titles[0].Name, titles[0].SoftwareTypeId, titles[0].SoftwareStatusTypeId, titles[0].LicenseUsed));
                Assert.Equal(suite, inventory.FindTitlesForProgram(session, program).Single().Id);
                // An unknown file gives an empty collection, not an exception.
                Assert.Empty(inventory.FindTitlesForFile(session, -1));
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void AuthorizingFilesAndProgramsOfAnAssetMovesTheCounts()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                File one, two;
                int[] assets = Installations(inventory, session, out one, out two);
                // Collects the ids of asset a's two audited rows and adds asset b's single row, so
                // the call below receives a row belonging to another asset.
                IdCollection rows = new IdCollection(inventory.GetFiles(session, assets[0], SoftwareStatusCategorization.All).Select(f => f.Id));
                rows.Add(inventory.GetFiles(session, assets[1], SoftwareStatusCategorization.All).Single().Id);

                // Only the named asset's rows change.
                Assert.Equal(2, inventory.LicenseFilesForAsset(session, rows, assets[0], true));
                Assert.Equal(1, inventory.GetLicensedFileInstallationsCount(session, one.Id));
                // File one is now authorized on a and still unauthorized on b, giving one licensed
                // and one unlicensed installation.
                Assert.Equal(1, inventory.GetUnLicensedFileInstallationsCount(session, one.Id));
                // Passing false removes authorization again. The check that only file two stays
                // authorized relies on rows[0] being asset a's row for file one.
                Assert.Equal(1, inventory.LicenseFilesForAsset(session, new IdCollection { rows[0] }, assets[0], false));
                Assert.Equal(new[] { two.Id }, inventory.GetFiles(session, assets[0], SoftwareStatusCategorization.Authorized).Select(f => f.FileId));

                InstalledSoftware program = new InstalledSoftware { Name = "Player" };
                inventory.PersistInstalledSoftware(session, program);
                AuditedSoftware installed = new AuditedSoftware { AssetId = assets[1], ProgramId = program.Id };
                inventory.PersistAuditedSoftware(session, installed);
                inventory.PersistAuditedSoftware(session, new AuditedSoftware { AssetId = assets[0], ProgramId = program.Id });
                // The audited row belongs to asset b, so naming asset a changes nothing and
                // returns 0. Naming asset b changes the one row.
                Assert.Equal(0, inventory.LicenseProgramsForAsset(session, new IdCollection { installed.Id }, assets[0], true));
                Assert.Equal(1, inventory.LicenseProgramsForAsset(session, new IdCollection { installed.Id }, assets[1], true));
                Assert.Equal(1, inventory.GetLicensedProgramInstallationsCount(session, program.Id));
                // Asset a's installation of the program was never authorized, so it is the one
                // unlicensed installation.
                Assert.Equal(1, inventory.GetUnLicensedProgramInstallationsCount(session, program.Id));

                // A null collection and an empty collection are both refused with
                // InventoryException. The empty one carries ErrorCode LicenseFilesForAsset.
                Assert.Throws<InventoryException>(() => inventory.LicenseFilesForAsset(session, null, assets[0], true));
                InventoryException empty = Assert.Throws<InventoryException>(() => inventory.LicenseFilesForAsset(session, new IdCollection(), assets[0], true));
                Assert.Equal(InventoryErrorCode.LicenseFilesForAsset, empty.ErrorCode);
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void AssetsOfAFileAreLoaded()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                File one, two;
                int[] assets = Installations(inventory, session, out one, out two);
                // File one lies on both assets, and they come back as a then b, the order in which
                // they were created.
                Assert.Equal(assets, inventory.GetAllAssetsByFileId(session, one.Id).Select(a => a.Id));
                // Identifier carries the name that InsertAsset gave the asset.
                Assert.Equal("SW-A", inventory.GetAllAssetsByFileId(session, two.Id).Single().Identifier);
                // An unknown file id gives an empty list, not an exception.
                Assert.Empty(inventory.GetAllAssetsByFileId(session, -1));
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void AuthorizingAssetsLocksThemAndStopsAtAnotherTechniciansLock()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                session.BeginTransaction();
                File one, two;
                int[] assets = Installations(inventory, session, out one, out two);
                IdCollection both = new IdCollection(assets);
                // Licensing takes asset locks, but the query on ASSETLOCK afterwards finds none
                // for these assets, so the call removes its own locks when it finishes.
                Assert.Equal(2, inventory.LicenseAssetsForFile(session, both, one.Id, true));
                Assert.Equal(2, inventory.GetLicensedFileInstallationsCount(session, one.Id));
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*)::int FROM ASSETLOCK WHERE WS_NUM IN (" + both + ")"));

                InstalledSoftware program = new InstalledSoftware { Name = "Tool" };
                inventory.PersistInstalledSoftware(session, program);
                foreach (int asset in assets)
                {
                    inventory.PersistAuditedSoftware(session, new AuditedSoftware { AssetId = asset, ProgramId = program.Id });
                }
                // Locks are held on their own connection, so another technician's lock is committed.
                using (DBSession other = DatabaseFixture.Open(null))
                {
                    // This connection has no transaction open, so the lock row is committed at
                    // once and stays visible to the test session until it is deleted below.
                    other.CreateCommand("INSERT INTO ASSETLOCK VALUES (" + assets[1] + ", 2, 'Asset monitor', now())").ExecuteNonQuery();
                }
                IdCollection failed;
                // With the fourth argument true, one locked asset stops the whole call. Nothing is
                // updated, the call returns 0, and the locked asset is reported in failed.
                Assert.Equal(0, inventory.LicenseAssetsForProgram(session, both, program.Id, true, true, out failed));
                Assert.Equal(new[] { assets[1] }, failed);
                // With the fourth argument false, the free asset is still licensed. The call
                // returns 1, and the locked asset is left out again.
                Assert.Equal(1, inventory.LicenseAssetsForProgram(session, both, program.Id, true, false, out failed));
                Assert.Equal(1, inventory.GetLicensedProgramInstallationsCount(session, program.Id));
                // Exactly one lock remains for these assets, the one committed from the other
                // connection, so the call released its own.
                Assert.Equal(1, Scalar(session, "SELECT COUNT(*)::int FROM ASSETLOCK WHERE WS_NUM IN (" + both + ")"));
                // The short overload has no failed output. It throws InventoryException while
                // asset b is still locked elsewhere.
                Assert.Throws<InventoryException>(() => inventory.LicenseAssetsForProgram(session, both, program.Id, false));
                session.RollbackTransaction();
                using (DBSession other = DatabaseFixture.Open(null))
                {
                    // The lock row was committed outside the rolled-back transaction, so it has to
                    // be deleted through its own connection.
                    other.CreateCommand("DELETE FROM ASSETLOCK WHERE WS_NUM = " + assets[1]).ExecuteNonQuery();
                }

                // An update that fails in the database (it waits past lock_timeout for a row another
                // connection holds) leaves none of the call's locks behind.
                assets = Installations(inventory, session, out one, out two);
                using (DBSession other = DatabaseFixture.Open(null))
                {
                    // The other connection's transaction holds row locks on asset a's
                    // WORKSTATION_SOFTWARE rows until it is rolled back below.
                    other.BeginTransaction();
                    other.CreateCommand("SELECT 1 FROM WORKSTATION_SOFTWARE WHERE WS_NUM = " + assets[0] + " FOR UPDATE").ExecuteNonQuery();
                    // PostgreSQL's lock_timeout makes the session's update give up after 100 ms
                    // instead of waiting for the held rows, so the call fails quickly.
                    session.CreateCommand("SET lock_timeout = '100ms'").ExecuteNonQuery();
                    Assert.Throws<InventoryException>(() => inventory.LicenseAssetsForFile(session, new IdCollection(assets), one.Id, true, false, out failed));
                    // Even though the call failed partway, no ASSETLOCK rows remain for either
                    // asset.
                    Assert.Equal(0, Scalar(session, "SELECT COUNT(*)::int FROM ASSETLOCK WHERE WS_NUM IN (" + new IdCollection(assets) + ")"));
                    // Rolling back releases the held rows. This comes after the assertions so the
                    // failure above happens while the rows are still locked.
                    other.RollbackTransaction();
                }
            }
        }
    }
}
