/*
 * Runs the shipping part of store setup for store s1, whose methods come from _host.WithShipping.
 * Fixed has a required decimal Rate and a Unit limited to kg or lb. Carrier has an Account, a
 * secret ApiKey, and one required secret setting that starts empty. A plan lists every method the
 * store keeps, so a method left out is switched off, and changes are recorded under fields such as
 * "methods.Fixed.priority". Planning leaves storage alone, and apply writes only the changed
 * fields onto what is stored at that time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrariZo.ShippingModule.Core.MCP.StoreSetup;
using BrariZo.StoreModule.Core.Model;
using Xunit;

namespace BrariZo.BackEnd.Tests;

public class ShippingStoreSetupPartTests
{
    private readonly StandIns _host = new StandIns().WithShipping("s1");
    private readonly Store _store = new() { Id = "s1", Name = "Store 1" };

    private static ShippingStoreSetupSection Section(params ShippingStoreSetupMethod[] methods) => new() { Methods = methods };

    /// <summary>
    /// A null priority or null settings means no change to that method's values, as the Carrier
    /// entry in Apply_SavesOnlyTheChangedFields shows.
    /// </summary>
    private static ShippingStoreSetupMethod Method(string code, int? priority = null, IDictionary<string, object> settings = null) => new() { Code = code, Priority = priority, Settings = settings };

    [Fact]
    public async Task Choices_ListTheInstallableMethodsWithTheirSettings()
    {
        var choices = await _host.ShippingPart.GetChoicesAsync();

        Assert.Equal(["Fixed", "Carrier"], choices.Select(x => x.Value));
        // Rate is required but has no allowed values, while Unit is optional and limited to two
        // values.
        Assert.Equal(["Rate: Decimal, required", "Unit: ShortText, one of kg, lb"], choices[0].Settings);
    }

    [Fact]
    public async Task State_ListsTheActiveMethodsByPriority_WithoutSecrets()
    {
        // Off belongs to s1 but is not active, so it does not appear in the state.
        _host.Shipping.StoreMethods.Add(new() { Code = "Off", StoreId = "s1", TypeName = "FixedRate" });

        var state = (ShippingStoreSetupSection)await _host.ShippingPart.GetStateAsync(_store);

        // Carrier comes before Fixed by priority. Carrier's settings hold only Account because
        // secrets are left out, and Fixed's Rate comes back as the decimal 5.
        Assert.Equal(["Carrier", "Fixed"], state.Methods.Select(x => x.Code));
        Assert.Equal(new Dictionary<string, object> { ["Account"] = "acc-1" }, state.Methods[0].Settings);
        Assert.Equal(new Dictionary<string, object> { ["Rate"] = 5m, ["Unit"] = "kg" }, state.Methods[1].Settings);
    }

    [Fact]
    public async Task Check_FindsNoActiveMethod_AndTellsOfTheCountry()
    {
        foreach (var method in _host.Shipping.StoreMethods)
        {
            method.IsActive = false;
        }

        // With a country given, an info finding lists the active methods, and here there are none.
        var findings = await _host.ShippingPart.CheckAsync(StandIns.Context(_store, country: "DE"));

        Assert.Equal([("shipping-no-active-method", "critical"), ("shipping-country-not-checked", "info")], findings.Select(x => (x.Id, x.Severity)));
        Assert.Equal("0 of 2 installed shipping methods are active.", findings[0].Evidence);
        Assert.Equal("Active shipping methods: none.", findings[1].Evidence);
    }

    [Fact]
    public async Task Check_FindsEmptyRequiredSettings_LeavingSecretsToAPerson()
    {
        // This clears only Fixed's settings; Carrier's required secret is empty from the start.
        _host.Shipping.StoreMethods[0].Settings.Clear();

        var findings = await _host.ShippingPart.CheckAsync(StandIns.Context(_store));

        // Carrier's finding comes first. A missing secret is marked ManualOnly and only counted,
        // while Fixed's missing Rate is named and the optional Unit is not.
        Assert.Equal(["Carrier", "Fixed"], findings.Select(x => x.ObjectId));
        Assert.All(findings, x => Assert.Equal("shipping-method-needs-settings", x.Id));
        Assert.Equal(("1 required secret setting is empty.", true), (findings[0].Evidence, findings[0].ManualOnly));
        Assert.Equal(("Empty required settings: Rate.", false), (findings[1].Evidence, findings[1].ManualOnly));
    }

    [Fact]
    public async Task Plan_SwitchesOffWhatIsLeftOut_AndChangesPriorityAndSettings()
    {
        var context = StandIns.Context(_store);

        // The code " fixed" and the setting name "rate" are matched after trimming and regardless
        // of case, and the text "7.5" becomes the decimal 7.5. Carrier is left out, so it is
        // switched off.
        var plan = await _host.ShippingPart.PlanAsync(context, Section(Method(" fixed", 5, StandIns.Values("rate", "7.5"))));
        context.Plans["shipping"] = plan;

        Assert.Empty(plan.Errors);
        Assert.Equal("Switches off Carrier: customers can no longer choose it.", Assert.Single(plan.Warnings));
        // The changes are sorted by field so that the order in which the plan records them does
        // not matter.
        Assert.Equal([("methods.Carrier.active", true, false), ("methods.Fixed.priority", 2, 5), ("methods.Fixed.settings.Rate", 5m, 7.5m)],
            plan.Changes.Select(x => (x.Field, x.From, x.To)).OrderBy(x => x.Field, System.StringComparer.Ordinal));
        // Planning does not switch Carrier off in storage.
        Assert.True(_host.Shipping.StoreMethods[1].IsActive);
        // Checked as planned: the switched-off Carrier no longer needs its secret.
        Assert.Empty(await _host.ShippingPart.CheckAsync(context));
    }

    [Fact]
    public async Task Apply_SavesOnlyTheChangedFields()
    {
        var context = StandIns.Context(_store);
        // Carrier is sent with no priority and no settings, so nothing of it is planned, and the
        // later change to its stored priority survives apply.
        var plan = await _host.ShippingPart.PlanAsync(context, Section(Method("Fixed", 5, StandIns.Values("Rate", 9m)), Method("Carrier")));
        // Changed in storage after planning, and not by the plan: it stays.
        _host.Shipping.StoreMethods[0].Settings[1].Value = "lb";
        _host.Shipping.StoreMethods[1].Priority = 7;

        await _host.ShippingPart.ApplyAsync(context, plan);

        var saved = _host.Shipping.StoreMethods;
        // Settings[0] is Rate and Settings[1] is Unit. The planned Rate and priority are written,
        // and the stored lb is kept.
        Assert.Equal((5, 9m, "lb"), (saved[0].Priority, saved[0].Settings[0].Value, saved[0].Settings[1].Value));
        Assert.Equal((7, true), (saved[1].Priority, saved[1].IsActive));
    }

    [Fact]
    public async Task Plan_RefusesBlankDuplicateAndUninstalledCodes()
    {
        var part = _host.ShippingPart;

        var blank = await part.PlanAsync(StandIns.Context(_store), Section(Method("Fixed"), Method(" ")));
        // " fixed " duplicates "Fixed" after trimming and ignoring case, and the error names the
        // first spelling.
        var twice = await part.PlanAsync(StandIns.Context(_store), Section(Method("Fixed"), Method(" fixed ")));
        var unknown = await part.PlanAsync(StandIns.Context(_store), Section(Method("Nope")));

        Assert.StartsWith("Each shipping method needs its code.", Assert.Single(blank.Errors));
        Assert.Equal("Shipping method 'Fixed' is listed twice.", Assert.Single(twice.Errors));
        Assert.StartsWith("Shipping method 'Nope' is not installed.", Assert.Single(unknown.Errors));
        Assert.All(new[] { blank, twice, unknown }, x => Assert.Empty(x.Changes));
    }

    [Fact]
    public async Task Plan_RefusesUnknownSecretAndInvalidSettings()
    {
        // One method carries three faults: an unknown name, text that is not a decimal, and a
        // value outside kg and lb. Each fault gives its own error.
        var settings = new Dictionary<string, object> { ["Color"] = "red", ["Rate"] = "cheap", ["Unit"] = "oz" };

        var fixedPlan = await _host.ShippingPart.PlanAsync(StandIns.Context(_store), Section(Method("Fixed", settings: settings), Method("Carrier")));
        // Carrier is kept and Fixed is sent unchanged, so the refused secret is the only thing
        // that could have become a change.
        var secretPlan = await _host.ShippingPart.PlanAsync(StandIns.Context(_store), Section(Method("Fixed"), Method("Carrier", settings: StandIns.Values("ApiKey", "k"))));

        Assert.Equal(["Shipping method 'Fixed' has no setting 'Color'. get_store_setup_options lists its settings.",
            "Shipping method 'Fixed': 'Rate' takes a Decimal value.",
            "Shipping method 'Fixed': 'Unit' takes a ShortText value out of those that get_store_setup_options lists."], fixedPlan.Errors);
        Assert.Equal("Shipping method 'Carrier': 'ApiKey' is a secret setting, which a person enters in the back office.", Assert.Single(secretPlan.Errors));
        Assert.Empty(secretPlan.Changes);
    }
}
