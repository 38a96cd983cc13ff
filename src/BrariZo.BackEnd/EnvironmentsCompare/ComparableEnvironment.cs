namespace BrariZo.EnvironmentsCompare.Core.Models
{
    /// <summary>
    /// Another installation that this one can be compared with.
    /// </summary>
    public class ComparableEnvironment
    {
    }
}
