using System;
using System.Collections;
using System.Collections.Generic;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Barcode;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Configuration
{
    public class ConfigurationDataTypeDAO : BaseDAO<ConfigurationDataTypeDAO>
    {
        public ConfigurationDataType GetVarCharDataType(DBSession session)
        { throw new NotImplementedException(); }
        public ConfigurationDataType GetIntDataType(DBSession session)
        { throw new NotImplementedException(); }
        public ConfigurationDataType GetFloatDataType(DBSession session)
        { throw new NotImplementedException(); }
        public ConfigurationDataType GetDateDataType(DBSession session)
        { throw new NotImplementedException(); }
        public ConfigurationDataType GetDateTimeDataType(DBSession session)
        { throw new NotImplementedException(); }
        public ConfigurationDataType GetTextDataType(DBSession session)
        { throw new NotImplementedException(); }
    }
}
