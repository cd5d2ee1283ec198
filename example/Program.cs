/*
 * Signs in through the security component, then uses the returned credentials for both a database
 * session and an Inventory instance, and every inventory call below goes through that one session.
 * An asset is built from the type info with id 2, given a time-stamped identifier, persisted, read
 * back by asset.Id and printed. Finally the infos of all assets are listed.
 */
using System;
using System.Globalization;
using BrariVan.Business.Inventory;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;

namespace BrariVan.Example
{
    /// <summary>
    /// A caller of the Inventory component: signs in as admin, builds a computer with the default
    /// values, saves it, reads it back and lists the assets.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            SecurityCredentials credentials;
            // The security object is disposed as soon as Authenticate returns; after that only the
            // returned credentials are used.
            using (Security security = SecurityFactory.GetInstance())
            {
                // The result is cast, so a credential object of any other type throws
                // InvalidCastException here.
                credentials = (SecurityCredentials)security.Authenticate(new ComponentName("admin", ""));
            }
            Console.WriteLine("Signed in as {0}.", credentials.FullName);

            using (DBSession session = DBSession.OpenNew(credentials).Connect())
            using (Inventory inventory = InventoryFactory.GetInstance(credentials))
            {
                Asset asset = inventory.BuildAsset(session, inventory.GetAssetTypeInfo(session, 2), true);
                // The identifier has one-second resolution, so two runs within the same second
                // produce the same identifier.
                asset.Identifier = "EXAMPLE-" + DateTime.Now.ToString("yyyyMMdd-HHmmss", CultureInfo.InvariantCulture);
                inventory.PersistAsset(session, asset);
                Console.WriteLine("Saved asset {0} ({1}).", asset.Id, asset.Identifier);

                Asset read = inventory.GetAsset(session, asset.Id);
                // User, Location, Department and DepartmentNumber may be null, so each one prints
                // as "none" or "no number" instead of throwing.
                Console.WriteLine("Read back: {0}, type {1}, user {2}, location {3}, department {4} ({5}), {6} audit(s).",
                    read.Identifier, read.Type.LocalizedName, read.User == null ? "none" : read.User.FullName,
                    read.Location == null ? "none" : read.Location.Name, read.Department == null ? "none" : read.Department.Name,
                    read.DepartmentNumber == null ? "no number" : read.DepartmentNumber.Number, read.Audits.Count);

                Console.WriteLine("Assets:");
                foreach (AssetInfo info in inventory.GetAllAssetInfos(session))
                {
                    // {0,8} right-aligns the Id in eight characters and {1,-30} left-aligns the
                    // identifier in thirty; an info without a Type prints an empty column.
                    Console.WriteLine("  {0,8}  {1,-30} {2}", info.Id, info.Identifier, info.Type == null ? string.Empty : info.Type.LocalizedName);
                }
            }
        }
    }
}
