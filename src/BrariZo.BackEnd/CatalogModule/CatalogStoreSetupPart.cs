/*
 * Handles the catalog section of store setup: it lists catalogs as choices, reports which catalog
 * a store uses, checks that catalog for problems, and plans and saves changes from a sent section.
 * PlanAsync checks the name and then branches on whether the store is new. The planning methods
 * change the passed Store (store.Catalog) and the planned Catalog in memory, and record changes,
 * warnings and errors on the plan. ApplyAsync later saves only what the plan holds: a new catalog
 * whole, or a reloaded existing one with just the planned name and languages. Store counts per
 * catalog come from one search over all stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrariZo.CatalogModule.Core;
using BrariZo.CatalogModule.Core.MCP.StoreSetup;
using BrariZo.CatalogModule.Core.Model;
using BrariZo.CatalogModule.Core.Model.Search;
using BrariZo.CatalogModule.Core.Search;
using BrariZo.CatalogModule.Core.Services;
using BrariZo.MCP.Core.Models;
using BrariZo.Platform.Core.Common;
using BrariZo.Platform.Core.GenericCrud;
using BrariZo.StoreModule.Core.Model;
using BrariZo.StoreModule.Core.Model.Search;
using BrariZo.StoreModule.Core.MCP.StoreSetup;
using BrariZo.StoreModule.Core.Services;

namespace BrariZo.CatalogModule.Data.MCP.StoreSetup;

// The store's catalog. create_store: the catalog exists before the store (the store points at it), so the plan creates or finds it up front.
public class CatalogStoreSetupPart : IStoreSetupChoices
{
    // The store section key.
    public const string PartName = "catalog";

    // Catalog::Name is nvarchar(128).
    public const int MaxNameLength = 128;

    // The catalog moves - store.Catalog is changed.
    public const string StoreCatalogField = "store_catalog";

    // The name moves - the catalog's name is changed.
    public const string NameField = "name";

    // The languages move - languages are added to the catalog.
    public const string LanguagesField = "languages";

    private readonly ICatalogService _catalogService;
    private readonly ICatalogSearchService _catalogSearchService;
    private readonly IStoreSearchService _storeSearchService;
    /// <summary>
    /// Builds the base finding for the store in CreateFinding; this part only fills in the texts.
    /// </summary>
    private readonly IStoreSetupFindings _setupFindings;

    public CatalogStoreSetupPart(ICatalogService catalogService, ICatalogSearchService catalogSearchService, IStoreSearchService storeSearchService, IStoreSetupFindings setupFindings)
    {
        _catalogService = catalogService;
        _catalogSearchService = catalogSearchService;
        _storeSearchService = storeSearchService;
        _setupFindings = setupFindings;
    }

    public virtual string Name => PartName;

    public virtual string Title => "Catalog";

    /// <summary>
    /// A new instance on each get; the three strings are what the planning methods pass to
    /// plan.RequirePermission.
    /// </summary>
    public virtual McpSetupPermissions Permissions
    {
        get
        {
            var result = AbstractTypeFactory<McpSetupPermissions>.TryCreateInstance();
            result.Read = "catalog:read";
            result.Update = "catalog:update";
            result.Create = "catalog:create";

            return result;
        }
    }

    public virtual Type SectionType => typeof(CatalogStoreSetupSection);

    // A catalog is mandatory to create a store - whether an existing one is used, or a new one created.
    public virtual bool IsRequiredForNewStore => true;

    /// <summary>
    /// Catalogs that most stores use come first, then by name ignoring case; a catalog no store
    /// points at counts 0. Example: A used by 2, b and C by none gives A, b, C.
    /// </summary>
    public virtual async Task<IList<McpSetupChoice>> GetChoicesAsync()
    {
        var catalogs = await GetCatalogsAsync();
        var storeCounts = await GetStoreCountsAsync();

        return catalogs.Select(x => (Catalog: x, Stores: storeCounts.TryGetValue(x.Id, out var count) ? count : 0))
            .OrderByDescending(x => x.Stores)
            .ThenBy(x => x.Catalog.Name, StringComparer.OrdinalIgnoreCase)
            .Select(x => CreateChoice(x.Catalog, x.Stores))
            .ToList();
    }

    /// <summary>
    /// Id is store.Catalog even when no such catalog exists; Name is then null, as it is when
    /// store.Catalog is empty, since GetCatalogAsync returns null without a query.
    /// </summary>
    public virtual async Task<object> GetStateAsync(Store store)
    {
        ArgumentNullException.ThrowIfNull(store);

        var section = AbstractTypeFactory<CatalogStoreSetupSection>.TryCreateInstance();
        section.Id = store.Catalog;
        section.Name = (await GetCatalogAsync(store.Catalog))?.Name;

        return section;
    }

    public virtual async Task<IList<McpFinding>> CheckAsync(StoreSetupContext context)
    {
        ArgumentNullException.ThrowIfNull(context);
        var store = context.Store;

        // A catalog planned in this run wins over the stored one, so the check sees the catalog as
        // it will be: a new one not yet saved, or one with languages already added in memory by
        // PlanLanguages.
        var catalog = context.Plans.TryGetValue(PartName, out var plan) && plan is CatalogStoreSetupPlan { Catalog: { } plannedCatalog }
            ? plannedCatalog
            : await GetCatalogAsync(store.Catalog);

        if (catalog == null)
        {
            // The evidence tells an empty catalog id apart from an id with no catalog behind it.
            return [CreateFinding(store, "catalog-not-found", "critical", "The store's catalog does not exist", "Customers find no products in the store.", string.IsNullOrEmpty(store.Catalog) ? "Catalog: none." : $"Catalog '{store.Catalog}': not found.", "Send the catalog section with a name to create the catalog again under the store's catalog id, or give the store an existing catalog in the back office.")];
        }

        // Empty for a virtual catalog, so a virtual catalog never gets this warning.
        var missing = GetMissingLanguages(catalog, store);
        if (missing.Count == 0)
        {
            return [];
        }

        var finding = CreateFinding(store, "catalog-lacks-store-languages", "warning", "The store's catalog lacks some of the store's languages", "Products cannot have names and descriptions in these languages, so customers see them in another one.", $"Missing in the catalog '{catalog.Name}': {string.Join(", ", missing)}.", $"Send the catalog section with the store's catalog id ({catalog.Id}): the catalog gains the store's languages. " + $"A person adds them in the back office too: Catalog > {catalog.Name}, Languages.");
        finding.Screen = null;

        return [finding];
    }

    public virtual async Task<McpSetupPartPlan> PlanAsync(StoreSetupContext context, object section)
    {
        ArgumentNullException.ThrowIfNull(context);
        var store = context.Store;
        // The cast throws unless the section is a CatalogStoreSetupSection.
        var catalogSection = (CatalogStoreSetupSection)section;

        var id = catalogSection.Id?.Trim().EmptyToNull();
        // Trimmed but not turned into null: a sent name of only spaces becomes "" and fails
        // IsValidName, while an omitted name skips that check.
        var name = catalogSection.Name?.Trim();

        var plan = AbstractTypeFactory<CatalogStoreSetupPlan>.TryCreateInstance();
        // Starts empty; each branch adds the permissions its own steps need.
        plan.RequiredPermissions = [];

        // Example: a name of 129 characters after trimming gives this error, and the store is
        // never looked at.
        if (name != null && !IsValidName(name))
        {
            plan.Errors.Add($"The catalog needs a name of 1 to {MaxNameLength} characters.");

            return plan;
        }

        return context.IsNewStore
            ? await PlanNewStoreAsync(plan, store, id, name)
            : await PlanExistingStoreAsync(plan, store, id, name);
    }

    // The store is saved after these parts - the store's catalog and languages must exist before then.
    public virtual async Task ApplyAsync(StoreSetupContext context, McpSetupPartPlan plan)
    {
        // The cast requires the plan that PlanAsync built.
        var catalogPlan = (CatalogStoreSetupPlan)plan;
        // Nothing to save, for instance when an existing store's catalog is missing and the
        // section sent neither id nor name.
        if (catalogPlan.Catalog == null)
        {
            return;
        }

        if (catalogPlan.IsNewCatalog)
        {
            // The new catalog is saved as built by CreateCatalog, languages included, before the
            // store that points at it.
            await _catalogService.SaveChangesAsync([catalogPlan.Catalog]);

            return;
        }

        // A rename is known only from the change that PlanExistingStoreAsync recorded under
        // NameField.
        var renamed = plan.Changes.Any(x => x.Field == NameField);

        if (!renamed && catalogPlan.AddedLanguages.Count == 0)
        {
            return;
        }

        // Reloaded, so that only the planned name and languages change on the saved catalog.
        var catalog = await GetCatalogAsync(catalogPlan.Catalog.Id) ?? throw new InvalidOperationException($"Catalog '{catalogPlan.Catalog.Id}' was not found.");

        if (renamed)
        {
            catalog.Name = catalogPlan.Catalog.Name;
        }

        // Codes already on the reloaded catalog are skipped, so applying twice adds no duplicates.
        AddLanguages(catalog, catalogPlan.AddedLanguages, context.Store.DefaultLanguage);

        await _catalogService.SaveChangesAsync([catalog]);
    }

    // Creating a store: a new, empty catalog unless an existing catalog's id is sent.
    protected virtual async Task<CatalogStoreSetupPlan> PlanNewStoreAsync(CatalogStoreSetupPlan plan, Store store, string id, string name)
    {
        // Neither sent: there is no catalog to use or create.
        if (id == null && name == null)
        {
            plan.Errors.Add("A new store needs its catalog: send name to create a new, empty catalog, or id to sell from an existing one.");

            return plan;
        }

        if (id == null)
        {
            // Fails when the store has no default language; the error is already on the plan.
            if (!PlanNewCatalog(plan, store, name, $"a new, empty catalog '{name}'"))
            {
                return plan;
            }

            // Read is needed because all catalogs are listed to look for the same name.
            plan.RequirePermission(Permissions.Read);

            // Two catalogs with one name are told apart in the back office only by their ids.
            var existing = (await GetCatalogsAsync()).Where(x => x.Name.EqualsIgnoreCase(name)).Select(x => x.Id).ToList();
            // Only a warning: two catalogs may share a name, matched here with EqualsIgnoreCase.
            if (existing.Count > 0)
            {
                plan.Warnings.Add($"A catalog named '{name}' exists already ({string.Join(", ", existing)}). To sell from it " + "instead of a new, empty catalog, send its id instead of the name.");
            }

            return plan;
        }

        plan.RequirePermission(Permissions.Read);

        var catalog = await GetCatalogAsync(id);
        if (catalog == null)
        {
            plan.Errors.Add($"Catalog '{id}' does not exist. get_store_setup_options lists the catalogs.");

            return plan;
        }

        // Ordinal comparison, so "Books" against "books" is an error rather than a silent rename.
        if (name != null && !IsSameName(catalog.Name, name))
        {
            plan.Errors.Add($"Creating a store never renames a catalog. To sell from the catalog '{catalog.Name}' ({catalog.Id}), " + $"leave out name; to create a new catalog named '{name}', leave out id.");

            return plan;
        }

        // Set on the store object in memory; the store itself is saved after this part.
        store.Catalog = catalog.Id;
        plan.Catalog = catalog;

        // The count leaves out the store being created.
        plan.AddChange(StoreCatalogField, null, DescribeExisting(catalog, await CountOtherStoresAsync(catalog.Id, store.Id)));

        // Adds missing store languages to the loaded catalog in memory; ApplyAsync adds them again
        // to a reloaded copy.
        PlanLanguages(plan, catalog, store);

        return plan;
    }

    // Editing a store: what the section changes on its catalog - renaming (of the catalog the store sells from) and store.Catalog.
    protected virtual async Task<CatalogStoreSetupPlan> PlanExistingStoreAsync(CatalogStoreSetupPlan plan, Store store, string id, string name)
    {
        // Falls back to the id in messages when the store has no name.
        var storeName = store.Name ?? store.Id;

        plan.RequirePermission(Permissions.Read);
        var catalog = await GetCatalogAsync(store.Catalog);

        // An id matching the current catalog (compared with EqualsIgnoreCase) is accepted and
        // changes nothing.
        if (id != null && !id.EqualsIgnoreCase(store.Catalog))
        {
            var current = catalog == null ? $"'{store.Catalog}'" : $"'{catalog.Name}' ({catalog.Id})";
            plan.Errors.Add($"Store '{storeName}' sells from the catalog {current}. A store's catalog is changed in the back " + $"office: Stores > {storeName}, field Catalog.");

            return plan;
        }

        // Missing catalog: a name recreates it under the same id, an id alone is an error, and
        // neither leaves the plan empty with no error.
        if (catalog == null)
        {
            if (name != null)
            {
                PlanNewCatalog(plan, store, name, $"a new, empty catalog '{name}', under the store's catalog id '{store.Catalog}'");
            }

            if (name == null && id != null)
            {
                plan.Errors.Add($"Catalog '{id}' does not exist. Send name to create it again under this id, or give the store " + $"an existing catalog in the back office: Stores > {storeName}, field Catalog.");
            }

            return plan;
        }

        // Only an actual difference renames; sending the current name adds no change and no Update
        // permission.
        if (name != null && !IsSameName(catalog.Name, name))
        {
            plan.RequirePermission(Permissions.Update);
            plan.AddChange(NameField, catalog.Name, name);
            // Set in memory so the plan's Catalog, and ApplyAsync, carry the new name.
            catalog.Name = name;

            // Other stores see the rename too, so they are counted without this store.
            var otherStores = await CountOtherStoresAsync(catalog.Id, store.Id);
            if (otherStores > 0)
            {
                plan.Warnings.Add(otherStores == 1 ? "1 other store sells from this catalog and shows the new name." : $"{otherStores} other stores sell from this catalog and show the new name.");
            }
        }

        plan.Catalog = catalog;

        PlanLanguages(plan, catalog, store);

        return plan;
    }

    // The new catalog takes the store's catalog id. Plan only - Apply saves it.
    // Returns false when the plan has errors.
    protected virtual bool PlanNewCatalog(CatalogStoreSetupPlan plan, Store store, string name, string row)
    {
        if (!HasDefaultLanguage(plan, store))
        {
            return false;
        }

        plan.RequirePermission(Permissions.Create);
        plan.Catalog = CreateCatalog(store, name);
        plan.IsNewCatalog = true;
        // With a store catalog id this keeps it; otherwise it is the new GUID from CreateCatalog.
        store.Catalog = plan.Catalog.Id;
        plan.AddChange(StoreCatalogField, null, row);

        return true;
    }

    protected virtual bool HasDefaultLanguage(CatalogStoreSetupPlan plan, Store store)
    {
        // Any non-empty default language passes; the error names the basics fields that would set
        // one.
        if (!string.IsNullOrEmpty(store.DefaultLanguage))
        {
            return true;
        }

        plan.Errors.Add("A new catalog needs a default language, and the store has none: send basics.languages (the first becomes the default) or basics.default_language.");

        return false;
    }

    protected virtual void PlanLanguages(CatalogStoreSetupPlan plan, Catalog catalog, Store store)
    {
        var missing = GetMissingLanguages(catalog, store);
        if (missing.Count == 0)
        {
            return;
        }

        // Captured before adding, so the recorded change shows the codes before and after.
        // Example: catalog [en-US], store default de-DE with en-US gives missing [de-DE] and a
        // change from [en-US] to [en-US, de-DE].
        var current = (catalog.Languages ?? []).Select(x => x.LanguageCode).ToList();

        AddLanguages(catalog, missing, store.DefaultLanguage);

        plan.RequirePermission(Permissions.Update);
        // ApplyAsync re-adds exactly these codes to the catalog it reloads.
        plan.AddedLanguages = missing;
        plan.AddChange(LanguagesField, current, catalog.Languages.Select(x => x.LanguageCode).ToList());
    }

    // The store's languages the catalog lacks; none for a virtual catalog.
    protected virtual IList<string> GetMissingLanguages(Catalog catalog, Store store)
    {
        if (catalog.IsVirtual)
        {
            return [];
        }

        // Keeps the store's order, default first; a null Languages list counts as empty.
        return GetStoreLanguages(store).Where(code => !(catalog.Languages ?? []).Any(x => x.LanguageCode.EqualsIgnoreCase(code))).ToList();
    }

    // Appends the languages - the existing ones stay.
    protected virtual void AddLanguages(Catalog catalog, IEnumerable<string> languageCodes, string defaultLanguage)
    {
        // Replaced by a new list so codes can be added even when Languages was null.
        catalog.Languages = catalog.Languages?.ToList() ?? [];

        foreach (var languageCode in languageCodes.Where(code => !catalog.Languages.Any(x => x.LanguageCode.EqualsIgnoreCase(code))))
        {
            // An added code is marked default only when catalog.DefaultLanguage is null and the
            // code equals the store's default language.
            catalog.Languages.Add(CreateLanguage(languageCode, catalog.DefaultLanguage == null && languageCode.EqualsIgnoreCase(defaultLanguage)));
        }
    }

    // A new catalog in the store's languages, under the store's catalog id when it has one.
    protected virtual Catalog CreateCatalog(Store store, string name)
    {
        var catalog = AbstractTypeFactory<Catalog>.TryCreateInstance();
        // Without a store catalog id the id is a new GUID in "N" format: 32 hex digits, no
        // hyphens.
        catalog.Id = string.IsNullOrEmpty(store.Catalog) ? Guid.NewGuid().ToString("N") : store.Catalog;
        catalog.Name = name;
        // Exactly one language, the store's default, is flagged IsDefault, because
        // GetStoreLanguages drops duplicate codes.
        catalog.Languages = GetStoreLanguages(store).Select(code => CreateLanguage(code, code.EqualsIgnoreCase(store.DefaultLanguage))).ToList();

        AbstractTypeFactory<CatalogSeoInfoDefaults>.TryCreateInstance().EnsureSeoInfo(catalog);

        return catalog;
    }

    protected virtual CatalogLanguage CreateLanguage(string languageCode, bool isDefault)
    {
        var result = AbstractTypeFactory<CatalogLanguage>.TryCreateInstance();
        result.LanguageCode = languageCode;
        result.IsDefault = isDefault;

        return result;
    }

    protected virtual string DescribeExisting(Catalog catalog, int otherStores)
    {
        var kind = catalog.IsVirtual ? "virtual catalog" : "catalog";
        // Examples: 0 gives "used by no other store", 1 "shared with 1 other store", 3 "shared
        // with 3 other stores".
        var shared = otherStores switch
        {
            0 => "used by no other store",
            1 => "shared with 1 other store",
            _ => $"shared with {otherStores} other stores",
        };

        return $"the existing {kind} '{catalog.Name}' ({catalog.Id}), {shared}";
    }

    protected virtual McpSetupChoice CreateChoice(Catalog catalog, int stores)
    {
        var result = AbstractTypeFactory<McpSetupChoice>.TryCreateInstance();
        // The field names catalog.id, so a chosen value is sent back as the section's id.
        result.Field = "catalog.id";
        result.Value = catalog.Id;
        result.Title = catalog.Name;
        // Example: a virtual catalog used by 2 stores reads "Virtual catalog, used by 2 stores."
        result.Description = (catalog.IsVirtual ? "Virtual" : "Physical") + " catalog, used by " + stores switch
        {
            0 => "no store",
            1 => "1 store",
            _ => $"{stores} stores",
        } + ".";

        return result;
    }

    protected virtual McpFinding CreateFinding(Store store, string id, string severity, string title, string why, string evidence, string fix)
    {
        var result = _setupFindings.ForStore(store, PartName, id, severity, null);
        result.Title = title;
        result.Why = why;
        result.Evidence = evidence;
        result.Fix = fix;

        return result;
    }

    // Stores per catalog - one store query for them all, not one per catalog. exceptStoreId leaves out the store being set up.
    protected virtual async Task<IDictionary<string, int>> GetStoreCountsAsync(string exceptStoreId = null)
    {
        var stores = await _storeSearchService.SearchAllNoCloneAsync(AbstractTypeFactory<StoreSearchCriteria>.TryCreateInstance());

        // Stores without a catalog are skipped; keys group case-insensitively, so "ABC" and "abc"
        // count as one catalog.
        return stores
            .Where(x => !string.IsNullOrEmpty(x.Catalog) && !x.Id.EqualsIgnoreCase(exceptStoreId))
            .GroupBy(x => x.Catalog, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(x => x.Key, x => x.Count(), StringComparer.OrdinalIgnoreCase);
    }

    protected virtual async Task<int> CountOtherStoresAsync(string catalogId, string storeId)
    {
        // Runs a full store search on each call.
        return (await GetStoreCountsAsync(storeId)).TryGetValue(catalogId, out var count) ? count : 0;
    }

    protected virtual async Task<IList<Catalog>> GetCatalogsAsync()
    {
        return await _catalogSearchService.SearchAllNoCloneAsync(AbstractTypeFactory<CatalogSearchCriteria>.TryCreateInstance());
    }

    protected virtual async Task<Catalog> GetCatalogAsync(string catalogId)
    {
        // An empty or null id returns null without calling the service.
        return string.IsNullOrEmpty(catalogId) ? null : await _catalogService.GetByIdAsync(catalogId, null, true);
    }

    protected virtual bool IsValidName(string name)
    {
        // Called on the trimmed name: 1 to 128 characters, matching MaxNameLength.
        return name.Length > 0 && name.Length <= MaxNameLength;
    }

    // Catalog names compare trimmed.
    protected virtual bool IsSameName(string catalogName, string name) => string.Equals(catalogName?.Trim(), name, StringComparison.Ordinal);

    // The store's languages - the default language first.
    protected virtual IList<string> GetStoreLanguages(Store store)
    {
        // Blank codes are dropped and duplicates ignore case. Example: default en-US with
        // languages [de-DE, EN-US, " "] gives [en-US, de-DE].
        return new[] { store.DefaultLanguage }
            .Concat(store.Languages ?? [])
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
    }
}
