/*
 * Runs the catalog part of store setup through _host against four catalogs and three stores,
 * covering the choices it offers, the state it reads from a store, a check's findings, the plan it
 * builds from a section, and the apply that saves that plan. Planning fills a plan and may set the
 * store's Catalog, but it leaves stored catalogs untouched. Once the plan sits in the context
 * under "catalog", a check reads the planned catalog instead of the stored one. Apply reloads the
 * catalog before writing to it. Every refusal shows up as a plan error with no changes.
 */
using System.Linq;
using System.Threading.Tasks;
using BrariZo.CatalogModule.Core.MCP.StoreSetup;
using BrariZo.CatalogModule.Data.MCP.StoreSetup;
using BrariZo.StoreModule.Core.Model;
using Xunit;

namespace BrariZo.BackEnd.Tests;

public class CatalogStoreSetupPartTests
{
    private readonly StandIns _host = new();

    /// <summary>
    /// s2 names its catalog "C1" although the id is "c1", yet it still counts among c1's stores
    /// below, so store catalog ids match regardless of case. The virtual catalog v is given no
    /// language, and s3 sells from it with de-DE.
    /// </summary>
    public CatalogStoreSetupPartTests()
    {
        _host.Catalogs.Catalogs = [StandIns.Catalog("c1", "Zeta", "en-US"), StandIns.Catalog("c2", "beta", "en-US"), StandIns.Catalog("c3", "Alpha", "en-US"), StandIns.Catalog("v", "Virtual")];
        _host.Catalogs.Catalogs[3].IsVirtual = true;
        _host.AddStore("s1", "c1", "en-US", "de-DE");
        _host.AddStore("s2", "C1", "en-US");
        _host.AddStore("s3", "v", "en-US", "de-DE");
    }

    private static CatalogStoreSetupSection Section(string id, string name) => new() { Id = id, Name = name };

    private Store Store(string id) => _host.Stores.Stores.First(x => x.Id == id);

    /// <summary>
    /// DefaultLanguage is the first language given, or null when none is given, which the noDefault
    /// case in Plan_RefusesWhatItCannotDo relies on.
    /// </summary>
    private static Store NewStore(string catalog, params string[] languages) => new() { Id = "new", Catalog = catalog, DefaultLanguage = languages.FirstOrDefault(), Languages = [.. languages] };

    [Fact]
    public async Task Choices_ComeByStoreCountThenName()
    {
        var choices = await _host.CatalogPart.GetChoicesAsync();

        // c1 comes first because s1 and s2 use it, then v because s3 uses it. c3 and c2 are used
        // by no store, so their tie at zero is broken by name, 'Alpha' before 'beta'.
        Assert.Equal(["c1", "v", "c3", "c2"], choices.Select(x => x.Value));
        Assert.Equal("Physical catalog, used by 2 stores.", choices[0].Description);
        Assert.Equal("Virtual catalog, used by 1 store.", choices[1].Description);
        Assert.Equal("Physical catalog, used by no store.", choices[2].Description);
    }

    [Fact]
    public async Task State_IsTheStoresCatalog()
    {
        var state = (CatalogStoreSetupSection)await _host.CatalogPart.GetStateAsync(Store("s1"));
        // A store whose catalog id matches no catalog still gets a section with that id and a null
        // name, rather than an error.
        var missing = (CatalogStoreSetupSection)await _host.CatalogPart.GetStateAsync(NewStore("gone"));

        Assert.Equal(("c1", "Zeta"), (state.Id, state.Name));
        Assert.Equal(("gone", null), (missing.Id, missing.Name));
    }

    [Fact]
    public async Task Check_FindsAMissingCatalog()
    {
        // The store's catalog 'gone' matches no catalog, which is critical, and no language
        // finding comes with it.
        var finding = Assert.Single(await _host.CatalogPart.CheckAsync(StandIns.Context(NewStore("gone", "en-US"))));

        Assert.Equal(("catalog-not-found", "critical", "Catalog 'gone': not found."), (finding.Id, finding.Severity, finding.Evidence));
    }

    [Fact]
    public async Task Check_FindsLanguagesTheCatalogLacks_ButNotForAVirtualCatalog()
    {
        // s1 has en-US and de-DE while c1 has only en-US, so de-DE is reported. s3 has the same
        // languages but sells from v, which has no languages, and still gives no finding because v
        // is virtual.
        var finding = Assert.Single(await _host.CatalogPart.CheckAsync(StandIns.Context(Store("s1"))));

        Assert.Equal(("catalog-lacks-store-languages", "warning", "Missing in the catalog 'Zeta': de-DE."), (finding.Id, finding.Severity, finding.Evidence));
        Assert.Empty(await _host.CatalogPart.CheckAsync(StandIns.Context(Store("s3"))));
    }

    [Fact]
    public async Task Plan_NewStore_WithAName_CreatesANewCatalogInTheStoresLanguages()
    {
        // c9's name "shop" equals the trimmed " Shop " only when case is ignored, and the plan
        // warns about it by its id rather than refusing.
        _host.Catalogs.Catalogs.Add(StandIns.Catalog("c9", "shop", "en-US"));
        var store = NewStore(null, "de-DE", "en-US");
        var context = StandIns.Context(store, isNewStore: true);

        // The name is trimmed, and the new 32-character id is written onto the store's Catalog
        // during planning, before anything is saved.
        var plan = (CatalogStoreSetupPlan)await _host.CatalogPart.PlanAsync(context, Section(null, " Shop "));
        context.Plans["catalog"] = plan;

        Assert.Empty(plan.Errors);
        Assert.True(plan.IsNewCatalog);
        Assert.Equal(("Shop", 32, store.Catalog), (plan.Catalog.Name, plan.Catalog.Id.Length, plan.Catalog.Id));
        // The new catalog takes the store's languages in their given order, with the store's first
        // one, de-DE, as default.
        Assert.Equal(["de-DE", "en-US"], plan.Catalog.Languages.Select(x => x.LanguageCode));
        Assert.Equal("de-DE", plan.Catalog.DefaultLanguage.LanguageCode);
        Assert.Equal(["catalog:create", "catalog:read"], plan.RequiredPermissions);
        Assert.Contains("(c9)", Assert.Single(plan.Warnings));
        Assert.Equal("store_catalog", Assert.Single(plan.Changes).Field);
        // The check sees the planned catalog, not the missing stored one.
        Assert.Empty(await _host.CatalogPart.CheckAsync(context));
    }

    [Fact]
    public async Task Plan_NewStore_WithAnExistingId_SellsFromItAndAddsTheStoresLanguages()
    {
        var store = NewStore(null, "en-US", "fr-FR");

        // The id " C1 " is trimmed and matched regardless of case, and the store ends up with the
        // stored id "c1". The name given equals the stored one exactly, so it counts as no rename.
        var plan = (CatalogStoreSetupPlan)await _host.CatalogPart.PlanAsync(StandIns.Context(store, isNewStore: true), Section(" C1 ", "Zeta"));

        Assert.Empty(plan.Errors);
        Assert.False(plan.IsNewCatalog);
        Assert.Equal("c1", store.Catalog);
        // s1 and s2 both sell from c1, so the new store would share it with 2 others.
        Assert.Equal("the existing catalog 'Zeta' (c1), shared with 2 other stores", plan.Changes[0].To);
        // en-US is already in c1, so only fr-FR is planned, and the stored catalog still has its
        // single language afterwards.
        Assert.Equal(["fr-FR"], plan.AddedLanguages);
        Assert.Equal(["catalog:read", "catalog:update"], plan.RequiredPermissions);
        Assert.Single(_host.Catalogs.Catalogs[0].Languages);
    }

    [Fact]
    public async Task Plan_ExistingStore_RenamesWithAWarningAndAddsLanguages()
    {
        // A null id means the store's own catalog, c1, and s2 is the one other store that will
        // show the new name.
        var plan = (CatalogStoreSetupPlan)await _host.CatalogPart.PlanAsync(StandIns.Context(Store("s1")), Section(null, "New"));

        Assert.Empty(plan.Errors);
        Assert.Equal("1 other store sells from this catalog and shows the new name.", Assert.Single(plan.Warnings));
        Assert.Equal(["name", "languages"], plan.Changes.Select(x => x.Field));
        Assert.Equal(("Zeta", "New"), (plan.Changes[0].From, plan.Changes[0].To));
        Assert.Equal(["de-DE"], plan.AddedLanguages);
        // The rename is only planned, so the stored catalog keeps its old name until apply.
        Assert.Equal("Zeta", _host.Catalogs.Catalogs[0].Name);
    }

    [Fact]
    public async Task Apply_SavesANewCatalogWhole()
    {
        var store = NewStore(null, "en-US");
        var context = StandIns.Context(store, isNewStore: true);
        var plan = await _host.CatalogPart.PlanAsync(context, Section(null, "Outdoor Gear"));

        await _host.CatalogPart.ApplyAsync(context, plan);

        // Planning set the store's Catalog to the new id, which is how the saved catalog is found
        // here.
        var saved = _host.Catalogs.Catalogs.Single(x => x.Id == store.Catalog);
        // The semantic URL is the name lower-cased with its space turned into a hyphen, in the
        // store's language en-US.
        Assert.Equal(("Outdoor Gear", "outdoor-gear", "en-US"), (saved.Name, saved.SeoInfos.Single().SemanticUrl, saved.SeoInfos.Single().LanguageCode));
    }

    [Fact]
    public async Task Apply_CopiesTheRenameAndLanguagesOntoTheReloadedCatalog()
    {
        var context = StandIns.Context(Store("s1"));
        var plan = await _host.CatalogPart.PlanAsync(context, Section("c1", "New"));
        // Changed in storage after planning: both the planned and this change stay.
        _host.Catalogs.Catalogs[0].Languages.Add(new() { LanguageCode = "fr-FR" });

        await _host.CatalogPart.ApplyAsync(context, plan);

        var saved = _host.Catalogs.Catalogs[0];
        Assert.Equal("New", saved.Name);
        // Apply reloads c1, so fr-FR, added after planning, stays, and the planned de-DE is
        // appended after it, while the default stays en-US.
        Assert.Equal(["en-US", "fr-FR", "de-DE"], saved.Languages.Select(x => x.LanguageCode));
        Assert.Equal("en-US", saved.DefaultLanguage.LanguageCode);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(0, false)]
    [InlineData(129, true)]
    public async Task Plan_RefusesANameOutside1To128Characters(int length, bool isNewStore)
    {
        // A length of 0 is sent as three spaces, so the name is measured after trimming. 128 is
        // the longest length allowed and 129 the first one refused.
        var name = length == 0 ? "   " : new string('x', length);
        var plan = await _host.CatalogPart.PlanAsync(StandIns.Context(isNewStore ? NewStore(null, "en-US") : Store("s1"), isNewStore), Section(null, name));

        Assert.Equal("The catalog needs a name of 1 to 128 characters.", Assert.Single(plan.Errors));
        Assert.Empty(plan.Changes);
    }

    [Fact]
    public async Task Plan_RefusesWhatItCannotDo()
    {
        var part = _host.CatalogPart;

        // neither has a blank id and no name. disagree sends "zeta", which differs from the stored
        // "Zeta" only in case and still counts as a rename. unknownId has an id but no name.
        // otherCatalog is an existing store asking for a catalog it does not sell from. noDefault
        // is a new store with no languages, so the new catalog has no default.
        var neither = await part.PlanAsync(StandIns.Context(NewStore(null, "en-US"), true), Section(" ", null));
        var disagree = await part.PlanAsync(StandIns.Context(NewStore(null, "en-US"), true), Section("c1", "zeta"));
        var unknownId = await part.PlanAsync(StandIns.Context(NewStore(null, "en-US"), true), Section("nope", null));
        var otherCatalog = await part.PlanAsync(StandIns.Context(Store("s1")), Section("c2", null));
        var noDefault = await part.PlanAsync(StandIns.Context(NewStore(null), true), Section(null, "Shop"));

        Assert.StartsWith("A new store needs its catalog", Assert.Single(neither.Errors));
        Assert.StartsWith("Creating a store never renames a catalog.", Assert.Single(disagree.Errors));
        Assert.StartsWith("Catalog 'nope' does not exist.", Assert.Single(unknownId.Errors));
        Assert.StartsWith("Store 's1' sells from the catalog 'Zeta' (c1).", Assert.Single(otherCatalog.Errors));
        Assert.StartsWith("A new catalog needs a default language", Assert.Single(noDefault.Errors));
        Assert.All(new[] { neither, disagree, unknownId, otherCatalog, noDefault }, x => Assert.Empty(x.Changes));
    }

    [Fact]
    public async Task Plan_ExistingStoreWithAMissingCatalog_RecreatesItUnderTheSameIdOnlyWithAName()
    {
        // s4 already exists but sells from a catalog that is not there. Given a name, the plan
        // recreates that catalog under the store's id, while the id alone is refused.
        var store = _host.AddStore("s4", "gone", "en-US");

        var recreated = (CatalogStoreSetupPlan)await _host.CatalogPart.PlanAsync(StandIns.Context(store), Section("gone", "Back"));
        var idOnly = await _host.CatalogPart.PlanAsync(StandIns.Context(store), Section("gone", null));

        Assert.True(recreated.IsNewCatalog);
        Assert.Equal(("gone", "Back"), (recreated.Catalog.Id, recreated.Catalog.Name));
        Assert.StartsWith("Catalog 'gone' does not exist.", Assert.Single(idOnly.Errors));
    }
}
