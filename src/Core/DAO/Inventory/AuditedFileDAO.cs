/*
 * Writes one audited-file row and reads an asset's audited files, optionally filtered by
 * authorization. Both paths store Authorized as the text 'Y' or 'N' and register the objects with
 * the session through Track.
 */
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>The files audited on assets (WORKSTATION_SOFTWARE), with their authorization.</summary>
    public class AuditedFileDAO : BaseDAO<AuditedFileDAO, AuditedFile>
    {
        public override void Persist(DBSession session, AuditedFile auditedFile)
        {
            // InsertOrUpdate gets the current Id, the insert and update statements and the shared
            // parameters; its result becomes the Id.
            auditedFile.Id = InsertOrUpdate(session, auditedFile.Id,
                "INSERT INTO WORKSTATION_SOFTWARE (WS_NUM, SoftwareId, Authorized) VALUES (@asset, @file, @authorized) RETURNING WSSOFTWARE_ID",
                "UPDATE WORKSTATION_SOFTWARE SET WS_NUM = @asset, SoftwareId = @file, Authorized = @authorized WHERE WSSOFTWARE_ID = @id",
                new DBParameter("asset", auditedFile.AssetId), new DBParameter("file", auditedFile.FileId),
                new DBParameter("authorized", auditedFile.Authorized ? "Y" : "N"));
            Track(session, auditedFile);
        }

        /// <summary>The asset's audited files in the categorization, by id.</summary>
        internal AuditedFileCollection GetByAsset(DBSession session, int assetId, SoftwareStatusCategorization categorization)
        {
            string sql = "SELECT WSSOFTWARE_ID, WS_NUM, SoftwareId, Authorized FROM WORKSTATION_SOFTWARE WHERE WS_NUM = @asset";
            // Authorized keeps only 'Y' rows and Unauthorized every other value; any other
            // categorization adds no filter and returns all of the asset's files.
            if (categorization == SoftwareStatusCategorization.Authorized)
            {
                sql += " AND Authorized = 'Y'";
            }
            else if (categorization == SoftwareStatusCategorization.Unauthorized)
            {
                sql += " AND Authorized <> 'Y'";
            }
            // Each mapped file is tracked as it is read, and the collection holds what Track
            // returns.
            return QueryInto(session, new AuditedFileCollection(), sql + " ORDER BY WSSOFTWARE_ID", row => Track(session, new AuditedFile
            {
                Id = row.GetInt32(0),
                AssetId = row.GetInt32(1),
                FileId = row.IsDBNull(2) ? 0 : row.GetInt32(2),
                Authorized = row.GetString(3) == "Y"
            }), new DBParameter("asset", assetId));
        }
    }
}
