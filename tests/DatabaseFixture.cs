using System;
using System.IO;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Business.Inventory.Tests
{
    /// <summary>Reloads db/schema.sql once before the tests, so each run starts from the seed rows.</summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            string directory = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "db", "schema.sql")))
            {
                directory = Path.GetDirectoryName(directory);
            }
            using (DBSession session = Open(null))
            using (NpgsqlCommand command = session.CreateCommand(File.ReadAllText(Path.Combine(directory, "db", "schema.sql"))))
            {
                command.ExecuteNonQuery();
            }
        }

        public static DBSession Open(SecurityCredentials credentials)
        {
            return DBSession.OpenNew(credentials).Connect();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
