using System;

namespace AlviRel.Common
{
    /// <summary>
    /// Marks how an otherwise unreferenced member is reached, so it is not taken for unused.
    /// </summary>
    public enum UsedViaType
    {
        Profiler,
        Runtime,
        Reflection,
        Remoting,
        Masquerade
    }

    /// <summary>
    /// Helps identify the usage of agent dlls and associated methods 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface)]
    public sealed class UsedViaAttribute : Attribute
    {
        public UsedViaType UsedVia { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// An explicit reference to a type where shortname reference may not be enough.
        /// </summary>
        public Type Reference { get; set; }

        public UsedViaAttribute(UsedViaType usedVia, string description)
        {
            UsedVia = usedVia;
            Description = description;
        }
    }
}
