using System.Collections.Generic;
using System.Linq;
using BrariZo.BackEnd.Example;
using BrariZo.CatalogModule.Core.Model;
using BrariZo.CatalogModule.Core.Services;
using BrariZo.CatalogModule.Data.MCP.StoreSetup;
using BrariZo.Platform.Core.Settings;
using BrariZo.ShippingModule.Core.Model;
using BrariZo.ShippingModule.Core.Services;
using BrariZo.ShippingModule.Data.MCP.StoreSetup;
using BrariZo.StoreModule.Core.MCP.StoreSetup;
using BrariZo.StoreModule.Core.Model;
using BrariZo.StoreModule.Core.Services;

namespace BrariZo.BackEnd.Tests;

// The parts as the store-setup host joins them, over the stand-ins of stubs/.
public class StandIns
{
    public CatalogService Catalogs { get; } = new();
    public StoreSearchService Stores { get; } = new();
    public ShippingMethodsService Shipping { get; } = new();
    public SettingsRegistrar Settings { get; } = new();

    /// <summary>
    /// Single throws unless exactly one created part carries the catalog part's name; the same
    /// holds for the shipping part below.
    /// </summary>
    public IStoreSetupChoices CatalogPart => Program.CreateParts(Catalogs, Stores, Shipping, Settings).Single(x => x.Name == CatalogStoreSetupPart.PartName);
    public IStoreSetupChoices ShippingPart => Program.CreateParts(Catalogs, Stores, Shipping, Settings).Single(x => x.Name == ShippingStoreSetupPart.PartName);

    public static Catalog Catalog(string id, string name, params string[] languages)
    {
        var catalog = new Catalog { Id = id, Name = name };
        // Only the first language is marked default, so Catalog("c", "C", "en", "de") gives en as
        // default and de as not; with no languages the catalog has none.
        for (var i = 0; i < languages.Length; i++)
        {
            catalog.Languages.Add(new CatalogLanguage { LanguageCode = languages[i], IsDefault = i == 0 });
        }

        return catalog;
    }

    public Store AddStore(string id, string catalog, params string[] languages)
    {
        // The first listed language becomes the default, or null when none are given; Languages
        // takes a copy of the array.
        var store = new Store { Id = id, Name = id, Catalog = catalog, DefaultLanguage = languages.Length > 0 ? languages[0] : null, Languages = [.. languages] };
        Stores.Stores.Add(store);

        return store;
    }

    // Two installable methods: "Fixed" with a required rate and an allowed unit, "Carrier" with a required secret key.
    public StandIns WithShipping(string storeId)
    {
        // Setting descriptors are keyed by type name, and the methods below point to them through
        // TypeName.
        Settings.SettingsByType["FixedRate"] = [
            new SettingDescriptor { Name = "Rate", ValueType = SettingValueType.Decimal, IsRequired = true },
            new SettingDescriptor { Name = "Unit", ValueType = SettingValueType.ShortText, AllowedValues = ["kg", "lb"] },
        ];
        Settings.SettingsByType["CarrierRate"] = [
            new SettingDescriptor { Name = "ApiKey", ValueType = SettingValueType.SecureString, IsRequired = true },
            new SettingDescriptor { Name = "Account", ValueType = SettingValueType.ShortText },
        ];
        // These are the methods that can be installed, as opposed to those a store already has.
        Shipping.RegisteredMethods = [
            new ShippingMethod { Code = "Fixed", Name = "Fixed rate", Description = "One price", TypeName = "FixedRate" },
            new ShippingMethod { Code = "Carrier", Name = "Carrier", Description = "Carrier rates", TypeName = "CarrierRate" },
        ];
        // The store already has both methods active, with Fixed at priority 2 and Carrier at 1.
        // Carrier has no ApiKey entry, so its required secret setting stays empty.
        Shipping.StoreMethods = [
            new ShippingMethod { Code = "Fixed", Name = "Fixed rate", TypeName = "FixedRate", StoreId = storeId, IsActive = true, Priority = 2, Settings = [new ObjectSettingEntry { Name = "Rate", Value = 5m }, new ObjectSettingEntry { Name = "Unit", Value = "kg" }] },
            new ShippingMethod { Code = "Carrier", Name = "Carrier", TypeName = "CarrierRate", StoreId = storeId, IsActive = true, Priority = 1, Settings = [new ObjectSettingEntry { Name = "Account", Value = "acc-1" }] },
        ];

        // Returning the same instance lets a test chain this onto construction.
        return this;
    }

    /// <summary>
    /// By default the context describes an existing store with no country.
    /// </summary>
    public static StoreSetupContext Context(Store store, bool isNewStore = false, string country = null) => new() { Store = store, IsNewStore = isNewStore, Country = country };

    public static IDictionary<string, object> Values(string name, object value) => new Dictionary<string, object> { [name] = value };
}
