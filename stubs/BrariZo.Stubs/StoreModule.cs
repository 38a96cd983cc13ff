// Stand-in for the platform's store module: the store model, its search kept in memory, and the
// store-setup host's contract with the helpers it hands the parts (findings and settings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BrariZo.MCP.Core.Models;
using BrariZo.Platform.Core.Common;
using BrariZo.Platform.Core.GenericCrud;
using BrariZo.Platform.Core.Settings;
using BrariZo.StoreModule.Core.Model;
using BrariZo.StoreModule.Core.Model.Search;

namespace BrariZo.StoreModule.Core.Model
{
    public class Store
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Catalog { get; set; }
        public string DefaultLanguage { get; set; }
        public IList<string> Languages { get; set; } = [];
    }
}

namespace BrariZo.StoreModule.Core.Model.Search
{
    public class StoreSearchCriteria
    {
    }
}

namespace BrariZo.StoreModule.Core.Services
{
    public interface IStoreSearchService : ISearchService<StoreSearchCriteria, Store>
    {
    }

    public class StoreSearchService : IStoreSearchService
    {
        public IList<Store> Stores { get; set; } = [];

        public Task<IList<Store>> SearchAllNoCloneAsync(StoreSearchCriteria criteria)
        {
            return Task.FromResult<IList<Store>>(Stores.ToList());
        }
    }
}

namespace BrariZo.StoreModule.Core.MCP.StoreSetup
{
    // One part of store setup, as the store-setup host calls it.
    public interface IStoreSetupChoices
    {
        string Name { get; }
        string Title { get; }
        McpSetupPermissions Permissions { get; }
        Type SectionType { get; }
        bool IsRequiredForNewStore { get; }
        Task<IList<McpSetupChoice>> GetChoicesAsync();
        Task<object> GetStateAsync(Store store);
        Task<IList<McpFinding>> CheckAsync(StoreSetupContext context);
        Task<McpSetupPartPlan> PlanAsync(StoreSetupContext context, object section);
        Task ApplyAsync(StoreSetupContext context, McpSetupPartPlan plan);
    }

    public class StoreSetupContext
    {
        public Store Store { get; set; }
        // The plans made so far, by part name.
        public IDictionary<string, McpSetupPartPlan> Plans { get; set; } = new Dictionary<string, McpSetupPartPlan>();
        public bool IsNewStore { get; set; }
        public string Country { get; set; }
    }

    public interface IStoreSetupFindings
    {
        McpFinding ForStore(Store store, string part, string id, string severity, string screen);
        string GetEmptySettingsEvidence(IList<string> names, int secretCount);
    }

    public class StoreSetupFindings : IStoreSetupFindings
    {
        public virtual McpFinding ForStore(Store store, string part, string id, string severity, string screen)
        {
            var finding = AbstractTypeFactory<McpFinding>.TryCreateInstance();
            finding.StoreId = store.Id;
            finding.Part = part;
            finding.Id = id;
            finding.Severity = severity;
            finding.Screen = screen;

            return finding;
        }

        public virtual string GetEmptySettingsEvidence(IList<string> names, int secretCount)
        {
            var parts = new List<string>();
            if (names.Count > 0)
            {
                parts.Add($"Empty required settings: {string.Join(", ", names)}");
            }

            if (secretCount > 0)
            {
                parts.Add(secretCount == 1 ? "1 required secret setting is empty" : $"{secretCount} required secret settings are empty");
            }

            return string.Join("; ", parts) + ".";
        }
    }

    public interface IStoreSetupSettings
    {
        IList<string> DescribeAll(IList<SettingDescriptor> descriptors);
        (IList<string> emptyRequired, int secretCount) GetEmptyRequiredSettings(IHasSettings owner, IList<SettingDescriptor> descriptors);
        void PlanSettings(McpSetupPartPlan plan, IHasSettings owner, IList<SettingDescriptor> descriptors, IDictionary<string, object> values, string fieldPrefix, string ownerLabel, string optionsTool);
        void CopySettings(IHasSettings planned, IHasSettings stored, ISet<string> fields);
        IDictionary<string, object> GetValues(IHasSettings owner, IList<SettingDescriptor> descriptors);
    }

    // Works on an object's settings by their descriptors. A change is recorded as "<fieldPrefix>settings.<name>".
    public class StoreSetupSettings : IStoreSetupSettings
    {
        public const string SettingsField = "settings.";

        public virtual IList<string> DescribeAll(IList<SettingDescriptor> descriptors)
        {
            return descriptors.Select(x => $"{x.Name}: {x.ValueType}"
                + (x.IsRequired ? ", required" : string.Empty)
                + (x.IsSecret ? ", secret, entered by a person in the back office" : string.Empty)
                + (x.AllowedValues?.Count > 0 ? $", one of {string.Join(", ", x.AllowedValues.Select(v => ToValue(v, x)))}" : string.Empty)).ToList();
        }

        public virtual (IList<string> emptyRequired, int secretCount) GetEmptyRequiredSettings(IHasSettings owner, IList<SettingDescriptor> descriptors)
        {
            var empty = descriptors.Where(x => x.IsRequired && string.IsNullOrEmpty(ToValue(GetValue(owner, x.Name), x)?.ToString())).ToList();

            return (empty.Where(x => !x.IsSecret).Select(x => x.Name).ToList(), empty.Count(x => x.IsSecret));
        }

        public virtual void PlanSettings(McpSetupPartPlan plan, IHasSettings owner, IList<SettingDescriptor> descriptors, IDictionary<string, object> values, string fieldPrefix, string ownerLabel, string optionsTool)
        {
            foreach (var (name, sent) in values ?? new Dictionary<string, object>())
            {
                var descriptor = descriptors.FirstOrDefault(x => x.Name.EqualsIgnoreCase(name));
                if (descriptor == null)
                {
                    plan.Errors.Add($"{ownerLabel} has no setting '{name}'. {optionsTool} lists its settings.");
                    continue;
                }

                if (descriptor.IsSecret)
                {
                    plan.Errors.Add($"{ownerLabel}: '{descriptor.Name}' is a secret setting, which a person enters in the back office.");
                    continue;
                }

                var value = ToValue(sent, descriptor);
                if (value is InvalidValue || (value != null && descriptor.AllowedValues?.Count > 0 && !descriptor.AllowedValues.Any(x => Equals(ToValue(x, descriptor), value))))
                {
                    plan.Errors.Add($"{ownerLabel}: '{descriptor.Name}' takes a {descriptor.ValueType} value" + (descriptor.AllowedValues?.Count > 0 ? $" out of those that {optionsTool} lists." : "."));
                    continue;
                }

                var current = ToValue(GetValue(owner, descriptor.Name), descriptor);
                if (Equals(current, value))
                {
                    continue;
                }

                plan.AddChange($"{fieldPrefix}{SettingsField}{descriptor.Name}", current, value);
                SetValue(owner, descriptor.Name, value);
            }
        }

        public virtual void CopySettings(IHasSettings planned, IHasSettings stored, ISet<string> fields)
        {
            foreach (var name in fields.Where(x => x.StartsWith(SettingsField, StringComparison.Ordinal)).Select(x => x[SettingsField.Length..]))
            {
                SetValue(stored, name, GetValue(planned, name));
            }
        }

        public virtual IDictionary<string, object> GetValues(IHasSettings owner, IList<SettingDescriptor> descriptors)
        {
            return descriptors.Where(x => !x.IsSecret).ToDictionary(x => x.Name, x => ToValue(GetValue(owner, x.Name), x));
        }

        protected virtual object GetValue(IHasSettings owner, string name) => owner.Settings?.FirstOrDefault(x => x.Name.EqualsIgnoreCase(name))?.Value;

        protected virtual void SetValue(IHasSettings owner, string name, object value)
        {
            var entry = owner.Settings.FirstOrDefault(x => x.Name.EqualsIgnoreCase(name));
            if (entry == null)
            {
                owner.Settings.Add(new ObjectSettingEntry { Name = name, Value = value });
            }
            else
            {
                entry.Value = value;
            }
        }

        // The value in the setting's own type: a JSON value is read from its text; InvalidValue when it does not convert.
        protected virtual object ToValue(object value, SettingDescriptor descriptor)
        {
            if (value is JsonElement json)
            {
                value = json.ValueKind switch
                {
                    JsonValueKind.Null or JsonValueKind.Undefined => null,
                    JsonValueKind.String => json.GetString(),
                    _ => json.GetRawText(),
                };
            }

            if (value == null)
            {
                return null;
            }

            var type = descriptor.ValueType switch
            {
                SettingValueType.Integer => typeof(int),
                SettingValueType.Decimal => typeof(decimal),
                SettingValueType.Boolean => typeof(bool),
                _ => typeof(string),
            };

            try
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
            {
                return InvalidValue.Instance;
            }
        }

        protected sealed class InvalidValue
        {
            public static readonly InvalidValue Instance = new();
        }
    }
}
