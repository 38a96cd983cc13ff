/*
 * Checks the database migrations of the contexts that MigrationCommands builds, on three
 * providers. Against live MySQL and PostgreSQL databases it runs every migration and compares
 * which migrations each context applied. It then reads some column names from information_schema,
 * migrates every context back to "0", and checks those tables are gone. On SQL Server no
 * connection is used: it generates scripts and compares the Orders migrations with the SQL for
 * their target model. It also checks that one MySQL model has no changes left that lack a
 * migration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrariZo.BackEnd.Example;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Xunit;

namespace BrariZo.BackEnd.Tests;

// Against the fresh test databases that BRARIZO_TEST_MYSQL and BRARIZO_TEST_POSTGRESQL name (see README).
public class MigrationTests
{
    // Some columns of the Orders and cart tables, by table.
    private static readonly Dictionary<string, string[]> OrderAndCartColumns = new()
    {
        ["CustomerOrder"] = ["Id", "Number", "ShoppingCartId", "RowVersion", "Total", "TaxPercentRate"],
        ["OrderLineItem"] = ["Id", "CustomerOrderId", "Sku", "Price", "Weight"],
        ["OrderConfigurationItem"] = ["Id", "LineItemId", "SectionId", "Type"],
        ["Cart"] = ["Id", "StoreId", "CustomerId", "Currency", "Status"],
        ["CartLineItem"] = ["Id", "ShoppingCartId", "ProductId", "Quantity", "Price"],
    };

    /// <summary>
    /// Normalizes line endings to \n and drops blank and whitespace-only lines, so that scripts
    /// compare line by line whatever the platform.
    /// </summary>
    private static IEnumerable<string> Lines(string sql) => sql.ReplaceLineEndings("\n").Split('\n').Where(x => x.Trim().Length > 0);

    /// <summary>
    /// Throws when the variable is unset, so a test with no configured database fails with that
    /// message.
    /// </summary>
    private static string ConnectionString(string variable) => Environment.GetEnvironmentVariable(variable) ?? throw new InvalidOperationException($"Set {variable} to a fresh test database's connection string.");

    /// <summary>
    /// Reads the column names of one table in the current database on MySQL, or the current schema
    /// otherwise. A table that does not exist gives an empty list, which is how the tests see a
    /// dropped table.
    /// </summary>
    private static IList<string> Columns(DbContext context, string table)
    {
        var connection = context.Database.GetDbConnection();
        // The connection is opened by hand for the raw command and closed in finally, even when
        // the query throws.
        connection.Open();
        try
        {
            using var command = connection.CreateCommand();
            // The table name goes in as the @table parameter, and the provider name picks the
            // schema function.
            command.CommandText = "SELECT column_name FROM information_schema.columns WHERE table_schema = " + (context.Database.ProviderName.Contains("MySql") ? "DATABASE()" : "current_schema()") + " AND table_name = @table";
            var parameter = command.CreateParameter();
            parameter.ParameterName = "table";
            parameter.Value = table;
            command.Parameters.Add(parameter);
            using var reader = command.ExecuteReader();
            var result = new List<string>();
            while (reader.Read())
            {
                result.Add(reader.GetString(0));
            }

            return result;
        }
        finally
        {
            connection.Close();
        }
    }

    // Migrates the provider's every context, checks the tables, then migrates each back to 0.
    private static void MigrateAndBack(string provider, string connectionString, IDictionary<string, string[]> applied, IDictionary<string, string[]> columns)
    {
        var result = MigrationCommands.Migrate(provider, connectionString);

        // Migrate returns, for each context name, the migrations it applied. Both sides are sorted
        // by name and the values turned into arrays, so they compare as sequences of the same
        // shape.
        Assert.Equal(applied.OrderBy(x => x.Key), result.OrderBy(x => x.Key).Select(x => KeyValuePair.Create(x.Key, x.Value.ToArray())));
        var contexts = MigrationCommands.CreateContexts(provider, connectionString);
        foreach (var (table, expected) in columns)
        {
            // Superset lets a table hold more columns than are listed. contexts[0] serves for
            // every table, since all contexts use the one connection string.
            Assert.Superset(expected.ToHashSet(), Columns(contexts[0], table).ToHashSet());
        }

        foreach (var context in contexts)
        {
            // Migrating to "0" reverts every migration of that context, which removes its tables.
            context.GetService<IMigrator>().Migrate("0");
        }

        Assert.All(columns.Keys, table => Assert.Empty(Columns(contexts[0], table)));
    }

    [Fact]
    public void Migrate_MySql_CreatesTheTables_AndBackTo0DropsThem()
    {
        // AssociationsModuleDbContext is expected with no applied migration. The security tables
        // are checked only on MySQL.
        MigrateAndBack("mysql", ConnectionString("BRARIZO_TEST_MYSQL"),
            new Dictionary<string, string[]>
            {
                ["AssociationsModuleDbContext"] = [],
                ["CartDbContext"] = ["20230221133806_Initial"],
                ["OrderDbContext"] = ["20230221142500_Initial"],
                ["SecurityDbContext"] = ["20221128141556_Initial"],
            },
            new Dictionary<string, string[]>(OrderAndCartColumns)
            {
                ["AspNetUsers"] = ["Id", "NormalizedUserName", "PasswordHash", "LockoutEnd", "AccessFailedCount"],
                ["AspNetRoleClaims"] = ["Id", "RoleId", "ClaimType", "ClaimValue"],
                ["AspNetUserTokens"] = ["UserId", "LoginProvider", "Name", "Value"],
            });
    }

    [Fact]
    public void Migrate_PostgreSql_CreatesTheTables_AndBackTo0DropsThem()
    {
        // On PostgreSQL only the cart and order contexts are expected, and the order migration has
        // its own id.
        MigrateAndBack("postgresql", ConnectionString("BRARIZO_TEST_POSTGRESQL"),
            new Dictionary<string, string[]> { ["CartDbContext"] = ["20230221133806_Initial"], ["OrderDbContext"] = ["20230221142522_Initial"] },
            OrderAndCartColumns);
    }

    [Fact]
    public void Script_SqlServer_OrdersMatchTheTargetModelOfAddConfigurationItemSectionName()
    {
        // A null connection string is enough here, since only models and scripts are built.
        using var context = MigrationCommands.CreateContexts("sqlserver", null).Single(x => x.GetType().Name == "OrderDbContext");
        var migrations = context.GetService<IMigrationsAssembly>();
        var migration = migrations.CreateMigration(migrations.Migrations["20260604145413_AddConfigurationItemSectionName"], context.Database.ProviderName);
        var model = context.GetService<IModelRuntimeInitializer>().Initialize(migration.TargetModel, designTime: true);
        // Diffing from a null model gives the operations that create the migration's whole target
        // model from nothing, which is the SQL the script is compared with.
        var operations = context.GetService<IMigrationsModelDiffer>().GetDifferences(null, model.GetRelationalModel());
        var expected = Lines(string.Join("\n", context.GetService<IMigrationsSqlGenerator>().Generate(operations, model).Select(x => x.CommandText)));
        var history = context.GetService<IHistoryRepository>();
        // These are the lines the script adds for its history table and transaction batches. Each
        // migration's insert row uses ProductInfo's version so that its lines match the script's.
        var historyLines = Lines(history.GetCreateIfNotExistsScript())
            .Concat(migrations.Migrations.Keys.SelectMany(x => Lines(history.GetInsertScript(new HistoryRow(x, ProductInfo.GetVersion())))))
            .Concat(["BEGIN TRANSACTION;", "COMMIT;", "GO"]);
        // Except removes those lines and compares as sets, so the order of lines and repeated
        // lines do not count.
        var script = Lines(context.GetService<IMigrator>().GenerateScript()).Except(historyLines).ToList();

        // Beside its history and transaction lines, the script differs only in adding SectionName by ALTER TABLE.
        Assert.Equal(["    [SectionName] nvarchar(256) NULL,"], expected.Except(script));
        Assert.Equal(["ALTER TABLE [OrderConfigurationItem] ADD [SectionName] nvarchar(256) NULL;"], script.Except(expected));
    }

    [Fact]
    public void Script_SqlServer_CreatesTheSecurityTables()
    {
        var script = MigrationCommands.Script("sqlserver");

        // Line endings are normalized only for this multi-line match; the single-line checks use
        // the script as it is.
        Assert.Contains("CREATE TABLE [AspNetRoleClaims] (\n    [Id] int NOT NULL IDENTITY,\n    [RoleId] nvarchar(450) NOT NULL,", script.ReplaceLineEndings("\n"));
        Assert.Contains("CREATE UNIQUE INDEX [UserNameIndex] ON [AspNetUsers] ([NormalizedUserName]) WHERE [NormalizedUserName] IS NOT NULL;", script);
        Assert.Contains("VALUES (N'20180411094757_InitialSecurity'", script);
    }

    [Fact]
    public void AssociationsModuleDbContext_OnMySql_HasNoPendingModelChanges()
    {
        var context = MigrationCommands.CreateContexts("mysql", null).Single(x => x.GetType().Name == "AssociationsModuleDbContext");

        // HasPendingModelChanges compares the current model with the latest migration snapshot, so
        // no database is reached.
        Assert.False(context.Database.HasPendingModelChanges());
    }
}
