using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The session technician's permissions on assets: the security group must grant AddAsset to
    /// modify and DeleteAsset to delete, and the asset's department and location must be values the
    /// group's restrictions allow (as UserSecurity.IsAuthorized decides for writes).
    /// </summary>
    public class AssetPermissionDAO : BaseDAO<AssetPermissionDAO>
    {
        private static readonly string PermissionSql =
            "SELECT w.WS_NUM, " +
            "EXISTS (SELECT 1 FROM SECURITYGROUP_OPERATION o WHERE o.SECURITYGROUPID = t.SECURITYGROUPID AND o.OPERATION = @modify), " +
            "EXISTS (SELECT 1 FROM SECURITYGROUP_OPERATION o WHERE o.SECURITYGROUPID = t.SECURITYGROUPID AND o.OPERATION = @delete), " +
            "t.TECHNICIANID IS NOT NULL AND " + Allowed("@department", "w.WORKSTAT_DEPT") + " AND " + Allowed("@location", "w.LOCATION") + " " +
            "FROM WORKSTAT w LEFT JOIN TECHNICIAN t ON t.TECHNICIANID = @technician " +
            "WHERE w.WS_NUM = ANY(@ids) ORDER BY w.WS_NUM";

        /// <summary>No restriction on the field, or one that allows the asset's value ('' for none).</summary>
        private static string Allowed(string field, string column)
        {
            string restriction = "SELECT 1 FROM SECURITYGROUP_RESTRICTION r WHERE r.SECURITYGROUPID = t.SECURITYGROUPID AND r.FIELD = " + field;
            return "(NOT EXISTS (" + restriction + ") OR EXISTS (" + restriction + " AND r.VALUE = COALESCE(" + column + ", '')))";
        }

        /// <summary>The permissions on the assets that exist among the ids, by asset id.</summary>
        public AssetPermissionCollection Get(DBSession session, IdCollection ids)
        {
            AssetPermissionCollection permissions = new AssetPermissionCollection();
            permissions.AddRange(Query(session, ids.ToArray()));
            return permissions;
        }

        public AssetPermission Retrieve(DBSession session, object id)
        {
            return Found(Query(session, new[] { Convert.ToInt32(id, CultureInfo.InvariantCulture) }).FirstOrDefault(), "AssetPermission", id);
        }

        private static List<AssetPermission> Query(DBSession session, int[] ids)
        {
            return Query(session, PermissionSql,
                row => new AssetPermission
                {
                    Id = row.GetInt32(0),
                    CanBeModified = row.GetBoolean(1) && row.GetBoolean(3),
                    CanBeDeleted = row.GetBoolean(2) && row.GetBoolean(3)
                },
                new DBParameter("ids", ids),
                new DBParameter("technician", session.Credentials == null ? 0 : session.Credentials.TechnicianId),
                new DBParameter("modify", InventorySecurableOperations.AddAsset.Name),
                new DBParameter("delete", InventorySecurableOperations.DeleteAsset.Name),
                new DBParameter("department", SecureDataField.AssetDepartment.ToString()),
                new DBParameter("location", SecureDataField.AssetLocation.ToString()));
        }
    }
}
