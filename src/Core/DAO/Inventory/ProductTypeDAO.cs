using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// Product types (PRODUCTTYPE), unique by name. Persist writes a stored type only when its name
    /// differs from the one last read or written.
    /// </summary>
    public class ProductTypeDAO : BaseDAO<ProductTypeDAO, ProductType>
    {
        private const string SelectSQL = "SELECT PRODUCTTYPEID, NAME FROM PRODUCTTYPE ";

        private readonly ConditionalWeakTable<ProductType, string> _storedNames = new ConditionalWeakTable<ProductType, string>();

        /// <summary>The product type the info stands for.</summary>
        public ProductType Convert(DBSession session, ProductTypeInfo productTypeInfo)
        {
            ValueUtility.AssertNotNullObject("productTypeInfo", productTypeInfo);
            return Retrieve(session, productTypeInfo.Id);
        }

        /// <summary>Inserts the product type and returns its new id.</summary>
        public object Create(DBSession session, ProductType productType)
        {
            ValueUtility.AssertNotNullObject("productType", productType);
            productType.Id = (int)ExecuteScalar(session, "INSERT INTO PRODUCTTYPE (NAME) VALUES (@name) RETURNING PRODUCTTYPEID",
                new DBParameter("name", productType.Name));
            Stored(session, productType);
            return productType.Id;
        }

        /// <summary>Deletes the product type; a type that products still have is not deleted (the database refuses).</summary>
        public void Delete(DBSession session, ProductType productType)
        {
            ValueUtility.AssertNotNullObject("productType", productType);
            DeleteRow(session, productType, productType.Id, "DELETE FROM PRODUCTTYPE WHERE PRODUCTTYPEID = @id");
        }

        /// <summary>The product types of exactly that name.</summary>
        public ProductTypeInfoCollection FindByName(DBSession session, string name)
        {
            return QueryInto(session, new ProductTypeInfoCollection(), SelectSQL + "WHERE NAME = @name ORDER BY PRODUCTTYPEID", ReadInfo, new DBParameter("name", name));
        }

        /// <summary>The product type of that name; ObjectNotFoundException when there is none.</summary>
        public ProductType Get(DBSession session, string name)
        {
            return Single(session, "WHERE NAME = @name", name, new DBParameter("name", name));
        }

        public ProductTypeCollection GetAll(DBSession session)
        {
            return QueryInto(session, new ProductTypeCollection(), SelectSQL + "ORDER BY NAME", row => Loaded(session, ReadProductType(row)));
        }

        public ProductTypeInfoCollection GetAllInfos(DBSession session)
        {
            return QueryInto(session, new ProductTypeInfoCollection(), SelectSQL + "ORDER BY NAME", ReadInfo);
        }

        /// <summary>Inserts a new product type (Id 0); otherwise updates it when its name changed.</summary>
        public override void Persist(DBSession session, ProductType productType)
        {
            ValueUtility.AssertNotNullObject("productType", productType);
            string storedName;
            if (productType.Id == 0)
            {
                Create(session, productType);
            }
            else if (_storedNames.TryGetValue(productType, out storedName) && storedName == productType.Name)
            {
                Track(session, productType);
            }
            else
            {
                Update(session, productType);
            }
        }

        /// <summary>The product type; ObjectNotFoundException when there is none.</summary>
        public ProductType Retrieve(DBSession session, object id)
        {
            return Single(session, "WHERE PRODUCTTYPEID = @id", id, new DBParameter("id", ToId(id)));
        }

        /// <summary>The product type's info; ObjectNotFoundException when there is none.</summary>
        public ProductTypeInfo RetrieveInfo(DBSession session, object id)
        {
            return Found(Query(session, SelectSQL + "WHERE PRODUCTTYPEID = @id", ReadInfo, new DBParameter("id", ToId(id))).FirstOrDefault(),
                typeof(ProductType).Name, id);
        }

        /// <summary>Updates the stored product type; ObjectNotFoundException when it is not stored.</summary>
        public void Update(DBSession session, ProductType productType)
        {
            ValueUtility.AssertNotNullObject("productType", productType);
            ExecuteById(session, typeof(ProductType).Name, productType.Id, "UPDATE PRODUCTTYPE SET NAME = @name WHERE PRODUCTTYPEID = @id",
                new DBParameter("name", productType.Name));
            Stored(session, productType);
        }

        /// <summary>An id passed as object (a number or its text) as int; null gives 0, which no row has.</summary>
        internal static int ToId(object id)
        {
            return id == null ? 0 : System.Convert.ToInt32(id, CultureInfo.InvariantCulture);
        }

        private ProductType Single(DBSession session, string where, object key, params DBParameter[] parameters)
        {
            return Loaded(session, Found(Query(session, SelectSQL + where, ReadProductType, parameters).FirstOrDefault(), typeof(ProductType).Name, key));
        }

        private ProductType Loaded(DBSession session, ProductType productType)
        {
            _storedNames.AddOrUpdate(productType, productType.Name);
            return Track(session, productType);
        }

        private void Stored(DBSession session, ProductType productType)
        {
            MarkStale();
            Loaded(session, productType);
        }

        private static ProductType ReadProductType(IDataRecord row)
        {
            return new ProductType { Id = row.GetInt32(0), Name = row.GetString(1) };
        }

        private static ProductTypeInfo ReadInfo(IDataRecord row)
        {
            return new ProductTypeInfo { Id = row.GetInt32(0), Name = row.GetString(1) };
        }
    }
}
