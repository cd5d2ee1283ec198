/*
 * Checks item handling in Inventory. Items are stored under assets, found by serial number,
 * soft-deleted and restored, moved to another asset or to the unassigned asset 999999, promoted to
 * assets and made from audited hardware. TrackedAsset reads a new asset back through the component
 * so the session tracks it, and AddItem attaches and persists an item. AuditedComputer writes an
 * audit and its component rows by SQL, and Owners reads the owning WS_NUM values straight from
 * ITEM. Many assertions compare Owners before and after session.SaveChanges, because moves reach
 * the table only when the session saves.
 */
using System;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;
using static BrariVan.Business.Inventory.Tests.ProductTests;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class ItemTests
    {
        private static readonly SecurityCredentials Admin = DatabaseFixture.Administrator;

        /// <summary>A new asset, read through the component so that the session tracks it.</summary>
        private static Asset TrackedAsset(Inventory inventory, DBSession session)
        {
            // Reading the asset back by id, rather than using the object NewAsset returns, is what
            // puts it under the session's tracking.
            return inventory.GetAsset(session, NewAsset(session, Unique("PC")).Id);
        }

        private static Item AddItem(Inventory inventory, DBSession session, Asset asset, string serial)
        {
            Item item = new Item { SerialNumber = serial, Source = ItemSource.Manual };
            item.ProductInfo.Product = Unique("Disk");
            // The item joins the asset's Items before it is persisted, and the stored item later
            // reports this asset.
            asset.Items.Add(item);
            inventory.PersistItem(session, item);
            return item;
        }

        /// <summary>The assets (WS_NUM) the items of that serial number are stored under.</summary>
        private static string Owners(DBSession session, string serial)
        {
            // string_agg lists the owners in ITEM_ID order, for example "12,15" for two items of
            // one serial. With no matching row it yields NULL, which arrives as DBNull and becomes
            // null.
            using (var command = session.CreateCommand("SELECT string_agg(WS_NUM::text, ',' ORDER BY ITEM_ID) FROM ITEM WHERE SERIALNUMBER = @s"))
            {
                command.Parameters.AddWithValue("s", serial);
                object owners = command.ExecuteScalar();
                return owners is DBNull ? null : (string)owners;
            }
        }

        /// <summary>A computer whose baseline audit found the values: { component id, group, property, value }.</summary>
        private static int AuditedComputer(DBSession session, params object[][] values)
        {
            int asset = NewAsset(session, Unique("PC")).Id;
            // The audit row comes first, and its key ties each component row to it.
            int audit = Insert(session, "INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE) VALUES (@v0, now()) RETURNING WorkstationAuditId", asset);
            foreach (object[] value in values)
            {
                // The property id comes from AssetPropertyDefinition, looked up by component id
                // and description. value[1], the group, may be DBNull to leave the row ungrouped.
                Insert(session, "INSERT INTO WORKSTATION_COMPONENTS (WS_NUM, WorkstationAuditId, ComponentId, GroupId, ComponentValue) " +
                    "SELECT @v0, @v1, AssetPropertyDefinitionId, @v2, @v3 FROM AssetPropertyDefinition " +
                    "WHERE ASSETCOMPONENTDEFINITIONID = @v4 AND DESCRIPTION = @v5 RETURNING WorkstationComponentId",
                    asset, audit, value[1], value[3], value[0], value[2]);
            }
            return asset;
        }

        private static AssetPropertyDefinition Definition(Inventory inventory, DBSession session, int systemType, string component, string description)
        {
            // Single throws unless exactly one definition with that description belongs to the
            // named component.
            return inventory.FindPropertyDefinitions(session, systemType, description).Single(d => d.ComponentDefinition.Name == component);
        }

        [Fact]
        public void ItemIsSavedReadFoundSoftDeletedRestoredAndCounted()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                Asset first = TrackedAsset(inventory, session);
                Asset second = TrackedAsset(inventory, session);
                string serial = Unique("SN");
                Item one = AddItem(inventory, session, first, serial);
                Item two = AddItem(inventory, session, second, serial);
                // A third item with another serial under first makes the count over both assets 3.
                AddItem(inventory, session, first, Unique("SN"));

                // An item comes with its asset, whose items hold that very item.
                Item read = inventory.GetItem(session, one.Id);
                Assert.Equal(new object[] { first.Id, serial, one.ProductInfo.Product, ItemSource.Manual },
                    new object[] { read.Asset.Id, read.SerialNumber, read.ProductInfo.Product, read.Source });
                // Assert.Same shows that the asset loaded with the item holds that very instance,
                // not a second copy.
                Assert.Same(read, Assert.Single(read.Asset.Items, item => item.Id == one.Id));
                Assert.Equal(2, inventory.GetAsset(session, first.Id).Items.Count);
                // One item per asset shares the serial, and the test expects them in id order.
                Assert.Equal(new[] { one.Id, two.Id }, inventory.FindItemsBySerialNumber(session, serial).Select(item => item.Id));
                Assert.Empty(inventory.FindItemsBySerialNumber(session, Unique("SN")));

                // Soft-deleted items stay stored, uncounted, until restored; the session saves the change.
                IdCollection assets = new IdCollection { first.Id, second.Id };
                Assert.Equal(3, inventory.GetItemCountForAssets(session, assets));
                ItemCollection found = inventory.FindItemsBySerialNumber(session, serial);
                // SoftDeleteItems takes no session. The two items stay in ITEM but no longer count
                // once saved, leaving 3 - 2 = 1.
                inventory.SoftDeleteItems(found);
                session.SaveChanges();
                Assert.Equal(1, inventory.GetItemCountForAssets(session, assets));
                Assert.Equal(ItemSource.DeletedByUser, inventory.GetItem(session, two.Id).Source);
                // Restoring sets Source to Undefined, not back to Manual. After PersistItem the
                // count already includes the item again, without another save.
                inventory.RestoreDeletedItem(found[1]);
                found[1].SerialNumber = serial + "-2";
                inventory.PersistItem(session, found[1]);
                Assert.Equal(2, inventory.GetItemCountForAssets(session, assets));
                Assert.Equal(new object[] { ItemSource.Undefined, serial + "-2" },
                    new object[] { inventory.GetItem(session, two.Id).Source, inventory.GetItem(session, two.Id).SerialNumber });
                // An empty id collection counts 0.
                Assert.Equal(0, inventory.GetItemCountForAssets(session, new IdCollection()));
                Assert.Throws<InventoryException>(() => inventory.SoftDeleteItem(null));
            }
        }

        [Fact]
        public void ItemsMoveToAnotherAssetAndToUnassignedWhenTheSessionSaves()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                Asset source = TrackedAsset(inventory, session);
                Asset target = TrackedAsset(inventory, session);
                string[] serials = Enumerable.Range(0, 5).Select(i => Unique("SN")).ToArray();
                Item[] items = serials.Take(4).Select(serial => AddItem(inventory, session, source, serial)).ToArray();
                // This row sits under WS_NUM -7, an asset the test expects not to exist.
                int lost = Insert(session, "INSERT INTO ITEM (WS_NUM, SERIALNUMBER) VALUES (-7, @v0) RETURNING ITEM_ID", serials[4]);

                Item moved = inventory.GetItem(session, items[0].Id);
                inventory.TransferItemToAsset(session, moved, target);
                // Until the save, the table still shows the source.
                Assert.Equal(source.Id.ToString(), Owners(session, serials[0]));
                session.SaveChanges();
                Assert.Equal(target.Id.ToString(), Owners(session, serials[0]));
                Item copy = Assert.Single(inventory.GetAsset(session, target.Id).Items);
                // The move replaces the row: Owners shows one row for the serial, under the
                // target, and its id differs from the original item's.
                Assert.NotEqual(moved.Id, copy.Id);
                Assert.Equal(moved.ProductInfo.Product, copy.ProductInfo.Product);

                // Two items of one asset, read one by one, and an item whose asset is gone.
                inventory.TransferItemToUnassigned(session, inventory.GetItem(session, items[1].Id));
                // With its asset gone the item reads back with a null Asset, yet it can still be
                // moved.
                Assert.Null(inventory.GetItem(session, lost).Asset);
                inventory.TransferItemsToUnassigned(session, new ItemIdCollection(new[] { items[2].Id, items[3].Id, lost }));
                session.SaveChanges();
                // Serials 1 to 4, moved both singly and by the batch that includes the orphan, all
                // end under 999999.
                Assert.Equal(new[] { "999999", "999999", "999999", "999999" }, serials.Skip(1).Select(serial => Owners(session, serial)));
                Assert.Empty(inventory.GetAsset(session, source.Id).Items);
                // An unknown id throws ObjectNotFoundException.
                Assert.Throws<ObjectNotFoundException>(() => inventory.TransferItemsToUnassigned(session, new ItemIdCollection(new[] { -1 })));
            }
        }

        [Fact]
        public void BatchTransferMovesExactlyTheGivenItems()
        {
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            {
                Asset asset = TrackedAsset(inventory, session);
                // Reading asset 999999 first puts it in the session before the batch runs.
                inventory.GetAsset(session, 999999);
                string[] serials = { Unique("SN"), Unique("SN"), Unique("SN") };
                Item[] items = serials.Select(serial => AddItem(inventory, session, asset, serial)).ToArray();

                inventory.TransferItemsToUnassignedInBatch(session, new ItemIdCollection(new[] { items[0].Id, items[1].Id }));
                // An empty list is accepted and moves nothing, so the third item stays with its
                // asset.
                inventory.TransferItemsToUnassignedInBatch(session, new ItemIdCollection(new int[0]));
                // The assets read before the batch do not undo it when the session saves.
                session.SaveChanges();
                Assert.Equal(new[] { "999999", "999999", asset.Id.ToString() }, serials.Select(serial => Owners(session, serial)));

                // With an unknown id in the list, the affected row count differs from the number
                // of ids given, which is reported as UnexpectedBatchTransferItemsRowCount.
                TransferItemsException failed = Assert.Throws<TransferItemsException>(() =>
                    inventory.TransferItemsToUnassignedInBatch(session, new ItemIdCollection(new[] { items[2].Id, -1 })));
                Assert.Equal(InventoryErrorCode.UnexpectedBatchTransferItemsRowCount, failed.ErrorCode);
            }
        }

        [Fact]
        public void PromotedItemBecomesAnAssetNamedAfterItsProduct()
        {
            SecurityCredentials viewer = DatabaseFixture.CreateReadOnlyTechnician(Unique("itemviewer"));
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            using (Inventory viewerInventory = InventoryFactory.GetInstance(viewer))
            {
                Asset asset = TrackedAsset(inventory, session);
                string serial = Unique("SN");
                Item item = AddItem(inventory, session, asset, serial);
                AssetType other = inventory.GetAssetType(session, 1);

                Assert.Throws<SecurityException>(() => viewerInventory.PromoteItemToAsset(session, inventory.GetItem(session, item.Id), other));
                session.SaveChanges();
                // The refused promotion left nothing for SaveChanges to write, so the item still
                // belongs to its asset.
                Assert.Equal(asset.Id.ToString(), Owners(session, serial));

                Asset promoted = inventory.PromoteItemToAsset(session, inventory.GetItem(session, item.Id), other);
                session.SaveChanges();
                Assert.Equal(promoted.Id.ToString(), Owners(session, serial));
                Asset read = inventory.GetAsset(session, promoted.Id);
                // The new asset is named after the product, has the type passed in and holds the
                // item with its serial.
                Assert.Equal(new object[] { item.ProductInfo.Product, 1, serial },
                    new object[] { read.Identifier, read.Type.Id, Assert.Single(read.Items).SerialNumber });
            }
        }

        [Fact]
        public void MissingUnassignedAssetIsCreatedOnlyByThoseWhoMayAddAssets()
        {
            SecurityCredentials viewer = DatabaseFixture.CreateReadOnlyTechnician(Unique("itemviewer"));
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            using (Inventory viewerInventory = InventoryFactory.GetInstance(viewer))
            {
                session.BeginTransaction();
                Asset asset = TrackedAsset(inventory, session);
                string[] serials = { Unique("SN"), Unique("SN") };
                Item[] items = serials.Select(serial => AddItem(inventory, session, asset, serial)).ToArray();
                // Deleting the unassigned asset inside the transaction means the next transfers
                // have to create it, and the rollback at the end restores it.
                session.CreateCommand("DELETE FROM WORKSTAT WHERE WS_NUM = 999999").ExecuteNonQuery();

                // A read-only viewer may not create the missing asset, so both forms of transfer
                // are refused.
                Assert.Throws<SecurityException>(() => viewerInventory.TransferItemToUnassigned(session, inventory.GetItem(session, items[0].Id)));
                Assert.Throws<SecurityException>(() => viewerInventory.TransferItemsToUnassigned(session, new ItemIdCollection(new[] { items[0].Id })));
                inventory.TransferItemToUnassigned(session, inventory.GetItem(session, items[0].Id));
                // Once the administrator's transfer has provided the asset, the viewer's transfer
                // needs to create nothing and succeeds.
                viewerInventory.TransferItemToUnassigned(session, inventory.GetItem(session, items[1].Id));
                session.SaveChanges();
                // The recreated asset is named Unassigned.
                Assert.Equal("Unassigned", inventory.GetAsset(session, 999999).Identifier);
                Assert.Equal(new[] { "999999", "999999" }, serials.Select(serial => Owners(session, serial)));
                session.RollbackTransaction();
            }
        }

        [Fact]
        public void AuditedHardwareBecomesAnItemOrAnAsset()
        {
            SecurityCredentials viewer = DatabaseFixture.CreateReadOnlyTechnician(Unique("itemviewer"));
            using (DBSession session = DatabaseFixture.Open(Admin))
            using (Inventory inventory = InventoryFactory.GetInstance(Admin))
            using (Inventory viewerInventory = InventoryFactory.GetInstance(viewer))
            {
                string vendor = Unique("Screen"), unknown = Unique("Screen"), host = Unique("Host"), serial = Unique("SN");
                // Only the vendor value gets a product, of type Displays; unknown has none.
                ProductTypeInfo displays = inventory.GetProductTypeInfo(session, inventory.CreateProductType(session, new ProductType { Name = "Displays" }));
                inventory.CreateProduct(session, NewProduct(vendor, displays));
                // Group 1 holds a vendor, model and serial, and group 2 holds only a vendor with
                // no product. One vendor row has no group, and the hostname belongs to a second
                // component.
                Asset asset = inventory.GetAsset(session, AuditedComputer(session,
                    new object[] { 10, 1, "ManufacturerVendor", vendor }, new object[] { 10, 1, "ModelModified", "Model-X" },
                    new object[] { 10, 1, "SerialNo", serial }, new object[] { 10, 2, "ManufacturerVendor", unknown },
                    new object[] { 10, DBNull.Value, "ManufacturerVendor", "ungrouped" }, new object[] { 1, 3, "Hostname", host }));
                Asset destination = TrackedAsset(inventory, session);
                // The key is the ManufacturerVendor definition of the Displays component for
                // system type 2.
                AssetPropertyDefinition key = Definition(inventory, session, 2, "Displays", "ManufacturerVendor");

                // Unlisted categories need a Manufacturer1 value, which the Other component lacks.
                Assert.True(inventory.CanHardwareBeTransferedToItem(asset, key, vendor));
                Assert.False(inventory.CanHardwareBeTransferedToItem(asset, Definition(inventory, session, 1, "Other", "Hostname"), host));
                // Picking a display by ModelModified is rejected with an exception rather than
                // answered with false.
                Assert.Throws<InvalidAssetPropertyDefinitionException>(() =>
                    inventory.CanHardwareBeTransferedToItem(asset, Definition(inventory, session, 2, "Displays", "ModelModified"), "Model-X"));
                // A value absent from the audit and a vendor row without a group both throw, so
                // the value must be found in a group.
                Assert.Throws<PropertyValueNotFoundException>(() => inventory.CanHardwareBeTransferedToItem(asset, key, "absent"));
                Assert.Throws<PropertyValueNotFoundException>(() => inventory.CanHardwareBeTransferedToItem(asset, key, "ungrouped"));

                // The item is built from the other values in the vendor's group: the product from
                // the vendor, the manufacturer from the model value and the serial from SerialNo.
                Item item = inventory.TransferHardwareToItem(session, asset, key, vendor);
                Item moved = inventory.TransferHardwareToItem(session, asset, destination, key, vendor);
                Item stored = inventory.GetItem(session, item.Id);
                Assert.Equal(new object[] { asset.Id, vendor, "Displays", "Model-X", serial },
                    new object[] { stored.Asset.Id, stored.ProductInfo.Product, stored.ProductInfo.ProductType, stored.ProductInfo.Manufacturer, stored.SerialNumber });
                // Two ITEM rows now carry the serial, and the second, made by the overload that
                // takes a destination, sits under that asset.
                Assert.Equal(destination.Id.ToString(), Owners(session, serial).Split(',')[1]);
                Assert.Contains(moved, destination.Items);
                // The vendor of group 2 has no product, so it cannot become an item.
                ProductNotFoundException noProduct = Assert.Throws<ProductNotFoundException>(() => inventory.TransferHardwareToItem(session, asset, key, unknown));
                Assert.Equal(InventoryErrorCode.ProductNotFound, noProduct.ErrorCode);

                AssetType computer = inventory.GetAssetType(session, 2);
                Assert.Throws<SecurityException>(() => viewerInventory.PromoteHardwareToAsset(session, asset, key, vendor, computer));
                // Promotion needs no product: the new asset is named after the vendor value and
                // takes the given type.
                Asset promoted = inventory.PromoteHardwareToAsset(session, asset, key, unknown, computer);
                Assert.Equal(new object[] { unknown, 2 }, new object[] { inventory.GetAsset(session, promoted.Id).Identifier, promoted.Type.Id });
                // Absent values fail here too, with the same exception as the check.
                Assert.Throws<PropertyValueNotFoundException>(() => inventory.PromoteHardwareToAsset(session, asset, key, "absent", computer));
            }
        }
    }
}
