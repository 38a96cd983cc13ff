// Stand-in for the platform's catalog module: the catalog model and its services, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrariZo.CatalogModule.Core.Model;
using BrariZo.CatalogModule.Core.Model.Search;
using BrariZo.CatalogModule.Core.Search;
using BrariZo.Platform.Core.Common;
using BrariZo.Platform.Core.GenericCrud;

namespace BrariZo.CatalogModule.Core.Model
{
    public class CatalogLanguage
    {
        public string LanguageCode { get; set; }
        public bool IsDefault { get; set; }
    }

    public class SeoInfo
    {
        public string SemanticUrl { get; set; }
        public string LanguageCode { get; set; }
        public string Name { get; set; }
    }

    public class Catalog : ICloneable
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsVirtual { get; set; }
        public IList<CatalogLanguage> Languages { get; set; } = [];
        public IList<SeoInfo> SeoInfos { get; set; } = [];

        // Null when no language is the default.
        public CatalogLanguage DefaultLanguage => Languages?.FirstOrDefault(x => x.IsDefault);

        public object Clone()
        {
            var result = (Catalog)MemberwiseClone();
            result.Languages = Languages?.Select(x => new CatalogLanguage { LanguageCode = x.LanguageCode, IsDefault = x.IsDefault }).ToList();
            result.SeoInfos = SeoInfos?.Select(x => new SeoInfo { SemanticUrl = x.SemanticUrl, LanguageCode = x.LanguageCode, Name = x.Name }).ToList();

            return result;
        }
    }
}

namespace BrariZo.CatalogModule.Core.Model.Search
{
    public class CatalogSearchCriteria
    {
    }
}

namespace BrariZo.CatalogModule.Core.Search
{
    public interface ICatalogSearchService : ISearchService<CatalogSearchCriteria, Catalog>
    {
    }
}

namespace BrariZo.CatalogModule.Core.Services
{
    public interface ICatalogService
    {
        Task<Catalog> GetByIdAsync(string id, string responseGroup, bool clone);
        Task SaveChangesAsync(IList<Catalog> catalogs);
    }

    // The catalogs held in memory; ids compare ignoring case, as the platform's database does.
    public class CatalogService : ICatalogService, ICatalogSearchService
    {
        public IList<Catalog> Catalogs { get; set; } = [];

        public Task<Catalog> GetByIdAsync(string id, string responseGroup, bool clone)
        {
            var catalog = Catalogs.FirstOrDefault(x => x.Id.EqualsIgnoreCase(id));

            return Task.FromResult(clone ? catalog?.CloneTyped() : catalog);
        }

        public Task SaveChangesAsync(IList<Catalog> catalogs)
        {
            return InMemoryCrud.SaveChangesAsync(Catalogs, catalogs, (x, y) => x.Id.EqualsIgnoreCase(y.Id));
        }

        public Task<IList<Catalog>> SearchAllNoCloneAsync(CatalogSearchCriteria criteria)
        {
            return Task.FromResult<IList<Catalog>>(Catalogs.ToList());
        }
    }
}

namespace BrariZo.CatalogModule.Core
{
    public class CatalogSeoInfoDefaults
    {
        // A catalog with no SEO entry gets one in its default language, its URL made from its name.
        public virtual void EnsureSeoInfo(Catalog catalog)
        {
            if (catalog.SeoInfos?.Count > 0)
            {
                return;
            }

            var semanticUrl = Regex.Replace(catalog.Name?.Trim().ToLowerInvariant() ?? string.Empty, "[^a-z0-9]+", "-").Trim('-');
            catalog.SeoInfos = [new SeoInfo { SemanticUrl = semanticUrl.EmptyToNull() ?? catalog.Id, LanguageCode = catalog.DefaultLanguage?.LanguageCode, Name = catalog.Name }];
        }
    }
}
