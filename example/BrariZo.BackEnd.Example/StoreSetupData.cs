using System.Collections.Generic;
using BrariZo.CatalogModule.Core.Model;
using BrariZo.Platform.Core.Settings;
using BrariZo.ShippingModule.Core.Model;
using BrariZo.StoreModule.Core.Model;

namespace BrariZo.BackEnd.Example;

// What the stand-ins hold, as the data file keeps it.
public class StoreSetupData
{
    public IList<Store> Stores { get; set; } = [];
    public IList<Catalog> Catalogs { get; set; } = [];

    // The installable methods; the setting descriptors of each by its type name.
    public IList<ShippingMethod> ShippingMethods { get; set; } = [];
    public IDictionary<string, IList<SettingDescriptor>> ShippingSettings { get; set; } = new Dictionary<string, IList<SettingDescriptor>>();

    // Each store's methods, with their setting values.
    public IList<ShippingMethod> StoreShippingMethods { get; set; } = [];
}
