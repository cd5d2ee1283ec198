using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
    public class AssociatedProgramDAO : BaseDAO<AssociatedProgramDAO>
    {
        /// <summary>The software titles the program belongs to (SL_SoftwareTitle_Program), by title id.</summary>
        public SoftwareTitleCollection FindTitles(DBSession session, int programId)
        {
            return AssociatedFileDAO.FindTitlesJoined(session, "SL_SoftwareTitle_Program a ON a.TitleID = t.TitleID AND a.InstalledProgramID = @id", programId);
        }
    }
}
