// Stand-in for the platform's MCP module models that the store-setup parts fill: plans, choices,
// findings and permissions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrariZo.MCP.Core.Models;

public class McpSetupChange
{
    public string Field { get; set; }
    public object From { get; set; }
    public object To { get; set; }
}

public class McpSetupPartPlan
{
    public IList<string> Errors { get; set; } = [];
    public IList<string> Warnings { get; set; } = [];
    public IList<McpSetupChange> Changes { get; set; } = [];
    public IList<string> RequiredPermissions { get; set; } = [];

    public virtual void AddChange(string field, object from, object to)
    {
        Changes.Add(new McpSetupChange { Field = field, From = from, To = to });
    }

    public virtual void RequirePermission(string permission)
    {
        if (!RequiredPermissions.Contains(permission))
        {
            RequiredPermissions.Add(permission);
        }
    }

    // The changed fields under the prefix, with the prefix cut off: "methods.Fixed." gives "priority" for "methods.Fixed.priority".
    public virtual ISet<string> GetChangedFields(string prefix)
    {
        return Changes.Where(x => x.Field.StartsWith(prefix, StringComparison.Ordinal)).Select(x => x.Field[prefix.Length..]).ToHashSet();
    }
}

public class McpSetupChoice
{
    public string Field { get; set; }
    public string Value { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public IList<string> Settings { get; set; }
}

public class McpFinding
{
    public string StoreId { get; set; }
    public string Part { get; set; }
    public string Id { get; set; }
    public string Severity { get; set; }
    public string Screen { get; set; }
    public string Title { get; set; }
    public string Why { get; set; }
    public string Evidence { get; set; }
    public string Fix { get; set; }
    public bool ManualOnly { get; set; }
    public string ObjectType { get; set; }
    public string ObjectId { get; set; }
    public string ObjectName { get; set; }
}

public class McpSetupPermissions
{
    public string Read { get; set; }
    public string Update { get; set; }
    public string Create { get; set; }
    public string ScopeType { get; set; }
}
