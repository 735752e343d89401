using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Class for processing the command line arguments to the assembly.
    /// </summary>
    internal class CommandLine
    {
        private SortedDictionary<string, CommandLineSwitch> supportedSwitches;

        public const string Transform = "Transform";
        public const string InstallPath = "InstallPath";
        public const string ToolsPath = "ToolsPath";
        public const string Project = "Project";
        public const string Kind = "Kind";
        public const string Output = "Output";
        public const string Solution = "Solution";
        public const string Help = "Help";
        
        /// <summary>
        /// CommandLine constructor.
        /// </summary>
        public CommandLine()
        {
            // Lookups ignore case, so "-help", "/HELP" and "-Help" all reach the same switch; the
            // sorted order also sets the order of the help listing.
            supportedSwitches = new SortedDictionary<string, CommandLineSwitch>(StringComparer.OrdinalIgnoreCase);

            // See CommandLine.ShowHelp(), CommandLine.GetHelpString(), and following classes for implementation
            // detail of supported command line switches.

            supportedSwitches.Add(CommandLine.Transform, new TransformCommandLineSwitch());
            supportedSwitches.Add(CommandLine.InstallPath, new InstallPathCommandLineSwitch());
            supportedSwitches.Add(CommandLine.ToolsPath, new ToolsPathCommandLineSwitch());
            supportedSwitches.Add(CommandLine.Project, new ProjectCommandLineSwitch());
            supportedSwitches.Add(CommandLine.Kind, new ProjectKindCommandLineSwitch());
            supportedSwitches.Add(CommandLine.Output, new OutputCommandLineSwitch());
            supportedSwitches.Add(CommandLine.Solution, new SolutionCommandLineSwitch());
            // "?" and Help get separate instances, so Process has to check both for ExplicitlySet.
            supportedSwitches.Add("?", new HelpCommandLineSwitch());
            supportedSwitches.Add(CommandLine.Help, new HelpCommandLineSwitch());
        }

        #region Public interface

        /// <summary>
        /// Gets the values of the specified switch with the given zero based index or an empty
        /// string, if the switch has not been specified in the command line or has not been
        /// specified with a value at the given index.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <param name="index">The zero based index.</param>
        /// <returns>the value of the specified switch within the command line if set at the given index and an empty string otherwise.</returns>
        public string this[string switchName, int index = 0]
        {
            get
            {
                var commandLineSwitch = this.GetSwitch(switchName);
                // An unknown switch, a negative index or an index past the last value all give an
                // empty string rather than an exception.
                if (commandLineSwitch != null && 0 <= index && index < commandLineSwitch.Values.Count)
                {
                    return commandLineSwitch.Values[index];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the values of the specified switch or null, if a switch with such name is not supported.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <returns>the values of the specified switch within the command line.</returns>
        public string[] GetValues(string switchName)
        {
            // Returns null only for an unsupported name; a supported switch that was never given
            // returns an empty array.
            if (!this.supportedSwitches.ContainsKey(switchName))
            {
                return null;
            }
            
            return this.supportedSwitches[switchName].Values.ToArray();
        }

        /// <summary>
        /// Gets the specified switch or null, if a switch with such name is not supported.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <returns>the command line switch.</returns>
        public CommandLineSwitch GetSwitch(string switchName)
        {
            if (!this.supportedSwitches.ContainsKey(switchName))
            {
                return null;
            }
            
            return this.supportedSwitches[switchName];
        }

        /// <summary>
        /// Processes the argument array and initializes the corresponding command line switch objects.
        /// </summary>
        /// <param name="args">Array of command line arguments.</param>
        /// <returns>Whether the argument array has been processed successfully.</returns>
        public bool Process(params string[] args)
        {
            for (int argIndex = 0; argIndex < args.Length; argIndex++)
            {
                string tagName;
                // Any argument that is not a switch stops processing, because switch values are
                // consumed by SetValues and never reach this check.
                if (!CommandLineSwitch.TryParseSwitch(args[argIndex], out tagName))
                {
                    Trace.WriteLine(string.Format("Unexpected argument: {0}", args[argIndex]));

                    ShowHelp();
                    return false;
                }

                if (!this.supportedSwitches.ContainsKey(tagName))
                {
                    Trace.WriteLine(string.Format("Unsupported switch: {0}", args[argIndex]));

                    ShowHelp();
                    return false;
                }

                // SetValues moves argIndex past the values it consumed, so the loop's increment
                // lands on the next switch.
                if (!this.supportedSwitches[tagName].SetValues(args, ref argIndex))
                {
                    // argIndex may already point past the switch here, and SetValues returns false
                    // before moving it only when values are missing.
                    Trace.WriteLine(string.Format("Missing or invalid switch argument: {0}", args[argIndex]));

                    ShowHelp();
                    return false;
                }
            }

            // Help is checked only after every argument has parsed, so a bad argument shows help
            // for its error first.
            if (this.supportedSwitches["?"].ExplicitlySet || this.supportedSwitches[CommandLine.Help].ExplicitlySet)
            {
                ShowHelp();
                return false;
            }

            // Custom behaviors...

            foreach (var commandLineSwitch in this.supportedSwitches.Values)
            {
                // Default values are filled in only for switches that take parameters and were not
                // given.
                if (!commandLineSwitch.ExplicitlySet && commandLineSwitch.ParamCount > 0)
                {
                    commandLineSwitch.SetDefaultValues(this.supportedSwitches);
                }
            }

            return true;
        }

        /// <summary>
        /// Displays the usage message for this command line processor in a message box.
        /// </summary>
        public void ShowHelp()
        {
            MessageBox.Show(this.GetHelpString(), Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        #endregion
        
        #region Helper methods

        /// <summary>
        /// Gets the help message for this command line processor.
        /// </summary>
        internal string GetHelpString()
        {
            const int maxLineWidth = 60;

            // Measured over all switches, hidden ones included, so the detail column lines up even
            // though "?" and Help are not printed.
            int longestTagNameLength = 0;

            var sb = new StringBuilder();
            sb.Append(string.Format("Usage: {0}\n", Assembly.GetEntryAssembly().GetName().Name));

            // Loop though switches, print out usage text
            foreach (KeyValuePair<string, CommandLineSwitch> kvp in this.supportedSwitches)
            {
                if (longestTagNameLength < kvp.Key.Length)
                {
                    longestTagNameLength = kvp.Key.Length;
                }

                if (kvp.Value.Hidden)
                {
                    continue;
                }

                sb.Append('\t');
                if (kvp.Value.Optional)
                {
                    sb.Append('[');
                }

                sb.Append('-');
                sb.Append(kvp.Key);

                // Only used to display help text, isn't programatically accessible for other purposes
                if (!string.IsNullOrEmpty(kvp.Value.ArgumentHelpText))
                {
                    sb.Append(' ');
                    sb.Append(kvp.Value.ArgumentHelpText);
                }

                if (kvp.Value.Optional)
                {
                    sb.Append(']');
                }

                sb.AppendLine();
            }

            sb.AppendLine();

            foreach (KeyValuePair<string, CommandLineSwitch> kvp in this.supportedSwitches)
            {
                if (kvp.Value.Hidden)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(kvp.Value.DetailedHelpText))
                {
                    continue;
                }

                var switchName = kvp.Key;

                // Wraps each detailed help text into chunks of maxLineWidth - longestTagNameLength
                // - 1 characters; with the longest name at 11 that is 48 characters per line.
                int i = 0;
                while (i < kvp.Value.DetailedHelpText.Length)
                {
                    if (kvp.Value.DetailedHelpText.Length - i > maxLineWidth - longestTagNameLength - 1)
                    {
                        var line = kvp.Value.DetailedHelpText.Substring(i, maxLineWidth - longestTagNameLength - 1);

                        // Breaks at the last whitespace or quote in the chunk; the break character
                        // starts the next chunk and is then trimmed off.
                        int lastspace = line.LastIndexOfAny(new[] { ' ', '\t', '\r', '\n', '"', '\'' });
                        // A break at position 0 would leave i unchanged and loop forever.
                        if (lastspace > 0)
                        {
                            sb.Append(switchName.PadRight(longestTagNameLength));
                            sb.Append('\t');
                            sb.AppendLine(line.Substring(0, lastspace).Trim());

                            i = i + lastspace;
                        }
                        else
                        {
                            sb.Append(switchName.PadRight(longestTagNameLength));
                            sb.Append('\t');
                            sb.AppendLine(line.Trim());

                            i = i + line.Length;
                        }
                        
                        // Only the first wrapped line shows the switch name; continuation lines
                        // are padded with blanks instead.
                        switchName = string.Empty;
                    }
                    else
                    {
                        sb.Append(switchName.PadRight(longestTagNameLength));
                        sb.Append('\t');
                        sb.AppendLine(kvp.Value.DetailedHelpText.Substring(i).Trim());
                        break;
                    }
                }
            }

            return sb.ToString();
        }

        #endregion
    }
}
