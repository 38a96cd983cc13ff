/*
 * Builds one set of EF Core options for the chosen provider, aimed at that provider's migrations
 * assembly. It then creates an instance of each DbContext type that the assembly's attributes
 * name. Migrate records each context's pending migrations and then applies them. Script renders
 * each context's migration SQL without a connection string and joins the scripts with newlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace BrariZo.BackEnd.Example;

// The migrate and script commands: every context's migrations of one provider's migrations project.
public static class MigrationCommands
{
    public static readonly string[] Providers = ["mysql", "postgresql", "sqlserver"];

    // The contexts whose migrations or model snapshot the provider's project holds, each over the connection string.
    public static IList<DbContext> CreateContexts(string provider, string connectionString)
    {
        // An unknown provider throws here, before any options are built.
        var assembly = Assembly.Load(provider switch
        {
            "mysql" => "BrariZo.BackEnd.MySql",
            "postgresql" => "BrariZo.BackEnd.PostgreSql",
            "sqlserver" => "BrariZo.BackEnd.SqlServer",
            _ => throw new ArgumentException($"Unknown provider '{provider}'.", nameof(provider)),
        });
        var builder = new DbContextOptionsBuilder();
        // The result is discarded; only the effect on builder matters. With a null connection
        // string, MySQL gets a fixed server version, because AutoDetect has to connect to a
        // server.
        _ = provider switch
        {
            "mysql" => builder.UseMySql(connectionString, connectionString == null ? ServerVersion.Parse("10.11-mariadb") : ServerVersion.AutoDetect(connectionString), x => x.MigrationsAssembly(assembly.GetName().Name)),
            "postgresql" => builder.UseNpgsql(connectionString, x => x.MigrationsAssembly(assembly.GetName().Name)),
            _ => builder.UseSqlServer(connectionString, x => x.MigrationsAssembly(assembly.GetName().Name)),
        };

        // Several migration and snapshot classes can name the same context, so Distinct creates
        // each context once, in type-name order. Every context type needs a constructor that takes
        // DbContextOptions.
        return assembly.GetTypes()
            .Select(x => x.GetCustomAttribute<DbContextAttribute>()?.ContextType)
            .Where(x => x != null)
            .Distinct()
            .OrderBy(x => x.Name)
            .Select(x => (DbContext)Activator.CreateInstance(x, builder.Options))
            .ToList();
    }

    // Applies every context's migrations, and returns those applied by context.
    public static IDictionary<string, IList<string>> Migrate(string provider, string connectionString)
    {
        var result = new Dictionary<string, IList<string>>();
        foreach (var context in CreateContexts(provider, connectionString))
        {
            // Each context is disposed after its own migration, so contexts migrate one at a time.
            using (context)
            {
                // The pending list is read before Migrate, because afterwards it would be empty.
                result[context.GetType().Name] = context.Database.GetPendingMigrations().ToList();
                context.Database.Migrate();
            }
        }

        return result;
    }

    // The SQL of every context's migrations, from an empty database.
    public static string Script(string provider)
    {
        return string.Join(Environment.NewLine, CreateContexts(provider, null).Select(x => x.GetService<IMigrator>().GenerateScript()));
    }
}
