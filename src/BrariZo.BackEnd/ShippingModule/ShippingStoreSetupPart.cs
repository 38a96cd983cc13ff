/*
 * Handles the shipping part of store setup: it offers each registered shipping method kind as a
 * choice, reports a store's active methods as state, checks them for problems, turns a requested
 * section into a plan, and applies that plan. PlanAsync loads cloned copies of the store's
 * methods, changes them in place and records each change under a key such as
 * "methods.flat.active". CheckAsync reads those planned copies from the context when a plan for
 * this part exists, so it can judge the store as it would be after the change. ApplyAsync reloads
 * the stored methods and writes only the recorded fields onto them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrariZo.MCP.Core.Models;
using BrariZo.Platform.Core.Common;
using BrariZo.Platform.Core.Settings;
using BrariZo.ShippingModule.Core.Model;
using BrariZo.ShippingModule.Core.Model.Search;
using BrariZo.ShippingModule.Core.MCP.StoreSetup;
using BrariZo.ShippingModule.Core.Services;
using BrariZo.StoreModule.Core.MCP.StoreSetup;
using BrariZo.StoreModule.Core.Model;

namespace BrariZo.ShippingModule.Data.MCP.StoreSetup;

public class ShippingStoreSetupPart(
    IShippingMethodsRegistrar shippingMethodsRegistrar,
    IShippingMethodsSearchService shippingMethodsSearchService,
    IShippingMethodsService shippingMethodsService,
    ISettingsRegistrar settingsRegistrar,
    IStoreSetupSettings setupSettings,
    IStoreSetupFindings setupFindings)
    : IStoreSetupChoices
{
    /// <summary>
    /// Also the key under which this part's plan is looked up in the context's plans, and the part
    /// name on every finding.
    /// </summary>
    public const string PartName = "shipping";

    private readonly IShippingMethodsRegistrar ShippingMethodsRegistrar = shippingMethodsRegistrar;
    private readonly IShippingMethodsSearchService ShippingMethodsSearchService = shippingMethodsSearchService;
    private readonly IShippingMethodsService ShippingMethodsService = shippingMethodsService;
    private readonly ISettingsRegistrar SettingsRegistrar = settingsRegistrar;
    private readonly IStoreSetupSettings SetupSettings = setupSettings;
    /// <summary>
    /// Builds the findings for a store and words the evidence about empty settings.
    /// </summary>
    private readonly IStoreSetupFindings FindingFactory = setupFindings;

    public virtual string Name => PartName;
    public virtual string Title => "Shipping methods";

    public virtual McpSetupPermissions Permissions
    {
        get
        {
            // A new instance on each read, so a caller can change it without affecting later
            // reads.
            var permissions = AbstractTypeFactory<McpSetupPermissions>.TryCreateInstance();
            permissions.Read = "shipping:read";
            permissions.Update = "shipping:update";
            // Creating needs the same permission as updating.
            permissions.Create = "shipping:update";
            permissions.ScopeType = "SelectedStoreScope";

            return permissions;
        }
    }

    public virtual Type SectionType => typeof(ShippingStoreSetupSection);

    public virtual bool IsRequiredForNewStore => false;

    public virtual async Task<IList<McpSetupChoice>> GetChoicesAsync()
    {
        var choices = new List<McpSetupChoice>();

        // Gives one choice per registered method kind, each carrying the settings that kind
        // declares.
        foreach (var registered in await ShippingMethodsRegistrar.GetRegisteredMethods())
        {
            var choice = AbstractTypeFactory<McpSetupChoice>.TryCreateInstance();
            choice.Field = "shipping.methods.code";
            choice.Value = registered.Code;
            choice.Title = registered.Name;
            choice.Description = registered.Description;
            choice.Settings = SetupSettings.DescribeAll(GetSettingDescriptors(registered));

            choices.Add(choice);
        }

        return choices;
    }

    public virtual async Task<object> GetStateAsync(Store store)
    {
        // Only active methods appear, lowest priority value first, so the state lists just what
        // customers can use.
        var methods = await GetStoreMethodsAsync(store.Id);

        var state = AbstractTypeFactory<ShippingStoreSetupSection>.TryCreateInstance();
        state.Methods = methods
            .Where(x => x.IsActive)
            .OrderBy(x => x.Priority)
            .Select(ToSectionMethod)
            .ToList();

        return state;
    }

    public virtual async Task<IList<McpFinding>> CheckAsync(StoreSetupContext context)
    {
        var store = context.Store;
        // A shipping plan in the context means PlanAsync has run, so the planned values are
        // checked; otherwise the stored methods are checked.
        var methods = context.Plans.TryGetValue(PartName, out var plan) && plan is ShippingStoreSetupPlan shippingPlan
            ? shippingPlan.Methods
            : await GetStoreMethodsAsync(store.Id);
        var active = methods.Where(x => x.IsActive).OrderBy(x => x.Priority).ToList();

        var findings = new List<McpFinding>();

        if (active.Count == 0)
        {
            // The evidence counts every installed method, for example "0 of 3 installed shipping
            // methods are active."
            findings.Add(CreateFinding(store,
                "shipping-no-active-method",
                "critical",
                "No shipping method is active",
                "Customers cannot choose how their order is delivered, so they cannot check out.",
                $"0 of {methods.Count} installed shipping methods are active.",
                "Activate at least one shipping method."));
        }

        foreach (var method in active)
        {
            // Settings are checked only for active methods; an inactive method with empty settings
            // raises no finding.
            var (emptyRequired, secretCount) = SetupSettings.GetEmptyRequiredSettings(method, GetSettingDescriptors(method));

            if (emptyRequired.Count == 0 && secretCount == 0)
            {
                continue;
            }

            var finding = CreateFinding(store,
                "shipping-method-needs-settings",
                "critical",
                $"{method.Name} needs its required settings",
                "The method cannot ship orders until its required settings have values.",
                FindingFactory.GetEmptySettingsEvidence(emptyRequired, secretCount),
                GetEmptySettingsFix(emptyRequired, secretCount));
            // When the only gaps are secrets, the agent cannot close them, so the finding is
            // marked for a person; for example 0 empty settings and 2 secrets gives ManualOnly
            // true.
            finding.ManualOnly = emptyRequired.Count == 0;
            finding.ObjectType = nameof(ShippingMethod);
            finding.ObjectId = method.Code;
            finding.ObjectName = method.Name;

            findings.Add(finding);
        }

        // Informational only: no rate is looked up, and the evidence lists the active codes or
        // "none".
        if (!string.IsNullOrEmpty(context.Country))
        {
            findings.Add(CreateFinding(store,
                "shipping-country-not-checked",
                "info",
                $"Shipping to {context.Country} is not checked here",
                "Nothing here blocks it: each shipping method decides its rates for an address at checkout.",
                $"Active shipping methods: {(active.Count == 0 ? "none" : string.Join(", ", active.Select(x => x.Code)))}.",
                "Check the rates of the active methods for this country in the back office."));
        }

        return findings;
    }

    public virtual async Task<McpSetupPartPlan> PlanAsync(StoreSetupContext context, object section)
    {
        // Throws InvalidCastException if the section is of another type.
        var requested = ((ShippingStoreSetupSection)section).Methods;

        var plan = AbstractTypeFactory<ShippingStoreSetupPlan>.TryCreateInstance();
        plan.Methods = await GetStoreMethodsAsync(context.Store.Id);

        // A missing list asks for no change, so the plan holds the current methods and nothing
        // else. An empty list is different: every installed method would be switched off below.
        if (requested is null)
        {
            return plan;
        }

        // Null entries and blank codes stop planning here, because every later step reads Code.
        if (requested.Any(x => string.IsNullOrWhiteSpace(x?.Code)))
        {
            plan.Errors.Add("Each shipping method needs its code. get_store_setup_options lists the codes.");
            return plan;
        }

        foreach (var method in requested)
        {
            // Trims the codes on the caller's own section objects.
            method.Code = method.Code.Trim();
        }

        // Duplicates are compared ignoring case after trimming, so "flat" and "Flat " give one
        // error, naming the first spelling.
        foreach (var code in requested.GroupBy(x => x.Code, StringComparer.OrdinalIgnoreCase)
            .Where(x => x.Count() > 1)
            .Select(x => x.Key))
        {
            plan.Errors.Add($"Shipping method '{code}' is listed twice.");
        }

        // Errors are collected before returning, so one answer reports every duplicate and unknown
        // code.
        foreach (var shippingMethod in requested.Where(x => !plan.Methods.Any(method => method.Code.EqualsIgnoreCase(x.Code))))
        {
            plan.Errors.Add($"Shipping method '{shippingMethod.Code}' is not installed. get_store_setup_options lists the codes.");
        }

        if (plan.Errors.Count > 0)
        {
            return plan;
        }

        // Every installed method is visited: a listed method is switched on and an unlisted one
        // off, so the request names the full set of active methods. Priority and settings change
        // only for listed methods.
        foreach (var method in plan.Methods)
        {
            var requestedMethod = requested.FirstOrDefault(x => x.Code.EqualsIgnoreCase(method.Code));
            PlanActive(plan, method, requestedMethod is not null);

            if (requestedMethod is not null)
            {
                PlanPriority(plan, method, requestedMethod.Priority);
                PlanSettings(plan, method, requestedMethod.Settings);
            }
        }

        return plan;
    }

    public virtual async Task ApplyAsync(StoreSetupContext context, McpSetupPartPlan plan)
    {
        var shippingPlan = (ShippingStoreSetupPlan)plan;

        // Works on freshly loaded methods rather than the plan's copies, so fields not recorded as
        // changed keep the values stored at the time of applying.
        var current = await GetStoreMethodsAsync(context.Store.Id);

        var modified = new List<ShippingMethod>();

        foreach (var planned in shippingPlan.Methods)
        {
            // The changed field names under this method's prefix, such as "active" or "priority";
            // a method with none is left untouched.
            var fields = shippingPlan.GetChangedFields(GetFieldPrefix(planned.Code));

            if (fields.Count == 0)
            {
                continue;
            }

            // Throws if the method has been removed since the plan was made.
            var method = current.First(x => x.Code.EqualsIgnoreCase(planned.Code));

            ApplyChangedFields(planned, method, fields);
            method.StoreId = context.Store.Id;

            modified.Add(method);
        }

        if (modified.Count > 0)
        {
            // A single save covers all changed methods, and none is made when nothing changed.
            await ShippingMethodsService.SaveChangesAsync(modified);
        }
    }

    /// <summary>
    /// Copies the changed fields from the planned method onto the stored one, and nothing else.
    /// </summary>
    protected virtual void ApplyChangedFields(ShippingMethod planned, ShippingMethod method, ISet<string> fields)
    {
        if (fields.Contains("active"))
        {
            method.IsActive = planned.IsActive;
        }

        if (fields.Contains("priority"))
        {
            method.Priority = planned.Priority;
        }

        // Settings are copied only where their field names appear in the same set.
        SetupSettings.CopySettings(planned, method, fields);
    }

    /// <summary>
    /// Switching a method off is the one thing here that takes a store customers could order from down: no shipping
    /// method means no checkout. The plan says so in a warning, so it is visible before the change is applied.
    /// </summary>
    protected virtual void PlanActive(ShippingStoreSetupPlan plan, ShippingMethod method, bool isActive)
    {
        if (method.IsActive == isActive)
        {
            return;
        }

        // Recorded before the copy is changed, so the old value is read from the method.
        AddChange(plan, method, "active", method.IsActive, isActive);

        if (!isActive)
        {
            plan.Warnings.Add($"Switches off {method.Name}: customers can no longer choose it.");
        }

        // Changes the plan's copy, so CheckAsync on this plan sees the method as switched.
        method.IsActive = isActive;
    }

    protected virtual void PlanPriority(ShippingStoreSetupPlan plan, ShippingMethod method, int? priority)
    {
        // A null priority keeps the current one. For example, stored 10 and requested 10 records
        // nothing; requested 5 records 10 to 5 under "methods.flat.priority".
        if (priority is null || priority == method.Priority)
        {
            return;
        }

        AddChange(plan, method, "priority", method.Priority, priority.Value);

        method.Priority = priority.Value;
    }

    protected virtual void PlanSettings(ShippingStoreSetupPlan plan, ShippingMethod method, IDictionary<string, object> settings)
    {
        // The prefix files each setting change under this method, and the label and tool name are
        // used in its messages.
        SetupSettings.PlanSettings(plan, method, GetSettingDescriptors(method), settings, GetFieldPrefix(method.Code),
            $"Shipping method '{method.Code}'", "get_store_setup_options");
    }

    /// <summary>
    /// For code "flat" this gives "methods.flat.", which PlanAsync, ApplyAsync and the settings
    /// helper all share.
    /// </summary>
    protected static string GetFieldPrefix(string code) => $"methods.{code}.";

    protected virtual async Task<IList<ShippingMethod>> GetStoreMethodsAsync(string storeId)
    {
        var criteria = AbstractTypeFactory<ShippingMethodsSearchCriteria>.TryCreateInstance();
        criteria.StoreId = storeId;

        // Each result is cloned, so planning changes copies and not the objects returned by the
        // search.
        return (await ShippingMethodsSearchService.SearchAllNoCloneAsync(criteria))
            .Select(x => x.CloneTyped())
            .ToList();
    }

    protected virtual IList<SettingDescriptor> GetSettingDescriptors(ShippingMethod method)
    {
        // A type with no registered settings yields an empty list rather than null.
        return SettingsRegistrar.GetSettingsForType(method.TypeName)?.ToList() ?? [];
    }

    protected virtual ShippingStoreSetupMethod ToSectionMethod(ShippingMethod method)
    {
        var sectionMethod = AbstractTypeFactory<ShippingStoreSetupMethod>.TryCreateInstance();
        sectionMethod.Code = method.Code;
        sectionMethod.Priority = method.Priority;
        sectionMethod.Settings = SetupSettings.GetValues(method, GetSettingDescriptors(method));

        return sectionMethod;
    }

    protected virtual McpFinding CreateFinding(Store store, string id, string severity, string title, string why, string evidence, string fix)
    {
        // Every finding of this part is filed under the "Shipping methods" group.
        var finding = FindingFactory.ForStore(store, PartName, id, severity, "Shipping methods");
        finding.Title = title;
        finding.Why = why;
        finding.Evidence = evidence;
        finding.Fix = fix;

        return finding;
    }

    protected virtual void AddChange(ShippingStoreSetupPlan plan, ShippingMethod method, string field, object from, object to)
    {
        // For example, the field "active" of method "flat" is recorded as "methods.flat.active".
        plan.AddChange($"{GetFieldPrefix(method.Code)}{field}", from, to);
    }

    protected virtual string GetEmptySettingsFix(IList<string> names, int secretCount)
    {
        // No secrets means everything can be filled here; only secrets means only a person can
        // finish; both means the agent fills some and a person the rest.
        if (secretCount == 0)
        {
            return "Fill the settings in the shipping section, or in the back office.";
        }

        return names.Count == 0
            ? "A person enters the secret settings in the back office: secrets are never sent through the agent."
            : "Fill the other settings in the shipping section; a person enters the secret settings in the back office.";
    }
}
