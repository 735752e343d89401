/*
 * Kinds of string filter for matching text, each with readable Description text such as "Starts
 * with".
 */
using System.ComponentModel;

namespace AlviRel.Agent.Galvovo.ViewModel
{
    public enum FilterType
    {
        [Description("Contains")]
        Contains,
        [Description("Starts with")]
        StartsWith,
        [Description("Ends with")]
        EndsWith,
        [Description("Equals")]
        Equals,
    }
}
