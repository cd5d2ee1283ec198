/*
 * Exercises the product and product-type operations of Inventory against a live database through
 * one DBSession per test. Each test opens an administrator session and an Inventory instance,
 * builds its own rows, and checks results by reading them back through the same session. NewAsset,
 * NewType and NewProduct are shared builders that SearchTests also calls. NewAsset inserts a
 * WORKSTAT row directly with SQL. NewType goes through Inventory. NewProduct only builds an
 * unsaved object. The tests never roll back, so they depend on names from Unique not colliding
 * with rows left by earlier runs.
 */
using System;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>
    /// Belonging to the xUnit "Database" collection keeps these tests from running in parallel with
    /// the other database test classes that share the fixture.
    /// </summary>
    [Collection("Database")]
    public class ProductTests
    {
        /// <summary>A new asset (WORKSTAT row).</summary>
        internal static Asset NewAsset(DBSession session, string name)
        {
            // The row is written straight into WORKSTAT rather than through Inventory, and the
            // WS_NUM from RETURNING becomes the asset's Id. The Asset holds nothing but that Id,
            // so its Items list starts empty in memory.
            return new Asset { Id = Insert(session, "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES (@v0, 2) RETURNING WS_NUM", name) };
        }

        /// <summary>
        /// Creates a product type with a fresh name and reads it back as a ProductTypeInfo, so
        /// callers get both the generated Id and the stored Name.
        /// </summary>
        internal static ProductTypeInfo NewType(Inventory inventory, DBSession session)
        {
            // CreateProductType returns the new id as an object, which is passed straight to
            // GetProductTypeInfo without casting.
            return inventory.GetProductTypeInfo(session, inventory.CreateProductType(session, new ProductType { Name = Unique("Type") }));
        }

        /// <summary>
        /// Builds a product in memory only; nothing is written until a caller passes it to
        /// CreateProduct or CreateItemFromProduct. A null type is allowed and gives an untyped
        /// product.
        /// </summary>
        internal static Product NewProduct(string name, ProductTypeInfo type)
        {
            // The vendor strings and the price 12.5 are the values that later assertions expect to
            // find copied into stored products and items.
            Product product = new Product { Vendor = "Acme", MaintenanceVendor = "FixIt", Price = 12.5m };
            product.SummaryInfo.Name = name;
            product.SummaryInfo.Manufacturer = "Maker";
            product.SummaryInfo.PartNumber = "PN-1";
            product.SummaryInfo.Type = type;
            return product;
        }

        [Fact]
        public void ProductIsCreatedReadListedFoundConvertedUpdatedAndDeleted()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                ProductTypeInfo type = NewType(inventory, session);
                string name = Unique("Mouse");
                inventory.CreateProduct(session, NewProduct(name, type));

                // A product is looked up by the pair of its name and its type's name. This read
                // also fills product.Id, which the rest of the test relies on.
                Product product = inventory.GetProduct(session, name, type.Name);
                Assert.Equal(new object[] { "Maker", "PN-1", type.Id, type.Name, "Acme", "FixIt", 12.5m },
                    new object[] { product.SummaryInfo.Manufacturer, product.SummaryInfo.PartNumber, product.SummaryInfo.Type.Id,
                        product.SummaryInfo.Type.Name, product.Vendor, product.MaintenanceVendor, product.Price });
                Assert.Equal(name, inventory.GetProduct(session, product.Id).SummaryInfo.Name);
                Assert.Equal(name, inventory.GetProductInfo(session, product.Id).Name);
                Assert.Contains(inventory.GetAllProducts(session), p => p.Id == product.Id);
                Assert.Contains(inventory.GetAllProductInfos(session), info => info.Id == product.Id && info.Type.Name == type.Name);
                // Searching by this run's unique name must return exactly this one product.
                Assert.Equal(new[] { product.Id }, inventory.FindProductsByName(session, name).Select(p => p.Id));
                // Converting the lightweight ProductInfo back into a full Product must carry the
                // vendor field, which ProductInfo itself does not expose here.
                Assert.Equal("Acme", inventory.Convert(session, inventory.GetProductInfo(session, product.Id)).Vendor);

                // UpdateProduct and PersistProduct both write an existing product. The stored row
                // must show the price from the first write and the vendor from the second, so
                // neither write may overwrite the other's field with stale data.
                product.Price = 20m;
                inventory.UpdateProduct(session, product);
                product.Vendor = "Other";
                inventory.PersistProduct(session, product);
                Product stored = inventory.GetProduct(session, product.Id);
                Assert.Equal(new object[] { 20m, "Other" }, new object[] { stored.Price, stored.Vendor });

                // After the delete, a read by id must fail with ObjectNotFoundException rather
                // than return null.
                inventory.DeleteProduct(session, stored);
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProduct(session, product.Id));
            }
        }

        [Fact]
        public void ItemMadeFromProductCopiesItsValuesAndBelongsToTheAsset()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                ProductTypeInfo type = NewType(inventory, session);
                Product product = NewProduct(Unique("Disk"), type);
                Asset asset = NewAsset(session, Unique("PC"));

                // The product passed here was never saved with CreateProduct, yet the item still
                // receives its values. This shows the item copies fields from the object it is
                // given rather than reading from a stored product.
                Item item = inventory.CreateItemFromProduct(session, asset, product);

                // CreateItemFromProduct also adds the new item to the in-memory asset's Items
                // collection, not only to the database.
                Assert.Contains(item, asset.Items);
                Item stored = inventory.GetItem(session, item.Id);
                // The item's Source must be ItemSource.Manual. The reload must also show every
                // copied field: the name, the type name, the manufacturer, the part number, both
                // vendors and the price.
                Assert.Equal(new object[] { asset.Id, ItemSource.Manual, product.SummaryInfo.Name, type.Name, "Maker", "PN-1", "Acme", "FixIt", 12.5m },
                    new object[] { stored.Asset.Id, stored.Source, stored.ProductInfo.Product, stored.ProductInfo.ProductType,
                        stored.ProductInfo.Manufacturer, stored.ProductInfo.PartNumber, stored.PurchaseVendor,
                        stored.MaintenanceContractInfo.Vendor, stored.PurchaseInfo.Price });

                // A product without a type clears the item's type.
                product.SummaryInfo.Type = null;
                // Both fields are changed so a single call shows that the type is cleared and the
                // part number is overwritten.
                product.SummaryInfo.PartNumber = "PN-2";
                // The assertions that follow read the in-memory item, so this checks what
                // CopyProductInformation sets on the object, not what is stored.
                inventory.CopyProductInformation(session, product, stored);
                Assert.Equal(new object[] { null, "PN-2" }, new object[] { stored.ProductInfo.ProductType, stored.ProductInfo.PartNumber });
            }
        }

        [Fact]
        public void ProductNameIsUniqueWithinItsType()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                ProductTypeInfo first = NewType(inventory, session);
                ProductTypeInfo second = NewType(inventory, session);
                string name = Unique("Screen");
                // The same name must be refused in the same type but accepted in a different type,
                // because uniqueness is per type.
                inventory.CreateProduct(session, NewProduct(name, first));

                // Assert.Throws returns the exception so its ErrorCode can be checked to be
                // ProductAlreadyExists rather than some other InventoryException.
                InventoryException refused = Assert.Throws<InventoryException>(() => inventory.CreateProduct(session, NewProduct(name, first)));
                Assert.Equal(InventoryErrorCode.ProductAlreadyExists, refused.ErrorCode);

                inventory.CreateProduct(session, NewProduct(name, second));
                // FindProductsByName matches on name alone, across types, so both typed copies are
                // returned.
                Assert.Equal(2, inventory.FindProductsByName(session, name).Count);

                // Saving one into the other's type is refused too.
                Product moved = inventory.GetProduct(session, name, second.Name);
                // Moving the product into the first type would create a second product of that
                // name in that type, so saving it must fail.
                moved.SummaryInfo.Type = first;
                Assert.Throws<InventoryException>(() => inventory.PersistProduct(session, moved));
                // After the refused save, the stored product must still be in the second type, so
                // the failed PersistProduct must not have written the row.
                Assert.Equal(second.Name, inventory.GetProduct(session, moved.Id).SummaryInfo.Type.Name);

                // A product with no type is created, and is unique by name among the untyped ones.
                inventory.CreateProduct(session, NewProduct(name, null));
                // Passing null as the type name selects the untyped product. By now three products
                // share this name, so the lookup has to distinguish null from both typed ones.
                Assert.Null(inventory.GetProduct(session, name, null).SummaryInfo.Type);
                refused = Assert.Throws<InventoryException>(() => inventory.CreateProduct(session, NewProduct(name, null)));
                Assert.Equal(InventoryErrorCode.ProductAlreadyExists, refused.ErrorCode);
            }
        }

        [Fact]
        public void SavedProductCascadesToItemsMadeFromItOnlyWhenAsked()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // Two products are made in the same type with separate Unique names, which the
                // uniqueness rule above requires. Items are made from each, so the test can check
                // that only items of the saved product change.
                ProductTypeInfo type = NewType(inventory, session);
                Asset asset = NewAsset(session, Unique("PC"));
                string name = Unique("Card");
                string otherName = Unique("Card");
                inventory.CreateProduct(session, NewProduct(name, type));
                inventory.CreateProduct(session, NewProduct(otherName, type));
                Product product = inventory.GetProduct(session, name, type.Name);
                // Two items come from the same product, so the cascade must update every matching
                // item, not just the first.
                int[] made = { inventory.CreateItemFromProduct(session, asset, product).Id, inventory.CreateItemFromProduct(session, asset, product).Id };
                int other = inventory.CreateItemFromProduct(session, asset, inventory.GetProduct(session, otherName, type.Name)).Id;

                // Renamed: the items are found by the name they were made with, twice in a row.
                product.SummaryInfo.Name = name + "-2";
                product.SummaryInfo.Manufacturer = "NewMaker";
                // Passing true asks the save to pass the new name and manufacturer on to items
                // made from the product.
                inventory.PersistProduct(session, product, true);
                product.SummaryInfo.Name = name + "-3";
                // The second rename starts from the name written by the first save. Items must
                // still end at name-3, which shows the cascade finds items by the product's
                // current stored name, not by the name they were first made with.
                inventory.PersistProduct(session, product, true);
                foreach (int id in made)
                {
                    Item item = inventory.GetItem(session, id);
                    Assert.Equal(new[] { name + "-3", "NewMaker" }, new[] { item.ProductInfo.Product, item.ProductInfo.Manufacturer });
                }
                // The item made from the other product must keep its original name and
                // manufacturer after both cascading saves.
                Assert.Equal(new[] { otherName, "Maker" },
                    new[] { inventory.GetItem(session, other).ProductInfo.Product, inventory.GetItem(session, other).ProductInfo.Manufacturer });

                product.SummaryInfo.Name = name + "-4";
                // With false, only the product row changes. The items keep name-3 while the
                // product becomes name-4.
                inventory.PersistProduct(session, product, false);
                Assert.Equal(name + "-4", inventory.GetProduct(session, product.Id).SummaryInfo.Name);
                Assert.Equal(name + "-3", inventory.GetItem(session, made[0]).ProductInfo.Product);
            }
        }

        [Fact]
        public void UnknownProductsTypesAndItemsAreNotFound()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // This product is never saved. Setting its Id to -1 lets the update and delete
                // calls below aim at a row that does not exist.
                Product missing = NewProduct(Unique("Gone"), null);
                missing.Id = -1;
                // Every lookup, update and delete of an unknown product, type or item must throw
                // ObjectNotFoundException instead of returning null or doing nothing.
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProduct(session, -1));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProduct(session, Unique("Gone"), "Type"));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProductInfo(session, -1));
                Assert.Throws<ObjectNotFoundException>(() => inventory.UpdateProduct(session, missing));
                Assert.Throws<ObjectNotFoundException>(() => inventory.DeleteProduct(session, missing));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProductType(session, -1));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProductType(session, Unique("Gone")));
                // Converting a ProductTypeInfo checks the database, so an info with an unknown id
                // fails even though no name is involved.
                Assert.Throws<ObjectNotFoundException>(() => inventory.Convert(session, new ProductTypeInfo { Id = -1 }));
                Assert.Throws<ObjectNotFoundException>(() => inventory.UpdateProductType(session, new ProductType { Id = -1, Name = "x" }));
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetItem(session, -1));
                // Searching by name is the exception to this rule: no match gives an empty result,
                // not an exception.
                Assert.Empty(inventory.FindProductsByName(session, Unique("Gone")));
                // A null product is rejected with InventoryException, not with
                // ObjectNotFoundException or a null-reference error.
                Assert.Throws<InventoryException>(() => inventory.CreateProduct(session, null));
            }
        }

        [Fact]
        public void ProductTypeIsCreatedReadListedFoundUpdatedAndDeleted()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                string name = Unique("Type");
                // CreateProductType returns the new id typed as object, and the getters below
                // accept it in that form.
                object id = inventory.CreateProductType(session, new ProductType { Name = name });

                ProductType type = inventory.GetProductType(session, id);
                Assert.Equal(name, type.Name);
                Assert.Equal(type.Id, inventory.GetProductType(session, name).Id);
                Assert.Equal(name, inventory.GetProductTypeInfo(session, id).Name);
                Assert.Contains(inventory.GetAllProductTypes(session), t => t.Id == type.Id);
                Assert.Contains(inventory.GetAllProductTypeInfos(session), t => t.Name == name);
                // FindProductTypesByName must return only this run's type.
                Assert.Equal(new[] { type.Id }, inventory.FindProductTypesByName(session, name).Select(t => t.Id));
                Assert.Equal(name, inventory.Convert(session, inventory.GetProductTypeInfo(session, id)).Name);

                type.Name = name + "-2";
                inventory.UpdateProductType(session, type);
                // PersistProductType on a type with no Id creates it and sets added.Id. Later, on
                // the existing type, it updates in place and keeps type.Id, as the lookup by
                // name-4 confirms.
                ProductType added = new ProductType { Name = name + "-3" };
                inventory.PersistProductType(session, added);
                type.Name = name + "-4";
                inventory.PersistProductType(session, type);
                Assert.Equal(type.Id, inventory.GetProductType(session, name + "-4").Id);
                Assert.Equal(name + "-3", inventory.GetProductType(session, added.Id).Name);

                // Deleting the type makes its original id unknown, so the read by id throws
                // ObjectNotFoundException.
                inventory.DeleteProductType(session, type);
                Assert.Throws<ObjectNotFoundException>(() => inventory.GetProductType(session, id));
            }
        }

        [Fact]
        public void ProductTypeInUseOrOfATakenNameIsRefused()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                ProductTypeInfo type = NewType(inventory, session);
                // Having a product in the type is what blocks the delete below.
                inventory.CreateProduct(session, NewProduct(Unique("Pad"), type));

                // Delete takes a full ProductType, so the info is converted first. The delete must
                // be refused while a product still uses the type.
                Assert.Throws<InventoryException>(() => inventory.DeleteProductType(session, inventory.Convert(session, type)));
                // A second type with an existing type's name is refused too.
                Assert.Throws<InventoryException>(() => inventory.CreateProductType(session, new ProductType { Name = type.Name }));
                // The type must still be readable after both refusals, so neither refused call
                // removed or changed it.
                Assert.Equal(type.Name, inventory.GetProductTypeInfo(session, type.Id).Name);
            }
        }
    }
}
