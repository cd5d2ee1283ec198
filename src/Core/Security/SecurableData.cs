namespace BrariVan.Core.Security
{
    /// <summary>A field whose values a security group may restrict; its name is stored in SECURITYGROUP_RESTRICTION.</summary>
    public enum SecureDataField
    {
        AssetDepartment,
        AssetLocation
    }

    public enum SecurableDataPermission
    {
        Write
    }

    /// <summary>A value of a restricted field.</summary>
    public class SecurableData
    {
        public SecurableData(SecureDataField field, string value)
        {
            Field = field;
            Value = value;
        }

        public SecureDataField Field { get; private set; }

        public string Value { get; private set; }
    }
}
