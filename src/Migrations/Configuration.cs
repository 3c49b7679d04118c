/*
 * Migration settings for RepositoryModel: only explicit migrations run, none may lose data, and
 * the context key carries the app name so each app keeps its own history rows.
 */
using System.Data.Entity.Migrations;

namespace BRAREVEL.Common_TempRepository.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<RepositoryModel>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            AutomaticMigrationDataLossAllowed = false;
            ContextKey = Statics.AppName + ".BRAREVEL.Common_TempRepository.Migrations";
        }


        protected override void Seed(RepositoryModel context)
        {
        }
    }
}
