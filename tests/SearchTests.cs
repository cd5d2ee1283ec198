/*
 * Checks the two text searches of Inventory: the asset search, and the master item search over
 * products. Both follow the same sequence. A SearchHandler is obtained, its Search is run, and the
 * results are then read as a DataSet whose table is reduced to a sorted array of ids. Test data is
 * tagged with a Unique token so that only rows from this run can match the terms.
 */
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;
using Xunit;
using static BrariVan.Business.Inventory.Tests.DatabaseFixture;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class SearchTests
    {
        /// <summary>The ids of the result, whose table keeps its columns even when empty.</summary>
        private static int[] Ids(DataSet results, string table, string column)
        {
            // The column check runs first, so an empty result still has to come back as a table
            // with its columns, not as a missing table.
            Assert.True(results.Tables[table].Columns.Contains(column));
            // Ids are sorted ascending, so each comparison with an expected array does not depend
            // on the order of the result rows.
            return results.Tables[table].Rows.Cast<DataRow>().Select(row => (int)row[column]).OrderBy(id => id).ToArray();
        }

        private static int[] SearchInventory(Inventory inventory, DBSession session, string terms)
        {
            // The handler does nothing until Search is called. IsCompleted must be true right
            // after Search returns, so the search runs synchronously here.
            SearchHandler handler = inventory.SearchInventory(session, terms);
            handler.Search();
            Assert.True(handler.IsCompleted);
            // Asset search results come back in the VWORKSTATWITHUSER table, keyed by WS_NUM.
            return Ids(inventory.GetInventorySearchResults(session, handler), "VWORKSTATWITHUSER", "WS_NUM");
        }

        [Fact]
        public void InventorySearchFindsActiveAssetsByTheirNameTheirUsersNameOrTheirItems()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                string token = Unique("s");
                // The user's full name contains token+"user", so a search for that text can only
                // match through the asset's user.
                int user = Insert(session, "INSERT INTO TIUSER (FULLNAME) VALUES (@v0) RETURNING USERID", "Pat " + token + "user");
                int named = Insert(session,
                    "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID, USERID) VALUES (@v0, 2, @v1) RETURNING WS_NUM", token + "pc desk", user);
                // This asset shares the user and the "pc" text with the first but has
                // WorkStationStateId 1. It never appears in the expected ids.
                Insert(session,
                    "INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID, USERID, WorkStationStateId) VALUES (@v0, 2, @v1, 1) RETURNING WS_NUM", token + "pc old", user);
                Asset holder = ProductTests.NewAsset(session, Unique("Holder"));
                Product product = ProductTests.NewProduct(token + "card", ProductTests.NewType(inventory, session));
                Item item = inventory.CreateItemFromProduct(session, holder, product);
                // The serial number is set after creation and saved with PersistItem, so the
                // search must match stored item fields, not only the values copied from the
                // product.
                item.SerialNumber = token + "serial";
                inventory.PersistItem(session, item);
                inventory.CreateItemFromProduct(session, holder, product);

                // The retired asset matches too, but is not listed.
                Assert.Equal(new[] { named }, SearchInventory(inventory, session, token + "PC"));
                // The terms split into two words, token+"pc" and "desk". Each word has to match,
                // because "pc nowhere" below finds nothing.
                Assert.Equal(new[] { named }, SearchInventory(inventory, session, token + "pc desk"));
                Assert.Equal(new[] { named }, SearchInventory(inventory, session, token + "user"));
                // Item serial numbers and product names lead to the asset that holds the item, so
                // both searches return the holder.
                Assert.Equal(new[] { holder.Id }, SearchInventory(inventory, session, token + "serial"));
                Assert.Equal(new[] { holder.Id }, SearchInventory(inventory, session, token + "card"));
                Assert.Empty(SearchInventory(inventory, session, token + "pc nowhere"));
                // Used as a LIKE pattern, the prefix, a "%" and "pc" would match the named asset.
                // The empty result shows the percent sign is matched literally.
                Assert.Empty(SearchInventory(inventory, session, token.Substring(0, 3) + "%pc"));
                // Empty terms give no results, not every asset.
                Assert.Empty(SearchInventory(inventory, session, ""));
            }
        }

        [Fact]
        public void MasterItemSearchFindsProductsByTheirTextOnceRun()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                string token = Unique("m");
                ProductTypeInfo type = ProductTests.NewType(inventory, session);
                Product product = ProductTests.NewProduct("Keyboard " + token, type);
                product.SummaryInfo.PartNumber = token + "-pn";
                inventory.CreateProduct(session, product);
                inventory.CreateProduct(session, ProductTests.NewProduct("Mouse " + token, type));

                // Only "Keyboard " plus the token matches both words, so the mouse product is left
                // out.
                SearchHandler handler = inventory.SearchMasterItems(session, "keyboard " + token);
                // Results are null until Search has run, not an empty DataSet.
                Assert.Null(inventory.GetMasterItemSearchResults(session, handler));
                handler.Search();
                DataSet results = inventory.GetMasterItemSearchResults(session, handler);
                Assert.Equal(new[] { product.Id }, Ids(results, "PRODUCT", "PRODUCT_ID"));
                // The result table is PRODUCT, keyed by PRODUCT_ID, and it carries the product's
                // NAME as stored, with its original capital letter.
                Assert.Equal("Keyboard " + token, results.Tables["PRODUCT"].Rows[0]["NAME"]);

                handler = inventory.SearchMasterItems(session, token);
                handler.Search();
                // The token alone appears in both product names, so both rows are returned.
                Assert.Equal(2, inventory.GetMasterItemSearchResults(session, handler).Tables["PRODUCT"].Rows.Count);
            }
        }
    }
}
