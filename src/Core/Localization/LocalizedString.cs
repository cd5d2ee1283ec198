using System.Globalization;

namespace BrariVan.Core.Localization
{
    /// <summary>A metadata text with the values that fill its {0}, {1}... placeholders.</summary>
    public class LocalizedString
    {
        public LocalizedString(int metadataId, params string[] substitutions)
        {
            MetadataId = metadataId;
            Substitutions = substitutions;
        }

        public int MetadataId { get; private set; }

        public string[] Substitutions { get; private set; }

        /// <summary>The text in the system language, filled in.</summary>
        public override string ToString()
        {
            string text = Localization.GetDefaultLocalizer()[MetadataId];
            return Substitutions == null || Substitutions.Length == 0 ? text : string.Format(CultureInfo.InvariantCulture, text, Substitutions);
        }
    }

    /// <summary>A metadata text without placeholders.</summary>
    public class LocalizedStringWithNoSubstitutions : LocalizedString
    {
        public LocalizedStringWithNoSubstitutions(int metadataId)
            : base(metadataId)
        {
        }
    }
}
