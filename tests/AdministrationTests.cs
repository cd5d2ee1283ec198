/*
 * Integration tests that run the Inventory component against the shared test database under
 * different credentials. Each test creates its own assets with raw SQL through CreateAsset or
 * Exec, then checks what Inventory returns or changes for them. Setup sessions are opened without
 * credentials, and the checks run under the technician being tested. The Database collection keeps
 * these tests from running in parallel with other tests that use the same database.
 */
using System;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>Asset permissions, change log and preview, attachments, images and application services.</summary>
    [Collection("Database")]
    public class AdministrationTests
    {
        private static readonly SecurityCredentials Admin = DatabaseFixture.Administrator;

        /// <summary>
        /// Inserts a WORKSTAT row with the values written inline as SQL literals, where a null
        /// department or location becomes SQL NULL, and returns the new WS_NUM from RETURNING. Type
        /// 2 is shown as Computer in the preview test.
        /// </summary>
        private static int CreateAsset(DBSession session, string name, int type = 2, string department = null, string location = null)
        {
            return Scalar(session, "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID, WORKSTAT_DEPT, LOCATION) VALUES ('" + name + "', " + type + ", " +
                (department == null ? "NULL" : "'" + department + "'") + ", " + (location == null ? "NULL" : "'" + location + "'") + ") RETURNING WS_NUM");
        }

        [Fact]
        public void PermissionsFollowTheGroupsOperationsAndRestrictions()
        {
            // This technician is restricted to department Sales at location HQ. The four assets
            // below cover matching both, matching only the department, another department, and no
            // department.
            SecurityCredentials sales = CreateRestrictedTechnician(Unique("sales"), "Sales", "HQ");
            int inSales, inSalesElsewhere, inIt, noDepartment;
            using (DBSession setup = DatabaseFixture.Open(null))
            {
                inSales = CreateAsset(setup, "perm-sales", department: "Sales", location: "HQ");
                inSalesElsewhere = CreateAsset(setup, "perm-sales-branch", department: "Sales", location: "Branch");
                inIt = CreateAsset(setup, "perm-it", department: "IT", location: "HQ");
                noDepartment = CreateAsset(setup, "perm-none", location: "HQ");
            }
            // The ids are given out of creation order and include -1, which matches no asset.
            IdCollection ids = new IdCollection(new[] { noDepartment, inIt, inSales, inSalesElsewhere, -1 });

            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                AssetPermissionCollection all = inventory.GetAssetPermissions(session, ids);
                // Results come back in creation order, not in the order of ids. The unknown -1 is
                // left out rather than raising, while the single lookup below throws for it.
                Assert.Equal(new[] { inSales, inSalesElsewhere, inIt, noDepartment }, all.Select(p => p.Id));
                Assert.All(all, p => Assert.True(p.CanBeModified && p.CanBeDeleted));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetPermission(session, -1));
            }
            using (DBSession session = DatabaseFixture.Open(sales))
            using (Inventory inventory = InventoryFactory.GetInstance(sales))
            {
                AssetPermissionCollection mine = inventory.GetAssetPermissions(session, ids);
                // Only the asset matching both department and location is editable; the same
                // department at another location is not.
                Assert.Equal(new[] { true, false, false, false }, mine.Select(p => p.CanBeModified));
                // A restricted technician can never delete, even an asset it may modify.
                Assert.All(mine, p => Assert.False(p.CanBeDeleted));
                Assert.True(inventory.GetAssetPermission(session, inSales).CanBeModified);
            }
            SecurityCredentials viewer = DatabaseFixture.CreateReadOnlyTechnician("perm-viewer");
            using (DBSession session = DatabaseFixture.Open(viewer))
            using (Inventory inventory = InventoryFactory.GetInstance(viewer))
            {
                AssetPermission permission = inventory.GetAssetPermission(session, inSales);
                // A read-only technician gets neither right, even on the asset the Sales
                // technician could edit.
                Assert.False(permission.CanBeModified || permission.CanBeDeleted);
            }
        }

        [Fact]
        public void UpdatesOfAnAssetAreLoggedPerChangedField()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                int asset = CreateAsset(session, "log-a", location: "HQ");
                int untouched = CreateAsset(session, "log-b");
                // The change below is made with plain SQL, not through Inventory, so the entries
                // asserted afterwards are recorded by the database. The ASSETLOCK row for the
                // asset is inserted first, and the expected technician, Administrator, is not
                // given by the UPDATE itself.
                Exec(session, "INSERT INTO ASSETLOCK VALUES (" + asset + ", 1, 'Inventory', now())");
                // COMPNAME is set to its own value, and only DESCRIPTION and LOCATION are
                // expected, so a field whose value did not change is not logged.
                Exec(session, "UPDATE WORKSTAT SET LOCATION = 'Branch', DESCRIPTION = 'moved', COMPNAME = COMPNAME WHERE WS_NUM = " + asset);

                AutoLogEntryCollection entries = inventory.GetAllAssetAutoLogEntries(session, asset);
                // The fields are sorted because the order of the entries is not asserted.
                Assert.Equal(new[] { "DESCRIPTION", "LOCATION" }, entries.Select(e => e.Field).OrderBy(f => f));
                AutoLogEntry moved = entries.Single(e => e.Field == "LOCATION");
                Assert.Equal(("HQ", "Branch", "Administrator"), (moved.OldValue, moved.NewValue, moved.Technician));
                Assert.Empty(inventory.GetAllAssetAutoLogEntries(session, untouched));

                // GetAllAutoLogEntries spans every asset, so the last entry for this asset is
                // picked; its identifier is the asset's COMPNAME.
                AssetAutoLogEntry logged = inventory.GetAllAutoLogEntries(session).Last(e => e.AssetId == asset);
                Assert.Equal("log-a", logged.AssetIdentifier);
            }
        }

        [Fact]
        public void PreviewShowsTheAssetThroughTheChosenXsl()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                // The department contains an ampersand, so the preview can be checked for HTML
                // escaping.
                int computer = CreateAsset(session, "preview-pc", 2, "Sales & Marketing");
                int printer = CreateAsset(session, "preview-printer", 3);
                Exec(session, "UPDATE WORKSTAT SET NETWORK = 'LAN-7' WHERE WS_NUM IN (" + computer + ", " + printer + ")");

                // The third argument picks the XSL. With true the NETWORK value appears; with
                // false, as for the printer below, it does not.
                string pc = inventory.GetAssetPreview(session, computer, true);
                Assert.Contains("<h1>preview-pc</h1>", pc);
                Assert.Contains("<td>Computer</td>", pc);
                Assert.Contains("Sales &amp; Marketing", pc);
                Assert.Contains("LAN-7", pc);

                string nonPc = inventory.GetAssetPreview(session, printer, false);
                Assert.Contains("<td>Printer</td>", nonPc);
                Assert.DoesNotContain("LAN-7", nonPc);

                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetPreview(session, -1, true));
            }
        }

        [Fact]
        public void AttachmentsAreStoredPerAssetAndDeletedByNameAssetOrIds()
        {
            // These assets exist only as objects with an Id. Attachment calls take no session, and
            // no WORKSTAT row is created for them.
            Asset a = new Asset { Id = 800001 }, b = new Asset { Id = 800002 };
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                inventory.CreateFileAttachment(new byte[] { 1, 2 }, a, "manual.pdf");
                inventory.CreateFileAttachment(new byte[] { 3 }, a, "photo.jpg");
                inventory.CreateFileAttachment(new byte[] { 4 }, b, "manual.pdf");
                Assert.Equal(new byte[] { 1, 2 }, inventory.GetFileAttachment(a, "manual.pdf"));
                // Attachments are keyed by asset and name, so the same name on two assets holds
                // two separate contents.
                Assert.Equal(new byte[] { 4 }, inventory.GetFileAttachment(b, "manual.pdf"));

                inventory.DeleteFileAttachment(a, "manual.pdf");
                // A missing attachment raises InventoryException, not ObjectNotFoundException.
                Assert.Throws<InventoryException>(() => inventory.GetFileAttachment(a, "manual.pdf"));
                Assert.Equal(new byte[] { 3 }, inventory.GetFileAttachment(a, "photo.jpg"));

                inventory.DeleteFileAttachments(a);
                Assert.Throws<InventoryException>(() => inventory.GetFileAttachment(a, "photo.jpg"));
                // 800003 has no attachments, and including it does not make the delete fail.
                inventory.DeleteFileAttachments(new AssetIdCollection { b.Id, 800003 });
                Assert.Throws<InventoryException>(() => inventory.GetFileAttachment(b, "manual.pdf"));
            }
        }

        [Fact]
        public void ImagesArePersistedAndListed()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                Image logo = new Image { Name = "image-logo", Content = new byte[] { 1, 2, 3 } };
                // An image saved without content reads back with null content.
                Image icon = new Image { Name = "image-icon" };
                inventory.PersistImage(session, logo);
                inventory.PersistImage(session, icon);
                logo.Content = new byte[] { 9 };
                // Persisting the same instance again updates its row, because the first call gave
                // it an Id. The single name match below shows that no second row was added.
                inventory.PersistImage(session, logo);

                ImageCollection images = inventory.GetAllImages(session);
                Assert.Equal(new byte[] { 9 }, images.Single(i => i.Id == logo.Id).Content);
                Assert.Null(images.Single(i => i.Id == icon.Id).Content);
                Assert.Single(images, i => i.Name == "image-logo");

                // An Id that matches no row makes PersistImage throw instead of inserting.
                Assert.Throws<ObjectNotFoundException>(() => inventory.PersistImage(session, new Image { Id = -1, Name = "gone" }));
            }
        }

        [Fact]
        public void ApplicationServiceVersionsAndInstallationsAreMaintained()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                int asset = CreateAsset(session, "service-host");
                ApplicationServiceVersion v1 = new ApplicationServiceVersion { Name = "svc-monitor", Version = "1.0" };
                ApplicationServiceVersion v2 = new ApplicationServiceVersion { Name = "svc-monitor", Version = "2.0" };
                inventory.PersistApplicationServiceVersion(session, v1);
                inventory.PersistApplicationServiceVersion(session, v2);
                ApplicationServiceInstallation first = new ApplicationServiceInstallation { AssetId = asset, ApplicationServiceVersionId = v1.Id, InstallationDate = new DateTime(2024, 5, 1) };
                // The second installation has no date; only the first one's date is checked.
                ApplicationServiceInstallation second = new ApplicationServiceInstallation { AssetId = asset, ApplicationServiceVersionId = v2.Id };
                inventory.PersistApplicationServiceInstallation(session, first);
                inventory.PersistApplicationServiceInstallation(session, second);

                // A loaded entity is tracked: saving the session writes its change.
                inventory.GetApplicationServiceVersion(session, v2.Id).Version = "2.1";
                session.SaveChanges();
                Assert.Equal("2.1", inventory.GetAllApplicationServiceVersions(session).Single(v => v.Id == v2.Id).Version);

                Assert.Equal(new DateTime(2024, 5, 1), inventory.GetApplicationServiceInstallation(session, first.Id).InstallationDate);
                // An asset's installations come back in the order they were saved.
                Assert.Equal(new[] { first.Id, second.Id }, inventory.GetAllApplicationServiceInstallations(session, asset).Select(i => i.Id));
                Assert.Contains(inventory.GetAllApplicationServiceInstallations(session), i => i.Id == second.Id);

                // A version still installed cannot be deleted; once its installation is gone it can.
                Assert.Throws<InventoryException>(() => inventory.DeleteApplicationServiceVersion(session, v1));
                inventory.DeleteApplicationServiceInstallation(session, first);
                inventory.DeleteApplicationServiceVersion(session, v1);
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetApplicationServiceVersion(session, v1.Id));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetApplicationServiceInstallation(session, first.Id));
                // Deleting an installation that is already gone throws ObjectNotFoundException.
                Assert.Throws<ObjectNotFoundException>(() => inventory.DeleteApplicationServiceInstallation(session, first));
                Assert.Equal(new[] { second.Id }, inventory.GetAllApplicationServiceInstallations(session, asset).Select(i => i.Id));
            }
        }
    }
}
