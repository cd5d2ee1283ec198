/*
 * Checks how Inventory stores and reads the asset type tree, and the component and property
 * definitions attached to system types. Types are made through Create, which persists a new child
 * under a given parent. Ids 1 to 6 are the root types the database already holds, named 'Other',
 * 'Computer' and 'Printer' for 1, 2 and 3 according to the path assertions. Created type names
 * pass through Unique, and most tests open no transaction; only the raw SQL edits run inside one
 * that is rolled back.
 */
using System;
using System.Linq;
using BrariVan.Business.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>
    /// Shares the "Database" collection with AssetTests, so the two classes never run at the same
    /// time.
    /// </summary>
    [Collection("Database")]
    public class AssetTypeTests
    {
        /// <summary>
        /// Name and LocalizedName get the same string, and PersistAssetType assigns the Id that the
        /// tests look types up by.
        /// </summary>
        private static AssetType Create(Inventory inventory, DBSession session, string name, AssetType parent)
        {
            AssetType type = new AssetType { Name = name, LocalizedName = name, Parent = parent };
            inventory.PersistAssetType(session, type);
            return type;
        }

        [Fact]
        public void AssetTypeTreeIsStoredAndBrowsed()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // The same name is used under Computer (2) and under Other (1), so the name
                // searches below find two types that only their parents tell apart.
                string laptopName = Unique("Laptop");
                AssetType laptop = Create(inventory, session, laptopName, inventory.GetAssetType(session, 2));
                AssetType gaming = Create(inventory, session, Unique("Gaming"), laptop);
                AssetType kiosk = Create(inventory, session, laptopName, inventory.GetAssetType(session, 1));

                // A grandchild of the Computer root reports that root as its system type and
                // counts as a computer, while the kiosk under Other does not.
                AssetType read = inventory.GetAssetType(session, gaming.Id);
                Assert.Equal(laptop.Id, read.Parent.Id);
                Assert.Equal(2, read.SystemAssetType.Id);
                Assert.Equal(gaming.Id, inventory.GetAssetType(session, laptop.Id).AssetTypes.Single().Id);
                AssetTypeInfo info = inventory.GetAssetTypeInfo(session, gaming.Id);
                Assert.True(info.IsComputer);
                Assert.Equal(2, info.SystemAssetTypeId);
                Assert.Equal(gaming.Id, inventory.Convert(session, info).Id);
                Assert.False(inventory.GetAssetTypeInfo(session, kiosk.Id).IsComputer);

                // A root is its own system type.
                AssetType computer = inventory.GetRootAssetTypes(session).Single(type => type.Id == 2);
                Assert.Same(computer, computer.SystemAssetType);
                Assert.True(computer.IsSystemType);
                // GetRootAssetTypes lists the six roots first, in id order.
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, inventory.GetRootAssetTypes(session).Select(type => type.Id).Take(6));

                // The name search ignores case, since the upper-cased name still matches, and
                // returns laptop before kiosk. The parent can be given by id or as an AssetType. A
                // null parent matches neither type, because both have one.
                Assert.Equal(new[] { laptop.Id, kiosk.Id }, inventory.FindAssetTypesByName(session, laptopName.ToUpperInvariant()).Select(type => type.Id));
                Assert.Equal(kiosk.Id, inventory.FindAssetTypesByNameAndParent(session, laptopName, 1).Single().Id);
                Assert.Equal(laptop.Id, inventory.FindAssetTypesByNameAndParent(session, laptopName, computer).Single().Id);
                Assert.Empty(inventory.FindAssetTypesByNameAndParent(session, laptopName, null));
                Assert.Contains(inventory.GetAllAssetTypes(session), type => type.Id == gaming.Id);
                Assert.Contains(inventory.GetAllAssetTypeInfos(session), type => type.Id == gaming.Id);

                // BuildAssetTypeName joins the names from the root down with " > ", and a root
                // gives just its own name.
                string path = "Computer > " + laptopName + " > " + gaming.Name;
                Assert.Equal(path, inventory.BuildAssetTypeName(gaming.Id));
                Assert.Equal("Computer", inventory.BuildAssetTypeName(2));

                // Each parent comes just before its children, named by its path; asking twice gives the same names.
                AssetTypeInfoCollection computers = inventory.GetComputerHierarchicalAssetTypeInfos(session);
                Assert.Equal("Computer", computers[0].LocalizedName);
                Assert.Equal(path, computers[computers.FindIndex(i => i.Id == laptop.Id) + 1].LocalizedName);
                Assert.DoesNotContain(computers, i => i.Id == kiosk.Id);
                AssetTypeInfoCollection all = inventory.GetAllHierarchicalAssetTypeInfos(session);
                Assert.Equal(path, all.FindAssetTypeInfoById(gaming.Id).LocalizedName);
                Assert.Equal("Other > " + laptopName, all.FindAssetTypeInfoById(kiosk.Id).LocalizedName);
                // An asset that was never audited may change its system type: it gets the whole tree.
                AssetTypeInfoCollection forAsset = inventory.GetHierarchicalAssetTypeInfos(session, new Asset { Type = info });
                Assert.Equal(all.Select(i => i.Id), forAsset.Select(i => i.Id));
                Assert.Equal(path, forAsset.FindAssetTypeInfoById(gaming.Id).LocalizedName);

                // No type has id -1, and both lookups throw rather than return null.
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetType(session, -1));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetTypeInfo(session, -1));
            }
        }

        /// <summary>
        /// Moving laser to another root by changing Parent and persisting again carries its
        /// children with it: color, never saved again itself, now reports system type 3 and a path
        /// under Printer.
        /// </summary>
        [Fact]
        public void MovedTypeTakesItsSubTreeToTheNewSystemType()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                AssetType laser = Create(inventory, session, Unique("Laser"), inventory.GetAssetType(session, 2));
                AssetType color = Create(inventory, session, Unique("Color"), laser);

                laser.Parent = inventory.GetAssetType(session, 3);
                inventory.PersistAssetType(session, laser);
                Assert.Equal(3, inventory.GetAssetTypeInfo(session, color.Id).SystemAssetTypeId);
                Assert.Equal("Printer > " + laser.Name + " > " + color.Name, inventory.BuildAssetTypeName(color.Id));
            }
        }

        /// <summary>
        /// Only an administrator may delete a type. The read-only technician's attempt throws
        /// SecurityException and leaves the tree in place, while the administrator's delete removes
        /// the type and every descendant.
        /// </summary>
        [Fact]
        public void DeleteAssetTypeRemovesItsSubTreeForAdministratorsOnly()
        {
            SecurityCredentials viewer = DatabaseFixture.CreateReadOnlyTechnician(Unique("typeviewer"));
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            using (Inventory viewerInventory = InventoryFactory.GetInstance(viewer))
            {
                AssetType top = Create(inventory, session, Unique("Rack"), inventory.GetAssetType(session, 5));
                AssetType middle = Create(inventory, session, Unique("Blade"), top);
                AssetType bottom = Create(inventory, session, Unique("Module"), middle);

                // The viewer's Inventory is handed the administrator's session, so the refusal
                // follows the Inventory's credentials and not the session's.
                Assert.Throws<SecurityException>(() => viewerInventory.DeleteAssetType(session, inventory.GetAssetType(session, top.Id)));
                Assert.Equal(bottom.Id, inventory.GetAssetType(session, bottom.Id).Id);

                inventory.DeleteAssetType(session, inventory.GetAssetType(session, top.Id));
                foreach (AssetType type in new[] { top, middle, bottom })
                {
                    Assert.Throws<ObjectNotFoundException>(() => inventory.GetAssetType(session, type.Id));
                }
                Assert.DoesNotContain(inventory.GetAllHierarchicalAssetTypeInfos(session), info => info.Id == top.Id);

                // Deleting it again finds nothing to delete.
                Assert.Throws<AdministrationException>(() => inventory.DeleteAssetType(session, top));
            }
        }

        /// <summary>
        /// The raw SQL block uses system type 4242, which has no components until the insert and
        /// loses them again at the rollback.
        /// </summary>
        [Fact]
        public void ComponentsAndPropertyDefinitionsOfSystemTypes()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // Read in id order, handed out in display order, each definition knowing its component.
                Assert.Equal(new[] { "Computer", "Displays", "Readers", "Printers", "PrimaryAudit", "SecondaryAudit" },
                    inventory.FindComponentsByAssetType(session, 2).Select(c => c.Name));
                // This lookup orders the components differently from FindComponentsByAssetType,
                // putting Printers ahead of Displays. Index 0 is the Computer component, whose
                // property definitions point back to this same object.
                AssetComponentDefinitionCollection components = inventory.GetComponentsBySystemAssetTypeId(session, 2);
                Assert.Equal(new[] { "Computer", "Printers", "Displays", "Readers", "PrimaryAudit", "SecondaryAudit" }, components.Select(c => c.Name));
                AssetComponentDefinition computer = components[0];
                Assert.Equal(2, computer.SystemAssetTypeId);
                Assert.Same(computer, computer.AssetPropertyDefinitions[0].ComponentDefinition);
                // Neither this call, SaveChanges nor the lookup for 4242 is asserted on beyond
                // returning normally, and 4242 has no components yet.
                inventory.LoadAllAssetComponents(session);
                session.SaveChanges();
                Assert.Empty(inventory.FindComponentsByAssetType(session, 4242));
                session.BeginTransaction();
                // Fixed ids let Slot and Fan name 901 as their parent. Fan has a lower display
                // order than Slot, and only Bay, which has no parent, comes back at the top level.
                session.CreateCommand(@"INSERT INTO ASSETCOMPONENTDEFINITION (ASSETCOMPONENTDEFINITIONID, NAME, SYSTEMASSETTYPEID,
                    PARENTCOMPONENTDEFINITIONID, DISPLAYORDERSEQUENCE) VALUES (901, 'Bay', 4242, NULL, 1), (902, 'Slot', 4242, 901, 2), (903, 'Fan', 4242, 901, 1)").ExecuteNonQuery();
                AssetComponentDefinition bay = inventory.GetComponentsBySystemAssetTypeId(session, 4242).Single();
                Assert.Equal(new[] { "Fan", "Slot" }, bay.ComponentDefinitions.Select(c => c.Name));
                Assert.Equal("Bay", bay.LocalizedName);
                session.RollbackTransaction();

                // The lookup ignores case and finds the key property of the Displays component,
                // while system type 3 has no such definition and gives null.
                AssetPropertyDefinition vendor = inventory.GetPropertyDefinition(session, 2, "manufacturervendor");
                Assert.True(vendor.IsPropertyComponentDefinitionKey);
                Assert.Equal("Displays", vendor.ComponentDefinition.Name);
                // SerialNo belongs to two components of computers: no single definition.
                Assert.Equal(2, inventory.FindPropertyDefinitions(session, 2, "SerialNo").Count);
                Assert.Null(inventory.GetPropertyDefinition(session, 2, "SerialNo"));
                Assert.Null(inventory.GetPropertyDefinition(session, 3, "ManufacturerVendor"));
                // A null description lists all 21 property definitions of computers.
                Assert.Equal(21, inventory.FindPropertyDefinitions(session, 2, null).Count);

                // A computer component's product name is its manufacturer, else its model name.
                Func<string, PropertyValue> value = description => new PropertyValue
                {
                    AssetPropertyDefinition = computer.AssetPropertyDefinitions.Single(d => d.Description == description),
                    GroupId = 1
                };
                // The three values share one audit of one asset and group 1.
                // GetProductNameForComponent is asked about the Hostname value yet answers from
                // Manufacturer or ModelName, so it reads the other values of that audit.
                Asset asset = new Asset();
                asset.Audits.Add(new Audit { Asset = asset, PropertyValues = new PropertyValueCollection { value("Hostname"), value("Manufacturer"), value("ModelName") } });
                PropertyValueCollection values = asset.Audits[0].PropertyValues;
                // Each value also points at the asset itself, not only through the audit.
                values.ForEach(v => v.Asset = asset);
                values[0].Value = "PC-7";
                values[1].Value = "Acme";
                values[2].Value = "X1";
                Assert.Equal("Acme", inventory.GetProductNameForComponent(values[0]));
                // An empty manufacturer counts as missing, so ModelName is used.
                values[1].Value = "";
                Assert.Equal("X1", inventory.GetProductNameForComponent(values[0]));
                // For a value of a component key definition, vendor of Displays, the value's own
                // text is returned.
                PropertyValue serial = new PropertyValue { AssetPropertyDefinition = vendor, Asset = asset, Value = "Vendor" };
                Assert.Equal("Vendor", inventory.GetProductNameForComponent(serial));
                Assert.Throws<InventoryException>(() => inventory.GetProductNameForComponent(null));
            }
        }

        /// <summary>
        /// Each data type is found by the name of its CONFIGURATIONDATATYPE row. Deleting the Text
        /// row inside a rolled-back transaction makes GetTextDataType throw
        /// ObjectNotFoundException.
        /// </summary>
        [Fact]
        public void UserDefinedFieldDataTypesAreFoundByName()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                Assert.Equal(new[] { "VarChar", "Int", "Float", "Date", "DateTime", "Text" }, new[]
                {
                    inventory.GetVarCharDataType(session), inventory.GetIntDataType(session), inventory.GetFloatDataType(session),
                    inventory.GetDateDataType(session), inventory.GetDateTimeDataType(session), inventory.GetTextDataType(session)
                }.Select(type => type.Name));

                session.BeginTransaction();
                session.CreateCommand("DELETE FROM CONFIGURATIONDATATYPE WHERE NAME = 'Text'").ExecuteNonQuery();
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetTextDataType(session));
                session.RollbackTransaction();
            }
        }
    }
}
