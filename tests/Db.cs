/*
 * Gives the tests direct access to the PostgreSQL database behind the model. Reset reruns the
 * schema script, and Count reads one scalar. Both go through Execute, which opens a new connection
 * for each call and binds values as p0, p1 and so on. Test parallelization is off, so schema
 * resets never overlap.
 */
using System.Configuration;
using System.Data.EntityClient;
using System.IO;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace School.Tests
{
    /// <summary>The test database: a fresh schema, and counts read straight from PostgreSQL.</summary>
    internal static class Db
    {
        /// <summary>
        /// Reuses the provider part of the application's SchoolDBEntities connection string, so the
        /// tests read the same database the code under test writes.
        /// </summary>
        private static readonly string ConnectionString = new EntityConnectionStringBuilder(
            ConfigurationManager.ConnectionStrings["SchoolDBEntities"].ConnectionString).ProviderConnectionString;

        public static void Reset()
        {
            Execute(File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "SchoolDB.sql")));
        }

        public static long Count(string sql, params object[] values)
        {
            // PostgreSQL count(*) is bigint, which Npgsql returns as a long, so this unboxing cast
            // fits only count-style queries.
            return (long)Execute(sql, values);
        }

        private static object Execute(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // For example, Count("... = @p0", "x") binds "x" as p0.
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
