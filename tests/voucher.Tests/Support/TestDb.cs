/*
 * Gives the tests one shared PostgreSQL database rebuilt from the repository's db scripts, plus
 * helpers that run test SQL on short-lived connections. Reset closes the program's form and
 * connection, drops and recreates the public schema, replays every script, then reconnects, logs
 * in as admin and restarts dialog handling; test classes call it from their constructors. Parallel
 * test runs are switched off for the whole assembly because every test works on this one database.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace voucher.Tests
{
    /// <summary>
    /// Test classes tagged with the db collection name are grouped under this definition.
    /// </summary>
    [CollectionDefinition("db")]
    public class DbCollection { }

    /// <summary>Reloads the database of the program's settings file from db/*.sql and logs in.</summary>
    public static class TestDb
    {
        public static string RepoDir
        {
            get
            {
                var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(TestDb).Assembly.Location));
                while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "db"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static string ConnectionString
        {
            get
            {
                // The connection string named cn is read from the program's own config file, so
                // the tests use the database the program does.
                var config = ConfigurationManager.OpenExeConfiguration(typeof(global::voucher.MainApp).Assembly.Location);
                return config.ConnectionStrings.ConnectionStrings["cn"].ConnectionString;
            }
        }

        public static void Reset()
        {
            // The form and the program's connection are closed before the schema is dropped and
            // reopened only after it is rebuilt.
            App.Close();
            FA.Global.Public.CloseConnection();
            using (var conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                Run(conn, "DROP SCHEMA public CASCADE; CREATE SCHEMA public;");
                // Scripts run in ordinal order of their full path, so a later file may rely on
                // tables from an earlier one; each file runs whole as one command.
                foreach (var file in Directory.GetFiles(Path.Combine(RepoDir, "db"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
                    Run(conn, File.ReadAllText(file));
            }
            FA.Global.Public.CreateConnection();
            FA.Global.Public.CreatePublic();
            // Every test starts logged in as admin; tests that need another user log in again
            // themselves.
            Assert.True(FA.Systems.Security.Login("admin", "admin"));
            Dialogs.Start();
        }

        /// <summary>Runs SQL written by the test (catalogue and document data it enters).</summary>
        public static void Run(NpgsqlConnection conn, string sql)
        {
            // The whole string is sent as one command, so it may hold several statements separated
            // by semicolons.
            using (var cmd = new NpgsqlCommand(sql, conn)) cmd.ExecuteNonQuery();
        }

        public static void Exec(string sql)
        {
            // Each call opens its own connection, separate from the program's.
            using (var conn = new NpgsqlConnection(ConnectionString)) { conn.Open(); Run(conn, sql); }
        }

        public static object Scalar(string sql)
        {
            using (var conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                // Returns the first column of the first row; a count(*) comes back as a long.
                using (var cmd = new NpgsqlCommand(sql, conn)) return cmd.ExecuteScalar();
            }
        }
    }
}
