/*
 * Reads and writes asset types, and rebuilds the whole type tree from ASSETTYPE for every object
 * read. LoadTree fetches every row in id order and links parents, children and system types in
 * memory. The public finders then filter that list and pass each hit through Track for the
 * session. Info reads skip the tree and map three columns with MapInfo. Persist keeps
 * SYSTEMASSETTYPEID consistent in the database: a new type takes its parent's system type or its
 * own new id, and an update rewrites the system type of the type and every descendant.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// Asset types (ASSETTYPE). Every type is read with the whole tree: its Parent, its child
    /// AssetTypes and its SystemAssetType (the root above it; a root is its own system type).
    /// </summary>
    public class AssetTypeDAO : BaseDAO<AssetTypeDAO, AssetType>
    {
        /// <summary>
        /// Compared with a row's SYSTEMASSETTYPEID in MapInfo to set IsComputer.
        /// </summary>
        private const int ComputerSystemAssetTypeId = 2;

        public AssetType Convert(DBSession session, AssetTypeInfo assetTypeInfo)
        {
            // Goes through Retrieve, so the whole tree is loaded and the result carries Parent,
            // children and SystemAssetType.
            return Retrieve(session, assetTypeInfo.Id);
        }

        /// <summary>Deletes the type's row; its child types must be gone already.</summary>
        public void Delete(DBSession session, AssetType assetType)
        {
            DeleteRow(session, assetType, assetType.Id, "DELETE FROM ASSETTYPE WHERE ASSETTYPEID = @id");
        }

        /// <summary>The types of that name (case ignored).</summary>
        public AssetTypeCollection FindByName(DBSession session, string name)
        {
            // Each call reloads the whole table and returns a fresh tree. Names are read with
            // GetString and so are never null, which means a null name matches nothing.
            return Tracked(session, LoadTree(session).Where(type => SameName(type, name)));
        }

        /// <summary>The types of that name below the parent (an AssetType or its id; null: the roots).</summary>
        public AssetTypeCollection FindByNameAndParent(DBSession session, string name, object parent)
        {
            // The parent comes in three forms: null looks for roots, an AssetType gives its Id,
            // and anything else goes through Convert.ToInt32, so "5" and 5L both become 5.
            int? parentId = parent == null ? (int?)null : parent is AssetType ? ((AssetType)parent).Id : System.Convert.ToInt32(parent);
            // A type whose stored parent id points at no loaded row gets no Parent in LoadTree, so
            // it counts as a root here.
            return Tracked(session, LoadTree(session).Where(type =>
                SameName(type, name) && (type.Parent == null ? parentId == null : type.Parent.Id == parentId)));
        }

        /// <summary>Every type, by id.</summary>
        public AssetTypeCollection GetAll(DBSession session)
        {
            return Tracked(session, LoadTree(session));
        }

        /// <summary>Every type as an info, by id.</summary>
        public AssetTypeInfoCollection GetAllInfos(DBSession session)
        {
            // Reads only the three info columns straight from the table, without building the
            // tree.
            return QueryInto(session, new AssetTypeInfoCollection(), "SELECT ASSETTYPEID, NAME, SYSTEMASSETTYPEID FROM ASSETTYPE ORDER BY ASSETTYPEID", MapInfo);
        }

        /// <summary>The types without a parent, by id.</summary>
        public AssetTypeCollection GetRoots(DBSession session)
        {
            // Roots include types whose parent id names no loaded row, because LoadTree leaves
            // Parent null for them.
            return Tracked(session, LoadTree(session).Where(type => type.Parent == null));
        }

        /// <summary>
        /// Inserts (Id 0) or updates the type. Its system type is its parent's (its own without a
        /// parent); on a move the sub-tree follows.
        /// </summary>
        public override void Persist(DBSession session, AssetType assetType)
        {
            // Only the parent's Id is used; the parent's stored row, not the in-memory parent,
            // decides the system type.
            int? parentId = assetType.Parent == null ? (int?)null : assetType.Parent.Id;
            object parentSystemId = null;
            if (parentId != null)
            {
                // A null result means there is no row for the parent id, and it is reported as a
                // missing AssetType with that id.
                parentSystemId = ExecuteScalar(session, "SELECT SYSTEMASSETTYPEID FROM ASSETTYPE WHERE ASSETTYPEID = @parent", new DBParameter("parent", parentId));
                if (parentSystemId == null)
                {
                    throw new ObjectNotFoundException(nameof(AssetType), parentId);
                }
            }

            DBParameter name = new DBParameter("name", assetType.Name);
            DBParameter parent = new DBParameter("parent", parentId);
            DBParameter isSystemType = new DBParameter("issystemtype", assetType.IsSystemType ? 1 : 0);
            if (assetType.Id == 0)
            {
                // nextval is drawn once in the CTE, so the same number fills ASSETTYPEID and, for
                // a root where @system is null, SYSTEMASSETTYPEID. A root inserted as 7 gets
                // system type 7; a child of a type whose system is 2 gets 2.
                assetType.Id = (int)ExecuteScalar(session,
                    @"WITH n AS (SELECT nextval('assettype_assettypeid_seq')::integer AS id)
                      INSERT INTO ASSETTYPE (ASSETTYPEID, NAME, PARENTASSETTYPEID, SYSTEMASSETTYPEID, ISSYSTEMTYPE)
                      SELECT n.id, @name, @parent, COALESCE(@system, n.id), @issystemtype FROM n RETURNING ASSETTYPEID",
                    name, parent, new DBParameter("system", parentSystemId), isSystemType);
                // Keeps the in-memory parent's children in step with the new row without adding
                // the same object twice.
                if (assetType.Parent != null && !assetType.Parent.AssetTypes.Contains(assetType))
                {
                    assetType.Parent.AssetTypes.Add(assetType);
                }
            }
            else
            {
                DBParameter id = new DBParameter("id", assetType.Id);
                // Walks down from the type through PARENTASSETTYPEID. UNION drops repeated ids, so
                // the walk ends even if the links loop.
                string subTree = @"WITH RECURSIVE sub AS (
                        SELECT ASSETTYPEID FROM ASSETTYPE WHERE ASSETTYPEID = @id
                        UNION SELECT t.ASSETTYPEID FROM ASSETTYPE t JOIN sub ON t.PARENTASSETTYPEID = sub.ASSETTYPEID) ";
                // Writes only the row's own columns; SYSTEMASSETTYPEID follows in a second
                // statement over the whole sub-tree.
                int rows = Execute(session,
                    "UPDATE ASSETTYPE SET NAME = @name, PARENTASSETTYPEID = @parent, ISSYSTEMTYPE = @issystemtype WHERE ASSETTYPEID = @id",
                    name, parent, isSystemType, id);
                // No updated row means the id is not stored.
                if (rows == 0)
                {
                    throw new ObjectNotFoundException(nameof(AssetType), assetType.Id);
                }
                // The type and every type below it get the parent's system type, or the type's own
                // id when it has no parent. Moving type 9 under a type whose system is 2 sets 2 on
                // 9 and on all its descendants.
                Execute(session, subTree + "UPDATE ASSETTYPE SET SYSTEMASSETTYPEID = @system WHERE ASSETTYPEID IN (SELECT ASSETTYPEID FROM sub)",
                    id, new DBParameter("system", parentSystemId ?? assetType.Id));
            }
            // Sets this object's system type to match what was stored; loaded descendant objects
            // are not touched here.
            assetType.SystemAssetType = assetType.Parent == null ? assetType : assetType.Parent.SystemAssetType;
            Track(session, assetType);
            MarkStale();
        }

        public AssetType Retrieve(DBSession session, object id)
        {
            // The id may be any value Convert.ToInt32 accepts; the value as given is what Found
            // reports when no type matches.
            int typeId = System.Convert.ToInt32(id);
            return Track(session, Found(LoadTree(session).FirstOrDefault(type => type.Id == typeId), nameof(AssetType), id));
        }

        public AssetTypeInfo RetrieveInfo(DBSession session, object id)
        {
            return Found(Query(session, "SELECT ASSETTYPEID, NAME, SYSTEMASSETTYPEID FROM ASSETTYPE WHERE ASSETTYPEID = @id",
                MapInfo, new DBParameter("id", System.Convert.ToInt32(id))).FirstOrDefault(), nameof(AssetTypeInfo), id);
        }

        private static AssetTypeInfo MapInfo(IDataRecord record)
        {
            // Column order follows the info SELECTs: id, name, system type id.
            int systemAssetTypeId = record.GetInt32(2);
            return new AssetTypeInfo
            {
                Id = record.GetInt32(0),
                LocalizedName = record.GetString(1),
                SystemAssetTypeId = systemAssetTypeId,
                IsComputer = systemAssetTypeId == ComputerSystemAssetTypeId
            };
        }

        /// <summary>Every type, by id, linked to its parent, children and system type.</summary>
        private static List<AssetType> LoadTree(DBSession session)
        {
            // Each row keeps its parent id (null for a root) and its system type id beside the new
            // object, because the links can be set only once every object exists.
            List<Tuple<AssetType, int?, int>> rows = Query(session,
                "SELECT ASSETTYPEID, NAME, PARENTASSETTYPEID, SYSTEMASSETTYPEID, ISSYSTEMTYPE FROM ASSETTYPE ORDER BY ASSETTYPEID",
                record => Tuple.Create(
                    new AssetType
                    {
                        Id = record.GetInt32(0),
                        Name = record.GetString(1),
                        LocalizedName = record.GetString(1),
                        IsSystemType = record.GetInt32(4) != 0
                    },
                    record.IsDBNull(2) ? (int?)null : record.GetInt32(2),
                    record.GetInt32(3)));
            // ToDictionary throws on a repeated id.
            Dictionary<int, AssetType> byId = rows.ToDictionary(row => row.Item1.Id, row => row.Item1);
            foreach (Tuple<AssetType, int?, int> row in rows)
            {
                AssetType type = row.Item1;
                AssetType parent;
                // A parent id with no loaded row leaves Parent null, so the type is treated as a
                // root. Children are added in id order because the rows come sorted by id.
                if (row.Item2 != null && byId.TryGetValue(row.Item2.Value, out parent))
                {
                    type.Parent = parent;
                    parent.AssetTypes.Add(type);
                }
                AssetType systemType;
                // A root names itself, so its SystemAssetType is the same object; an unknown
                // system id gives null.
                type.SystemAssetType = byId.TryGetValue(row.Item3, out systemType) ? systemType : null;
            }
            return rows.Select(row => row.Item1).ToList();
        }

        private AssetTypeCollection Tracked(DBSession session, IEnumerable<AssetType> types)
        {
            // Holds what Track returns for each type, in input order.
            AssetTypeCollection result = new AssetTypeCollection();
            foreach (AssetType type in types)
            {
                result.Add(Track(session, type));
            }
            return result;
        }

        private static bool SameName(AssetType type, string name)
        {
            // Ordinal comparison that ignores case, so "Laptop" and "LAPTOP" match, with no
            // culture rules.
            return string.Equals(type.Name, name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
