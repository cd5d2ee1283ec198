using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Inventory
{
    public class AssociatedProgramDAO : BaseDAO<AssociatedProgramDAO>
    {
        /// <summary>The software titles the program belongs to (SL_SoftwareTitle_Program), by title id.</summary>
        public SoftwareTitleCollection FindTitles(DBSession session, int programId)
        {
            return AssociatedFileDAO.FindTitlesJoined(session, "SL_SoftwareTitle_Program a ON a.TitleID = t.TitleID AND a.InstalledProgramID = @id", programId);
        }
    }
}
