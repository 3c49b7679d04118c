using System.CodeDom.Compiler;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace BRAREVEL.Common_TempRepository.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class Init : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Init));

        string IMigrationMetadata.Id
        {
            get { return "202107221026476_Init_" + Statics.AppName; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Statics.TargetModel; }
        }
        
        public override void Up()
        {
            base.CreateTable(
                $"dbo.BRAREVEL_{Statics.AppName}_Tymczasowa",
                c => new
                    {
                        Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

        }

        public override void Down()
        {
            base.DropTable($"dbo.BRAREVEL_{Statics.AppName}_Tymczasowa");
        }
    }
}
