/*
 * Reads links between barcode captures and assets. Lookups by capture log id and by link id share
 * one select and one positional mapping. Nothing is written here.
 */
using System;
using System.Data;
using System.Linq;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Barcode
{
    /// <summary>Reads the links of barcode captures to assets (ASSETTAG_LINK).</summary>
    public class AssetTagLinkDAO : BaseDAO<AssetTagLinkDAO>
    {
        /// <summary>
        /// Column order here fixes the positions Map reads, so a column must be added or moved in
        /// both places together.
        /// </summary>
        private const string SelectSql =
            "SELECT ASSETTAGLINKID, CAPTURELOGID, WS_NUM, MATCHEDBY, MATCHDATE, APPLIEDBY, APPLYDATE FROM ASSETTAG_LINK";

        /// <summary>The link of the capture; null when the capture matched no asset.</summary>
        public AssetTagLink GetByCaptureLogId(DBSession session, int captureLogId)
        {
            // Returns the first row the query yields. The query has no ORDER BY, so if several
            // links share a capture, which one comes back is unspecified.
            foreach (AssetTagLink link in Query(session, SelectSql + " WHERE CAPTURELOGID = @id", Map, new DBParameter("id", captureLogId)))
            {
                return link;
            }
            return null;
        }

        public AssetTagLink Retrieve(DBSession session, object id)
        {
            // Convert.ToInt32 without a culture parses a string id using the current culture. The
            // first row, or null, goes to Found together with the type name and the id.
            return Found(Query(session, SelectSql + " WHERE ASSETTAGLINKID = @id", Map, new DBParameter("id", Convert.ToInt32(id))).FirstOrDefault(),
                "AssetTagLink", id);
        }

        /// <summary>
        /// MATCHEDBY and MATCHDATE are read as never NULL. Only the applied-by pair can be absent,
        /// and it maps to null.
        /// </summary>
        private static AssetTagLink Map(IDataRecord record)
        {
            return new AssetTagLink
            {
                Id = record.GetInt32(0),
                CaptureLogId = record.GetInt32(1),
                AssetId = record.GetInt32(2),
                MatchedBy = record.GetInt32(3),
                MatchDate = record.GetDateTime(4),
                AppliedBy = record.IsDBNull(5) ? (int?)null : record.GetInt32(5),
                ApplyDate = record.IsDBNull(6) ? (DateTime?)null : record.GetDateTime(6)
            };
        }
    }
}
