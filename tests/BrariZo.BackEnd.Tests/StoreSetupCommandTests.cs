/*
 * Runs Program.StoreSetupAsync commands (check, plan, apply, state) against a JSON data file and
 * asserts on the serialized results. Tests that apply changes copy the sample data to a temp file
 * first, so writes never touch the shared sample.
 */
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using BrariZo.BackEnd.Example;
using Xunit;

namespace BrariZo.BackEnd.Tests;

public class StoreSetupCommandTests
{
    private static async Task<string> RunAsync(string data, string command, params string[] args)
    {
        // Serializing with Program.Json makes the formatting of the result, such as the spacing in
        // "applied": true, match the strings the tests search for.
        return JsonSerializer.Serialize(await Program.StoreSetupAsync(data, command, args), Program.Json);
    }

    [Fact]
    public async Task Apply_OnTheSample_IsSeenByTheNextStateAndCheck()
    {
        var data = Path.GetTempFileName();
        // The copy is overwritten, so the later apply writes to the temp file only.
        File.Copy("../../../../../stubs/store-setup.json", data, true);
        Assert.Contains("catalog-lacks-store-languages", await RunAsync(data, "check", "b2c-store"));

        // Plan and apply get identical input, so their results differ only in whether the change
        // was written.
        var plan = await RunAsync(data, "plan", "b2c-store", """{"catalog": {"id": "electronics"}, "shipping": {"methods": [{"code": "FixedRate"}, {"code": "Carrier", "priority": 0}]}}""");
        var applied = await RunAsync(data, "apply", "b2c-store", """{"catalog": {"id": "electronics"}, "shipping": {"methods": [{"code": "FixedRate"}, {"code": "Carrier", "priority": 0}]}}""");

        Assert.Contains("\"applied\": false", plan);
        Assert.Contains("\"applied\": true", applied);
        var check = await RunAsync(data, "check", "b2c-store");
        Assert.DoesNotContain("catalog-lacks-store-languages", check);
        Assert.Contains("\"evidence\": \"1 required secret setting is empty.\"", check);
        // Compact options are used here so the prefix can be matched exactly. Carrier comes first
        // with the priority 0 it was given.
        Assert.StartsWith("""{"catalog":{"id":"electronics","name":"Electronics"},"shipping":{"methods":[{"code":"Carrier","priority":0,"settings":{"AccountNumber":null}},{"code":"FixedRate""",
            JsonSerializer.Serialize(await Program.StoreSetupAsync(data, "state", ["b2c-store"]), new JsonSerializerOptions(Program.Json) { WriteIndented = false }));
        // A store id that is not in the data yields a null state instead of an error.
        Assert.Null(await Program.StoreSetupAsync(data, "state", ["no-such-store"]));
    }

    [Fact]
    public async Task StoreIds_MatchIgnoringCase_AsThePartsCompareThem()
    {
        var data = Path.GetTempFileName();
        File.Copy("../../../../../stubs/store-setup.json", data, true);

        Assert.NotNull(await Program.StoreSetupAsync(data, "state", ["B2C-STORE"]));
        Assert.Contains("\"applied\": true", await RunAsync(data, "apply", "B2C-Store", """{"basics": {"name": "B2C shop"}}"""));
        // The file keeps the stored id's own casing, so the casing used in the command is never
        // written back.
        Assert.DoesNotContain("B2C-Store", File.ReadAllText(data));
        Assert.Contains("B2C shop", File.ReadAllText(data));
    }

    [Fact]
    public async Task Plan_ForANewStore_NeedsTheRequiredParts()
    {
        // Plan reads the sample in place, because a plan does not write.
        var result = await RunAsync("../../../../../stubs/store-setup.json", "plan", "new-store", """{"basics": {"name": "New"}, "shipping": {"methods": []}, "tax": {}}""");

        Assert.Contains("\"Unknown section 'tax'.\"", result);
        Assert.Contains("\"A new store needs the catalog section.\"", result);
    }
}
