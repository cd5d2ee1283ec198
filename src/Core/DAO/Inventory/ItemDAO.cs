using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// Items (ITEM). An item read here has an Asset that carries only the asset's id (WS_NUM).
    /// Persist writes a stored item only when its values differ from those last read or written,
    /// so a batch update in between is not undone.
    /// </summary>
    public class ItemDAO : BaseDAO<ItemDAO, Item>
    {
        private const string Columns =
            "WS_NUM, SOURCE, SERIALNUMBER, PRODUCT, PRODUCTTYPE, MANUFACTURER, PARTNUMBER, PURCHASEVENDOR, MAINTENANCEVENDOR, PRICE";

        private const string SelectSQL = "SELECT ITEM_ID, " + Columns + " FROM ITEM ";

        private readonly ConditionalWeakTable<Item, object[]> _stored = new ConditionalWeakTable<Item, object[]>();

        /// <summary>Inserts the item, which must belong to an asset; it gets its id.</summary>
        public void Create(DBSession session, Item item)
        {
            ValueUtility.AssertNotNullObject("item", item);
            ValueUtility.AssertNotNullObject("item.Asset", item.Asset);
            object[] values = Values(item);
            item.Id = (int)ExecuteScalar(session, "INSERT INTO ITEM (" + Columns + ") VALUES (" + ParameterNames() + ") RETURNING ITEM_ID",
                Parameters(values).ToArray());
            Stored(session, item, values);
        }

        /// <summary>The items made from the product of that name (ITEM.PRODUCT).</summary>
        public ItemCollection FindByProduct(DBSession session, string product)
        {
            return Items(session, "WHERE PRODUCT = @product ORDER BY ITEM_ID", new DBParameter("product", product));
        }

        public ItemCollection FindBySerialNumber(DBSession session, string serialNumber)
        { throw new NotImplementedException(); }

        /// <summary>Inserts a new item (Id 0); otherwise updates it when its values changed.</summary>
        public override void Persist(DBSession session, Item item)
        {
            ValueUtility.AssertNotNullObject("item", item);
            if (item.Id == 0)
            {
                Create(session, item);
                return;
            }
            ValueUtility.AssertNotNullObject("item.Asset", item.Asset);
            object[] values = Values(item);
            object[] stored;
            if (!_stored.TryGetValue(item, out stored) || !stored.SequenceEqual(values))
            {
                List<DBParameter> parameters = Parameters(values);
                parameters.Add(new DBParameter("id", item.Id));
                if (Execute(session, "UPDATE ITEM SET (" + Columns + ") = (" + ParameterNames() + ") WHERE ITEM_ID = @id", parameters.ToArray()) == 0)
                {
                    throw new ObjectNotFoundException(typeof(Item).Name, item.Id);
                }
            }
            Stored(session, item, values);
        }

        /// <summary>The item; ObjectNotFoundException when there is none.</summary>
        public Item Retrieve(DBSession session, object id)
        {
            Item item = Items(session, "WHERE ITEM_ID = @id", new DBParameter("id", ProductTypeDAO.ToId(id))).FirstOrDefault();
            if (item == null)
            {
                throw new ObjectNotFoundException(typeof(Item).Name, id);
            }
            return item;
        }

        private void Stored(DBSession session, Item item, object[] values)
        {
            _stored.AddOrUpdate(item, values);
            MarkStale();
            Track(session, item);
        }

        private static object[] Values(Item item)
        {
            return new object[]
            {
                item.Asset.Id, (int)item.Source, item.SerialNumber, item.ProductInfo.Product, item.ProductInfo.ProductType,
                item.ProductInfo.Manufacturer, item.ProductInfo.PartNumber, item.PurchaseVendor, item.MaintenanceContractInfo.Vendor,
                item.PurchaseInfo.Price
            };
        }

        private static string ParameterNames()
        {
            return string.Join(", ", Columns.Split(',').Select((column, i) => "@p" + i));
        }

        private static List<DBParameter> Parameters(object[] values)
        {
            return values.Select((value, i) => new DBParameter("p" + i, value)).ToList();
        }

        private ItemCollection Items(DBSession session, string condition, params DBParameter[] parameters)
        {
            ItemCollection items = new ItemCollection();
            foreach (Item item in Query(session, SelectSQL + condition, ReadItem, parameters))
            {
                _stored.AddOrUpdate(item, Values(item));
                items.Add(Track(session, item));
            }
            return items;
        }

        private static Item ReadItem(IDataRecord row)
        {
            Item item = new Item();
            item.Id = row.GetInt32(0);
            item.Asset = new Asset { Id = row.GetInt32(1) };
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
