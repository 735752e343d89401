namespace AlviRel.Common.Utilities.Reflection
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Controls how a get-only property is mapped to a specific field. Can either
    /// specify the field name or a list of fields to search through recursively
    /// where the next in-line field is the next field to recurse through. Storage is
    /// an array of strings, and assumes the member path is not going to change once
    /// set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
    public sealed class ReflectionPropertyAttribute : Attribute, IReflectionProperty
    {
        /// <summary>
        /// The relative path to the field for which to return the value.
        /// For example: {"foo","bar"} would search the root object for members
        /// named {'foo','bar'} and find the final leaf node member and return it.
        /// </summary>
        public string[] Path { get; set; }

        /// <summary>
        /// Specifies how the search for the member works.
        /// Defaults to Instance | Public | NonPublic.
        /// </summary>
        public BindingFlags BindingFlags { get; set; }

        /// <summary>
        /// Indicates whether to favor more derived types when hiding a member in a base class
        /// by another member in a derived class. Normally, an exception is thrown, but
        /// if this is set to true, the more-derived type's member is used instead.
        /// </summary>
        public bool ResolveMultipleWithMostDerived { get; set; }

        /// <summary>
        /// Constructs an initialized object to represent reflection settings
        /// for the attributed property.
        /// </summary>
        public ReflectionPropertyAttribute()
        {
            // Static members are excluded, so a path can only walk instance fields and properties
            // unless the flags are set explicitly.
            this.BindingFlags =
                BindingFlags.Instance |
                BindingFlags.Public |
                BindingFlags.NonPublic;

            // With false, a member hidden by a same-named member in a derived class is treated as
            // ambiguous and throws instead of picking one.
            this.ResolveMultipleWithMostDerived = false;
        }

        /// <summary>
        /// Constructs an initialized object to represent reflection settings
        /// for the attributed property using the provided names for Path.
        /// Each provided name represents a single path node, such as
        /// {"foo", "bar", "tar"} to access via the object foo on the underlying
        /// instance as ReflectedObject.foo.bar.tar.
        /// </summary>
        /// <param name="propertyName">
        /// List of names making up a path to a member. 
        /// 
        /// For example, using "foo", "bar", "tar" will use the object foo on the
        /// underlying instance like "ReflectedObject.foo.bar.tar".
        /// </param>
        public ReflectionPropertyAttribute(params string[] propertyName) : this()
        {
            // Path is stored as given and not copied; an empty call leaves a zero-length path and
            // a null argument leaves Path null.
            this.Path = propertyName;
        }
    }
}
