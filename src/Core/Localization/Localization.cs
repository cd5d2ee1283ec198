/*
 * Loads all METADATA rows into a dictionary keyed by METADATAID the first time a default localizer
 * is asked for, and answers every later lookup from that one in-memory copy. A lookup gives the
 * text for an id, or a bracketed placeholder when the id is absent, and can report whether a row
 * has a default value. The configuration managers read SystemCulture from the Localization section
 * on first use and keep it.
 */
using System.Collections.Generic;
using System.Linq;
using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.Localization
{
    /// <summary>
    /// Localised texts: the METADATA rows of the database, read once per process, in the system
    /// language of the settings.
    /// </summary>
    public static class Localization
    {
        private static readonly LocalizationConfigurationManager _configurationManager = new LocalizationConfigurationManager();
        private static ILocalizer _defaultLocalizer;

        public static LocalizationConfigurationManager ConfigurationManager
        {
            get { return _configurationManager; }
        }

        public static ILocalizer GetDefaultLocalizer()
        {
            // The dictionary is never reloaded, so rows added to METADATA after the first call are
            // not seen until the process restarts.
            return _defaultLocalizer ?? (_defaultLocalizer = new Localizer(LoadMetadata()));
        }

        private static Dictionary<int, Metadata> LoadMetadata()
        {
            // The session is opened for this load alone and disposed before the method returns;
            // ToDictionary runs the whole query inside the using block.
            using (DBSession session = DBSession.OpenNew(null).Connect())
            {
                // Columns are read by alias name. A duplicate METADATAID makes ToDictionary throw,
                // and then nothing is cached, so the next call tries the load again.
                return DataAccessFactory.GetInstance()
                    .ExecuteSQLQueryAsCollectionWithAliases(session, "SELECT METADATAID, TEXT, DEFAULTVALUE FROM METADATA")
                    .Cast<System.Collections.IDictionary>()
                    .Select(row => new Metadata(QueryResultHelper.GetValue<int>(row, "METADATAID"),
                        QueryResultHelper.GetValue<string>(row, "TEXT"), QueryResultHelper.GetValue<string>(row, "DEFAULTVALUE")))
                    .ToDictionary(metadata => metadata.Id);
            }
        }

        private class Localizer : ILocalizer
        {
            private readonly Dictionary<int, Metadata> _metadata;

            public Localizer(Dictionary<int, Metadata> metadata)
            {
                _metadata = metadata;
            }

            /// <summary>An unknown id gives "[id]".</summary>
            public string this[int metadataId]
            {
                get
                {
                    Metadata metadata;
                    // A missing id 42, for example, gives "[42]", so callers get visible text
                    // instead of an exception.
                    return _metadata.TryGetValue(metadataId, out metadata) ? metadata.Text : "[" + metadataId + "]";
                }
            }

            public bool HasDefaultValue(int metadataId, out LocalizedMetadata localizedMetadata)
            {
                Metadata metadata;
                localizedMetadata = null;
                // A row that exists but has a null DefaultValue also returns false, with the out
                // value left null.
                if (_metadata.TryGetValue(metadataId, out metadata) && metadata.DefaultValue != null)
                {
                    localizedMetadata = new LocalizedMetadata(metadata);
                }
                return localizedMetadata != null;
            }
        }
    }

    public class LocalizationConfigurationManager
    {
        private SystemLanguageConfiguration _systemLanguageConfiguration;

        public SystemLanguageConfiguration SystemLanguageConfiguration
        {
            get
            {
                // The setting is read on first access and kept for the life of this manager.
                return _systemLanguageConfiguration ?? (_systemLanguageConfiguration = new SystemLanguageConfiguration(
                    new SystemLanguage(DeploymentSpec.GetValue(ConfigurationSection.Load("Localization"), "SystemCulture"))));
            }
        }
    }

    public class SystemLanguageConfiguration
    {
        internal SystemLanguageConfiguration(SystemLanguage systemLanguage)
        {
            SystemLanguage = systemLanguage;
        }

        public SystemLanguage SystemLanguage { get; private set; }
    }

    public class SystemLanguage
    {
        internal SystemLanguage(string cultureName)
        {
            CultureName = cultureName;
        }

        public string CultureName { get; private set; }
    }
}
