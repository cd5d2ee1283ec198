using System;
using System.Collections;
using System.Collections.Generic;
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
    // Minimal stand-in for issue 5 (assets) until issue 4 lands: the system type's components
    // (flat) with their property definitions; Persist writes the display order.
    public class AssetComponentDefinitionDAO : BaseDAO<AssetComponentDefinitionDAO, AssetComponentDefinition>
    {
        public AssetComponentDefinitionCollection FindComponentsByAssetType(DBSession session, int assetType)
        {
            AssetComponentDefinitionCollection components = new AssetComponentDefinitionCollection();
            components.AddRange(AssetPropertyDefinitionDAO.LoadComponents(session, assetType));
            return components;
        }

        public override void Persist(DBSession session, AssetComponentDefinition component)
        {
            Execute(session, "UPDATE ASSETCOMPONENTDEFINITION SET DISPLAYORDERSEQUENCE = @order WHERE ASSETCOMPONENTDEFINITIONID = @id",
                new DBParameter("order", component.DisplayOrderSequence), new DBParameter("id", component.Id));
        }
    }
}
