// Stand-in for SQL Server, which these machines lack: EF6 on a SQLite file through System.Data.SQLite's
// EF6 provider. DbConfiguration.SetConfiguration(new SqliteConfiguration()) switches it on.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace SqliteStandIn
{
    public class SqliteConfiguration : DbConfiguration, IDbConnectionFactory, IDbProviderFactoryResolver
    {
        public SqliteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            // A plain connection string opens SQLite, not EF's default SQL Server.
            SetDefaultConnectionFactory(this);
            SetProviderFactoryResolver(this);
            SetMigrationSqlGenerator("System.Data.SQLite", () => new SqliteMigrationSqlGenerator());
        }

        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new SQLiteConnection(nameOrConnectionString);
        }

        // The netstandard SQLiteConnection names no factory of its own, so EF is told it here.
        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
        }
    }
}
