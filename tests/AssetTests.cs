/*
 * Exercises the inventory layer against a real database: each test opens a DBSession and an
 * Inventory for the same credentials, seeds rows with raw SQL through Scalar or the helpers below,
 * then checks what Inventory builds, persists, reads back, locks and fills in. NewAsset and
 * NewUser write through the caller's session, so they belong to whatever transaction that session
 * has open. Most tests wrap their writes in BeginTransaction and RollbackTransaction.
 * LocksAreHeldPerTechnician opens no transaction, so its three assets are written outside any
 * rollback; it clears their locks at the end instead.
 */
using System;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>
    /// Putting the class in the "Database" xUnit collection, shared with AssetTypeTests, makes
    /// xUnit run these tests one after another rather than in parallel against the same database.
    /// </summary>
    [Collection("Database")]
    public class AssetTests
    {
        /// <summary>
        /// The fixture's administrator credentials, shared by every test that needs no restriction
        /// on what it may read or write.
        /// </summary>
        private static readonly SecurityCredentials Admin = DatabaseFixture.Administrator;

        /// <summary>
        /// Builds an asset from the type's info, sets its identifier and persists it in the given
        /// session. A userId of 0 means no user. Any other value attaches a User holding only that
        /// id, which is enough for persistence to link the existing TIUSER row, as the first test's
        /// read-back of the full name shows.
        /// </summary>
        private static Asset NewAsset(Inventory inventory, DBSession session, int typeId, string identifier, int userId)
        {
            Asset asset = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, typeId));
            asset.Identifier = identifier;
            asset.User = userId == 0 ? null : new User { Id = userId };
            inventory.PersistAsset(session, asset);
            return asset;
        }

        /// <summary>
        /// Inserts a TIUSER row and returns the generated USERID through RETURNING. The name is
        /// always quoted, while location, department and number go through Quote. For example,
        /// ("Hub user", null, null, null) produces VALUES ('Hub user', NULL, NULL, NULL).
        /// </summary>
        private static int NewUser(DBSession session, string name, string location, string department, string number)
        {
            return Scalar(session, string.Format(
                "INSERT INTO TIUSER (FULLNAME, LOCATION, DEPARTMENT, DEPARTMENTNUMBER) VALUES ('{0}', {1}, {2}, {3}) RETURNING USERID",
                name, Quote(location), Quote(department), Quote(number)));
        }

        /// <summary>
        /// A null becomes the bare SQL keyword NULL, and any other value is wrapped in single
        /// quotes as it stands, so "800" becomes '800'.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? "NULL" : "'" + value + "'";
        }

        /// <summary>
        /// Takes one asset through its whole life inside a single transaction: build with a first
        /// audit, persist, read back as a separate object, edit through SaveChanges, add a second
        /// audit, then roll back so the asset no longer exists.
        /// </summary>
        [Fact]
        public void BuiltAssetIsPersistedWithItsFirstAuditAndReadBack()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                session.BeginTransaction();
                // Gives system type 6 a component with two property definitions, so the built
                // asset's first audit has values to check. The second INSERT writes both rows in
                // one statement, and its Scalar result is not used.
                int component = Scalar(session, "INSERT INTO ASSETCOMPONENTDEFINITION (NAME, SYSTEMASSETTYPEID) VALUES ('HubPorts', 6) RETURNING ASSETCOMPONENTDEFINITIONID");
                Scalar(session, "INSERT INTO AssetPropertyDefinition (ASSETCOMPONENTDEFINITIONID, DESCRIPTION) VALUES (" + component + ", 'PortCount'), (" + component + ", 'Uplink')");

                // BuildAsset only creates the object: the identifier is still null, and there is
                // exactly one audit with license 0 and an empty string for the Uplink definition
                // seeded above.
                Asset asset = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 6));
                Assert.Null(asset.Identifier);
                Audit audit = Assert.Single(asset.Audits);
                Assert.Equal(0, audit.License);
                Assert.Contains(audit.PropertyValues, value => value.AssetPropertyDefinition.Description == "Uplink" && value.Value == string.Empty);

                // Fills each kind of field that the read-back compares: lookup values by name, a
                // user known only by id, the sixth AssetProperty user-defined field (index 5) and
                // the company unique id.
                asset.Identifier = "HUB-PERSIST";
                asset.Location = new LocationInfo("Lab");
                asset.Department = new DepartmentInfo("Engineering");
                asset.DepartmentNumber = new DepartmentNumberInfo("300");
                asset.User = new User { Id = NewUser(session, "Hub user", null, null, null) };
                asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][5].Value = "sixth";
                asset.CompanyAssetUniqueId = "CU-1";
                // Persisting assigns the asset id, and gives every property value of the first
                // audit an id and that audit's id. The count ties those values to
                // WORKSTATION_COMPONENTS rows keyed by WS_NUM.
                inventory.PersistAsset(session, asset);
                Assert.NotEqual(0, asset.Id);
                Assert.True(audit.PropertyValues.All(value => value.Id != 0 && value.AuditId == audit.Id));
                Assert.Equal(audit.PropertyValues.Count, Scalar(session, "SELECT COUNT(*) FROM WORKSTATION_COMPONENTS WHERE WS_NUM = " + asset.Id));

                // Convert loads a fresh Asset from nothing but the id in an AssetInfo. NotSame
                // proves the fields compared below come from the database and not from the object
                // in hand, and the single audit is the one created at build time.
                Asset read = inventory.Convert(session, new AssetInfo { Id = asset.Id });
                Assert.NotSame(asset, read);
                Assert.Equal("HUB-PERSIST", read.Identifier);
                Assert.Equal(6, read.Type.SystemAssetTypeId);
                Assert.Equal("Lab", read.Location.Name);
                Assert.Equal("Engineering", read.Department.Name);
                Assert.Equal("300", read.DepartmentNumber.Number);
                Assert.Equal("Hub user", read.User.FullName);
                Assert.Equal("sixth", read.UserDefinedFields[UserDefinedFieldType.AssetProperty][5].Value);
                Assert.Equal("CU-1", read.CompanyAssetUniqueId);
                Assert.Equal(audit.Id, Assert.Single(read.Audits).Id);

                // The session writes back what changed on a tracked asset when it commits.
                read.Description = "edited";
                session.SaveChanges();
                Assert.Equal("edited", inventory.GetAsset(session, asset.Id).Description);

                // A further empty audit becomes the asset's first (newest) audit.
                DateTime second = inventory.CreateEmptyAudit(session, read);
                // Index 0 is checked against the date CreateEmptyAudit returned, which tells the
                // new audit from the old one. The equal counts show the new audit carries as many
                // property values as the first.
                Assert.Equal(2, read.Audits.Count);
                Assert.Equal(second, read.Audits[0].AuditDate);
                Assert.Equal(audit.PropertyValues.Count, read.Audits[0].PropertyValues.Count);
                session.RollbackTransaction();

                // After the rollback the asset row is gone, so GetAsset through the same session
                // throws ObjectNotFoundException rather than returning null.
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAsset(session, asset.Id));
            }
        }

        /// <summary>
        /// BuildAsset with true fills fields from the default values the database holds for type 1.
        /// The transaction below checks that a default only applies while the row it names still
        /// exists.
        /// </summary>
        [Fact]
        public void MetadataDefaultValuesApplyWhenTheirRowsExist()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                AssetTypeInfo other = inventory.GetAssetTypeInfo(session, 1);
                Asset asset = inventory.BuildAsset(session, other, true);
                Assert.Equal("New asset", asset.Identifier);
                Assert.Equal("Front desk", asset.User.FullName);
                Assert.Equal("Head office", asset.Location.Name);
                Assert.Equal("General", asset.Department.Name);
                Assert.Equal("100", asset.DepartmentNumber.Number);
                Assert.Equal("Office network", asset.Network.Name);
                Assert.Equal("Added by hand", asset.Description);
                Assert.Equal("Unchecked", asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][0].Value);
                // Only the first AssetProperty user-defined field has a default; the second stays
                // null, and so does the modem number.
                Assert.Null(asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][1].Value);
                Assert.Null(asset.ModemNumber);

                // Without the default department the default number is used, and the number's
                // department with it; a default user that does not exist is left out.
                session.BeginTransaction();
                // Scalar only runs the UPDATE here. Renaming 'General' and 'Front desk' takes away
                // the rows the defaults name without deleting them, and the rollback restores
                // them.
                Scalar(session, "UPDATE DEPARTMENT SET NAME = 'General (old)' WHERE NAME = 'General'");
                Scalar(session, "UPDATE TIUSER SET FULLNAME = 'Gone' WHERE FULLNAME = 'Front desk'");
                asset = inventory.BuildAsset(session, other, true);
                // The department now comes from the default number 100, whose department is the
                // row just renamed to 'General (old)'.
                Assert.Equal("100", asset.DepartmentNumber.Number);
                Assert.Equal("General (old)", asset.Department.Name);
                Assert.Null(asset.User);
                session.RollbackTransaction();

                // Without the second argument no defaults apply, so the identifier stays null; a
                // null type info is rejected with InventoryException.
                Assert.Null(inventory.BuildAsset(session, other).Identifier);
                Assert.Throws<InventoryException>(() => inventory.BuildAsset(session, null));
            }
        }

        /// <summary>
        /// The restricted technician may only use department Sales and location Shop. PersistAsset
        /// does not throw on other values; it leaves them out of what it writes.
        /// </summary>
        [Fact]
        public void RestrictedTechnicianCannotStoreDepartmentOrLocationOutsideItsValues()
        {
            SecurityCredentials restricted = CreateRestrictedTechnician(Unique("sales-only"), "Sales", "Shop");
            using (DBSession session = DatabaseFixture.Open(restricted))
            using (Inventory inventory = InventoryFactory.GetInstance(restricted))
            {
                session.BeginTransaction();
                Asset asset = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 1));
                asset.Identifier = "RESTRICTED-1";
                asset.Department = new DepartmentInfo("Engineering");
                asset.Location = new LocationInfo("Shop");
                inventory.PersistAsset(session, asset);
                // The caller's asset keeps what was asked; the database keeps only what may be written.
                Assert.Equal("Engineering", asset.Department.Name);
                Assert.Null(inventory.GetAsset(session, asset.Id).Department);
                Assert.Equal("Shop", inventory.GetAsset(session, asset.Id).Location.Name);

                // On update the disallowed Lab is not written, so the stored Shop stays. The
                // allowed Sales department replaces the null stored by the first persist.
                asset.Department = new DepartmentInfo("Sales");
                asset.Location = new LocationInfo("Lab");
                inventory.PersistAsset(session, asset);
                Asset read = inventory.GetAsset(session, asset.Id);
                Assert.Equal("Sales", read.Department.Name);
                Assert.Equal("Shop", read.Location.Name);
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void AssetsAreBrowsedByIdUserAndComputerType()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                // Three assets belong to one user: one of type 1 and two of type 2, with the "b"
                // asset persisted before the "a" asset. The fourth, of type 2, has no user, so
                // both ordering and user filtering show.
                session.BeginTransaction();
                int userId = NewUser(session, "Browsing user", null, null, null);
                User user = new User { Id = userId };
                Asset other = NewAsset(inventory, session, 1, "0-browsed-other", userId);
                Asset pcB = NewAsset(inventory, session, 2, "b-browsed-pc", userId);
                Asset pcA = NewAsset(inventory, session, 2, "a-browsed-pc", userId);
                Asset foreign = NewAsset(inventory, session, 2, "browsed-foreign", 0);

                // GetAssetInfos for the user leaves out the foreign asset and puts pcA ahead of
                // pcB although pcB was created first, which matches the identifiers' order.
                // GetAssociatedAssets is only compared after sorting by id, where creation order
                // puts pcB first.
                Assert.Equal(new[] { other.Id, pcA.Id, pcB.Id }, inventory.GetAssetInfos(session, user).Select(info => info.Id));
                Assert.Equal(new[] { other.Id, pcB.Id, pcA.Id }, inventory.GetAssociatedAssets(session, user).Select(a => a.Id).OrderBy(id => id));
                // The collection mixes a real id with one no asset has. The missing id is skipped
                // rather than raising, while GetAssetInfo for that same id throws.
                AssetInfoIdCollection ids = new AssetInfoIdCollection { foreign.Id, 987654321 };
                Assert.Equal("browsed-foreign", Assert.Single(inventory.GetAssetInfos(session, ids)).Identifier);
                AssetInfo info = inventory.GetAssetInfo(session, pcA.Id);
                Assert.True(info.Type.IsComputer);
                Assert.Contains(inventory.GetAllAssetInfos(session), i => i.Id == foreign.Id);
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetInfo(session, 987654321));

                // The computer id list holds the type 2 asset but not the type 1 one; its items
                // are cast to int for the checks.
                Assert.Contains(pcA.Id, inventory.GetAllComputerAssetIds(session).Cast<int>());
                Assert.DoesNotContain(other.Id, inventory.GetAllComputerAssetIds(session).Cast<int>());

                // A computer comes first, the first by identifier; "0-browsed-other" sorts before it.
                Asset primary;
                Assert.True(inventory.TryGetPrimaryAsset(session, user, out primary));
                Assert.Equal(pcA.Id, primary.Id);
                // A newly inserted user with no assets makes TryGetPrimaryAsset return false and
                // set the out value to null.
                Assert.False(inventory.TryGetPrimaryAsset(session, new User { Id = NewUser(session, "Browsing none", null, null, null) }, out primary));
                Assert.Null(primary);
                session.RollbackTransaction();
            }
        }

        /// <summary>
        /// A lock belongs to the technician who took it. Admin locks, another technician is
        /// refused, Admin releases, and then the other technician can lock. The three assets are
        /// created outside any transaction, so the last block removes their lock rows.
        /// </summary>
        [Fact]
        public void LocksAreHeldPerTechnician()
        {
            SecurityCredentials other = DatabaseFixture.CreateReadOnlyTechnician("locker");
            int first, second, third;
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                first = NewAsset(inventory, session, 1, "Lock-1", 0).Id;
                second = NewAsset(inventory, session, 1, "Lock-2", 0).Id;
                third = NewAsset(inventory, session, 1, "Lock-3", 0).Id;
                Asset asset = inventory.GetAsset(session, first);
                // Locking an asset the same technician already holds succeeds again.
                Assert.True(inventory.LockAsset(session, asset));
                Assert.True(inventory.LockAsset(session, asset));
                // GetAsset with true locks while loading. WasLocked reports that this load
                // obtained the lock, and LockedBy names the holder; the other technician later
                // sees WasLocked false with the same holder.
                Asset locked = inventory.GetAsset(session, second, true);
                Assert.True(locked.WasLocked);
                Assert.Equal("Administrator", locked.LockedBy);
            }
            using (DBSession session = DatabaseFixture.Open(other))
            using (Inventory inventory = InventoryFactory.GetInstance(other))
            {
                Asset held = inventory.GetAsset(session, first, true);
                Assert.False(held.WasLocked);
                Assert.Equal("Administrator", held.LockedBy);
                // Another technician can neither lock nor unlock an asset Admin holds; both calls
                // return false instead of throwing.
                Assert.False(inventory.LockAsset(session, held));
                Assert.False(inventory.UnlockAsset(session, held));

                IdCollection failed;
                // failed receives each id that could not be locked: first and second, held by
                // Admin, and the id no asset has. third succeeds, so the direct BatchLock on third
                // returns an empty list because this technician already holds it.
                inventory.LockAssets(session, new IdCollection { first, second, third, 987654321 }, out failed);
                Assert.Equal(new[] { first, second, 987654321 }, failed);
                Assert.Empty(AssetDAO.Instance().BatchLock(session, new IdCollection { third }));
            }
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                IdCollection notUnlocked = new IdCollection();
                // The ref overload adds the ids it could not release: Admin frees first but not
                // third, which the other technician holds. BatchLock then returns only the ids it
                // could not lock, so third comes back again.
                AssetDAO.Instance().BatchUnlock(session, new IdCollection { first, third }, ref notUnlocked);
                Assert.Equal(new[] { third }, notUnlocked);
                Assert.Equal(new[] { third }, AssetDAO.Instance().BatchLock(session, new IdCollection { first, third }));
                // Releases first again; third stays with the other technician.
                AssetDAO.Instance().BatchUnlock(session, new IdCollection { first, third });
                Asset asset = inventory.GetAsset(session, second);
                // second was locked by Admin's GetAsset(..., true) in the first block, and
                // unlocking it also clears LockedBy on the object in hand.
                Assert.True(inventory.UnlockAsset(session, asset));
                Assert.Null(asset.LockedBy);
            }
            using (DBSession session = DatabaseFixture.Open(other))
            using (Inventory inventory = InventoryFactory.GetInstance(other))
            {
                IdCollection failed;
                inventory.LockAssets(session, new IdCollection { first, second }, out failed);
                Assert.Empty(failed);
                // Releases all three assets, and the count query reads ASSETLOCK directly to
                // confirm no lock row is left.
                AssetDAO.Instance().BatchUnlock(session, new IdCollection { first, second, third });
                Assert.Equal(0, Scalar(session, "SELECT COUNT(*) FROM ASSETLOCK WHERE WS_NUM IN (" + first + "," + second + "," + third + ")"));
            }
        }

        /// <summary>
        /// HandleUserChanged copies the user's location, department and number onto an asset that
        /// has no location yet. If the asset already has a location, nothing is copied, not even
        /// the department. UpdateAssetAssociatedUser sets the user together with those fields and
        /// extends the lists passed in.
        /// </summary>
        [Fact]
        public void UserChangeFillsLocationDepartmentAndNumber()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                session.BeginTransaction();
                // Adds the department row that ties 'Defaults Sales' to number 800.
                Scalar(session, "INSERT INTO DEPARTMENT (NAME, DEPARTMENTNUMBER) VALUES ('Defaults Sales', '800')");
                // The user is read back through a persisted asset so that it carries the location,
                // department and number stored on its TIUSER row, not just an id.
                User user = inventory.GetAsset(session, NewAsset(inventory, session, 1, "defaults-user",
                    NewUser(session, "Defaults user", "Defaults Floor", "Defaults Sales", "800")).Id).User;

                Asset asset = new Asset();
                // A null user leaves the asset unchanged.
                inventory.HandleUserChanged(session, asset, null);
                Assert.Null(asset.Location);
                inventory.HandleUserChanged(session, asset, user);
                Assert.Equal(new object[] { "Defaults Floor", "Defaults Sales", "800" }, new object[] { asset.Location.Name, asset.Department.Name, asset.DepartmentNumber.Number });
                asset = new Asset { Location = new LocationInfo("Kept") };
                inventory.HandleUserChanged(session, asset, user);
                Assert.Null(asset.Department);

                // The department brings its number along, and the lists gain the entries.
                LocationInfoCollection locations = new LocationInfoCollection();
                DepartmentInfoCollection departments = new DepartmentInfoCollection();
                DepartmentNumberInfoCollection numbers = new DepartmentNumberInfoCollection();
                // The asset starts with number 1; after the update the user's values replace it,
                // and 800 is added to the numbers list.
                asset = new Asset { DepartmentNumber = new DepartmentNumberInfo("1") };
                inventory.UpdateAssetAssociatedUser(session, asset, new UserInfo(user.Id, user.FullName), locations, departments, numbers);
                Assert.Equal(user.Id, asset.User.Id);
                Assert.Equal("Defaults Floor", asset.Location.Name);
                Assert.Equal("Defaults Sales", asset.Department.Name);
                Assert.Equal("800", asset.DepartmentNumber.Number);
                Assert.Contains(new DepartmentNumberInfo("800"), numbers);
                // A user id with no row throws ObjectNotFoundException, while id 0 with an empty
                // name clears the user.
                Assert.Throws<ObjectNotFoundException>(() => inventory.UpdateAssetAssociatedUser(session, asset, new UserInfo(987654321, "x"), locations, departments, numbers));
                inventory.UpdateAssetAssociatedUser(session, asset, new UserInfo(0, string.Empty), locations, departments, numbers);
                Assert.Null(asset.User);
                session.RollbackTransaction();
            }
        }

        /// <summary>
        /// The departments list decides the ties: Sales goes with 200, Eng with 100, and Projects
        /// has no number of its own.
        /// </summary>
        [Fact]
        public void DepartmentAndNumberFollowEachOtherOnlyWhenTied()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                DepartmentInfoCollection departments = new DepartmentInfoCollection
                {
                    new DepartmentInfo("Sales", "200"), new DepartmentInfo("Eng", "100"), new DepartmentInfo("Projects")
                };
                DepartmentNumberInfoCollection numbers = new DepartmentNumberInfoCollection { new DepartmentNumberInfo("100") };

                Asset asset = new Asset { DepartmentNumber = new DepartmentNumberInfo("100") };
                // Sales carries 200, so the asset's 100 is replaced, and 200 is added to numbers,
                // which held only 100 before.
                inventory.UpdateAssetDepartment(session, asset, new DepartmentInfo("Sales"), departments, numbers);
                Assert.Equal("200", asset.DepartmentNumber.Number);
                Assert.Contains(new DepartmentNumberInfo("200"), numbers);
                // A department without a number of its own leaves the number; no department clears it.
                inventory.UpdateAssetDepartment(session, asset, new DepartmentInfo("Projects"), departments, numbers);
                Assert.Equal("200", asset.DepartmentNumber.Number);
                inventory.UpdateAssetDepartment(session, asset, null, departments, numbers);
                // A null department leaves an empty-string number rather than a null one.
                Assert.Equal(string.Empty, asset.DepartmentNumber.Number);

                // A number brings its department unless the department has no number of its own.
                asset = new Asset { Department = new DepartmentInfo("Sales") };
                // 100 belongs to Eng in the list, so Eng replaces Sales.
                inventory.UpdateAssetDepartmentNumber(session, asset, new DepartmentNumberInfo("100"), departments, numbers);
                Assert.Equal("Eng", asset.Department.Name);
                asset = new Asset { Department = new DepartmentInfo("Projects") };
                inventory.UpdateAssetDepartmentNumber(session, asset, new DepartmentNumberInfo("100"), departments, numbers);
                Assert.Equal("Projects", asset.Department.Name);
                // An asset with no department takes the one tied to 200.
                asset = new Asset();
                inventory.UpdateAssetDepartmentNumber(session, asset, new DepartmentNumberInfo("200"), departments, numbers);
                Assert.Equal("Sales", asset.Department.Name);

                asset.CompanyAssetUniqueId = "CU";
                asset.CompanyAssetUniqueIdScanDate = DateTime.Now;
                // Clears both the company unique id and its scan date.
                inventory.RemovedAssociatedCompanyUniqueAssetId(asset);
                Assert.Null(asset.CompanyAssetUniqueId);
                Assert.Null(asset.CompanyAssetUniqueIdScanDate);
            }
        }
    }
}
