namespace BrariVan.Core.Localization
{
    /// <summary>The metadata texts and default values of the system language.</summary>
    public interface ILocalizer
    {
        /// <summary>The text of the metadata id.</summary>
        string this[int metadataId] { get; }

        /// <summary>True when the metadata id has a default value; the metadata comes out.</summary>
        bool HasDefaultValue(int metadataId, out LocalizedMetadata metadata);
    }
}
