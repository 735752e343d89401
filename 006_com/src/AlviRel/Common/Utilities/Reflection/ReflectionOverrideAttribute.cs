namespace AlviRel.Common.Utilities.Reflection
{
    using System;

    /// <summary>
    /// Marks that a duplicate method or property definition, from an implemented interface,
    /// should be considered valid for the attributed method or property definition. This
    /// allows interface property and method definitions to be implicit as opposed to re-defined
    /// in a wrapper class. Note: If the override is ambiguous, this may accidentally replace
    /// a signature and break the wrapper implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple=false)]
    public sealed class ReflectionOverrideAttribute : Attribute
    {
        /// <summary>
        /// Type where the corresponding method or property is being overridden from.
        /// </summary>
        public Type SourceType { get; }

        /// <summary>
        /// Specifies the type of the interface or class that provides the method or
        /// property to override in the implement interface.
        /// </summary>
        /// <param name="sourceType">Type of the interface or implemented class.</param>
        public ReflectionOverrideAttribute(Type sourceType)
        {
            // SourceType must be the wrapper interface itself or one of its inherited interfaces;
            // the builder throws InvalidOperationException otherwise.
            this.SourceType = sourceType;
        }
    }
}
