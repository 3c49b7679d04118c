/*
 * Runs RepositoryModel against a fresh SQLite file per test: the static constructor installs the
 * SQLite configuration and migration behaviour once, tests build contexts on their own connection
 * string, and Query reads results back through a new context. The tests cover repeated
 * initialization, caller-assigned keys, and reverting while another application's table survives.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using BRAREVEL.Common_TempRepository;
using BRAREVEL.Common_TempRepository.Migrations;
using SqliteStandIn;
using Xunit;

namespace Tests
{
    // The application is the test host, testhost.net48.exe ("testhost_net48"): xunit.runner.json keeps
    // the tests out of xunit's AppDomain, which has no entry assembly.
    public class RepositoryModelTests
    {
        private const string Tables = "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty temporary
        /// file and sees no other test's tables.
        /// </summary>
        private readonly string connection = "Data Source=" + Path.GetTempFileName();

        /// <summary>
        /// A static constructor runs once, before the first test builds a context, since EF must
        /// have its configuration before first use.
        /// </summary>
        static RepositoryModelTests()
        {
            DbConfiguration.SetConfiguration(new SqliteConfiguration());
            RepositoryModel.SetMigrationBehavior();
        }

        [Fact]
        public void InitializeCreatesThisApplicationsTableAndHistoryRowAndCanRunAgain()
        {
            Initialized().Dispose();
            Initialized().Dispose();
            // Two Initialize calls must still leave one table and one history row; 'B' sorts
            // before '_', so the tables come in this order.
            Assert.Equal(new[] { "BRAREVEL_testhost_net48_Tymczasowa", "__MigrationHistory" }, Query(Tables));
            Assert.Equal(new[] { "testhost_net48.BRAREVEL.Common_TempRepository.Migrations 202107221026476_Init_testhost_net48" }, Query("SELECT ContextKey || ' ' || MigrationId FROM __MigrationHistory"));
        }

        [Fact]
        public void RowsKeepTheIdsTheCallerAssignedAndADuplicateIdIsRefused()
        {
            using (var model = Initialized())
            {
                model.BRAREVEL_Temp.Add(new BRAREVEL_Temp { Id = 7 });
                model.BRAREVEL_Temp.Add(new BRAREVEL_Temp { Id = 3 });
                model.SaveChanges();
            }
            // A new context reads from the file rather than from entities tracked by the first
            // one.
            using (var model = new RepositoryModel(connection))
            {
                Assert.Equal(new[] { 3, 7 }, model.BRAREVEL_Temp.Select(t => t.Id).OrderBy(id => id));
                model.BRAREVEL_Temp.Add(new BRAREVEL_Temp { Id = 7 });
                // Id 7 is already stored, so the key clash fails on save, not on Add.
                Assert.Throws<DbUpdateException>(() => model.SaveChanges());
            }
        }

        [Fact]
        public void RevertDropsThisApplicationsTableAndHistoryRowAndLeavesAnotherApplicationsAlone()
        {
            using (var model = Initialized())
            {
                model.Database.ExecuteSqlCommand("CREATE TABLE BRAREVEL_other_Tymczasowa (Id INTEGER NOT NULL PRIMARY KEY)");
                model.Database.ExecuteSqlCommand("INSERT INTO __MigrationHistory VALUES (@p0, @p1, @p2, '6.4.4')", "202107221026476_Init_other", "other.BRAREVEL.Common_TempRepository.Migrations", new byte[] { 0 });
                // Update("0") reverts every migration of this Configuration; the asserts check
                // that only this application's table and history row go.
                new DbMigrator(new Configuration(), model).Update("0");
            }
            Assert.Equal(new[] { "BRAREVEL_other_Tymczasowa", "__MigrationHistory" }, Query(Tables));
            Assert.Equal(new[] { "202107221026476_Init_other" }, Query("SELECT MigrationId FROM __MigrationHistory"));
        }

        private RepositoryModel Initialized()
        {
            var model = new RepositoryModel(connection);
            model.Initialize();
            return model;
        }

        private List<string> Query(string sql)
        {
            using (var model = new RepositoryModel(connection))
            {
                return model.Database.SqlQuery<string>(sql).ToList();
            }
        }
    }
}
