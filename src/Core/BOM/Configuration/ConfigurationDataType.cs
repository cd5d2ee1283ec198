namespace BrariVan.Core.BOM.Configuration
{
    /// <summary>A data type a user-defined field can have (CONFIGURATIONDATATYPE).</summary>
    public class ConfigurationDataType
    {
        public int Id { get; set; }

        /// <summary>The type's name: VarChar, Int, Float, Date, DateTime or Text.</summary>
        public string Name { get; set; }
    }
}
