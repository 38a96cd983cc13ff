/*
 * Runs one command from the argument list and prints its result. The store-setup command loads a
 * JSON data file, builds the catalog and shipping setup parts over services filled from that file,
 * and asks every part the same question. The plan and apply commands go further: they gather each
 * part's plan in one shared context, run every part's check against it, and apply and save only
 * when no error was found. The migrate and script commands pass a provider name to
 * MigrationCommands. Any argument list that matches nothing prints Usage and exits with code 2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using BrariZo.CatalogModule.Core.Services;
using BrariZo.CatalogModule.Data.MCP.StoreSetup;
using BrariZo.Platform.Core.Common;
using BrariZo.Platform.Core.Settings;
using BrariZo.ShippingModule.Core.Services;
using BrariZo.ShippingModule.Data.MCP.StoreSetup;
using BrariZo.StoreModule.Core.MCP.StoreSetup;
using BrariZo.StoreModule.Core.Model;
using BrariZo.StoreModule.Core.Services;

namespace BrariZo.BackEnd.Example;

// Does the store-setup host's part: creates the parts over the stand-ins and calls them.
public static class Program
{
    /// <summary>
    /// Printed to stderr when no command matches. A raw string strips the indentation of its
    /// closing quotes from every line, so the alignment shown here is the alignment that prints.
    /// </summary>
    public const string Usage = """
        Usage: BrariZo.BackEnd.Example store-setup <data.json> options
                                                   state <storeId>
                                                   check <storeId> [country]
                                                   plan <storeId> '<sections json>'
                                                   apply <storeId> '<sections json>'
               BrariZo.BackEnd.Example migrate <mysql|postgresql|sqlserver> "<connection string>"
               BrariZo.BackEnd.Example script <mysql|postgresql|sqlserver>
        """;

    /// <summary>
    /// Every read and write here uses these options, including the file that apply writes back.
    /// Names are therefore snake_case on both sides: ShippingMethods appears as shipping_methods
    /// and DefaultLanguage as default_language. Enums travel as their names, and relaxed escaping
    /// leaves characters such as &lt; and &amp; unescaped.
    /// </summary>
    public static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        WriteIndented = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        Converters = { new JsonStringEnumConverter() },
    };

    public static async Task<int> Main(string[] args)
    {
        if (args.Length >= 3 && args[0] == "store-setup")
        {
            var result = await StoreSetupAsync(args[1], args[2], args.Skip(3).ToArray());
            // A null result means the command was unknown, the argument count was wrong or the
            // store id matched no store. Control then skips the other branches and reaches the
            // usage message.
            if (result != null)
            {
                Console.WriteLine(JsonSerializer.Serialize(result, Json));

                return 0;
            }
        }
        else if (args.Length == 3 && args[0] == "migrate" && MigrationCommands.Providers.Contains(args[1]))
        {
            Console.WriteLine(JsonSerializer.Serialize(MigrationCommands.Migrate(args[1], args[2]), Json));

            return 0;
        }
        else if (args.Length == 2 && args[0] == "script" && MigrationCommands.Providers.Contains(args[1]))
        {
            Console.WriteLine(MigrationCommands.Script(args[1]));

            return 0;
        }

        Console.Error.WriteLine(Usage);

        return 2;
    }

    // The command's result, or null when the command is not one of the usage.
    public static async Task<object> StoreSetupAsync(string dataPath, string command, string[] args)
    {
        var data = JsonSerializer.Deserialize<StoreSetupData>(File.ReadAllText(dataPath), Json);
        var parts = CreateParts(new CatalogService { Catalogs = data.Catalogs }, new StoreSearchService { Stores = data.Stores },
            new ShippingMethodsService { RegisteredMethods = data.ShippingMethods, StoreMethods = data.StoreShippingMethods },
            new SettingsRegistrar { SettingsByType = data.ShippingSettings });

        // Store ids match ignoring case, as the parts compare them.
        var store = args.Length > 0 ? data.Stores.FirstOrDefault(x => x.Id.EqualsIgnoreCase(args[0])) : null;
        // Matches on the command and its argument count together. For example, check s1 DE sets
        // Country to DE, and check s1 leaves Country null. A state or check whose store id matches
        // nothing fails its when guard, falls to default and returns null.
        switch (command, args.Length)
        {
            case ("options", 0):
                return await ForEachPart(parts, x => x.GetChoicesAsync());
            case ("state", 1) when store != null:
                return await ForEachPart(parts, x => x.GetStateAsync(store));
            case ("check", 1 or 2) when store != null:
                var context = AbstractTypeFactory<StoreSetupContext>.TryCreateInstance();
                context.Store = store;
                context.Country = args.ElementAtOrDefault(1);
                return await ForEachPart(parts, x => x.CheckAsync(context));
            case ("plan" or "apply", 2):
                // plan and apply accept a store id that matches nothing, and that id then names a
                // new store. The sections argument must parse as a JSON object, or AsObject
                // throws.
                return await PlanAsync(parts, data, store, args[0], JsonNode.Parse(args[1]).AsObject(), command == "apply", dataPath);
            default:
                return null;
        }
    }

    // The store-setup parts, in the order the host calls them, over the stand-ins.
    public static IStoreSetupChoices[] CreateParts(CatalogService catalogs, StoreSearchService stores, ShippingMethodsService shipping, SettingsRegistrar settings)
    {
        var findings = new StoreSetupFindings();

        return
        [
            new CatalogStoreSetupPart(catalogs, catalogs, stores, findings),
            new ShippingStoreSetupPart(shipping, shipping, shipping, settings, new StoreSetupSettings(), findings),
        ];
    }

    /// <summary>
    /// Awaits the parts one at a time in array order and keys each result by part name. A later
    /// part with the same name would replace the earlier entry.
    /// </summary>
    private static async Task<IDictionary<string, object>> ForEachPart<T>(IEnumerable<IStoreSetupChoices> parts, Func<IStoreSetupChoices, Task<T>> call)
    {
        var result = new Dictionary<string, object>();
        foreach (var part in parts)
        {
            result[part.Name] = await call(part);
        }

        return result;
    }

    private static async Task<object> PlanAsync(IStoreSetupChoices[] parts, StoreSetupData data, Store store, string storeId, JsonObject sections, bool apply, string dataPath)
    {
        var context = AbstractTypeFactory<StoreSetupContext>.TryCreateInstance();
        context.IsNewStore = store == null;
        context.Store = store ?? AbstractTypeFactory<Store>.TryCreateInstance();
        // ??= keeps an existing store's own id. That id can differ in case from the argument,
        // because the lookup ignores case. Only a new store takes the argument as its id.
        context.Store.Id ??= storeId;

        // Every top-level key other than basics must equal a part name exactly. A key extra, for
        // example, yields Unknown section 'extra'. These errors block applying but do not stop
        // planning.
        var errors = sections.Select(x => x.Key).Where(x => x != "basics" && parts.All(part => part.Name != x)).Select(x => $"Unknown section '{x}'.").ToList();
        if (sections["basics"] is JsonObject basics)
        {
            context.Store.Name = (string)basics["name"] ?? context.Store.Name;
            context.Store.Languages = basics["languages"]?.Deserialize<List<string>>() ?? context.Store.Languages;
            // An explicit default_language wins. Otherwise a languages key resets the default to
            // the first entry of the new list, so languages [en, de] alone gives en and an empty
            // list gives null. Without either key the old default stays.
            context.Store.DefaultLanguage = (string)basics["default_language"] ?? (basics["languages"] != null ? context.Store.Languages.FirstOrDefault() : context.Store.DefaultLanguage);
        }

        foreach (var part in parts)
        {
            // A section given as JSON null reads back as null here, so it counts as missing.
            if (sections[part.Name] is { } section)
            {
                context.Plans[part.Name] = await part.PlanAsync(context, section.Deserialize(part.SectionType, Json));
            }
            else if (context.IsNewStore && part.IsRequiredForNewStore)
            {
                errors.Add($"A new store needs the {part.Name} section.");
            }
        }

        var findings = await ForEachPart(parts, x => x.CheckAsync(context));
        // Applying needs the apply command, no section errors and an empty error list in every
        // plan. The plan command never changes anything.
        var applied = apply && errors.Count == 0 && context.Plans.Values.All(x => x.Errors.Count == 0);
        if (applied)
        {
            foreach (var part in parts.Where(x => context.Plans.ContainsKey(x.Name)))
            {
                await part.ApplyAsync(context, context.Plans[part.Name]);
            }

            // The store is saved after the parts, once its catalog exists.
            if (context.IsNewStore)
            {
                data.Stores.Add(context.Store);
            }

            // Runs only after every ApplyAsync has returned. An exception from a part stops
            // execution before this line, so the file is left unchanged.
            File.WriteAllText(dataPath, JsonSerializer.Serialize(data, Json));
        }

        return new { errors, plans = context.Plans, findings, applied };
    }
}
