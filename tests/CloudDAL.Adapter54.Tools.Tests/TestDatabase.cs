/*
 * Drops and recreates a PostgreSQL database before the Database collection runs, and loads the
 * schema and the test rows in a single batch. It then sets the connection variable, so adapters
 * built later use that database. Now is fixed once, so the diversion rows and the tests that check
 * them share one clock.
 */
using System;
using System.IO;
using CloudDAL.Adapter54.DatabaseSpecific;
using Npgsql;
using Xunit;

namespace CloudDAL.Adapter54.Tools.Tests
{
    /// <summary>
    /// Makes the test database (the setting's database name with "_test") from db/schema.sql,
    /// fills it with the rows that the tests read and points the library at it.
    /// </summary>
    public sealed class TestDatabase
    {
        /// <summary>
        /// Whole seconds only, since Time writes no fraction: 12:34:56.789 becomes 12:34:56, so
        /// values read back equal Now's offsets exactly.
        /// </summary>
        public static readonly DateTime Now = new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
        public static readonly Guid AnnaUuid = new Guid("aaaaaaaa-0000-0000-0000-000000000001");

        public TestDatabase()
        {
            var builder = new NpgsqlConnectionStringBuilder(
                Environment.GetEnvironmentVariable(DataAccessAdapter.ConnectionStringSetting) ?? DataAccessAdapter.DefaultConnectionString);
            string name = builder.Database + "_test";
            // Drop and create run from the postgres maintenance database, because a database can't
            // be dropped while connected to it. FORCE ends other sessions on it.
            builder.Database = "postgres";
            Execute(builder.ConnectionString, $"DROP DATABASE IF EXISTS {name} WITH (FORCE)");
            Execute(builder.ConnectionString, $"CREATE DATABASE {name}");
            builder.Database = name;
            // Reads schema.sql from the test output folder and appends the rows, so both run as
            // one command.
            Execute(builder.ConnectionString, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")) + Rows());
            // Only adapters made after this point use the test database, since DataAccessAdapter
            // reads the variable in its constructor.
            Environment.SetEnvironmentVariable(DataAccessAdapter.ConnectionStringSetting, builder.ConnectionString);
        }

        private static string Time(DateTime time) => $"'{time:yyyy-MM-dd HH:mm:ss}'";

        private static string Rows()
        {
            // Daily rules start three days back at Now's clock time, so today's occurrence lines
            // up with Now.
            DateTime daily = Now.AddDays(-3);
            // The start of today's occurrence of user 6's daily rule, in UTC basic form, placed in
            // its exclusion list.
            string underWayUtc = Now.AddHours(-1).ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'");
            // Tests address rows by the ids they get in insert order. User 1 is extension 100, and
            // diversion 4 is user 5's daily rule, which the Now+2h row names in RecurrenceId. User
            // 2 is disabled, and the inbound rules give extension 100, a JSON-wrapped 103 and a
            // queue-type 102.
            return $@"
INSERT INTO server (name, ipaddress, active) VALUES ('pbx1', '127.0.0.1', true), ('pbx2', '127.0.0.2', false);
INSERT INTO customer (domainname, mainnumber, serverid) VALUES ('example.com', '4570000000', 1), ('other.com', NULL, NULL);
INSERT INTO ""user"" (uuid, extension, customerid, mobilenumber, email, enabled, effectivecalleridnumber, effectivecalleridname, displayfullname) VALUES
  ('{AnnaUuid}', '100', 1, '4512345678', 'Anna@Example.com', true, NULL, NULL, ' Anna Andersen '),
  ('aaaaaaaa-0000-0000-0000-000000000002', '101', 1, '4587654321', 'bo@example.com', false, '4599999999', ' Bo ', NULL),
  ('aaaaaaaa-0000-0000-0000-000000000003', '102', 1, NULL, NULL, true, NULL, NULL, NULL),
  ('aaaaaaaa-0000-0000-0000-000000000004', '200', 2, NULL, NULL, true, NULL, NULL, NULL),
  ('aaaaaaaa-0000-0000-0000-000000000005', '103', 1, NULL, NULL, true, NULL, NULL, NULL),
  ('aaaaaaaa-0000-0000-0000-000000000006', '104', 1, NULL, NULL, true, NULL, NULL, NULL),
  ('aaaaaaaa-0000-0000-0000-000000000007', '105', 1, NULL, NULL, true, NULL, NULL, NULL);
INSERT INTO reasonphrase DEFAULT VALUES;
INSERT INTO reason (reasonphraseid) VALUES (1);
INSERT INTO diversion (userid, datetimefrom, datetimeto, allday, recurrence, recurrenceid, recurrencerule, recurrenceexdate, reasonid) VALUES
  (1, {Time(Now.AddHours(-1))}, {Time(Now.AddHours(1))}, false, false, NULL, NULL, NULL, 1),
  (1, {Time(Now.AddHours(-3))}, {Time(Now.AddHours(-2))}, false, false, NULL, NULL, NULL, NULL),
  (3, {Time(Now.AddHours(-3))}, {Time(Now.AddHours(-2))}, false, false, NULL, NULL, NULL, NULL),
  (5, {Time(daily.AddHours(-1))}, {Time(daily.AddHours(1))}, false, true, NULL, 'FREQ=DAILY;', NULL, NULL),
  (5, {Time(Now.AddHours(2))}, {Time(Now.AddHours(3))}, false, true, 4, NULL, NULL, NULL),
  (6, {Time(daily.AddHours(-1))}, {Time(daily.AddHours(1))}, false, true, NULL, 'FREQ=DAILY', '20200101T080000Z,{underWayUtc}', NULL),
  (7, {Time(daily.Date)}, {Time(daily.Date)}, true, true, NULL, 'FREQ=DAILY', NULL, NULL);
INSERT INTO setting (uuid, userid, customerid, datakey, data) VALUES
  ('{AnnaUuid}', NULL, NULL, 'Language', 'da'),
  ('{AnnaUuid}', NULL, NULL, 'Voicemail', 'TRUE'),
  (NULL, 1, NULL, 'Dnd', 'False'),
  (NULL, NULL, 1, 'Recording', 'true');
INSERT INTO callcenteragent (contact) VALUES ('user/100@example.com');
INSERT INTO callcenterqueue DEFAULT VALUES;
INSERT INTO inboundrule (customerid, transfertype, number, incomingnumber) VALUES
  (1, 'extension', '100', '4570000100'),
  (1, 'extension', '{{""Number"":""103""}}', '4570000103'),
  (1, 'queue', '102', '4570000102');";
        }

        /// <summary>
        /// Opens its own connection for each call and disposes it afterwards.
        /// </summary>
        private static void Execute(string connectionString, string sql)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Database")] share one TestDatabase, built before the first
    /// of them runs, and don't run in parallel with each other.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<TestDatabase>
    {
    }
}
