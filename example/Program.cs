using System;
using System.Data.Entity;
using System.Linq;
using BRAREVEL.Common_TempRepository;
using SqliteStandIn;

namespace Example
{
    // The host application's part: migrates its own table, adds a row for each Id given, prints the Ids.
    class Program
    {
        static void Main(string[] args)
        {
            DbConfiguration.SetConfiguration(new SqliteConfiguration());
            RepositoryModel.SetMigrationBehavior();
            using (var model = new RepositoryModel("name=RepositoryModel"))
            {
                model.Initialize();
                foreach (var id in args)
                {
                    model.BRAREVEL_Temp.Add(new BRAREVEL_Temp { Id = int.Parse(id) });
                }
                model.SaveChanges();
                Console.WriteLine(string.Join(" ", model.BRAREVEL_Temp.Select(t => t.Id).OrderBy(id => id)));
            }
        }
    }
}
