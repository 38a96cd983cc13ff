/*
 * Declares getter-only settings for comparing environments: a self API key string and a list of
 * ComparableEnvironment entries.
 */
using System.Collections.Generic;
using BrariZo.EnvironmentsCompare.Core.Models;

namespace BrariZo.EnvironmentsCompare.Core.Services
{
    public interface IEnvironmentsCompareSettingsService
    {
        string SelfApiKey { get; }
        IList<ComparableEnvironment> ComparableEnvironments { get; }
    }
}
