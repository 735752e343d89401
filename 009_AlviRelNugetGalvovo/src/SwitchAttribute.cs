using System;
namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Custom attribute to associate metadata with a command line switch implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class SwitchAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the command line switch - related to the switch implementation class or
        /// is to be used when no custom class is used.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the argument help text for the switch.
        /// </summary>
        public string ArgumentHelp { get; set; }

        /// <summary>
        /// Gets or sets the detailed help text of the command line switch.
        /// </summary>
        public string DetailedHelp { get; set; }

        /// <summary>
        /// Gets or sets whether the command line switch is optional or required.
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// Gets or sets whether the command line switch should be hidden from command line argument help.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets the number of parameters that this command line switch expects.
        /// </summary>
        public int ParamCount { get; set; }
    }
}
