/*
 * Stores and loads audit property values, and marks a value as sticky through a second table.
 * Retrieve reads the row joined with its sticky row, loads the asset and the property definition,
 * and remembers the written value list in _snapshots. Persist builds the same list; for a stored
 * value whose list matches the snapshot, it only tracks the value. Otherwise it inserts or updates
 * the main row, then inserts, updates or deletes the sticky row, and remembers the new list.
 */
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The property values of audits (WORKSTATION_COMPONENTS); a sticky value also has a row in
    /// WORKSTATION_STICKY_COMPONENTS.
    /// </summary>
    public class PropertyValueDAO : BaseDAO<PropertyValueDAO, PropertyValue>
    {
        /// <summary>
        /// Snapshots of the Values list, taken per value object on Retrieve and after each write.
        /// </summary>
        private readonly RowSnapshots<PropertyValue> _snapshots = new RowSnapshots<PropertyValue>();

        /// <summary>Inserts (Id 0) or updates the value and its sticky row.</summary>
        public override void Persist(DBSession session, PropertyValue propertyValue)
        {
            bool isNew = propertyValue.Id == 0;
            object[] values = Values(propertyValue);
            // New values are always written; a stored one is skipped only when every entry,
            // including the sticky flag, matches its snapshot.
            if (!isNew && _snapshots.IsUnchanged(propertyValue, values))
            {
                Track(session, propertyValue);
                return;
            }
            // Only the first eight entries become p0 to p7, in column order; the ninth, the sticky
            // flag, serves change detection only. @id is added even for an insert, whose statement
            // does not use it.
            DBParameter[] parameters = values.Take(8).Select((value, i) => new DBParameter("p" + i, value))
                .Concat(new[] { new DBParameter("id", propertyValue.Id) }).ToArray();
            if (isNew)
            {
                propertyValue.Id = (int)ExecuteScalar(session,
                    "INSERT INTO WORKSTATION_COMPONENTS (WS_NUM, WorkstationAuditId, ComponentId, GroupId, ComponentValue, " +
                    "ComponentValueTypeID, IsCurrent, StatusCode) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7) " +
                    "RETURNING WorkstationComponentId", parameters);
            }
            else
            {
                Execute(session, "UPDATE WORKSTATION_COMPONENTS SET WS_NUM = @p0, WorkstationAuditId = @p1, ComponentId = @p2, " +
                    "GroupId = @p3, ComponentValue = @p4, ComponentValueTypeID = @p5, IsCurrent = @p6, StatusCode = @p7 " +
                    "WHERE WorkstationComponentId = @id", parameters);
            }
            DBParameter id = new DBParameter("id", propertyValue.Id);
            if (propertyValue.StickyProperties.Count > 0)
            {
                // Only the first sticky entry counts. The upsert links the sticky row to that
                // entry's asset, or to the value's own asset when the entry has none.
                StickyProperty sticky = propertyValue.StickyProperties[0];
                Execute(session, "INSERT INTO WORKSTATION_STICKY_COMPONENTS (WORKSTATIONCOMPONENTID, WS_NUM) VALUES (@id, @asset) " +
                    "ON CONFLICT (WORKSTATIONCOMPONENTID) DO UPDATE SET WS_NUM = EXCLUDED.WS_NUM",
                    id, new DBParameter("asset", (sticky.Asset ?? propertyValue.Asset).Id));
            }
            else if (!isNew)
            {
                // A stored value with no sticky entries loses any sticky row. A new value cannot
                // have one yet, so it needs no delete.
                Execute(session, "DELETE FROM WORKSTATION_STICKY_COMPONENTS WHERE WORKSTATIONCOMPONENTID = @id", id);
            }
            // The snapshot is taken after the writes, so a second Persist right away writes
            // nothing.
            _snapshots.Remember(propertyValue, values);
            MarkStale();
            Track(session, propertyValue);
        }

        /// <summary>The value with its asset and definition; ObjectNotFoundException when there is none.</summary>
        public PropertyValue Retrieve(DBSession session, object id)
        {
            // Filled from the row inside the mapping lambda, because Map does not carry the
            // component and asset ids.
            int componentId = 0;
            int assetId = 0;
            PropertyValue propertyValue = Found(Query(session,
                "SELECT c.WorkstationComponentId, c.WorkstationAuditId, c.GroupId, c.ComponentValue, c.ComponentValueTypeID, " +
                "c.IsCurrent, c.StatusCode, c.ComponentId, c.WS_NUM, s.WORKSTATIONCOMPONENTID FROM WORKSTATION_COMPONENTS c " +
                "LEFT JOIN WORKSTATION_STICKY_COMPONENTS s ON s.WORKSTATIONCOMPONENTID = c.WorkstationComponentId " +
                "WHERE c.WorkstationComponentId = @id",
                row =>
                {
                    componentId = row.GetInt32(7);
                    assetId = row.GetInt32(8);
                    return Map(row);
                },
                new DBParameter("id", System.Convert.ToInt32(id))).FirstOrDefault(), typeof(PropertyValue).Name, id);
            // The asset is loaded after the query. It must be set before Values runs for the
            // snapshot below.
            propertyValue.Asset = AssetDAO.Instance().Retrieve(session, assetId);
            // The definition is looked up by component id in the full definition list.
            propertyValue.AssetPropertyDefinition = AssetPropertyDefinitionDAO.Instance().GetAll(session).Find(componentId);
            if (propertyValue.StickyProperties.Count > 0)
            {
                // The placeholder sticky entry from Map gets the value's asset.
                propertyValue.StickyProperties[0].Asset = propertyValue.Asset;
            }
            _snapshots.Remember(propertyValue, Values(propertyValue));
            return Track(session, propertyValue);
        }

        private static PropertyValue Map(IDataRecord row)
        {
            PropertyValue propertyValue = new PropertyValue(row.GetInt32(0))
            {
                AuditId = row.GetInt32(1),
                GroupId = row.IsDBNull(2) ? (int?)null : row.GetInt32(2),
                Value = row.IsDBNull(3) ? null : row.GetString(3),
                Source = (PropertyValueSource)row.GetInt32(4),
                IsCurrent = row.IsDBNull(5) ? (int?)null : row.GetInt32(5),
                StatusCode = (StatusCode)row.GetInt32(6)
            };
            // A match in the join adds one placeholder StickyProperty with no asset, which
            // Retrieve fills in.
            if (!row.IsDBNull(9))
            {
                propertyValue.StickyProperties.Add(new StickyProperty());
            }
            return propertyValue;
        }

        private static object[] Values(PropertyValue propertyValue)
        {
            // Asset must be set, and a missing definition stores component id 0. The last entry is
            // the sticky flag.
            return new object[]
            {
                propertyValue.Asset.Id, propertyValue.AuditId, propertyValue.AssetPropertyDefinition == null ? 0 : propertyValue.AssetPropertyDefinition.Id,
                propertyValue.GroupId, propertyValue.Value, (int)propertyValue.Source, propertyValue.IsCurrent, (int)propertyValue.StatusCode,
                propertyValue.StickyProperties.Count > 0
            };
        }
    }
}
