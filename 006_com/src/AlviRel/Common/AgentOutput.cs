/*
 * Sends diagnostic text to standard output, standard error, the debug listener or nowhere, with
 * the choice fixed once per process. The static constructor reads the alvirel.outputMode property
 * through PropertyUtil and parses it case-insensitively into OutOutputMode before storing it in
 * OutMode. Later changes to the environment are never seen. An unset, empty or unparsable value
 * falls back to None, and None makes WriteLine silent.
 */
using System;
using System.Diagnostics;
using AlviRel.Log;

namespace AlviRel.Common
{
    internal static class AgentOutput
    {
        private const OutputMode DefaultOutputMode = OutputMode.None;
        private const string OutputModeEnvVarName = "alvirel.outputMode";
        private static readonly OutputMode OutMode;

        static AgentOutput()
        {
            // read output destination
            var outputMode = DefaultOutputMode;
            var sOutputMode = PropertyUtil.GetProperty(OutputModeEnvVarName);
            if (!string.IsNullOrEmpty(sOutputMode))
            {
                try
                {
                    // A numeric string such as "7" also parses, and a number outside the enum
                    // matches no case in WriteLine, so it behaves like None.
                    outputMode = (OutputMode) Enum.Parse(typeof(OutputMode), sOutputMode, true);
                }
                catch
                {
                    // ignored
                    outputMode = DefaultOutputMode;
                }
            }

            OutMode = outputMode;
        }

        public static void WriteLine(string value)
        {
            switch (OutMode)
            {
                case OutputMode.Console:
                    Console.WriteLine(value);
                    break;
                case OutputMode.Error:
                    Console.Error.WriteLine(value);
                    break;
                case OutputMode.Debug:
                    Debug.WriteLine(value);
                    break;
            }
        }

        public static void WriteLine(object value)
        {
            // Null is written as an empty line instead of being skipped.
            WriteLine(value == null ? string.Empty : value.ToString());
        }

        private enum OutputMode
        {
            Console,
            Error,
            Debug,
            None
        }
    }
}
