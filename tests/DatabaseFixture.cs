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

        /// <summary>Runs an INSERT ... RETURNING with the parameters v0, v1, ... and returns the id.</summary>
        public static int Insert(DBSession session, string sql, params object[] values)
        {
            using (NpgsqlCommand command = session.CreateCommand(sql))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("v" + i, values[i]);
                }
                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>The prefix and a unique suffix.</summary>
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>A new asset (WORKSTAT row) of that type; returns its id.</summary>
        public static int InsertAsset(DBSession session, string name, int type = 2)
        {
            using (NpgsqlCommand command = session.CreateCommand("INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES (@name, @type) RETURNING WS_NUM"))
            {
                command.Parameters.AddWithValue("name", name);
                command.Parameters.AddWithValue("type", type);
                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A new technician whose own group grants AddAsset and restricts the asset department and
        /// location it writes to the values given.
        /// </summary>
        public static SecurityCredentials CreateRestrictedTechnician(string login, string department, string location)
        {
            using (DBSession session = Open(null))
            {
                int group = Scalar(session, "INSERT INTO SECURITYGROUP (NAME) VALUES ('" + login + "') RETURNING SECURITYGROUPID");
                Exec(session, "INSERT INTO SECURITYGROUP_OPERATION VALUES (" + group + ", 'AddAsset')");
                Exec(session, "INSERT INTO SECURITYGROUP_RESTRICTION VALUES (" + group + ", 'AssetDepartment', '" + department + "'), (" + group + ", 'AssetLocation', '" + location + "')");
                int id = Scalar(session, "INSERT INTO TECHNICIAN (LOGINNAME, FULLNAME, SECURITYGROUPID) VALUES ('" + login + "', '" + login + "', " + group + ") RETURNING TECHNICIANID");
                return new SecurityCredentials(id, login, login);
            }
        }

        /// <summary>A new technician whose own group grants no operation.</summary>
        public static SecurityCredentials CreateReadOnlyTechnician(string login)
        {
            using (DBSession session = Open(null))
            {
                int group = Insert(session, "INSERT INTO SECURITYGROUP (NAME) VALUES (@v0) RETURNING SECURITYGROUPID", login);
                int id = Insert(session, "INSERT INTO TECHNICIAN (LOGINNAME, FULLNAME, SECURITYGROUPID) VALUES (@v0, @v0, @v1) RETURNING TECHNICIANID", login, group);
                return new SecurityCredentials(id, login, login);
            }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
