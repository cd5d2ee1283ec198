/*
 * Reads scanned devices, either in groups chosen by an inclusive range of DEVICE_STATE values or
 * singly by id. All reads share one column list and Map.
 */
using System;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>Reads the devices found by network discovery (SCANNED_DEVICE), by state.</summary>
    public class ScannedDeviceDAO : BaseDAO<ScannedDeviceDAO>
    {
        /// <summary>
        /// Column order matches Map.
        /// </summary>
        private const string SelectSql =
            "SELECT SCANNED_DEVICE_ID, DEVICE_NAME, ASSET_ID, DEVICE_STATE, LAST_SCAN_DATE FROM SCANNED_DEVICE";

        /// <summary>The devices in no asset.</summary>
        public ScannedDeviceCollection GetNew(DBSession session)
        {
            // A range of one value, so only NewState.
            return GetByStates(session, ScannedDevice.NewState, ScannedDevice.NewState);
        }

        /// <summary>The devices merged into an asset, as one of its own or into one that was there.</summary>
        public ScannedDeviceCollection GetMatched(DBSession session)
        {
            // Covers every state from AddedState to JoinedState inclusive, so any state value
            // between them also counts as matched.
            return GetByStates(session, ScannedDevice.AddedState, ScannedDevice.JoinedState);
        }

        public ScannedDeviceCollection GetIgnored(DBSession session)
        {
            return GetByStates(session, ScannedDevice.IgnoredState, ScannedDevice.IgnoredState);
        }

        public ScannedDevice Retrieve(DBSession session, object id)
        {
            // Found gets null when no row matches, and reports "ScannedDevice" with the id as
            // given.
            return Found(Query(session, SelectSql + " WHERE SCANNED_DEVICE_ID = @id", Map, new DBParameter("id", Convert.ToInt32(id))).FirstOrDefault(),
                "ScannedDevice", id);
        }

        private static ScannedDeviceCollection GetByStates(DBSession session, int firstState, int lastState)
        {
            // BETWEEN includes both ends, and the results come in id order.
            return QueryInto(session, new ScannedDeviceCollection(), SelectSql + " WHERE DEVICE_STATE BETWEEN @first AND @last ORDER BY SCANNED_DEVICE_ID", Map,
                new DBParameter("first", firstState), new DBParameter("last", lastState));
        }

        private static ScannedDevice Map(IDataRecord record)
        {
            // A device in no asset reads as a null AssetId.
            return new ScannedDevice
            {
                Id = record.GetInt32(0),
                Name = record.GetString(1),
                AssetId = record.IsDBNull(2) ? (int?)null : record.GetInt32(2),
                State = record.GetInt32(3),
                LastScanDate = record.GetDateTime(4)
            };
        }
    }
}
