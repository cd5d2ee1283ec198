/*
 * Fetches the data types of user-defined fields by fixed names through one shared lookup. Each
 * public getter differs only in the name it passes.
 */
using System.Linq;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Configuration
{
    /// <summary>The data types of user-defined fields (CONFIGURATIONDATATYPE), each found by its name.</summary>
    public class ConfigurationDataTypeDAO : BaseDAO<ConfigurationDataTypeDAO>
    {
        /// <summary>
        /// Matches the name exactly, so a row stored under a different case is not found.
        /// </summary>
        public ConfigurationDataType GetVarCharDataType(DBSession session)
        {
            return GetByName(session, "VarChar");
        }

        public ConfigurationDataType GetIntDataType(DBSession session)
        {
            return GetByName(session, "Int");
        }

        public ConfigurationDataType GetFloatDataType(DBSession session)
        {
            return GetByName(session, "Float");
        }

        public ConfigurationDataType GetDateDataType(DBSession session)
        {
            return GetByName(session, "Date");
        }

        public ConfigurationDataType GetDateTimeDataType(DBSession session)
        {
            return GetByName(session, "DateTime");
        }

        public ConfigurationDataType GetTextDataType(DBSession session)
        {
            return GetByName(session, "Text");
        }

        /// <summary>
        /// Takes the first matching row, or null when none exists, and passes it to Found with the
        /// type name and the searched name. The query has no ORDER BY, so if two rows share a name,
        /// which one is used is unspecified.
        /// </summary>
        private static ConfigurationDataType GetByName(DBSession session, string name)
        {
            return Found(Query(session,
                "SELECT CONFIGURATIONDATATYPEID, NAME FROM CONFIGURATIONDATATYPE WHERE NAME = @name",
                record => new ConfigurationDataType { Id = record.GetInt32(0), Name = record.GetString(1) },
                new DBParameter("name", name)).FirstOrDefault(), nameof(ConfigurationDataType), name);
        }
    }
}
