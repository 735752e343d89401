/*
 * Declares a single operation that turns configuration text into an expanded string.
 */
using AlviRel.Agent.Conf.Types;
using System;

namespace AlviRel.Agent.Conf.Grammar
{
    public interface IGrammar
    {
        String Expand(String text);
    }
}
