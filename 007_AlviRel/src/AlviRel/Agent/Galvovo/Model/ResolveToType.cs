/*
 * Two resolution targets, Tier and Node, each with matching Description text.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace AlviRel.Agent.Galvovo.Model
{
    public enum ResolveToType
    {
        [Description("Tier")] Tier,
        [Description("Node")] Node
    }
}
