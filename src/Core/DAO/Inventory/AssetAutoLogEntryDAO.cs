/*
 * Reads the asset change log, either for all assets or for one asset, oldest entry first. Both
 * queries start with the same six columns so one Fill method maps them into either entry type.
 * Only the all-assets query adds the asset id and the asset's current name.
 */
using System.Data;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>The asset change log (ASSET_AUTOLOG), which a trigger on WORKSTAT fills.</summary>
    public class AssetAutoLogEntryDAO : BaseDAO<AssetAutoLogEntryDAO>
    {
        /// <summary>
        /// These six columns must stay first and in this order, because Fill reads positions 0 to 5
        /// in both queries.
        /// </summary>
        private const string Columns = "a.ASSETAUTOLOGID, a.LOGDATE, a.TECHNICIAN, a.FIELD, a.OLDVALUE, a.NEWVALUE";

        /// <summary>Every asset's entries, with the asset's current identifier, oldest first.</summary>
        public AssetAutoLogEntryCollection GetAll(DBSession session)
        {
            // The LEFT JOIN keeps entries whose asset row no longer exists in WORKSTAT. For those
            // entries AssetIdentifier stays null.
            return QueryInto(session, new AssetAutoLogEntryCollection(),
                "SELECT " + Columns + ", a.WS_NUM, w.COMPNAME FROM ASSET_AUTOLOG a LEFT JOIN WORKSTAT w ON w.WS_NUM = a.WS_NUM " +
                "ORDER BY a.ASSETAUTOLOGID",
                row =>
                {
                    AssetAutoLogEntry entry = Fill(new AssetAutoLogEntry(), row);
                    // Positions 6 and 7 come after the shared columns and exist only in this
                    // query.
                    entry.AssetId = row.GetInt32(6);
                    entry.AssetIdentifier = row.IsDBNull(7) ? null : row.GetString(7);
                    return entry;
                });
        }

        /// <summary>The asset's entries, oldest first; none for an asset never changed.</summary>
        public AutoLogEntryCollection GetByAssetId(DBSession session, int assetId)
        {
            // Returns plain AutoLogEntry objects without the asset fields. An asset never changed
            // gives an empty collection.
            return QueryInto(session, new AutoLogEntryCollection(),
                "SELECT " + Columns + " FROM ASSET_AUTOLOG a WHERE a.WS_NUM = @asset ORDER BY a.ASSETAUTOLOGID",
                row => Fill(new AutoLogEntry(), row), new DBParameter("asset", assetId));
        }

        /// <summary>
        /// Generic so that both entry types share one mapping. TECHNICIAN and FIELD are read as
        /// never NULL, while either value column may be NULL and maps to null.
        /// </summary>
        private static T Fill<T>(T entry, IDataRecord row) where T : AutoLogEntry
        {
            entry.Id = row.GetInt32(0);
            entry.Date = row.GetDateTime(1);
            entry.Technician = row.GetString(2);
            entry.Field = row.GetString(3);
            entry.OldValue = row.IsDBNull(4) ? null : row.GetString(4);
            entry.NewValue = row.IsDBNull(5) ? null : row.GetString(5);
            return entry;
        }
    }
}
