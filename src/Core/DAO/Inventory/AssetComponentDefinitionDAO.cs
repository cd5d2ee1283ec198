/*
 * Loads the component definitions of system asset types as trees and writes them back. Load reads
 * the components and their property definitions in two queries and then links each child to its
 * parent in memory. FindComponentsByAssetType keeps only the roots. Persist walks a tree
 * depth-first, inserting or updating each component, then its property definitions through
 * AssetPropertyDefinitionDAO, then its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The hardware components of each system asset type (ASSETCOMPONENTDEFINITION), with their
    /// child components and their property definitions (AssetPropertyDefinition).
    /// </summary>
    public class AssetComponentDefinitionDAO : BaseDAO<AssetComponentDefinitionDAO, AssetComponentDefinition>
    {
        /// <summary>The top components of the system asset type, by id, each with its sub-tree.</summary>
        public AssetComponentDefinitionCollection FindComponentsByAssetType(DBSession session, int systemAssetTypeId)
        {
            // Roots are the components that appear as no other component's child. For example, A
            // with id 1, B with parent 1 and C with parent 2 give the child set {B, C}, so the
            // result is [A], with A holding B and B holding C. Only the roots are passed to Track
            // here.
            List<AssetComponentDefinition> all = Load(session, systemAssetTypeId);
            HashSet<AssetComponentDefinition> children = new HashSet<AssetComponentDefinition>(all.SelectMany(component => component.ComponentDefinitions));
            AssetComponentDefinitionCollection components = new AssetComponentDefinitionCollection();
            foreach (AssetComponentDefinition component in all.Where(component => !children.Contains(component)))
            {
                components.Add(Track(session, component));
            }
            return components;
        }

        /// <summary>Inserts (Id 0) or updates the component, its property definitions and its child components.</summary>
        public override void Persist(DBSession session, AssetComponentDefinition component)
        {
            // Starts with no parent, so only a new root is inserted with a NULL parent. MarkStale
            // runs once, after the whole tree is written.
            Persist(session, component, null);
            MarkStale();
        }

        /// <summary>
        /// The components (of one system asset type, or all), by id; each holds its property
        /// definitions, by id, and its child components.
        /// </summary>
        internal static List<AssetComponentDefinition> Load(DBSession session, int? systemAssetTypeId)
        {
            // The same clause is appended to both queries, and it works in both because each query
            // names ASSETCOMPONENTDEFINITION as c.
            string where = systemAssetTypeId == null ? string.Empty : " WHERE c.SYSTEMASSETTYPEID = @system";
            // With no asset type, an empty parameter array is passed, so all components are
            // loaded.
            DBParameter[] system = systemAssetTypeId == null ? new DBParameter[0] : new[] { new DBParameter("system", systemAssetTypeId) };
            // ORDER BY 1 sorts by component id. The parent id is kept beside each component until
            // every row has been read.
            List<Tuple<AssetComponentDefinition, int?>> rows = Query(session,
                @"SELECT c.ASSETCOMPONENTDEFINITIONID, c.NAME, COALESCE(c.LOCALIZEDNAME, c.NAME), c.SYSTEMASSETTYPEID,
                    c.PARENTCOMPONENTDEFINITIONID, c.DISPLAYORDERSEQUENCE FROM ASSETCOMPONENTDEFINITION c" + where + " ORDER BY 1",
                record => Tuple.Create(
                    new AssetComponentDefinition
                    {
                        Id = record.GetInt32(0),
                        Name = record.GetString(1),
                        LocalizedName = record.GetString(2),
                        SystemAssetTypeId = record.GetInt32(3),
                        DisplayOrderSequence = record.GetInt32(5)
                    },
                    record.IsDBNull(4) ? (int?)null : record.GetInt32(4)),
                system);
            // ToDictionary throws if two rows share an id.
            Dictionary<int, AssetComponentDefinition> byId = rows.ToDictionary(row => row.Item1.Id, row => row.Item1);

            // The result is discarded. The query runs only so that each property definition is
            // added to its component through byId. The join uses the same filter, so every owner
            // id is among the loaded components.
            Query(session,
                @"SELECT p.AssetPropertyDefinitionId, p.ASSETCOMPONENTDEFINITIONID, p.DESCRIPTION, p.DisplayOrderSequence, p.ISCOMPONENTKEY
                  FROM AssetPropertyDefinition p JOIN ASSETCOMPONENTDEFINITION c ON c.ASSETCOMPONENTDEFINITIONID = p.ASSETCOMPONENTDEFINITIONID" + where + " ORDER BY 1",
                record =>
                {
                    AssetComponentDefinition component = byId[record.GetInt32(1)];
                    component.AssetPropertyDefinitions.Add(new AssetPropertyDefinition
                    {
                        Id = record.GetInt32(0),
                        ComponentDefinition = component,
                        Description = record.GetString(2),
                        DisplayOrderSequence = record.GetInt32(3),
                        IsPropertyComponentDefinitionKey = record.GetInt32(4) != 0
                    });
                    return component;
                },
                system);

            // Linking happens after all rows are loaded, so a child may come before its parent in
            // id order. A parent id that is not among the loaded components is skipped, leaving
            // that component as a root.
            foreach (Tuple<AssetComponentDefinition, int?> row in rows)
            {
                AssetComponentDefinition parent;
                if (row.Item2 != null && byId.TryGetValue(row.Item2.Value, out parent))
                {
                    parent.ComponentDefinitions.Add(row.Item1);
                }
            }
            // Returns every component, children included, in id order.
            return rows.Select(row => row.Item1).ToList();
        }

        /// <summary>
        /// Recursive. The component's Id is set before the loops run, so its property definitions
        /// and children see the new id.
        /// </summary>
        private static void Persist(DBSession session, AssetComponentDefinition component, int? parentId)
        {
            // The parent is written only by the insert.
            component.Id = InsertOrUpdate(session, nameof(AssetComponentDefinition), component.Id,
                @"INSERT INTO ASSETCOMPONENTDEFINITION (NAME, LOCALIZEDNAME, SYSTEMASSETTYPEID, PARENTCOMPONENTDEFINITIONID, DISPLAYORDERSEQUENCE)
                  VALUES (@name, @localizedname, @system, @parent, @displayorder) RETURNING ASSETCOMPONENTDEFINITIONID",
                @"UPDATE ASSETCOMPONENTDEFINITION SET NAME = @name, LOCALIZEDNAME = @localizedname, SYSTEMASSETTYPEID = @system,
                    DISPLAYORDERSEQUENCE = @displayorder WHERE ASSETCOMPONENTDEFINITIONID = @id",
                new DBParameter("name", component.Name), new DBParameter("localizedname", component.LocalizedName),
                new DBParameter("system", component.SystemAssetTypeId), new DBParameter("parent", parentId),
                new DBParameter("displayorder", component.DisplayOrderSequence));

            foreach (AssetPropertyDefinition definition in component.AssetPropertyDefinitions)
            {
                // Sets the back reference before writing, so AssetPropertyDefinitionDAO gets the
                // owner with its current id.
                definition.ComponentDefinition = component;
                AssetPropertyDefinitionDAO.Instance().Persist(session, definition);
            }
            foreach (AssetComponentDefinition child in component.ComponentDefinitions)
            {
                // The component's id becomes the child's parent id, which is stored only when the
                // child is newly inserted.
                Persist(session, child, component.Id);
            }
        }
    }
}
