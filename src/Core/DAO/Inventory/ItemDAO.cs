using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// Items (ITEM). An item read here is the instance its asset's Items hold (the asset is read
    /// with it), so removing it from there deletes it when the asset is persisted; an item whose
    /// asset no longer exists has no Asset. Persist writes a stored item only when its values
    /// differ from those last read or written, so a batch update in between is not undone.
    /// </summary>
    public class ItemDAO : BaseDAO<ItemDAO, Item>
    {
        private const string Columns =
            "WS_NUM, SOURCE, SERIALNUMBER, PRODUCT, PRODUCTTYPE, MANUFACTURER, PARTNUMBER, PURCHASEVENDOR, MAINTENANCEVENDOR, PRICE";

        private const string SelectSQL =
            "SELECT i.ITEM_ID, i.WS_NUM, i.SOURCE, i.SERIALNUMBER, i.PRODUCT, i.PRODUCTTYPE, i.MANUFACTURER, i.PARTNUMBER, " +
            "i.PURCHASEVENDOR, i.MAINTENANCEVENDOR, i.PRICE, w.WS_NUM FROM ITEM i LEFT JOIN WORKSTAT w ON w.WS_NUM = i.WS_NUM ";

        // The stored values of a deleted item: it is not written again.
        private static readonly object[] Deleted = new object[0];

        private readonly ConditionalWeakTable<Item, object[]> _stored = new ConditionalWeakTable<Item, object[]>();

        /// <summary>Inserts the item, which must belong to an asset; it gets its id.</summary>
        public void Create(DBSession session, Item item)
        {
            object[] values = Values(item);
            item.Id = (int)ExecuteScalar(session, "INSERT INTO ITEM (" + Columns + ") VALUES (" + ParameterNames() + ") RETURNING ITEM_ID",
                Parameters(values).ToArray());
            Stored(session, item, values);
        }

        /// <summary>The items made from the product of that name (ITEM.PRODUCT).</summary>
        public ItemCollection FindByProduct(DBSession session, string product)
        {
            return Items(session, "WHERE i.PRODUCT = @product ORDER BY i.ITEM_ID", new DBParameter("product", product));
        }

        /// <summary>The items with that serial number, soft-deleted ones too.</summary>
        public ItemCollection FindBySerialNumber(DBSession session, string serialNumber)
        {
            return Items(session, "WHERE i.SERIALNUMBER = @serial ORDER BY i.ITEM_ID", new DBParameter("serial", serialNumber));
        }

        /// <summary>
        /// Inserts a new item (Id 0); otherwise updates it when its values changed. An item without
        /// an asset keeps its stored WS_NUM; a deleted one is not written.
        /// </summary>
        public override void Persist(DBSession session, Item item)
        {
            ValueUtility.AssertNotNullObject("item", item);
            if (item.Id == 0)
            {
                Create(session, item);
                return;
            }
            object[] values = Values(item);
            object[] stored;
            bool known = _stored.TryGetValue(item, out stored);
            if (known && ReferenceEquals(stored, Deleted))
            {
                return;
            }
            if (!known || !stored.SequenceEqual(values))
            {
                List<DBParameter> parameters = Parameters(values);
                parameters.Add(new DBParameter("id", item.Id));
                // Without an asset (@p0 NULL), the stored WS_NUM stays.
                if (Execute(session, "UPDATE ITEM SET (" + Columns + ") = (COALESCE(@p0, WS_NUM), " + ParameterNames(1) +
                    ") WHERE ITEM_ID = @id", parameters.ToArray()) == 0)
                {
                    throw new ObjectNotFoundException(typeof(Item).Name, item.Id);
                }
            }
            Stored(session, item, values);
        }

        /// <summary>The item; ObjectNotFoundException when there is none.</summary>
        public Item Retrieve(DBSession session, object id)
        {
            return Found(Items(session, "WHERE i.ITEM_ID = @id", new DBParameter("id", ProductTypeDAO.ToId(id))).FirstOrDefault(), typeof(Item).Name, id);
        }

        /// <summary>Reads the items of the assets into their Items.</summary>
        internal void LoadItems(DBSession session, IList<Asset> assets)
        {
            if (assets.Count == 0)
            {
                return;
            }
            Dictionary<int, Asset> byId = assets.ToDictionary(asset => asset.Id);
            foreach (Item item in Query(session, SelectSQL + "WHERE i.WS_NUM = ANY(@ids) ORDER BY i.ITEM_ID", ReadItem,
                new DBParameter("ids", byId.Keys.ToArray())))
            {
                byId[item.Asset.Id].Items.Add(item);
                Remember(session, item);
            }
        }

        /// <summary>Deletes the item removed from the asset, unless it has moved to another asset since; it is not written again.</summary>
        internal void Delete(DBSession session, Item item, Asset asset)
        {
            Execute(session, "DELETE FROM ITEM WHERE ITEM_ID = @id AND WS_NUM = @asset",
                new DBParameter("id", item.Id), new DBParameter("asset", asset.Id));
            _stored.AddOrUpdate(item, Deleted);
            session.Detach(item);
            MarkStale();
        }

        private void Stored(DBSession session, Item item, object[] values)
        {
            _stored.AddOrUpdate(item, values);
            MarkStale();
            Track(session, item);
        }

        private Item Remember(DBSession session, Item item)
        {
            _stored.AddOrUpdate(item, Values(item));
            return Track(session, item);
        }

        private static object[] Values(Item item)
        {
            return new object[]
            {
                item.Asset == null ? null : (object)item.Asset.Id, (int)item.Source, item.SerialNumber, item.ProductInfo.Product,
                item.ProductInfo.ProductType, item.ProductInfo.Manufacturer, item.ProductInfo.PartNumber, item.PurchaseVendor,
                item.MaintenanceContractInfo.Vendor, item.PurchaseInfo.Price
            };
        }

        /// <summary>@p0, @p1, ... for the columns from the first one given.</summary>
        private static string ParameterNames(int first = 0)
        {
            return string.Join(", ", Columns.Split(',').Select((column, i) => "@p" + i).Skip(first));
        }

        private static List<DBParameter> Parameters(object[] values)
        {
            return values.Select((value, i) => new DBParameter("p" + i, value)).ToList();
        }

        /// <summary>
        /// The items of the rows, each the instance its asset's Items hold (each asset read once);
        /// an item whose asset is gone comes without Asset.
        /// </summary>
        private ItemCollection Items(DBSession session, string condition, params DBParameter[] parameters)
        {
            ItemCollection items = new ItemCollection();
            Dictionary<int, Asset> assets = new Dictionary<int, Asset>();
            foreach (Item read in Query(session, SelectSQL + condition, ReadItem, parameters))
            {
                Asset asset = null;
                if (read.Asset != null && !assets.TryGetValue(read.Asset.Id, out asset))
                {
                    asset = AssetDAO.Instance().Retrieve(session, read.Asset.Id);
                    assets.Add(asset.Id, asset);
                }
                items.Add(asset == null ? Remember(session, read) : asset.Items.First(item => item.Id == read.Id));
            }
            return items;
        }

        /// <summary>The item, with an Asset holding only the id when the asset exists (the caller puts the real asset in).</summary>
        private static Item ReadItem(IDataRecord row)
        {
            Item item = new Item();
            item.Id = row.GetInt32(0);
            item.Asset = row.IsDBNull(11) ? null : new Asset { Id = row.GetInt32(1) };
            item.Source = (ItemSource)row.GetInt32(2);
            item.SerialNumber = Text(row, 3);
            item.ProductInfo.Product = Text(row, 4);
            item.ProductInfo.ProductType = Text(row, 5);
            item.ProductInfo.Manufacturer = Text(row, 6);
            item.ProductInfo.PartNumber = Text(row, 7);
            item.PurchaseVendor = Text(row, 8);
            item.MaintenanceContractInfo.Vendor = Text(row, 9);
            item.PurchaseInfo.Price = row.GetDecimal(10);
            return item;
        }

        private static string Text(IDataRecord row, int i)
        {
            return row.IsDBNull(i) ? null : row.GetString(i);
        }
    }
}
