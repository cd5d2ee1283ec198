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

        /// <summary>The seeded administrator.</summary>
        public static readonly SecurityCredentials Administrator = new SecurityCredentials(3, "admin", "Administrator");

        public static DBSession Open(SecurityCredentials credentials)
        {
            return DBSession.OpenNew(credentials).Connect();
        }

        /// <summary>Runs the SQL and returns its first value as an Int32 (0 for none).</summary>
        public static int Scalar(DBSession session, string sql)
        {
            using (NpgsqlCommand command = session.CreateCommand(sql))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public static void Exec(DBSession session, string sql)
        {
            using (NpgsqlCommand command = session.CreateCommand(sql))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A new technician in the read-only group, which grants no operation.</summary>
        public static SecurityCredentials CreateReadOnlyTechnician(string login)
        {
            using (DBSession session = Open(null))
            using (NpgsqlCommand command = session.CreateCommand(
                "INSERT INTO TECHNICIAN (LOGINNAME, FULLNAME, SECURITYGROUPID) VALUES (@login, @login, 2) RETURNING TECHNICIANID"))
            {
                command.Parameters.AddWithValue("login", login);
                return new SecurityCredentials((int)command.ExecuteScalar(), login, login);
            }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
