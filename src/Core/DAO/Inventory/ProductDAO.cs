/*
 * Reads and writes products, with their product type name joined in. Every object read goes
 * through Products, which calls AcceptValues on each loaded product. Every write goes through
 * Stored, which does the same after the statement, so OriginalValues mirrors the stored row for
 * objects that passed through here. Persist compares the current values with that snapshot and
 * skips the write when nothing differs. Info reads map the same SELECT without building a Product.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// Products (PRODUCT), unique by name within their type (PRODUCTTYPEID). A product loaded or
    /// saved here has its stored values in OriginalValues; Persist writes it only when they changed.
    /// </summary>
    public class ProductDAO : BaseDAO<ProductDAO, Product>
    {
        /// <summary>
        /// Ends with a space so a condition can be appended. The LEFT JOIN keeps products without a
        /// type, whose type columns come back null. Column positions 0 to 8 are the ones ReadInfo
        /// and ReadProduct read.
        /// </summary>
        private const string SelectSQL =
            "SELECT p.PRODUCT_ID, p.NAME, p.MANUFACTURER, p.PARTNUMBER, p.PRODUCTTYPEID, t.NAME, p.VENDOR, p.MAINTENANCEVENDOR, p.PRICE " +
            "FROM PRODUCT p LEFT JOIN PRODUCTTYPE t ON t.PRODUCTTYPEID = p.PRODUCTTYPEID ";

        /// <summary>The product the info stands for.</summary>
        public Product Convert(DBSession session, ProductInfo productInfo)
        {
            // The info is checked for null before its Id is read.
            ValueUtility.AssertNotNullObject("productInfo", productInfo);
            return Retrieve(session, productInfo.Id);
        }

        /// <summary>Inserts the product; it gets its id.</summary>
        public void Create(DBSession session, Product product)
        {
            // The new key is set on the product before Stored takes the snapshot.
            product.Id = (int)ExecuteScalar(session,
                "INSERT INTO PRODUCT (NAME, MANUFACTURER, PARTNUMBER, PRODUCTTYPEID, VENDOR, MAINTENANCEVENDOR, PRICE) " +
                "VALUES (@name, @manufacturer, @partNumber, @type, @vendor, @maintenanceVendor, @price) RETURNING PRODUCT_ID",
                Parameters(product));
            Stored(session, product);
        }

        public void Delete(DBSession session, Product product)
        {
            ValueUtility.AssertNotNullObject("product", product);
            DeleteRow(session, product, product.Id, "DELETE FROM PRODUCT WHERE PRODUCT_ID = @id");
        }

        /// <summary>The products of exactly that name, of any type.</summary>
        public ProductCollection FindByName(DBSession session, string name)
        {
            // The database compares the name with =.
            return Products(session, "WHERE p.NAME = @name ORDER BY p.PRODUCT_ID", new DBParameter("name", name));
        }

        /// <summary>The product of that name and type name (null: no type); ObjectNotFoundException when there is none.</summary>
        public Product Get(DBSession session, string name, string typeName)
        {
            // IS NOT DISTINCT FROM lets a null typeName match products with no type, whose t.NAME
            // is null through the LEFT JOIN; a plain = would match nothing there. The not-found
            // key reads like "Mouse (Input)", or "Mouse ()" for a null type.
            return Found(Products(session, "WHERE p.NAME = @name AND t.NAME IS NOT DISTINCT FROM @type",
                new DBParameter("name", name), new DBParameter("type", typeName)).FirstOrDefault(), typeof(Product).Name, name + " (" + typeName + ")");
        }

        public ProductCollection GetAll(DBSession session)
        {
            // Sorted by name, then by id, so products with the same name keep a fixed order.
            return Products(session, "ORDER BY p.NAME, p.PRODUCT_ID");
        }

        public ProductInfoCollection GetAllInfos(DBSession session)
        {
            // Builds infos only, without AcceptValues or Track.
            return QueryInto(session, new ProductInfoCollection(), SelectSQL + "ORDER BY p.NAME, p.PRODUCT_ID", row => ReadInfo(row, new ProductInfo()));
        }

        /// <summary>Inserts a new product (Id 0); otherwise updates it when its values differ from the stored ones.</summary>
        public override void Persist(DBSession session, Product product)
        {
            ValueUtility.AssertNotNullObject("product", product);
            // Id 0 means the product is not stored yet.
            if (product.Id == 0)
            {
                Create(session, product);
            }
            else if (IsUnchanged(product))
            {
                // An unchanged product is only registered with the session: no statement runs and
                // MarkStale is not called.
                Track(session, product);
            }
            else
            {
                Update(session, product);
            }
        }

        /// <summary>The product; ObjectNotFoundException when there is none.</summary>
        public Product Retrieve(DBSession session, object id)
        {
            // ProductTypeDAO.ToId turns the argument into the parameter value, and the argument as
            // given is what Found reports.
            return Found(Products(session, "WHERE p.PRODUCT_ID = @id", new DBParameter("id", ProductTypeDAO.ToId(id))).FirstOrDefault(), typeof(Product).Name, id);
        }

        /// <summary>The product's info; ObjectNotFoundException when there is none.</summary>
        public ProductInfo RetrieveInfo(DBSession session, object id)
        {
            return Found(Query(session, SelectSQL + "WHERE p.PRODUCT_ID = @id", row => ReadInfo(row, new ProductInfo()),
                new DBParameter("id", ProductTypeDAO.ToId(id))).FirstOrDefault(), typeof(Product).Name, id);
        }

        /// <summary>Updates the stored product; ObjectNotFoundException when it is not stored.</summary>
        public void Update(DBSession session, Product product)
        {
            ValueUtility.AssertNotNullObject("product", product);
            // ExecuteById gets the type name and the id for its not-found report, along with the
            // update and the same parameters Create uses.
            ExecuteById(session, typeof(Product).Name, product.Id,
                "UPDATE PRODUCT SET NAME = @name, MANUFACTURER = @manufacturer, PARTNUMBER = @partNumber, PRODUCTTYPEID = @type, " +
                "VENDOR = @vendor, MAINTENANCEVENDOR = @maintenanceVendor, PRICE = @price WHERE PRODUCT_ID = @id", Parameters(product));
            Stored(session, product);
        }

        private void Stored(DBSession session, Product product)
        {
            // AcceptValues comes after the write so the snapshot matches what is now stored; the
            // next comparison in Persist relies on it.
            product.AcceptValues();
            MarkStale();
            Track(session, product);
        }

        private static bool IsUnchanged(Product product)
        {
            Dictionary<string, object> current = product.CurrentValues();
            // The product counts as unchanged when both sides hold the same keys and every value
            // is equal by object.Equals. For example, OriginalValues {Name "A", Price 5} against
            // current {Name "A", Price 6} differs and leads to Update. An empty snapshot matches
            // only an empty set of current values.
            return product.OriginalValues.Count == current.Count
                && current.All(value => product.OriginalValues.ContainsKey(value.Key) && Equals(product.OriginalValues[value.Key], value.Value));
        }

        private static DBParameter[] Parameters(Product product)
        {
            // Name, manufacturer, part number and type come from SummaryInfo, and the rest from
            // the product itself; a product with no type writes null into PRODUCTTYPEID.
            ProductInfo info = product.SummaryInfo;
            return new[]
            {
                new DBParameter("name", info.Name),
                new DBParameter("manufacturer", info.Manufacturer),
                new DBParameter("partNumber", info.PartNumber),
                new DBParameter("type", info.Type == null ? (object)null : info.Type.Id),
                new DBParameter("vendor", product.Vendor),
                new DBParameter("maintenanceVendor", product.MaintenanceVendor),
                new DBParameter("price", product.Price),
            };
        }

        private ProductCollection Products(DBSession session, string condition, params DBParameter[] parameters)
        {
            ProductCollection products = new ProductCollection();
            foreach (Product product in Query(session, SelectSQL + condition, ReadProduct, parameters))
            {
                // Takes the snapshot of the loaded values, so a later Persist with no edits writes
                // nothing.
                product.AcceptValues();
                products.Add(Track(session, product));
            }
            return products;
        }

        private static Product ReadProduct(IDataRecord row)
        {
            Product product = new Product();
            ReadInfo(row, product.SummaryInfo);
            product.Vendor = row.IsDBNull(6) ? null : row.GetString(6);
            product.MaintenanceVendor = row.IsDBNull(7) ? null : row.GetString(7);
            // PRICE is read as non-null.
            product.Price = row.GetDecimal(8);
            return product;
        }

        private static ProductInfo ReadInfo(IDataRecord row, ProductInfo info)
        {
            info.Id = row.GetInt32(0);
            info.Name = row.GetString(1);
            info.Manufacturer = row.IsDBNull(2) ? null : row.GetString(2);
            info.PartNumber = row.IsDBNull(3) ? null : row.GetString(3);
            // A null PRODUCTTYPEID gives no type; otherwise the joined type name fills the info.
            info.Type = row.IsDBNull(4) ? null : new ProductTypeInfo { Id = row.GetInt32(4), Name = row.GetString(5) };
            return info;
        }
    }
}
