using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    public class AssetPropertyDefinitionDAO : BaseDAO<AssetPropertyDefinitionDAO>
    {
        public AssetPropertyDefinitionCollection FindPropertyDefinitions(DBSession session, int id, string stringValue)
        { throw new NotImplementedException(); }

        // Minimal stand-in for issue 5 (assets) until issue 4 lands.
        public AssetPropertyDefinitionCollection GetAll(DBSession session)
        {
            AssetPropertyDefinitionCollection definitions = new AssetPropertyDefinitionCollection();
            definitions.AddRange(LoadComponents(session, null).SelectMany(component => component.AssetPropertyDefinitions));
            return definitions;
        }

        /// <summary>Stand-in: the components of the system type (all for null), each with its property definitions.</summary>
        internal static List<AssetComponentDefinition> LoadComponents(DBSession session, int? systemAssetTypeId)
        {
            List<AssetComponentDefinition> components = Query(session,
                "SELECT ASSETCOMPONENTDEFINITIONID, NAME, LOCALIZEDNAME, SYSTEMASSETTYPEID, DISPLAYORDERSEQUENCE FROM ASSETCOMPONENTDEFINITION " +
                "WHERE @type::integer IS NULL OR SYSTEMASSETTYPEID = @type ORDER BY ASSETCOMPONENTDEFINITIONID",
                row => new AssetComponentDefinition { Id = row.GetInt32(0), Name = row.GetString(1), LocalizedName = row.IsDBNull(2) ? row.GetString(1) : row.GetString(2),
                    SystemAssetTypeId = row.GetInt32(3), DisplayOrderSequence = row.GetInt32(4) },
                new DBParameter("type", systemAssetTypeId));
            Dictionary<int, AssetComponentDefinition> byId = components.ToDictionary(component => component.Id);
            foreach (var definition in Query(session,
                "SELECT AssetPropertyDefinitionId, ASSETCOMPONENTDEFINITIONID, DESCRIPTION, DisplayOrderSequence, ISCOMPONENTKEY FROM AssetPropertyDefinition ORDER BY AssetPropertyDefinitionId",
                row => new { Component = row.GetInt32(1), Definition = new AssetPropertyDefinition { Id = row.GetInt32(0), Description = row.GetString(2),
                    DisplayOrderSequence = row.GetInt32(3), IsPropertyComponentDefinitionKey = row.GetInt32(4) == 1 } }))
            {
                AssetComponentDefinition component;
                if (byId.TryGetValue(definition.Component, out component))
                {
                    definition.Definition.ComponentDefinition = component;
                    component.AssetPropertyDefinitions.Add(definition.Definition);
                }
            }
            return components;
        }
    }
}
