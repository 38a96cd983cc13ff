using System.Collections.Generic;
using BrariZo.CatalogModule.Core.Model;
using BrariZo.MCP.Core.Models;

namespace BrariZo.CatalogModule.Data.MCP.StoreSetup;

// The catalog as planned: a new catalog to save whole, or the store's catalog with the planned name and languages.
public class CatalogStoreSetupPlan : McpSetupPartPlan
{
    public Catalog Catalog { get; set; }

    public bool IsNewCatalog { get; set; }

    // The language codes the plan adds to an existing catalog.
    public IList<string> AddedLanguages { get; set; } = [];
}
