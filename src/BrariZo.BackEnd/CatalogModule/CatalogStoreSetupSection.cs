namespace BrariZo.CatalogModule.Core.MCP.StoreSetup;

// The catalog section of store setup: the store's catalog id, and its name.
public class CatalogStoreSetupSection
{
    public string Id { get; set; }

    public string Name { get; set; }
}
