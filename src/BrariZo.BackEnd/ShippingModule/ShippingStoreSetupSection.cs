using System.Collections.Generic;

namespace BrariZo.ShippingModule.Core.MCP.StoreSetup;

// The shipping section of store setup: the store's active methods.
public class ShippingStoreSetupSection
{
    public IList<ShippingStoreSetupMethod> Methods { get; set; }
}

public class ShippingStoreSetupMethod
{
    public string Code { get; set; }

    // Null keeps the current priority.
    public int? Priority { get; set; }

    // Setting values by setting name; the ones left out stay as they are.
    public IDictionary<string, object> Settings { get; set; }
}
