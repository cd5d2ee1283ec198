using BrariVan.Business.Inventory.InventoryImpl;
using BrariVan.Core.Credential;

namespace BrariVan.Business.Inventory
{
    public static class InventoryFactory
    {
        /// <summary>The in-process Inventory component, initialised and registered for the caller.</summary>
        public static Inventory GetInstance(SecurityCredentials credentials)
        {
            InventoryLocal inventory = new InventoryLocal();
            inventory.OnInit(credentials);
            inventory.OnRegister();
            return inventory;
        }
    }
}
