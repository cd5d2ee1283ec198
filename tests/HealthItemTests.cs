/*
 * Checks InvalidAssetsHealthItemManager, which counts invalid assets and stays healthy while the
 * count is within AllowableNumberOfInvalidAssets. Evaluate builds a fresh descriptor for each
 * check and sets that property only when a tolerance is given.
 */
using System.Collections.Generic;
using BrariVan.Business.Inventory.InventoryImpl;
using BrariVan.Core.BOM.SystemHealth;
using BrariVan.Core.DataAccess;
using Xunit;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class HealthItemTests
    {
        private static HealthStatus Evaluate(DBSession session, string tolerance)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            if (tolerance != null)
            {
                properties["AllowableNumberOfInvalidAssets"] = tolerance;
            }
            return new InvalidAssetsHealthItemManager(new HealthItemDescriptor("Invalid assets", properties)).EvaluateStatus(session);
        }

        [Fact]
        public void InvalidAssetsItemIsHealthyUpToItsTolerance()
        {
            using (DBSession session = DatabaseFixture.Open(null))
            {
                session.BeginTransaction();
                // Without the property set, the seeded data must already pass.
                Assert.True(Evaluate(session, null).IsHealthy);

                // An unknown asset type and an empty identifier each make an asset invalid.
                session.CreateCommand("INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES ('PC-1', 4242), ('  ', 2)").ExecuteNonQuery();

                // There are two invalid rows against a tolerance of 1, and 2 exceeds 1, so the
                // item is unhealthy. With a tolerance of 2 it passes, so the limit is inclusive,
                // and without the property two rows are already too many.
                HealthStatus unhealthy = Evaluate(session, "1");
                Assert.False(unhealthy.IsHealthy);
                Assert.Equal(7321, unhealthy.Description.MetadataId);
                Assert.Equal("2 invalid assets found by the health item Invalid assets (AllowableNumberOfInvalidAssets=1).", unhealthy.Details.ToString());
                Assert.True(Evaluate(session, "2").IsHealthy);
                Assert.False(Evaluate(session, null).IsHealthy);
                session.RollbackTransaction();
            }
        }
    }
}
