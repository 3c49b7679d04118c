/*
 * This Entity Framework context holds one temp table. The table name, the migration key and the
 * target model all come from the entry executable's name in Statics.AppName.
 */
using System;
using System.Data.Entity;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

namespace BRAREVEL.Common_TempRepository
{
    public class RepositoryModel : DbContext
    {
        public RepositoryModel()
            : base("name=RepositoryModel")
        {
        }

        /// <summary>
        /// Only this constructor sets Statics.TargetModel; the parameterless one leaves it unset.
        /// </summary>
        public RepositoryModel(string stringConnection)
            : base(stringConnection)
        {
            // Loads the Target resource of Init and decodes it. It replaces each "TestProj" with
            // AppName and re-encodes it, so the stored model uses this app's names.
            Statics.TargetModel = EdmHelper.Encode(EdmHelper.Decode(new ResourceManager(typeof(Migrations.Init)).GetString("Target")).Replace("TestProj", Statics.AppName));

        }

        public static void SetMigrationBehavior()
        {
            // Passing true makes the migrator use the same connection the context was created
            // with.
            Database.SetInitializer(
             new MigrateDatabaseToLatestVersion<RepositoryModel, Migrations.Configuration>(true));
            
        }

        public void Initialize() { Database.Initialize(true); }

        public virtual DbSet<BRAREVEL_Temp> BRAREVEL_Temp { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<BRAREVEL_Temp>().ToTable("BRAREVEL_" + Statics.AppName + "_Tymczasowa");
        }
    }

    static class Statics
    {
        static internal string TargetModel;
        internal static string GetAppName()
        {
            // Example: "My-App.exe" becomes "My-App", then every non-word character turns into
            // "_", giving "My_App".
            return Regex.Replace(Assembly.GetEntryAssembly().ManifestModule.Name.Replace(".exe", ""), @"\W", "_");
        }

        static internal readonly string AppName = GetAppName();
    }
}
