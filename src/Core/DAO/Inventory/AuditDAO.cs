using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The audits of assets (WORKSTATION_AUDIT_HISTORY). An audit's property values are loaded on
    /// demand by the component; the ones it holds are written with it.
    /// </summary>
    public class AuditDAO : BaseDAO<AuditDAO, Audit>
    {
        private const string SelectSQL =
            "SELECT WorkstationAuditId, AUDIT_DATE, AUDIT_LICENSE, AUDITDATASTORAGE FROM WORKSTATION_AUDIT_HISTORY ";

        private readonly RowSnapshots<Audit> _snapshots = new RowSnapshots<Audit>();

        /// <summary>The number of audits of the asset.</summary>
        public int GetAuditCount(DBSession session, int assetId)
        {
            return Count(session, "SELECT COUNT(*) FROM WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = @asset", new DBParameter("asset", assetId));
        }

        /// <summary>The number of licensed audits (AUDIT_LICENSE = 1) of the asset.</summary>
        public int GetLicensedAuditCount(DBSession session, int assetId)
        {
            return Count(session,
                "SELECT COUNT(*) FROM WORKSTATION_AUDIT_HISTORY WHERE WS_NUM = @asset AND AUDIT_LICENSE = 1", new DBParameter("asset", assetId));
        }

        /// <summary>
        /// Inserts (Id 0) or updates the audit, its asset first when that is new, then writes the
        /// property values the audit holds (new ones get the audit's id).
        /// </summary>
        public override void Persist(DBSession session, Audit audit)
        {
            if (audit.Asset.Id == 0)
            {
                AssetDAO.Instance().Persist(session, audit.Asset);
            }
            object[] values = { audit.Asset.Id, audit.AuditDate, audit.License, (int)audit.AuditDataType };
            if (audit.Id == 0 || !_snapshots.IsUnchanged(audit, values))
            {
                DBParameter[] parameters = values.Select((value, i) => new DBParameter("p" + i, value))
                    .Concat(new[] { new DBParameter("id", audit.Id) }).ToArray();
                if (audit.Id == 0)
                {
                    audit.Id = (int)ExecuteScalar(session,
                        "INSERT INTO WORKSTATION_AUDIT_HISTORY (WS_NUM, AUDIT_DATE, AUDIT_LICENSE, AUDITDATASTORAGE) " +
                        "VALUES (@p0, @p1, @p2, @p3) RETURNING WorkstationAuditId", parameters);
                }
                else
                {
                    Execute(session, "UPDATE WORKSTATION_AUDIT_HISTORY SET WS_NUM = @p0, AUDIT_DATE = @p1, AUDIT_LICENSE = @p2, " +
                        "AUDITDATASTORAGE = @p3 WHERE WorkstationAuditId = @id", parameters);
                }
                _snapshots.Remember(audit, values);
                MarkStale();
            }
            if (audit.PropertyValues != null)
            {
                foreach (PropertyValue propertyValue in audit.PropertyValues)
                {
                    if (propertyValue.Id == 0 && propertyValue.AuditId == 0)
                    {
                        propertyValue.AuditId = audit.Id;
                    }
                    if (propertyValue.Asset == null)
                    {
                        propertyValue.Asset = audit.Asset;
                    }
                    PropertyValueDAO.Instance().Persist(session, propertyValue);
                }
            }
            Track(session, audit);
        }

        /// <summary>The audit, as an audit of its asset (which is read with it); ObjectNotFoundException when there is none.</summary>
        public Audit Retrieve(DBSession session, object id)
        {
            int auditId = System.Convert.ToInt32(id);
            object assetId = ExecuteScalar(session, "SELECT WS_NUM FROM WORKSTATION_AUDIT_HISTORY WHERE WorkstationAuditId = @id",
                new DBParameter("id", auditId));
            Audit audit = assetId == null ? null : AssetDAO.Instance().Retrieve(session, assetId).Audits.Find(a => a.Id == auditId);
            return Found(audit, typeof(Audit).Name, id);
        }

        /// <summary>The audits of the asset, newest first, tracked (so property values loaded into one later are written on commit).</summary>
        internal List<Audit> FindByAsset(DBSession session, Asset asset)
        {
            List<Audit> audits = Query(session, SelectSQL + "WHERE WS_NUM = @asset ORDER BY AUDIT_DATE DESC, WorkstationAuditId DESC",
                row => Map(row, asset), new DBParameter("asset", asset.Id));
            foreach (Audit audit in audits)
            {
                _snapshots.Remember(audit, new object[] { asset.Id, audit.AuditDate, audit.License, (int)audit.AuditDataType });
                Track(session, audit);
            }
            return audits;
        }

        private static Audit Map(IDataRecord row, Asset asset)
        {
            return new Audit
            {
                Id = row.GetInt32(0),
                Asset = asset,
                AuditDate = row.GetDateTime(1),
                License = row.GetInt32(2),
                AuditDataType = (AuditDataStorage)row.GetInt32(3)
            };
        }
    }
}
