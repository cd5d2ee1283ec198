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

namespace BrariVan.Core.DAO.SoftwareLicensing
{
    public class SoftwareStatusTypeDAO : BaseDAO<SoftwareStatusTypeDAO>
    {
        /// <summary>Every software title status type (SL_SoftwareStatusType), by name.</summary>
        public SoftwareStatusTypeCollection GetAll(DBSession session)
        {
            return QueryInto(session, new SoftwareStatusTypeCollection(), "SELECT SoftwareStatusTypeId, NAME FROM SL_SoftwareStatusType ORDER BY NAME, SoftwareStatusTypeId",
                row => new SoftwareStatusType { Id = row.GetInt32(0), Name = row.GetString(1) });
        }
    }
}
