using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    /// <summary>
    /// The programs installed on assets (IN_WorkstationInstalledProgram), with their authorization,
    /// and the authorization counts of a program's installations on existing assets.
    /// </summary>
    public class AuditedSoftwareDAO : BaseDAO<AuditedSoftwareDAO, AuditedSoftware>
    {
        private const string InstallationsSQL =
            "SELECT COUNT(*) FROM IN_WorkstationInstalledProgram p JOIN WORKSTAT w ON w.WS_NUM = p.WorkstationID WHERE p.InstalledProgramID = @id";

        public override void Persist(DBSession session, AuditedSoftware auditedSoftware)
        {
            auditedSoftware.Id = InsertOrUpdate(session, auditedSoftware.Id,
                "INSERT INTO IN_WorkstationInstalledProgram (WorkstationID, InstalledProgramID, Authorized) VALUES (@asset, @program, @authorized) RETURNING ID",
                "UPDATE IN_WorkstationInstalledProgram SET WorkstationID = @asset, InstalledProgramID = @program, Authorized = @authorized WHERE ID = @id",
                new DBParameter("asset", auditedSoftware.AssetId), new DBParameter("program", auditedSoftware.ProgramId),
                new DBParameter("authorized", auditedSoftware.Authorized ? "Y" : "N"));
            Track(session, auditedSoftware);
        }

        /// <summary>The number of authorized installations of the program.</summary>
        public int GetLicensedProgramInstallationsCount(DBSession session, int programId)
        {
            return Count(session, InstallationsSQL + " AND p.Authorized = 'Y'", new DBParameter("id", programId));
        }

        /// <summary>The number of installations of the program that are not authorized.</summary>
        public int GetUnLicensedProgramInstallationsCount(DBSession session, int programId)
        {
            return Count(session, InstallationsSQL + " AND p.Authorized <> 'Y'", new DBParameter("id", programId));
        }

        /// <summary>Installations of a program on existing assets.</summary>
        internal static int CountInstallations(DBSession session, int programId)
        {
            return Count(session, InstallationsSQL, new DBParameter("id", programId));
        }
    }
}
