// Stand-in for the platform host's core library (type factory, common extensions, generic search
// and settings registry): only the members this project calls, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrariZo.Platform.Core.Common;

namespace BrariZo.Platform.Core.Common
{
    public static class AbstractTypeFactory<T> where T : new()
    {
        public static T TryCreateInstance() => new();
    }

    public static class CommonExtensions
    {
        public static string EmptyToNull(this string value) => string.IsNullOrEmpty(value) ? null : value;

        public static bool EqualsIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

        public static T CloneTyped<T>(this T value) where T : ICloneable => (T)value.Clone();
    }
}

namespace BrariZo.Platform.Core.GenericCrud
{
    public interface ISearchService<in TCriteria, TModel>
    {
        // Every object the criteria match, as stored: the caller clones what it changes.
        Task<IList<TModel>> SearchAllNoCloneAsync(TCriteria criteria);
    }

    public static class InMemoryCrud
    {
        // Stores a copy of each saved object in place of the stored one that isSame matches, or adds it.
        public static Task SaveChangesAsync<TModel>(IList<TModel> stored, IEnumerable<TModel> saved, Func<TModel, TModel, bool> isSame) where TModel : ICloneable
        {
            foreach (var model in saved)
            {
                var index = Enumerable.Range(0, stored.Count).FirstOrDefault(i => isSame(stored[i], model), -1);
                if (index < 0)
                {
                    stored.Add(model.CloneTyped());
                }
                else
                {
                    stored[index] = model.CloneTyped();
                }
            }

            return Task.CompletedTask;
        }
    }
}

namespace BrariZo.Platform.Core.Settings
{
    public enum SettingValueType
    {
        ShortText,
        LongText,
        Integer,
        Decimal,
        Boolean,
        // A secret: never shown or taken through setup.
        SecureString,
    }

    public class SettingDescriptor
    {
        public string Name { get; set; }
        public SettingValueType ValueType { get; set; }
        public bool IsRequired { get; set; }
        public bool IsSecret => ValueType == SettingValueType.SecureString;
        public IList<object> AllowedValues { get; set; }
    }

    public class ObjectSettingEntry
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public interface IHasSettings
    {
        IList<ObjectSettingEntry> Settings { get; }
    }

    public interface ISettingsRegistrar
    {
        IEnumerable<SettingDescriptor> GetSettingsForType(string typeName);
    }

    public class SettingsRegistrar : ISettingsRegistrar
    {
        public IDictionary<string, IList<SettingDescriptor>> SettingsByType { get; set; } = new Dictionary<string, IList<SettingDescriptor>>();

        public IEnumerable<SettingDescriptor> GetSettingsForType(string typeName)
        {
            return typeName != null && SettingsByType.TryGetValue(typeName, out var settings) ? settings : null;
        }
    }
}
