/*
 * Reads the database connection settings from the DataAccess settings section the first time
 * NHibernate is read, and then keeps them for every later read.
 */
using System.Globalization;
using BrariVan.Core.Configuration;

namespace BrariVan.Core.DataAccess
{
    /// <summary>The connection settings, from the DataAccess section of the settings file.</summary>
    public class NHibernateConfiguration
    {
        internal NHibernateConfiguration(ConfigurationSection section)
        {
            ConnectionString = DeploymentSpec.GetValue(section, "ConnectionString");
            // A missing CommandTimeout falls back to 30 seconds; a value that is not an integer
            // throws FormatException.
            CommandTimeout = int.Parse(DeploymentSpec.GetValue(section, "CommandTimeout") ?? "30", CultureInfo.InvariantCulture);
        }

        public string ConnectionString { get; private set; }

        /// <summary>Seconds.</summary>
        public int CommandTimeout { get; private set; }
    }

    public class DataAccessConfigurationManager
    {
        private NHibernateConfiguration _nhibernate;

        public NHibernateConfiguration NHibernate
        {
            get { return _nhibernate ?? (_nhibernate = new NHibernateConfiguration(ConfigurationSection.Load("DataAccess"))); }
        }
    }
}
