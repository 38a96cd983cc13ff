using System.Collections.Generic;
using BrariZo.MCP.Core.Models;
using BrariZo.ShippingModule.Core.Model;

namespace BrariZo.ShippingModule.Data.MCP.StoreSetup;

/// <summary>
/// The copies here already hold the planned values, and the recorded changes say which fields apply
/// saves.
/// </summary>
public class ShippingStoreSetupPlan : McpSetupPartPlan
{
    /// <summary>
    /// The store's shipping methods with the values they have now: the plan changes some of them, and the apply
    /// saves those.
    /// </summary>
    public IList<ShippingMethod> Methods { get; set; } = [];
}
