/*
 * Read-only holders: one for a METADATA row, and one for the wrapper handed out when that row has
 * a default value.
 */
namespace BrariVan.Core.Localization
{
    /// <summary>One metadata row: its id, text and default value.</summary>
    public class Metadata
    {
        internal Metadata(int id, string text, string defaultValue)
        {
            Id = id;
            Text = text;
            DefaultValue = defaultValue;
        }

        public int Id { get; private set; }

        public string Text { get; private set; }

        public string DefaultValue { get; private set; }
    }

    public class LocalizedMetadata
    {
        /// <summary>
        /// Keeps a reference to the given row, not a copy of it.
        /// </summary>
        internal LocalizedMetadata(Metadata metadata)
        {
            Metadata = metadata;
        }

        public Metadata Metadata { get; private set; }
    }
}
