using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Base class for a single command line switch
    /// </summary>
    internal abstract class CommandLineSwitch
    {
        /// <summary>
        /// CommandLineSwitch constructor.
        /// </summary>
        public CommandLineSwitch()
        {
            // Values accumulates across repeated uses of the same switch, so "-Project a -Project
            // b" keeps both values.
            this.Values = new List<string>();
            this.ExplicitlySet = false;
        }

        #region SwitchAttribute Members

        /// <summary>
        /// Gets the Switch name as per the custom attribute, if specified, or an empty string otherwise.
        /// </summary>
        public string Name
        {
            get
            {
                var attr = this.FindSwitchAttribute();
                if (attr == null)
                {
                    return string.Empty;
                }

                return attr.Name;
            }
        }

        /// <summary>
        /// Gets whether the switch should be hidden from the console help display as specified
        /// via the custom attribute, if specified, or false otherwise.
        /// </summary>
        public bool Hidden
        {
            get
            {
                var attr = this.FindSwitchAttribute();
                if (attr == null)
                {
                    return false;
                }

                return attr.Hidden;
            }
        }

        /// <summary>
        /// Gets whether the switch is optional as specified via the custom attribute or false otherwise.
        /// </summary>
        public bool Optional
        {
            get
            {
                var attr = this.FindSwitchAttribute();
                if (attr == null)
                {
                    return false;
                }

                return attr.Optional;
            }
        }

        /// <summary>
        /// Gets the argument help text as per the custom attribute, if specified, or an empty string otherwise.
        /// </summary>
        public string ArgumentHelpText
        {
            get
            {
                var attr = this.FindSwitchAttribute();
                if (attr == null || string.IsNullOrEmpty(attr.ArgumentHelp))
                {
                    return string.Empty;
                }

                return attr.ArgumentHelp;
            }
        }

        /// <summary>
        /// Gets the detailed help text as per the custom attribute, if specified, or an empty string otherwise.
        /// </summary>
        public string DetailedHelpText
        {
            get
            {
                var attr = this.FindSwitchAttribute();
                if (attr == null || string.IsNullOrEmpty(attr.DetailedHelp))
                {
                    return string.Empty;
                }

                return attr.DetailedHelp;
            }
        }

        /// <summary>
        /// Gets the number of parameters for the switch as per the custom attribute, if specified, or zero otherwise.
        /// </summary>
        public int ParamCount
        {
            get
            {
                var attr = this.FindSwitchAttribute();
                if (attr == null)
                {
                    return 0;
                }

                return attr.ParamCount;
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets an indication whether this switch has been explicitly set in the command line arguments.
        /// </summary>
        public bool ExplicitlySet { get; private set; }

        /// <summary>
        /// Gets the values associated with this command line switch.
        /// </summary>
        public List<string> Values { get; private set; }

        /// <summary>
        /// Determines whether the specified argument is a switch with tag name.
        /// </summary>
        /// <param name="arg">The command line argument.</param>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns>whether the argument if a command line switch.</returns>
        public static bool IsSwitch(string arg, out string tagName)
        {
            arg = arg.Trim();

            // Both "-" and "/" introduce a switch, and every leading run of them is stripped, so
            // "--Kind" and "/-Kind" both give "Kind".
            bool isSwitch = arg.StartsWith("-") || arg.StartsWith("/");
            if (isSwitch)
            {
                tagName = arg.TrimStart(new[] { '-', '/' });
            }
            else
            {
                tagName = null;
            }

            return isSwitch;
        }

        /// <summary>
        /// Determines whether the specified argument is a switch with tag name.
        /// </summary>
        /// <param name="arg">The command line argument.</param>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns>whether the argument is a command line switch.</returns>
        public static bool TryParseSwitch(string arg, out string tagName)
        {
            arg = arg.Trim();
            tagName = null;

            // A blank or whitespace-only argument counts as not a switch, so Process rejects it.
            if (string.IsNullOrEmpty(arg))
            {
                return false;
            }

            return IsSwitch(arg, out tagName);
        }

        /// <summary>
        /// Gets whether the values associated with the command line switch have been set
        /// successfully from the given argument array starting at the specified position.
        /// </summary>
        /// <param name="args">The argument array.</param>
        /// <param name="pos">The zero based position of the switch tag name in the argument array.</param>
        /// <returns>whether the switch values where set successfully.</returns>
        public virtual bool SetValues(string[] args, ref int pos)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // pos is the index of the switch name, so its last value sits at pos + ParamCount and
            // must fall inside the array. Example: ParamCount 1, pos 3, and 4 arguments fail.
            if (pos + this.ParamCount >= args.Length)
            {
                Trace.WriteLine("Missing argument values.");
                return false;
            }

            List<string> values = new List<string>();
            for (int i = 1; i <= this.ParamCount; i++)
            {
                // Empty value strings are rejected, but a value that looks like a switch, such as
                // "-Kind", is accepted as a value.
                if (string.IsNullOrEmpty(args[pos + i]))
                {
                    Trace.WriteLine(string.Format("Missing argument value {0}.", i));
                    return false;
                }

                values.Add(args[pos + i]);
            }

            // Values are added only once all of them are present, so a failed call leaves the
            // switch unchanged.
            this.Values.AddRange(values);
            pos = pos + this.ParamCount;
            this.ExplicitlySet = true;
            
            return true;
        }

        /// <summary>
        /// Set the custom default values based on other command line switches if neccessary.
        /// </summary>
        /// <param name="otherSwitches">The other supported command line switches.</param>
        public virtual void SetDefaultValues(IDictionary<string, CommandLineSwitch> otherSwitches)
        {
        }

        #endregion

        #region Helper methods

        private SwitchAttribute FindSwitchAttribute()
        {
            // Returns the attribute only when exactly one is found, inherited ones included; any
            // other count behaves as if no attribute were given.
            object[] customAttributes = this.GetType().GetCustomAttributes(typeof(SwitchAttribute), true);
            if (customAttributes.Length != 1)
            {
                return null;
            }

            return (SwitchAttribute)customAttributes[0];
        }

        #endregion
    }

    /// <summary>
    /// Noop command line switch.
    /// </summary>
    [SwitchAttribute(Optional = true, ParamCount = 0)]
    internal class BooleanCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Help command line switch.
    /// </summary>
    [SwitchAttribute(Optional = true, Hidden = true, ParamCount = 0)]
    internal class HelpCommandLineSwitch : CommandLineSwitch
    {
    }
}
