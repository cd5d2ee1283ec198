using System.Collections;
using System.Data;
using BrariVan.Core.DataAccess;
using Xunit;

namespace BrariVan.Business.Inventory.Tests
{
    [Collection("Database")]
    public class DataAccessTests
    {
        [Fact]
        public void ResultsKeepSqlServerShapes()
        {
            using (DBSession session = DatabaseFixture.Open(null))
            {
                DataAccess dataAccess = DataAccessFactory.GetInstance();
                DataSet dataSet = dataAccess.ExecuteSQLQueryAsDataSet(session, "SELECT COUNT(*) AS Total FROM ASSETTYPE", "ASSETTYPE", false);
                Assert.Equal(6, (int)((BrariVanDataRow)dataSet.Tables[0].Rows[0])[0]);
                Assert.Equal(6, (int)dataSet.Tables[0].Rows[0]["TOTAL"]);

                IList rows = dataAccess.ExecuteSQLQueryAsCollectionWithAliases(session, "SELECT MAX(ASSETTYPEID) AS MaxTypeId, COUNT(*) AS Total FROM ASSETTYPE");
                Assert.Equal(6, QueryResultHelper.GetValue<int>(rows, "MaxTypeId"));
                Assert.Equal(6, QueryResultHelper.GetValue<int>(rows, "total"));
                Assert.IsType<int>(dataAccess.ExecuteSQLQueryAsCollection(session, "SELECT COUNT(*) FROM ASSETTYPE")[0]);
            }
        }

        [Fact]
        public void RolledBackTransactionLeavesNothing()
        {
            using (DBSession session = DatabaseFixture.Open(null))
            {
                DataAccess dataAccess = DataAccessFactory.GetInstance();
                session.BeginTransaction();
                Assert.NotNull(session.CurrentTransaction);
                Assert.Equal(1, dataAccess.BatchUpdate(session, DatabaseDialectHelper.BuildSqlString("INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES ('{0}', 2)", "O'Brien's PC"), null));
                session.RollbackTransaction();
                Assert.Null(session.CurrentTransaction);
                Assert.Empty(dataAccess.ExecuteSQLQueryAsCollection(session, "SELECT WS_NUM FROM WORKSTAT WHERE COMPNAME = 'O''Brien''s PC'"));
            }
        }
    }
}
