/*
 * Attribute for interfaces, allowed several times per interface, naming a framework reference that
 * must not be null, with an optional Versions string; ToString gives "(name,versions)".
 */
using System;

namespace AlviRel.Common.Utilities.TestUtils
{
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    internal sealed class FrameworkReferenceAttribute : Attribute, IVersionRange
    {
        public FrameworkReferenceAttribute(string name)
        {
            FrameworkReferenceName = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string FrameworkReferenceName { get; }
        public string Versions { get; set; }

        public override string ToString() => $"({FrameworkReferenceName},{Versions})";
    }
}
