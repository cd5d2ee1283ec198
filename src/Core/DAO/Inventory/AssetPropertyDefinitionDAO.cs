using System;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The property definitions (AssetPropertyDefinition) of the hardware components; each is read
    /// with its ComponentDefinition (name, localized name, system asset type).
    /// </summary>
    public class AssetPropertyDefinitionDAO : BaseDAO<AssetPropertyDefinitionDAO>
    {
        /// <summary>
        /// The definitions of the system asset type's components whose description is the given
        /// one (case ignored; null or empty: all of them), by id.
        /// </summary>
        public AssetPropertyDefinitionCollection FindPropertyDefinitions(DBSession session, int systemAssetTypeId, string description)
        {
            return Definitions(session, systemAssetTypeId, description);
        }

        /// <summary>Every definition, by id.</summary>
        public AssetPropertyDefinitionCollection GetAll(DBSession session)
        {
            return Definitions(session, null, null);
        }

        /// <summary>Inserts (Id 0) or updates the definition, under its ComponentDefinition.</summary>
        internal void Persist(DBSession session, AssetPropertyDefinition definition)
        {
            // The component is written only by the insert.
            definition.Id = InsertOrUpdate(session, nameof(AssetPropertyDefinition), definition.Id,
                @"INSERT INTO AssetPropertyDefinition (ASSETCOMPONENTDEFINITIONID, DESCRIPTION, DisplayOrderSequence, ISCOMPONENTKEY)
                  VALUES (@component, @description, @displayorder, @iskey) RETURNING AssetPropertyDefinitionId",
                @"UPDATE AssetPropertyDefinition SET DESCRIPTION = @description, DisplayOrderSequence = @displayorder, ISCOMPONENTKEY = @iskey
                  WHERE AssetPropertyDefinitionId = @id",
                new DBParameter("component", definition.ComponentDefinition.Id), new DBParameter("description", definition.Description),
                new DBParameter("displayorder", definition.DisplayOrderSequence),
                new DBParameter("iskey", definition.IsPropertyComponentDefinitionKey ? 1 : 0));
        }

        private static AssetPropertyDefinitionCollection Definitions(DBSession session, int? systemAssetTypeId, string description)
        {
            AssetPropertyDefinitionCollection definitions = new AssetPropertyDefinitionCollection();
            definitions.AddRange(AssetComponentDefinitionDAO.Load(session, systemAssetTypeId)
                .SelectMany(component => component.AssetPropertyDefinitions)
                .Where(definition => string.IsNullOrEmpty(description) || string.Equals(definition.Description, description, StringComparison.OrdinalIgnoreCase))
                .OrderBy(definition => definition.Id));
            return definitions;
        }
    }
}
