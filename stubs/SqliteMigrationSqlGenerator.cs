// Part of the SQLite stand-in for SQL Server: the migration SQL that System.Data.SQLite's EF6 provider
// lacks, for these migrations' operations alone.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;

namespace SqliteStandIn
{
    /// <summary>
    /// Every type but string and binary becomes INTEGER, with no length, default or identity,
    /// unlike EF's SQL Server generator, which maps each type and its facets.
    /// </summary>
    public class SqliteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            return migrationOperations.SelectMany(Sql).Select(sql => new MigrationStatement { Sql = sql });
        }

        private static IEnumerable<string> Sql(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation create:
                    var columns = create.Columns.Select(c => Quote(c.Name) + (c.Type == PrimitiveTypeKind.String ? " TEXT" : c.Type == PrimitiveTypeKind.Binary ? " BLOB" : " INTEGER") + (c.IsNullable == false ? " NOT NULL" : ""));
                    return new[] { $"CREATE TABLE {Quote(create.Name)} ({string.Join(", ", columns)}, PRIMARY KEY ({string.Join(", ", create.PrimaryKey.Columns.Select(Quote))}))" };
                case DropTableOperation drop:
                    return new[] { "DROP TABLE " + Quote(drop.Name) };
                case HistoryOperation history:
                    return history.CommandTrees.Select(Command);
            }
            // Any other operation, such as adding a column, throws here; EF's SQL Server generator
            // writes SQL for it.
            throw new NotSupportedException(operation.GetType().Name);
        }

        // EF hands a generator no parameters, so the history row's values, which EF itself supplies,
        // are written as quoted literals.
        private static string Command(DbModificationCommandTree tree)
        {
            var table = Quote(((DbScanExpression)tree.Target.Expression).Target.Table);
            if (tree is DbInsertCommandTree insert)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                return $"INSERT INTO {table} ({string.Join(", ", clauses.Select(c => Column(c.Property)))}) VALUES ({string.Join(", ", clauses.Select(c => Literal(c.Value)))})";
            }
            return $"DELETE FROM {table} WHERE {Predicate(((DbDeleteCommandTree)tree).Predicate)}";
        }

        private static string Predicate(DbExpression expression)
        {
            if (expression is DbAndExpression and)
            {
                return Predicate(and.Left) + " AND " + Predicate(and.Right);
            }
            var equals = (DbComparisonExpression)expression;
            return Column(equals.Left) + " = " + Literal(equals.Right);
        }

        private static string Column(DbExpression property)
        {
            return Quote(((DbPropertyExpression)property).Property.Name);
        }

        private static string Literal(DbExpression constant)
        {
            var value = ((DbConstantExpression)constant).Value;
            return value is byte[] bytes ? "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'" : "'" + value.ToString().Replace("'", "''") + "'";
        }

        // SQLite has no schemas, so "dbo." is dropped.
        private static string Quote(string name)
        {
            return "\"" + name.Substring(name.IndexOf('.') + 1) + "\"";
        }
    }
}
