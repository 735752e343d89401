/*
 * Expands %NAME% environment references with the platform's built-in expansion.
 */
using System;

namespace AlviRel.Agent.Conf.Grammar
{
    class CmdGrammar : IGrammar
    {
        public string Expand(string text)
        {
            return Environment.ExpandEnvironmentVariables(text);
        }
    }
}
