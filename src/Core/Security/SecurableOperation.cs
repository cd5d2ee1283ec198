/*
 * Names the operations a security check can ask about; each is a fixed, shared instance, grouped
 * by area.
 */
namespace BrariVan.Core.Security
{
    /// <summary>An operation a technician's security group must grant; its name is stored in SECURITYGROUP_OPERATION.</summary>
    public class SecurableOperation
    {
        public SecurableOperation(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Returning Name lets an operation fill a message slot directly, such as {1} of
        /// OperationNotGranted.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public static class InventorySecurableOperations
    {
        /// <summary>
        /// Each field is one static instance, so every read returns the same object.
        /// </summary>
        public static readonly SecurableOperation AddAsset = new SecurableOperation("AddAsset");
        public static readonly SecurableOperation DeleteAsset = new SecurableOperation("DeleteAsset");
    }

    public static class AdministrationSecurableOperations
    {
        public static readonly SecurableOperation AdministratorSecurity = new SecurableOperation("AdministratorSecurity");
    }
}
