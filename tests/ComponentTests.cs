/*
 * Checks the Inventory component that InventoryFactory hands out. Each call runs the observer's
 * Pre and Post hooks around it and passes through the interceptor named in settings. Lifecycle
 * calls move the instance between serving calls and refusing them. Caller credentials are visible
 * to the implementation only while a call runs, and an implementation failure reaches the caller
 * as InventoryException. RecordingInterceptor and RecordingObserver only note what they receive,
 * so the tests can assert on order and arguments.
 */
using System.Collections.Generic;
using BrariVan.Business.Inventory.InventoryImpl;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;
using Xunit;

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>The interceptor the tests' settings name (InterceptorClass): it records the calls it forwards.</summary>
    public class RecordingInterceptor : InventoryInterceptor
    {
        /// <summary>
        /// Static because the component builds the interceptor from settings and the test never
        /// holds that instance. Nothing clears the list, so it builds up across tests and is
        /// checked with Contains rather than as an exact sequence.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        public override int GetItemCountForAssets(DBSession session, IdCollection assetIds)
        {
            Calls.Add("GetItemCountForAssets");
            // Forwarding to the base keeps the real result, so the call still returns 0 for an
            // empty collection.
            return base.GetItemCountForAssets(session, assetIds);
        }
    }

    public class RecordingObserver : AbstractInventoryObserver
    {
        public readonly List<object> Seen = new List<object>();

        public override void PreGetItemCountForAssets(DBSession session, IdCollection assetIds)
        {
            Seen.Add("Pre");
            // Recording the collection itself lets the test compare it with the one the caller
            // passed.
            Seen.Add(assetIds);
        }

        public override void PostGetItemCountForAssets(DBSession session, IdCollection assetIds)
        {
            Seen.Add("Post");
        }
    }

    /// <summary>
    /// xUnit never runs test classes of one collection in parallel, so the database tests do not
    /// interleave their rows.
    /// </summary>
    [Collection("Database")]
    public class ComponentTests
    {
        [Fact]
        public void CallPassesObserverAndConfiguredInterceptorToTheImplementation()
        {
            using (DBSession session = DatabaseFixture.Open(DatabaseFixture.Administrator))
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                RecordingObserver observer = new RecordingObserver();
                inventory.Observer = observer;
                IdCollection ids = new IdCollection();

                Assert.Equal(0, inventory.GetItemCountForAssets(session, ids));

                // Pre, then the argument, then Post: the hooks bracket the call and receive the
                // caller's own arguments.
                Assert.Equal(new object[] { "Pre", ids, "Post" }, observer.Seen);
                Assert.Contains("GetItemCountForAssets", RecordingInterceptor.Calls);
                Assert.Equal("Inventory", inventory.GetInstanceInformation().ComponentName);
                Assert.Equal(-1, inventory.Port);

                // Released and reinitialised, the component still serves calls; disposed, it refuses
                // them until it is initialised again.
                inventory.OnRelease();
                inventory.OnReinit(DatabaseFixture.Administrator);
                Assert.Equal(0, inventory.GetItemCountForAssets(session, ids));
                inventory.Dispose();
                Assert.Throws<InventoryException>(() => inventory.GetItemCountForAssets(session, ids));
                // OnInit followed by OnRegister is the order this test uses to bring a disposed
                // instance back into service.
                inventory.OnInit(DatabaseFixture.Administrator);
                inventory.OnRegister();
                Assert.Equal(0, inventory.GetItemCountForAssets(session, ids));
            }
        }

        [Fact]
        public void CallerCredentialsAreInContextOnlyDuringTheCall()
        {
            SecurityCredentials viewer = DatabaseFixture.CreateReadOnlyTechnician("viewer");
            using (DBSession session = DatabaseFixture.Open(viewer))
            using (Inventory inventory = InventoryFactory.GetInstance(viewer))
            {
                // The implementation checks the operation against the credentials in context.
                SecurityException refused = Assert.Throws<SecurityException>(() => inventory.BuildAsset(session, new AssetTypeInfo { Id = 2 }));
                Assert.Contains("viewer", refused.Message);
                Assert.Equal(SecurityErrorCode.OperationNotGranted, refused.ErrorCode);

                // Asked directly rather than through the component, the implementation finds no
                // caller credentials, so they are present only for the span of a component call.
                InventoryImpl.InventoryImpl implementation = (InventoryImpl.InventoryImpl)new SingletonInstanceCreationStrategy()
                    .GetInstance(Inventory.ConfigurationManager.DeploymentSpec.ImplementationClass);
                Assert.Throws<CredentialsNotInContextException>(() => implementation.GetClientCredentialsFromContext());
            }
        }

        [Fact]
        public void ImplementationFailureReachesCallerAsInventoryException()
        {
            using (Inventory inventory = InventoryFactory.GetInstance(DatabaseFixture.Administrator))
            {
                // The negative argument makes the implementation fail, and the test expects that
                // failure to arrive as InventoryException.
                Assert.Throws<InventoryException>(() => inventory.BuildAssetTypeName(-5));
            }
        }
    }
}
