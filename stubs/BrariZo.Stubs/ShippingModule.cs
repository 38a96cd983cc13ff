// Stand-in for the platform's shipping module: the shipping method model, the registrar of
// installable methods and the store's methods, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrariZo.Platform.Core.Common;
using BrariZo.Platform.Core.GenericCrud;
using BrariZo.Platform.Core.Settings;
using BrariZo.ShippingModule.Core.Model;
using BrariZo.ShippingModule.Core.Model.Search;

namespace BrariZo.ShippingModule.Core.Model
{
    public class ShippingMethod : ICloneable, IHasSettings
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TypeName { get; set; }
        public bool IsActive { get; set; }
        public int Priority { get; set; }
        public string StoreId { get; set; }
        public IList<ObjectSettingEntry> Settings { get; set; } = [];

        public object Clone()
        {
            var result = (ShippingMethod)MemberwiseClone();
            result.Settings = Settings?.Select(x => new ObjectSettingEntry { Name = x.Name, Value = x.Value }).ToList();

            return result;
        }
    }
}

namespace BrariZo.ShippingModule.Core.Model.Search
{
    public class ShippingMethodsSearchCriteria
    {
        public string StoreId { get; set; }
    }
}

namespace BrariZo.ShippingModule.Core.Services
{
    public interface IShippingMethodsRegistrar
    {
        Task<IList<ShippingMethod>> GetRegisteredMethods();
    }

    public interface IShippingMethodsSearchService : ISearchService<ShippingMethodsSearchCriteria, ShippingMethod>
    {
    }

    public interface IShippingMethodsService
    {
        Task SaveChangesAsync(IList<ShippingMethod> methods);
    }

    // The installable methods, and each store's methods by store id and code.
    public class ShippingMethodsService : IShippingMethodsRegistrar, IShippingMethodsSearchService, IShippingMethodsService
    {
        public IList<ShippingMethod> RegisteredMethods { get; set; } = [];
        public IList<ShippingMethod> StoreMethods { get; set; } = [];

        public Task<IList<ShippingMethod>> GetRegisteredMethods()
        {
            return Task.FromResult<IList<ShippingMethod>>(RegisteredMethods.ToList());
        }

        public Task<IList<ShippingMethod>> SearchAllNoCloneAsync(ShippingMethodsSearchCriteria criteria)
        {
            // Every installed method for the store: its saved method, else an inactive copy of the
            // registered one with no settings.
            return Task.FromResult<IList<ShippingMethod>>(RegisteredMethods
                .Select(registered => StoreMethods.FirstOrDefault(x => x.StoreId.EqualsIgnoreCase(criteria.StoreId) && x.Code.EqualsIgnoreCase(registered.Code))
                    ?? NewStoreMethod(registered, criteria.StoreId))
                .ToList());
        }

        private static ShippingMethod NewStoreMethod(ShippingMethod registered, string storeId)
        {
            var result = registered.CloneTyped();
            result.StoreId = storeId;
            result.IsActive = false;
            result.Settings = [];

            return result;
        }

        public Task SaveChangesAsync(IList<ShippingMethod> methods)
        {
            return InMemoryCrud.SaveChangesAsync(StoreMethods, methods, (x, y) => x.StoreId.EqualsIgnoreCase(y.StoreId) && x.Code.EqualsIgnoreCase(y.Code));
        }
    }
}
